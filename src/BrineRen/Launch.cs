/*
 * Loads building-piece prefabs from an asset bundle embedded in the plugin assembly, then uses
 * Harmony patches to put them into the running game. Awake reads the bundle, loads each name in
 * prefabnames from a fixed asset path, and passes each prefab found to ShaderReplacment.Replace.
 * It activates each of those prefabs and keeps it in the static prefabs list, and only then
 * applies the patches. When ZNetScene awakes, each stored prefab is enabled and given a display
 * name, crafting station and material cost by createResourceFor, then handed to fxReplacment. It
 * is appended to the scene's prefab list and the hammer's build-piece list unless an entry with
 * the same name is already there. When FejdStartup awakes on a process that is not a dedicated
 * server, shaders are looked up by name and applied to the renderers of the objects in
 * ShaderReplacment.GOToSwap.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BepInEx;
using HarmonyLib;
using UnityEngine;
using System.Linq;

namespace BrineRen
{
    /// <summary>
    /// BepInEx creates this component from the attribute's GUID, name and version constants and
    /// then calls its Unity Awake, which is where all loading and patching starts.
    /// </summary>
    [BepInPlugin(PluginGUID, PluginName, PluginVersion)]
    public class Launch : BaseUnityPlugin
    {
        /// <summary>
        /// The GUID doubles as the Harmony instance id below, so UnpatchSelf in OnDestroy removes
        /// only patches registered under this id.
        /// </summary>
        public const string PluginGUID = "brivovel.beldevio.BrineRen";
        public const string PluginName = "BrineRen";
        public const string PluginVersion = "1.0.2";
        private readonly Harmony harmony = new Harmony(PluginGUID);
        /// <summary>
        /// Static so loadAssets can read it after Awake assigns it; it stays null until
        /// GetAssetBundleFromResources returns.
        /// </summary>
        public static AssetBundle assetBundle;
        /// <summary>
        /// Static so the static Harmony patch classes can reach the prefabs that the plugin
        /// instance loaded. It is filled once in loadAssets and read again on every
        /// ZNetScene.Awake, which is why the patch checks names before adding anything.
        /// </summary>
        public static List<GameObject> prefabs = new List<GameObject>();
        public ShaderReplacment shaderReplacment = new ShaderReplacment();
        /// <summary>
        /// Static because the ZNetScene patch is a static class; setInstance is called on it before
        /// any ReplaceFxOnPiece call.
        /// </summary>
        public static FxReplacment fxReplacment = new FxReplacment();
        /// <summary>
        /// Each name is tried in this order, and a missing asset is only logged. The order of the
        /// found prefabs is the order they are appended to the scene and hammer lists. A name with
        /// no matching case in createResourceFor still loads, but keeps whatever name, station and
        /// cost the bundle gave it.
        /// </summary>
        private String[] prefabnames = {
            "elvenwood_roof_flat1",
            "elvenwood_roof_45",
            "elvenwood_roof_45_half",
            "elvenwood_roof_45_large",
            "elvenwood_roof_45_tower_curved_v1",
            "elvenwood_roof_45_tower_curved_v2",
            "elvenwood_roof_45_tower_curved_v2_reverse",
            "elvenwood_roof_45_tower_curved_v1_reverse",
            "elvenwood_roof_icorner_45",
            "elvenwood_roof_ocorner_45",
            "elvenwood_roof_ocorner_45_large",
            "elvenwood_roof_ocorner_45_sharp",
            "elvenwood_roof_window_45",
            "elvenwood_roof_ocorner_45_window_double",
            "elvenwood_roof_top_45",
            "elvenwood_roof_top_45_peak",
            "elvenwood_roof_top_45_quarter",
            "elvenwood_beam_45_tile",
            "elvenwood_wall_roof_45",
            "elvenwood_wall_roof_45_upsidedown",
            "elvenwood_wall_roof_45_double",
            "elvenwood_wall_top_45",
            "elvenwood_beam_side1",
            "elvenwood_beam_top1",
            "elvenwood_roof_flat",
            "elvenwood_roof_45_v2",
            "elvenwood_roof_45_half_v2",
            "elvenwood_roof_45_v2_large",
            "elvenwood_roof_45_tower_convex_v1",
            "elvenwood_roof_45_tower_convex_v1_reverse",
            "elvenwood_roof_45_tower_convex_v2",
            "elvenwood_roof_45_tower_convex_v2_reverse",
            "elvenwood_roof_icorner_45_v2",
            "elvenwood_roof_ocorner_45_v2",
            "elvenwood_roof_ocorner_45_v2_large",
            "elvenwood_roof_window_45_v2",
            "elvenwood_roof_ocorner_45_window_v2",
            "elvenwood_roof_ocorner_45_window_double_v2",
            "elvenwood_roof_top_45_v2",
            "elvenwood_roof_top_45_peak_v2",
            "elvenwood_roof_top_45_quarter_v2",
            "elvenwood_beam_45_tile_v2",
            "elvenwood_wall_roof_45_v2",
            "elvenwood_wall_roof_45_upsidedown_v2",
            "elvenwood_wall_roof_45_double_v2",
            "elvenwood_wall_top_45_v2",
            "elvenwood_beam_top",
            "elvenwood_beam_side",
            "elvenwood_roof_flat2",
            "elvenwood_roof_45_v3",
            "elvenwood_roof_45_half_v3",
            "elvenwood_roof_45_v3_large",
            "elvenwood_roof_45_tower_straight_v1",
            "elvenwood_roof_45_tower_straight_v2",
            "elvenwood_roof_45_tower_straight_v2_reverse",
            "elvenwood_roof_45_tower_straight_v1_reverse",
            "elvenwood_roof_icorner_45_v3",
            "elvenwood_roof_ocorner_45_v3",
            "elvenwood_roof_ocorner_45_v3_large",
            "elvenwood_roof_ocorner_45_sharp1",
            "elvenwood_roof_window_45_v3",
            "elvenwood_roof_ocorner_45_window_double_v3",
            "elvenwood_roof_top_45_v3",
            "elvenwood_roof_top_45_peak_v3",
            "elvenwood_roof_top_45_quarter_v3",
            "elvenwood_beam_45_tile_v3",
            "elvenwood_wall_roof_45_v3",
            "elvenwood_wall_roof_45_upsidedown_v3",
            "elvenwood_wall_roof_45_double_v3",
            "elvenwood_wall_top_45_v3",
            "elvenwood_beam_top2",
            "elvenwood_beam_side2",
            "elvenwood_roof",
            "elvenwood_wall_roof",
            "elvenwood_beam_26",
            "elven_woodwall",
            "elven_woodwall1",
            "elven_woodwall2",
            "elven_woodwall3",
            "elven_woodwall4",
            "elven_woodwall6",
            "elven_woodwall7",
            "elven_woodwall_2x1",
            "elven_woodwall_1x1",
            "elven_woodwall_half",
            "elven_woodwall_half_window",
            "elven_woodwall_large",
            "elven_woodwall_large1",
            "elven_woodwall_large2",
            "elvenwood_door_curved",
            "elvenwood_door_curved_double",
            "elven_woodarch",
            "elven_woodarch1",
            "elven_wooddoor",
            "elven_wooddoor1",
            "elven_wooddoor_large",
            "elvenwood_roof_top_orial",
            "elvenwood_wall_curved",
            "elvenwood_wall_curved1",
            "elvenwood_wall_curved2",
            "elvenwood_wall_curved_large",
            "elvenwood_wall_curved_large_half",
            "elvenwood_wall_curved_large_door",
            "elvenwood_floor2x2",
            "elvenwood_floor2x2_curved",
            "elvenwood_floor_1x1",
            "elvenwood_floor_1x1_curved",
            "elvenwood_floor_curved_medium",
            "elvenwood_floor_curved_large",
            "elvenwood_wall_curved_step",
            "elvenwood_railing_1",
            "elvenwood_railing_2",
            "elvenwood_railing_curved",
            "elvenwood_railing_curved_medium",
            "elvenwood_railing_curved_large",
            "elvenwood_wall_step",
            "elvenstone_stair",
            "elvenstone_stair_railing",
            "elvenstone_stair1",
            "elvenwood_beam_45_tilegreen",
            "elvenwood_beam_45_tile_v2green",
            "elvenwood_beam_45_tile_v3green",  
            "elvenwood_beam_topgreen",  
            "elvenwood_beam_sidegreen",  
            "elvenwood_roof_flatgreen",  
            "elvenwood_roof_top_45green",  
            "elvenwood_roof_top_45_peakgreen",  
            "elvenwood_roof_top_45_quartergreen",  
            "elvenwood_roof_top_45_v2green",  
            "elvenwood_roof_top_45_peak_v2green",  
            "elvenwood_roof_top_45_quarter_v2green",  
            "elvenwood_roof_top_45_v3green",  
            "elvenwood_roof_top_45_peak_v3green",  
            "elvenwood_roof_top_45_quarter_v3green",  
            "elvenwood_roof_45green",  
            "elvenwood_roof_45_halfgreen",  
            "elvenwood_roof_45_v2green",  
            "elvenwood_roof_45_half_v2green",  
            "elvenwood_roof_45_v3green",  
            "elvenwood_roof_45_half_v3green",  
            "elvenwood_roof_icorner_45green",  
            "elvenwood_roof_icorner_45_v2green",  
            "elvenwood_roof_icorner_45_v3green",  
            "elvenwood_roof_ocorner_45green",  
            "elvenwood_roof_ocorner_45_v2green",  
            "elvenwood_roof_ocorner_45_window_v2green",  
            "elvenwood_roof_ocorner_45_v3green",  
            "elvenwood_roof_ocorner_45_sharpgreen",  
            "elvenwood_roof_ocorner_45_sharp1green",  
            "elvenwood_roof_45_largegreen",  
            "elvenwood_roof_45_v2_largegreen",  
            "elvenwood_roof_45_v3_largegreen",  
            "elvenwood_roof_ocorner_45_v2_largegreen",  
            "elvenwood_roof_ocorner_45_largegreen",  
            "elvenwood_roof_ocorner_45_v3_largegreen",  
            "elvenwood_roof_window_45green",  
            "elvenwood_roof_ocorner_45_window_doublegreen",  
            "elvenwood_roof_window_45_v2green",  
            "elvenwood_roof_ocorner_45_window_double_v2green",  
            "elvenwood_roof_window_45_v3green",  
            "elvenwood_roof_ocorner_45_window_double_v3green",  
            "elvenwood_roof_45_tower_curved_v1green",  
            "elvenwood_roof_45_tower_curved_v2green",  
            "elvenwood_roof_45_tower_curved_v2_reversegreen",  
            "elvenwood_roof_45_tower_curved_v1_reversegreen",  
            "elvenwood_roof_45_tower_convex_v1green",  
            "elvenwood_roof_45_tower_convex_v1_reversegreen",  
            "elvenwood_roof_45_tower_convex_v2green",  
            "elvenwood_roof_45_tower_convex_v2_reversegreen",  
            "elvenwood_roof_45_tower_straight_v1green",  
            "elvenwood_roof_45_tower_straight_v2green",  
            "elvenwood_roof_45_tower_straight_v2_reversegreen",  
            "elvenwood_roof_45_tower_straight_v1_reversegreen",  
        };

        /// <summary>
        /// Very high priority makes Harmony run this postfix ahead of lower-priority postfixes on
        /// the same FejdStartup.Awake.
        /// </summary>
        [HarmonyPriority(Priority.VeryHigh)]
        [HarmonyPatch(typeof(FejdStartup), "Awake")]
        static class Replace_ShaderPatch
        {
            /// <summary>
            /// Runs after FejdStartup.Awake has finished, so the shader lookup happens once the
            /// start-up scene object exists.
            /// </summary>
            public static void Postfix()
            {
                 
                // A dedicated server returns before any shader lookup or renderer walk, so the
                // swap only runs on processes that draw the pieces.
                if (new ZNet().IsDedicated( ))
                {
                    return;
                }     
                // Called once before the loop so the lookup by name is done per FejdStartup.Awake,
                // not once per object.
                ShaderReplacment.findShadersByName();
                foreach (var item in ShaderReplacment.GOToSwap)
                {
                    // Unity's overloaded equality also treats destroyed objects as null, so
                    // entries whose objects were destroyed are skipped as well as real null
                    // entries.
                    if (item == null)
                    {
                        continue;
                    }
                    // Without the includeInactive flag, GetComponentsInChildren returns renderers
                    // on the object itself and its active descendants only.
                    var renderers = item.GetComponentsInChildren<Renderer>( );
                    if (renderers == null || renderers.Length == 0)
                    {
                        return;
                    }
                    // The whole renderer array of one object is handed over in one call.
                    ShaderReplacment.ReplaceShadersInObject(renderers);
                }
                
                
            }
        }


        /// <summary>
        /// The order is required. The bundle must exist before loadAssets reads from it, and
        /// patches are applied last so the ZNetScene prefix sees a fully filled prefabs list.
        /// </summary>
        private void Awake()
        {
            // The argument is matched as a suffix of the manifest resource names, not as a full
            // resource name.
            assetBundle = GetAssetBundleFromResources("elvenroof");
            loadAssets();
            harmony.PatchAll();
        }



        /// <summary>
        /// Fills the static prefabs list from the bundle; it must run after assetBundle is
        /// assigned.
        /// </summary>
        private void loadAssets()
        {
            // Each key is this prefix plus the name plus ".prefab", for example
            // "Assets/Custom/BrineRen/elvenwood_roof_45.prefab".
            String path = "Assets/Custom/BrineRen/";
            foreach (var prefab in prefabnames)
            {
                GameObject pieceBundle = assetBundle.LoadAsset<GameObject>(path + prefab + ".prefab");
                // A name absent from the bundle gives null; it is logged with the name and
                // skipped, so the list can hold fewer prefabs than prefabnames.
                if (pieceBundle == null)
                {
                     Debug.LogWarning("BrineRen: Could not find file with name: " + prefab);
                    continue;
                }
     

                // Runs on the prefab asset itself before activation, so anything it sets up is in
                // place before the prefab is stored.
                ShaderReplacment.Replace(pieceBundle);
                // Instances cloned from a prefab copy its active state, so activating the asset
                // here makes pieces built from it start active.
                pieceBundle.SetActive(true);
              
                prefabs.Add(pieceBundle);
            }
        }
        



        /// <summary>
        /// Harmony prefix on ZNetScene.Awake: it runs before the original Awake body, so the added
        /// prefabs are already in m_prefabs when that body runs.
        /// </summary>
        [HarmonyPatch(typeof(ZNetScene), "Awake")]
        public static class ZNetScene_Awake_Patch
        {
            /// <summary>
            /// __instance is the ZNetScene being woken; its m_prefabs list is used both as the
            /// place to register prefabs and as the source for station and hammer lookups.
            /// </summary>
            public static void Prefix(ZNetScene __instance)
            {

                // With no scene there is nothing to register into, so the prefix logs and leaves
                // the original Awake to run unchanged.
                if (__instance == null)
                {
                    Debug.LogWarning("BrineRen: No ZnetScene found");
                    return;
                }
           

                // The hammer is found by the exact object name "Hammer". Its ItemDrop shared data
                // holds the build-piece list that the loop appends the new pieces to.
                GameObject Hammer = FindItem(__instance.m_prefabs, "Hammer");
                List<GameObject> buildPieces = Hammer.GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces.m_pieces;

                // The scene prefab list is handed to fxReplacment before the loop, so each
                // ReplaceFxOnPiece call below has it available.
                fxReplacment.setInstance(__instance.m_prefabs);
                foreach (var item in prefabs)
                {
                    // The scene prefab list is passed as the lookup list, so the piece_workbench
                    // and piece_stonecutter stations are searched for among the scene prefabs.
                    editBuildPiece(__instance.m_prefabs, item);
                    fxReplacment.ReplaceFxOnPiece(item);
                    // Matching by name keeps the first prefab registered under a name. A later
                    // ZNetScene.Awake, or an existing prefab with the same name, does not produce
                    // a second entry.
                    GameObject ExistPrefab = __instance.m_prefabs.Find(x => x.name == item.name);
                    if (ExistPrefab == null)
                    {
                        __instance.m_prefabs.Add(item);
                    }

                    // Same name check against the hammer list, so repeated scene awakes do not
                    // append the same piece twice.
                    GameObject ExistItem = buildPieces.Find(x => x.name == item.name);
                    if (ExistItem == null)
                    {
                        buildPieces.Add(item);
                    } 
                }

               

            }
        }


        /// <summary>
        /// Removes only the patches made through this plugin's Harmony instance when the component
        /// is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            harmony.UnpatchSelf();
        }

        /// <summary>
        /// True only when ObjectDB exists, its item and recipe lists are both non-empty, and the
        /// item prefab "Amber" can be fetched. The last test checks that item prefabs are actually
        /// registered, beyond the lists being non-empty.
        /// </summary>
        static bool IsObjectDBValid()
        {
            return ObjectDB.instance != null && ObjectDB.instance.m_items.Count != 0 &&
                   ObjectDB.instance.m_recipes.Count != 0 && ObjectDB.instance.GetItemPrefab("Amber") != null;
        }

        /// <summary>
        /// Reads an asset bundle from a resource embedded in this assembly. Single throws when no
        /// resource name ends with the filename, or when more than one does, so the suffix must be
        /// unique. For example, "elvenroof" matches a resource named "BrineRen.elvenroof".
        /// </summary>
        public static AssetBundle GetAssetBundleFromResources(string filename)
        {
            var execAssembly = Assembly.GetExecutingAssembly();

            // Manifest resource names carry a namespace or folder prefix, so the match is on the
            // end of the name.
            var resourceName = execAssembly.GetManifestResourceNames().Single(str => str.EndsWith(filename));

            // The using block disposes the resource stream when the method returns.
            using (var stream = execAssembly.GetManifestResourceStream(resourceName))
            {
                return AssetBundle.LoadFromStream(stream);
            }
        }

        /// <summary>
        /// Returns the first object whose name equals the argument exactly. When there is none, it
        /// logs a warning that does not include the name and returns null to the caller.
        /// </summary>
        private static GameObject FindItem(List<GameObject> list, string name)
        {
            GameObject item = list.Find(x => x.name == name);
            if (item != null) return item;
            Debug.LogWarning("BrineRen: Item Not Found");
            return null;
        }
        /// <summary>
        /// Returns null when no object has the name, and also when the object found has no
        /// CraftingStation component, since GetComponent gives null then.
        /// </summary>
        public static CraftingStation FindStation(List<GameObject> list, string name)
        {
            GameObject item = FindItem(list, name);
            if (item != null)
            { 
                return item.GetComponent<CraftingStation>();
            }
            return null;
        }


        /// <summary>
        /// Expects the prefab to carry a Piece component. It marks the piece enabled, then fills
        /// name, station and cost through createResourceFor keyed by the prefab's object name.
        /// </summary>
        public static void editBuildPiece(List<GameObject> buildPieces, GameObject gameObject)
        {
            var piece = gameObject.GetComponent<Piece>();
            piece.m_enabled = true;
            createResourceFor(gameObject.name, piece, buildPieces);
        }
        /// <summary>
        /// Builds one material entry. The item is looked up by exact name in
        /// ObjectDB.instance.m_items, so ObjectDB must already hold its items when this runs.
        /// m_amountPerLevel is set to the same value as m_amount. For example,
        /// createReq("FineWood", 3) gives amount 3, per-level 3 and m_recover true.
        /// </summary>
        public static Piece.Requirement createReq(String name, int amount)
        {
            Piece.Requirement requirement = new Piece.Requirement();
            requirement.m_resItem = FindItem(ObjectDB.instance.m_items, name).GetComponent<ItemDrop>();
            requirement.m_amount = amount;
            requirement.m_recover = true;
            requirement.m_amountPerLevel = amount;
            return requirement;
        }
        /// <summary>
        /// Each case sets m_name to the prefab name and picks a station from the lookup list. It
        /// then replaces m_resources with a new array in the order the requirements were added. A
        /// name matching no case returns with the piece's bundle values untouched, because the
        /// switch has no default. Cases stack several labels so that variants sharing a cost share
        /// one block.
        /// </summary>
        public static void createResourceFor(String prefabName, Piece piece, List<GameObject> buildPieces)
        {
            List<Piece.Requirement> req = new List<Piece.Requirement>();
            switch (prefabName)
            {
                
                // Tower roofs, plain and green: workbench, 3 FineWood, 3 BronzeNails and 3 Stone,
                // the only roof group that also costs Stone.
                case "elvenwood_roof_45_tower_curved_v1green":
                case "elvenwood_roof_45_tower_curved_v2green":
                case "elvenwood_roof_45_tower_curved_v2_reversegreen":
                case "elvenwood_roof_45_tower_curved_v1_reversegreen":
                case "elvenwood_roof_45_tower_convex_v1green":
                case "elvenwood_roof_45_tower_convex_v1_reversegreen":
                case "elvenwood_roof_45_tower_convex_v2green":
                case "elvenwood_roof_45_tower_convex_v2_reversegreen":
                case "elvenwood_roof_45_tower_straight_v1green":
                case "elvenwood_roof_45_tower_straight_v2green":
                case "elvenwood_roof_45_tower_straight_v2_reversegreen":
                case "elvenwood_roof_45_tower_straight_v1_reversegreen":
                case "elvenwood_roof_45_tower_curved_v1":
                case "elvenwood_roof_45_tower_curved_v2":
                case "elvenwood_roof_45_tower_curved_v2_reverse":
                case "elvenwood_roof_45_tower_curved_v1_reverse":
                case "elvenwood_roof_45_tower_convex_v1":
                case "elvenwood_roof_45_tower_convex_v1_reverse":
                case "elvenwood_roof_45_tower_convex_v2":
                case "elvenwood_roof_45_tower_convex_v2_reverse":
                case "elvenwood_roof_45_tower_straight_v1":
                case "elvenwood_roof_45_tower_straight_v2":
                case "elvenwood_roof_45_tower_straight_v2_reverse":
                case "elvenwood_roof_45_tower_straight_v1_reverse":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_workbench");
                    req.Clear( );
                    req.Add(createReq("FineWood", 3));
                    req.Add(createReq("BronzeNails", 3));
                    req.Add(createReq("Stone", 3));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Standard roof tiles, flats, tops and corners: workbench, 2 FineWood and 4
                // BronzeNails.
                case "elvenwood_roof_flatgreen":
                case "elvenwood_roof_top_45green":
                case "elvenwood_roof_top_45_v2green":
                case "elvenwood_roof_top_45_v3green":
                case "elvenwood_roof_45green":
                case "elvenwood_roof_45_v2green":
                case "elvenwood_roof_45_v3green":
                case "elvenwood_roof_icorner_45green":
                case "elvenwood_roof_icorner_45_v2green":
                case "elvenwood_roof_icorner_45_v3green":
                case "elvenwood_roof_ocorner_45green":
                case "elvenwood_roof_ocorner_45_v2green":
                case "elvenwood_roof_ocorner_45_v3green":
                case "elvenwood_roof_ocorner_45_sharpgreen":
                case "elvenwood_roof_ocorner_45_sharp1green":
                case "elvenwood_roof_top_orial":
                case "elvenwood_roof":
                case "elvenwood_roof_flat1":
                case "elvenwood_roof_45":
                case "elvenwood_roof_icorner_45":
                case "elvenwood_roof_ocorner_45":
                case "elvenwood_roof_ocorner_45_sharp":
                case "elvenwood_roof_flat":
                case "elvenwood_roof_45_v2":
                case "elvenwood_roof_icorner_45_v2":
                case "elvenwood_roof_ocorner_45_v2":
                case "elvenwood_roof_flat2":
                case "elvenwood_roof_45_v3":
                case "elvenwood_roof_icorner_45_v3":
                case "elvenwood_roof_ocorner_45_v3":
                case "elvenwood_roof_ocorner_45_sharp1":
                case "elvenwood_roof_top_45":
                case "elvenwood_roof_top_45_v2":
                case "elvenwood_roof_top_45_v3":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_workbench");
                    req.Clear( );
                    req.Add(createReq("FineWood", 2));
                    req.Add(createReq("BronzeNails", 4));
                    piece.m_resources = req.ToArray();
                    return;

                }
                // Peak tops cost one FineWood more than the standard tops (3 instead of 2) with
                // the same 4 BronzeNails.
                case "elvenwood_roof_top_45_peakgreen":
                case "elvenwood_roof_top_45_peak_v2green":
                case "elvenwood_roof_top_45_peak_v3green":
                case "elvenwood_roof_top_45_peak":
                case "elvenwood_roof_top_45_peak_v2":
                case "elvenwood_roof_top_45_peak_v3":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_workbench");
                    req.Clear( );
                    req.Add(createReq("FineWood", 3));
                    req.Add(createReq("BronzeNails", 4));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Single roof windows take the peak cost of 3 FineWood and 4 BronzeNails plus 1
                // Crystal.
                case "elvenwood_roof_window_45green":
                case "elvenwood_roof_window_45_v2green":
                case "elvenwood_roof_ocorner_45_window_v2green":
                case "elvenwood_roof_window_45_v3green":
                case "elvenwood_roof_window_45":
                case "elvenwood_roof_window_45_v2":
                case "elvenwood_roof_ocorner_45_window_v2":
                case "elvenwood_roof_window_45_v3":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_workbench");
                    req.Clear( );
                    req.Add(createReq("FineWood", 3));
                    req.Add(createReq("BronzeNails", 4));
                    req.Add(createReq("Crystal", 1));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Double windows cost twice the wood and nails of a single window (6 and 8 instead
                // of 3 and 4) but still one Crystal.
                case "elvenwood_roof_ocorner_45_window_doublegreen":
                case "elvenwood_roof_ocorner_45_window_double_v2green":
                case "elvenwood_roof_ocorner_45_window_double_v3green":
                case "elvenwood_roof_ocorner_45_window_double":
                case "elvenwood_roof_ocorner_45_window_double_v2":
                case "elvenwood_roof_ocorner_45_window_double_v3":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_workbench");
                    req.Clear( );
                    req.Add(createReq("FineWood", 6));
                    req.Add(createReq("BronzeNails", 8));
                    req.Add(createReq("Crystal", 1));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Quarter tops and half roofs cost half the standard tile: 1 FineWood and 2
                // BronzeNails instead of 2 and 4.
                case "elvenwood_roof_top_45_quartergreen":
                case "elvenwood_roof_top_45_quarter_v2green":
                case "elvenwood_roof_top_45_quarter_v3green":
                case "elvenwood_roof_45_halfgreen":
                case "elvenwood_roof_45_half_v2green":
                case "elvenwood_roof_45_half_v3green":
                case "elvenwood_roof_top_45_quarter":
                case "elvenwood_roof_top_45_quarter_v2":
                case "elvenwood_roof_top_45_quarter_v3":
                case "elvenwood_roof_45_half":
                case "elvenwood_roof_45_half_v2":
                case "elvenwood_roof_45_half_v3":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_workbench");
                    req.Clear( );
                    req.Add(createReq("FineWood", 1));
                    req.Add(createReq("BronzeNails", 2));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Beams and some railings: workbench and 2 FineWood only.
                case "elvenwood_railing_curved":
                case "elvenwood_beam_26":
                case "elvenwood_beam_top2":
                case "elvenwood_beam_side2":
                case "elvenwood_beam_top":
                case "elvenwood_beam_side":
                case "elvenwood_beam_side1":
                case "elvenwood_beam_top1":
                case "elvenwood_beam_45_tile":
                case "elvenwood_beam_45_tile_v2":
                case "elvenwood_beam_45_tile_v3":
                case "elvenwood_railing_2":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_workbench");
                    req.Clear( );
                    req.Add(createReq("FineWood", 2));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Green beams, steps and the first railing: workbench and 1 FineWood only.
                case "elvenwood_beam_45_tilegreen":
                case "elvenwood_beam_45_tile_v2green":
                case "elvenwood_beam_45_tile_v3green":
                case "elvenwood_beam_topgreen":
                case "elvenwood_beam_sidegreen":
                case "elvenwood_wall_step":
                case "elvenwood_wall_curved_step":
                case "elvenwood_beam_45":
                case "elvenwood_beam_45_v3":
                case "elvenwood_beam_45_v2":
                case "elvenwood_railing_1":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_workbench");
                    req.Clear( );
                    req.Add(createReq("FineWood", 1));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Wall pieces that fit under roofs: workbench and 2 Stone.
                case "elvenwood_wall_roof":
                case "elvenwood_wall_top_45":
                case "elvenwood_wall_roof_45":
                case "elvenwood_wall_roof_45_v2":
                case "elvenwood_wall_top_45_v2":
                case "elvenwood_wall_roof_45_v3":
                case "elvenwood_wall_top_45_v3":
                case "elvenwood_wall_roof_45_upsidedown":
                case "elvenwood_wall_roof_45_upsidedown_v2":
                case "elvenwood_wall_roof_45_upsidedown_v3":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_workbench");
                    req.Clear( );
                    req.Add(createReq("Stone", 2));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Double roof walls cost twice the single version's Stone (4 instead of 2) and add
                // 1 Crystal.
                case "elvenwood_wall_roof_45_double":
                case "elvenwood_wall_roof_45_double_v2":
                case "elvenwood_wall_roof_45_double_v3":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_workbench");
                    req.Clear( );
                    req.Add(createReq("Stone", 4));
                    req.Add(createReq("Crystal", 1));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Walls and a stair built at the workbench for 2 Stone.
                case "elvenstone_stair":
                case "elvenwood_wall_curved2":
                case "elven_woodwall":
                case "elven_woodwall_2x1":
                case "elven_woodwall_1x1":
                    {
                        piece.m_name = prefabName;
                        piece.m_craftingStation = FindStation(buildPieces, "piece_workbench");
                        req.Clear( );
                        req.Add(createReq("Stone", 2));
                        piece.m_resources = req.ToArray();
                        return;
                    }
                // Same 2 Stone at the workbench as the block above, plus 1 Crystal.
                case "elvenwood_wall_curved1":
                case "elven_woodwall1":
                case "elven_woodwall2":
                case "elven_woodwall3":
                case "elven_woodwall4":
                case "elven_woodwall6":
                case "elven_woodwall7":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_workbench");
                    req.Clear( );
                    req.Add(createReq("Stone", 2));
                    req.Add(createReq("Crystal", 1));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // From this case through the 2x2 floors, the station looked up is
                // piece_stonecutter; if the scene has no such prefab, m_craftingStation is set to
                // null.
                case "elvenwood_wall_curved":
                case "elven_woodwall_half":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("Stone", 1));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Large curved half wall: 3 Stone, half of the 6 that the full large curved wall
                // costs below.
                case "elvenwood_wall_curved_large_half":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("Stone", 3));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Large curved wall and its door version share one cost of 6 Stone.
                case "elvenwood_wall_curved_large_door":
                case "elvenwood_wall_curved_large":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("Stone", 6));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Half wall with a window: 1 Stone, like the plain half wall, plus 1 Crystal.
                case "elven_woodwall_half_window" :
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("Stone", 1));
                    req.Add(createReq("Crystal", 1));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Large wall: 4 Stone and 2 Crystal.
                case "elven_woodwall_large" :
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("Stone", 4));
                    req.Add(createReq("Crystal", 2));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // This large wall variant: 3 Stone and 1 Crystal.
                case "elven_woodwall_large1" :
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("Stone", 3));
                    req.Add(createReq("Crystal", 1));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // This large wall variant costs twice the first large wall (8 Stone and 4 Crystal
                // instead of 4 and 2).
                case "elven_woodwall_large2" :
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("Stone", 8));
                    req.Add(createReq("Crystal", 4));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Large roofs, plain and green, are set to the stonecutter with 4 Stone and 10
                // FineWood, and no BronzeNails unlike the smaller roofs.
                case "elvenwood_roof_45_largegreen":
                case "elvenwood_roof_45_v2_largegreen":
                case "elvenwood_roof_45_v3_largegreen":
                case "elvenwood_roof_ocorner_45_v2_largegreen":
                case "elvenwood_roof_ocorner_45_largegreen":
                case "elvenwood_roof_ocorner_45_v3_largegreen":
                case "elvenwood_roof_45_large":
                case "elvenwood_roof_45_v2_large":
                case "elvenwood_roof_45_v3_large":
                case "elvenwood_roof_ocorner_45_large":
                case "elvenwood_roof_ocorner_45_v2_large":
                case "elvenwood_roof_ocorner_45_v3_large":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("Stone", 4));
                    req.Add(createReq("FineWood", 10));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Single doors: 4 Stone and 2 FineWood.
                case "elven_wooddoor":
                case "elven_wooddoor1":
                case "elvenwood_door_curved":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("Stone", 4));
                    req.Add(createReq("FineWood", 2));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Double and large doors cost twice a single door: 8 Stone and 4 FineWood.
                case "elvenwood_door_curved_double":
                case "elven_wooddoor_large":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("Stone", 8));
                    req.Add(createReq("FineWood", 4));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Stair variants: 10 Stone and 4 FineWood.
                case "elvenstone_stair_railing":
                case "elvenstone_stair1":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("Stone", 10));
                    req.Add(createReq("FineWood", 4));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Arch: 3 FineWood and 2 Stone.
                case "elven_woodarch":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("FineWood", 3));
                    req.Add(createReq("Stone", 2));
                    piece.m_resources = req.ToArray();
                    return;
                }
                 // Second arch: one FineWood more than the first (4 instead of 3), the same 2
                 // Stone, plus 2 BronzeNails.
                 case "elven_woodarch1":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("FineWood", 4));
                    req.Add(createReq("Stone", 2));
                    req.Add(createReq("BronzeNails", 2));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Large curved floor: 5 FineWood.
                case "elvenwood_floor_curved_large":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("FineWood", 5));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Large curved railing: 3 FineWood.
                case "elvenwood_railing_curved_large":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("FineWood", 3));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // Medium curved railing and 2x2 floors: 2 FineWood.
                case "elvenwood_railing_curved_medium":
                case "elvenwood_floor2x2":
                case "elvenwood_floor2x2_curved":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_stonecutter");
                    req.Clear( );
                    req.Add(createReq("FineWood", 2));
                    piece.m_resources = req.ToArray();
                    return;
                }
                // The 1x1 floors go back to the workbench and cost 1 FineWood.
                case "elvenwood_floor_1x1":
                case "elvenwood_floor_1x1_curved":
                {
                    piece.m_name = prefabName;
                    piece.m_craftingStation = FindStation(buildPieces, "piece_workbench");
                    req.Clear( );
                    req.Add(createReq("FineWood", 1));
                    piece.m_resources = req.ToArray();
                    return;
                }
                


            }

        }

    }
}
