// Stand-in for Valheim's game classes, which can't run here: the members BrineRen uses, with empty bodies but for ZNet.IsDedicated and ObjectDB.GetItemPrefab.
using System.Collections.Generic;
using UnityEngine;

public class FejdStartup : MonoBehaviour
{
    private void Awake()
    {
    }
}

public class ZNet : MonoBehaviour
{
    public static bool dedicated;

    public bool IsDedicated()
    {
        return dedicated;
    }
}

public class ZNetScene : MonoBehaviour
{
    public List<GameObject> m_prefabs = new List<GameObject>();

    /// <summary>
    /// Does nothing here, whereas the game's ZNetScene indexes m_prefabs for lookup in Awake.
    /// </summary>
    private void Awake()
    {
    }
}

public class ObjectDB : MonoBehaviour
{
    public static ObjectDB instance;
    public List<GameObject> m_items = new List<GameObject>();
    public List<Recipe> m_recipes = new List<Recipe>();

    public GameObject GetItemPrefab(string name)
    {
        return m_items.Find(x => x.name == name);
    }
}

public class Recipe
{
}

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new ItemData();

    public class ItemData
    {
        public SharedData m_shared = new SharedData();

        public class SharedData
        {
            public PieceTable m_buildPieces;
        }
    }
}

public class PieceTable
{
    public List<GameObject> m_pieces = new List<GameObject>();
}

public class Piece : MonoBehaviour
{
    public bool m_enabled;
    public string m_name;
    public CraftingStation m_craftingStation;
    public Requirement[] m_resources = new Requirement[0];
    public EffectList m_placeEffect = new EffectList();

    public class Requirement
    {
        public ItemDrop m_resItem;
        public int m_amount;
        public bool m_recover;
        public int m_amountPerLevel;
    }
}

public class WearNTear : MonoBehaviour
{
    public EffectList m_hitEffect = new EffectList();
}

public class EffectList
{
    public EffectData[] m_effectPrefabs = new EffectData[0];

    public class EffectData
    {
        public GameObject m_prefab;
    }
}

public class CraftingStation : MonoBehaviour
{
}
