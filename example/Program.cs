using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BrineRen.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            ZNet.dedicated = args.Contains("--dedicated");
            var gameShaders = new[] { new Shader("Custom/Piece"), new Shader("Particles/Standard Surface") };
            // Each argument other than --dedicated names a piece: "wall" is served as
            // Assets/Custom/BrineRen/wall.prefab, and a repeated name overwrites its entry.
            foreach (var name in args.Where(x => x != "--dedicated"))
                AssetBundle.served["Assets/Custom/BrineRen/" + name + ".prefab"] = MakePiece(name);

            var plugin = Make<Launch>("BepInEx_Manager");
            Make<FejdStartup>("GuiRoot");

            ObjectDB.instance = Make<ObjectDB>("_GameMain");
            foreach (var item in new[] { "FineWood", "BronzeNails", "Stone", "Crystal" })
                ObjectDB.instance.m_items.Add(Make<ItemDrop>(item).gameObject);
            var hammer = Make<ItemDrop>("Hammer");
            var pieceTable = hammer.m_itemData.m_shared.m_buildPieces = new PieceTable();
            var sceneObject = new GameObject("_NetScene");
            // Kept inactive so the ZNetScene's Awake runs on SetActive(true), after m_prefabs is
            // filled, rather than inside AddComponent.
            sceneObject.SetActive(false);
            var scene = sceneObject.AddComponent<ZNetScene>();
            scene.m_prefabs.AddRange(new[] { hammer.gameObject, Make<CraftingStation>("piece_workbench").gameObject, Make<CraftingStation>("piece_stonecutter").gameObject, new GameObject("vfx_Place_wood"), new GameObject("vfx_wood_hit") });
            sceneObject.SetActive(true);

            foreach (var prefab in pieceTable.m_pieces)
            {
                // Toggling works whether the prefab starts active or not: either way
                // SetActive(true) wakes its components, which gives OnEnable each time and Awake
                // the first time.
                prefab.SetActive(false);
                prefab.SetActive(true);
                var piece = prefab.GetComponent<Piece>();
                Console.WriteLine(piece.m_name + ": station " + piece.m_craftingStation?.gameObject.name + ", costs " + string.Join(", ", piece.m_resources.Select(x => x.m_resItem.gameObject.name + " x" + x.m_amount)));
                foreach (var material in prefab.GetComponent<Renderer>().sharedMaterials)
                    Console.WriteLine("  shader " + material.shader.name + (gameShaders.Contains(material.shader) ? ": the game's" : ": the bundle's"));
                var effects = piece.m_placeEffect.m_effectPrefabs.Concat(prefab.GetComponent<WearNTear>().m_hitEffect.m_effectPrefabs).Select(x => x.m_prefab);
                Console.WriteLine("  effects " + string.Join(", ", effects.Select(x => x.name)) + (effects.All(scene.m_prefabs.Contains) ? ": the game's" : ": not all the game's"));
            }
            Object.Destroy(plugin);
        }

        private static T Make<T>(string name) where T : Component, new()
        {
            return new GameObject(name).AddComponent<T>();
        }

        /// <summary>
        /// Built inactive so its components' Awake waits for activation. Both materials use shader
        /// instances that are not among the game's, and its effects are new objects outside the
        /// scene's prefab list.
        /// </summary>
        private static GameObject MakePiece(string name)
        {
            var prefab = new GameObject(name);
            prefab.SetActive(false);
            prefab.AddComponent<Piece>().m_placeEffect.m_effectPrefabs = new[] { new EffectList.EffectData { m_prefab = new GameObject("vfx_Place_wood") } };
            prefab.AddComponent<WearNTear>().m_hitEffect.m_effectPrefabs = new[] { new EffectList.EffectData { m_prefab = new GameObject("vfx_wood_hit") } };
            prefab.AddComponent<Renderer>().sharedMaterials = new[] { new Material(new Shader("Custom/Piece")), new Material(new Shader("Brivovel/Standard Surface2")) };
            prefab.AddComponent<BrivovelShaderSwap>();
            return prefab;
        }
    }
}
