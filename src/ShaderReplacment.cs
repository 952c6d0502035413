/*
 * Collects game objects for shader swapping and repoints materials at same-named shaders loaded in
 * the game. findShadersByName must run before ReplaceShadersInObject, or the cache is empty and
 * every material is only reported as missing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrineRen
{
    public class ShaderReplacment
    {
        public static List<GameObject> GOToSwap = new List<GameObject>();
        public static List<Shader> shaders = new List<Shader>();

        public static void Replace(GameObject gameObject)
        {
            GOToSwap.Add(gameObject);
        }

        public static void findShadersByName()
        {
            shaders = Resources.FindObjectsOfTypeAll<Shader>().ToList();
        }

        public static void ReplaceShadersInObject(Renderer[] renderers)
        {
            foreach (var renderer in renderers)
            {
                // These are shared materials, so a swap reaches every renderer that uses the same
                // material.
                foreach (var material in renderer.sharedMaterials)
                {
                    if (material == null) continue;
                    var shaderName = material.shader.name;
                    // The first cached shader whose name matches wins; a material already on it is
                    // simply set again.
                    var shader = shaders.Find(x => x.name == shaderName);
                    if (shader == null) Debug.LogWarning("BrineRen: Shader not found " + shaderName);
                    else material.shader = shader;
                }
            }
        }
    }
}
