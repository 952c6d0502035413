/*
 * Runs the plugin end to end against game and bundle objects built in memory. Each test serves
 * prefabs from the asset bundle and loads the plugin, then opens the menu or wakes the net scene.
 * It then checks the prefabs' shaders, effects and piece data, and the console output. Tests share
 * static lists and the console, so parallel runs are off, the constructor resets that state and
 * Dispose destroys every object a test left behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrineRen.Tests
{
    public class PluginTests : IDisposable
    {
        private readonly StringWriter console = new StringWriter();
        /// <summary>
        /// Built with the test object, before any bundle prefab's own shader of the same name.
        /// </summary>
        private readonly Shader gamePiece = new Shader("Custom/Piece");
        private readonly GameObject hammer = Item("Hammer");

        /// <summary>
        /// Static lists keep their contents across tests, so each is emptied here, and the hammer
        /// gets a fresh piece table so registrations never carry over.
        /// </summary>
        public PluginTests()
        {
            AssetBundle.served.Clear();
            Launch.prefabs.Clear();
            ShaderReplacment.GOToSwap.Clear();
            ShaderReplacment.shaders.Clear();
            ZNet.dedicated = false;
            hammer.GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces = new PieceTable();
            Console.SetOut(console);
        }

        public void Dispose()
        {
            // Without this, a later test's lookups over all loaded objects would also find this
            // test's shaders and prefabs.
            foreach (var obj in Resources.FindObjectsOfTypeAll<Object>()) Object.Destroy(obj);
        }

        private static GameObject Item(string name)
        {
            var item = new GameObject(name);
            item.AddComponent<ItemDrop>();
            return item;
        }

        private static EffectList.EffectData Effect(string name)
        {
            return new EffectList.EffectData { m_prefab = new GameObject(name) };
        }

        /// <summary>
        /// The prefab starts inactive and gets one material per shader name, with a null name
        /// giving a null material slot; it is served under the bundle path the plugin asks for.
        /// </summary>
        private static GameObject Prefab(string name, params string[] shaderNames)
        {
            var prefab = new GameObject(name);
            prefab.SetActive(false);
            prefab.AddComponent<Piece>().m_placeEffect.m_effectPrefabs = new[] { Effect("vfx_Place_wood") };
            prefab.AddComponent<WearNTear>().m_hitEffect.m_effectPrefabs = new[] { Effect("vfx_wood_hit") };
            prefab.AddComponent<Renderer>().sharedMaterials = shaderNames.Select(x => x == null ? null : new Material(new Shader(x))).ToArray();
            AssetBundle.served["Assets/Custom/BrineRen/" + name + ".prefab"] = prefab;
            return prefab;
        }

        private static Launch Load()
        {
            return new GameObject("BepInEx_Manager").AddComponent<Launch>();
        }

        private static void OpenMenu()
        {
            new GameObject("GuiRoot").AddComponent<FejdStartup>();
        }

        /// <summary>
        /// The returned order matters: index 1 is the workbench, 2 the stonecutter, 3 and 4 the
        /// place and hit effects, and the scene appends registered pieces after these five.
        /// </summary>
        private List<GameObject> GamePrefabs()
        {
            ObjectDB.instance = new GameObject("_GameMain").AddComponent<ObjectDB>();
            ObjectDB.instance.m_items.AddRange(new[] { "FineWood", "BronzeNails", "Stone", "Crystal" }.Select(Item));
            var workbench = new GameObject("piece_workbench");
            workbench.AddComponent<CraftingStation>();
            var stonecutter = new GameObject("piece_stonecutter");
            stonecutter.AddComponent<CraftingStation>();
            return new List<GameObject> { hammer, workbench, stonecutter, new GameObject("vfx_Place_wood"), new GameObject("vfx_wood_hit") };
        }

        /// <summary>
        /// The object stays inactive until the prefab list is set, so the scene component's awake
        /// step already sees the list when activation triggers it.
        /// </summary>
        private static void WakeScene(List<GameObject> prefabs)
        {
            var sceneObject = new GameObject("_NetScene");
            sceneObject.SetActive(false);
            sceneObject.AddComponent<ZNetScene>().m_prefabs = prefabs;
            sceneObject.SetActive(true);
        }

        private static Shader ShaderOf(GameObject prefab, int index = 0)
        {
            return prefab.GetComponent<Renderer>().sharedMaterials[index].shader;
        }

        [Fact]
        public void LoadKeepsAndActivatesEachListedPrefabOfTheBundle()
        {
            // Only names the plugin lists are kept, so not_a_piece must stay out of both lists.
            var roof = Prefab("elvenwood_roof_45", "Custom/Piece");
            var window = Prefab("elvenwood_roof_window_45_v3green", "Custom/Piece");
            Prefab("not_a_piece", "Custom/Piece");

            Load();

            Assert.Equal(new[] { roof, window }, Launch.prefabs);
            Assert.Equal(new[] { roof, window }, ShaderReplacment.GOToSwap);
            Assert.True(roof.activeSelf && window.activeSelf);
            // A listed name absent from the bundle is reported and skipped rather than stopping
            // the load.
            Assert.Contains("[Warning] BrineRen: Could not find file with name: elvenwood_roof_45_half" + Environment.NewLine, console.ToString());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MenuPointsMaterialsAtTheGameShaderUnlessDedicated(bool dedicated)
        {
            // Slot 0 is null so the swap must step past an empty material before reaching slot 1.
            var roof = Prefab("elvenwood_roof_45", null, "Custom/Piece");
            var bundleShader = ShaderOf(roof, 1);
            ZNet.dedicated = dedicated;
            Load();

            OpenMenu();

            // A dedicated server leaves the bundle shader in place; otherwise the material ends on
            // the game's Custom/Piece shader.
            Assert.Same(dedicated ? bundleShader : gamePiece, ShaderOf(roof, 1));
        }

        [Fact]
        public void SceneRegistersEachPrefabOnceAsAnEnabledHammerPieceWithStationAndCosts()
        {
            var roof = Prefab("elvenwood_roof_45");
            var wall = Prefab("elven_woodwall_large");
            Load();
            OpenMenu();
            var prefabs = GamePrefabs();

            // Waking twice proves registration is guarded: the hammer table and the scene list
            // each hold the two pieces exactly once.
            WakeScene(prefabs);
            WakeScene(prefabs);

            var buildPieces = hammer.GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces.m_pieces;
            Assert.Equal(new[] { roof, wall }, buildPieces);
            // The first five entries are the game prefabs, so Skip(5) leaves only what the plugin
            // added.
            Assert.Equal(new[] { roof, wall }, prefabs.Skip(5));
            AssertPiece(roof, prefabs[1], ("FineWood", 2), ("BronzeNails", 4));
            AssertPiece(wall, prefabs[2], ("Stone", 4), ("Crystal", 2));
        }

        /// <summary>
        /// Each cost must point at the very item prefab held by ObjectDB, refund on removal and
        /// cost the same per level.
        /// </summary>
        private static void AssertPiece(GameObject prefab, GameObject station, params (string item, int amount)[] costs)
        {
            var piece = prefab.GetComponent<Piece>();
            Assert.True(piece.m_enabled);
            Assert.Equal(prefab.name, piece.m_name);
            Assert.Same(station.GetComponent<CraftingStation>(), piece.m_craftingStation);
            Assert.Equal(costs, piece.m_resources.Select(x => (x.m_resItem.gameObject.name, x.m_amount)));
            Assert.All(piece.m_resources, x => Assert.True(x.m_recover && x.m_amountPerLevel == x.m_amount));
            Assert.All(piece.m_resources, x => Assert.Same(ObjectDB.instance.GetItemPrefab(x.m_resItem.gameObject.name), x.m_resItem.gameObject));
        }

        [Fact]
        public void SceneGivesEachPieceTheGameEffectsOfTheSameName()
        {
            var roof = Prefab("elvenwood_roof_45");
            Load();
            var prefabs = GamePrefabs();

            WakeScene(prefabs);

            // The bundle's effect objects share names with the game's, so sameness shows the
            // reference was swapped, not copied.
            Assert.Same(prefabs[3], roof.GetComponent<Piece>().m_placeEffect.m_effectPrefabs[0].m_prefab);
            Assert.Same(prefabs[4], roof.GetComponent<WearNTear>().m_hitEffect.m_effectPrefabs[0].m_prefab);
        }

        [Fact]
        public void EffectsTheSceneLacksStayAndEmptyOrMissingOnesAreReported()
        {
            var fxReplacment = new FxReplacment();
            // An empty scene list means no effect can be matched.
            fxReplacment.setInstance(new List<GameObject>());
            var piece = new GameObject("piece");
            var missing = Effect("vfx_missing");
            piece.AddComponent<Piece>().m_placeEffect.m_effectPrefabs = new[] { missing };
            piece.AddComponent<WearNTear>();

            fxReplacment.ReplaceFxOnPiece(piece);
            // Output order follows the calls: the missing place effect warns, the empty hit effect
            // errors, then the null piece warns; the final empty entry comes from the trailing
            // newline.
            fxReplacment.ReplaceFxOnPiece(null);

            Assert.Equal("vfx_missing", missing.m_prefab.name);
            Assert.Equal(new[]
            {
                "[Warning] BRIVOVEL CONTAINERS: Replace Effect not found: vfx_missing",
                "[Error] BRIVOVEL CONTAINERS: Effects in Method are empty",
                "[Warning] BRIVOVEL CONTAINERS: GameObject not found",
                ""
            }, console.ToString().Split(Environment.NewLine));
        }

        [Fact]
        public void BrivovelMaterialsMoveToTheGameShaderThatTheirNameGives()
        {
            var surface = new Shader("Particles/Standard Surface");
            var bumped = new Shader("Lux Lit Particles/Bumped");
            var unlit = new Shader("Particles/Standard Unlit2");
            // Each name maps to a different game shader: Standard Surface2 to Particles/Standard
            // Surface, Bumped to Lux Lit Particles/Bumped, Standard Unlit to Particles/Standard
            // Unlit2, while Missing has no match.
            var roof = Prefab("elvenwood_roof_45", null, "Brivovel/Standard Surface2", "Brivovel/Bumped", "Brivovel/Standard Unlit", "Brivovel/Missing");
            roof.AddComponent<BrivovelShaderSwap>();
            var missing = ShaderOf(roof, 4);
            Load();
            OpenMenu();

            // Deactivating and reactivating enables the swap component again, now that the menu
            // has opened.
            roof.SetActive(false);
            roof.SetActive(true);

            Assert.Equal(new[] { null, surface, bumped, unlit, missing }, roof.GetComponent<Renderer>().sharedMaterials.Select(x => x?.shader));
            // The unmatched material keeps its shader and the warning names it under Custom/
            // rather than Brivovel/.
            Assert.EndsWith("[Warning] Shader not found Custom/Missing" + Environment.NewLine, console.ToString());
        }

        [Fact]
        public void DestroyedPluginLeavesTheMenuAlone()
        {
            var roof = Prefab("elvenwood_roof_45", "Custom/Piece");
            var bundleShader = ShaderOf(roof);
            var plugin = Load();

            // After destruction, the menu opening must not trigger the swap, so the bundle shader
            // stays.
            Object.Destroy(plugin);
            OpenMenu();

            Assert.Same(bundleShader, ShaderOf(roof));
        }
    }
}
