/*
 * On enable, gathers every Renderer under this object and checks each of their shared materials,
 * skipping null materials, null shaders and shaders named exactly "Standard". Any shader whose
 * name contains "Brivovel" is mapped to a new name and swapped for the shader of that name in
 * ShaderReplacment.shaders. Because shared materials are edited, the swap changes the material
 * assets and so reaches every renderer that uses them.
 */
using System;
using UnityEngine;

namespace BrineRen {
    public class BrivovelShaderSwap : MonoBehaviour {
        [Tooltip("Use this Field For Normal Renderers")] [SerializeField]
        internal Renderer[] _renderers;

        private void OnEnable() {
            // Replaces any serialized array contents on each enable, so the field always reflects
            // the current children.
            _renderers = GetComponentsInChildren<Renderer>();
            foreach (var renderer in _renderers) {
                foreach (var renderMaterial in renderer.sharedMaterials) {
                    if (renderMaterial == null) continue;
                    var shader = renderMaterial.shader;
                    if (shader == null) continue;
                    var shaderName = shader.name;
                    if (shaderName == "Standard") continue;
                    if (shaderName.Contains("Brivovel")) setProperValue(renderMaterial, shaderName);
                }
            }
        }

        private void setProperValue(Material material, string shaderName) {
            var properName = shaderName.Replace("Brivovel", "Custom");
            properName = checkNaming(properName);
            var newShader = ShaderReplacment.shaders.Find(x => x.name == properName);
            if (newShader == null) Debug.LogWarning("Shader not found " + properName);
            else material.shader = newShader;
        }

        /// <summary>
        /// Each branch starts again from the incoming name, so when several match, the last
        /// matching branch decides the result.
        /// </summary>
        private string checkNaming(string name) {
            var result = name;
            if (name.Contains("Bumped")) result = name.Replace("Custom", "Lux Lit Particles");
            if (name.Contains("Tess Bumped")) result = name.Replace("Custom", "Lux Lit Particles");

            if (name.Contains("Standard Surface")) {
                // For example, "Custom/Standard Surface2" becomes "Particles/Standard Surface".
                result = name.Replace("Custom", "Particles");
                result = result.Replace("Standard Surface2", "Standard Surface");
            }

            if (name.Contains("Standard Unlit")) {
                // For example, "Custom/Standard Unlit" becomes "Particles/Standard Unlit2", while
                // "Custom/Standard Unlit2" first becomes "...Unlit22" and the next line folds it
                // back to "...Unlit2".
                result = name.Replace("Custom", "Particles");
                result = result.Replace("Standard Unlit", "Standard Unlit2");
                result = result.Replace("Standard Unlit22", "Standard Unlit2");
            }

            return result;
        }
    }
}
