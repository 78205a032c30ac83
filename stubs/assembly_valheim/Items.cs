// Stand-in for the game (assembly_valheim): items, recipes, crafting stations, ObjectDB, ZNetScene
// with the vanilla prefabs the mod meets (stations, the materials its recipes name, the player),
// Localization and GetStableHashCode. Methods that Harmony patches are never inlined.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new ItemData();

    public class ItemData
    {
        public SharedData m_shared = new SharedData();

        public enum ItemType { Material, OneHandedWeapon, TwoHandedWeapon, Helmet, Chest, Legs, Shoulder }

        public class SharedData
        {
            public string m_name = "";
            public string m_description = "";
            public ItemType m_itemType;
            public Sprite[] m_icons = new Sprite[0];
            public float m_armor, m_armorPerLevel, m_weight, m_maxDurability, m_durabilityPerLevel, m_movementModifier;
            public int m_maxQuality = 1;
        }
    }
}

public class CraftingStation : MonoBehaviour { }

public class Piece : MonoBehaviour
{
    public class Requirement
    {
        public ItemDrop m_resItem;
        public int m_amount, m_amountPerLevel;
    }
}

public class Recipe : ScriptableObject
{
    public ItemDrop m_item;
    public int m_amount = 1;
    public bool m_enabled = true;
    public CraftingStation m_craftingStation;
    public int m_minStationLevel = 1;
    public Piece.Requirement[] m_resources = new Piece.Requirement[0];
}

public class ObjectDB : MonoBehaviour
{
    public static ObjectDB instance;
    public List<GameObject> m_items = new List<GameObject>();
    public List<Recipe> m_recipes = new List<Recipe>();
    private readonly Dictionary<int, GameObject> m_itemByHash = new Dictionary<int, GameObject>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        instance = this;
        m_items.AddRange(Vanilla.Items);
        UpdateRegisters();
    }

    public void UpdateRegisters()
    {
        m_itemByHash.Clear();
        foreach (GameObject item in m_items) m_itemByHash[item.name.GetStableHashCode()] = item;
    }

    public GameObject GetItemPrefab(string name) => GetItemPrefab(name.GetStableHashCode());
    public GameObject GetItemPrefab(int hash) => m_itemByHash.TryGetValue(hash, out GameObject item) ? item : null;
}

public class ZNetScene : MonoBehaviour
{
    public static ZNetScene instance;
    public List<GameObject> m_prefabs = new List<GameObject>();
    public Dictionary<int, GameObject> m_namedPrefabs = new Dictionary<int, GameObject>();
    internal static event Action Started;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        instance = this;
        m_prefabs.AddRange(Vanilla.Prefabs);
        foreach (GameObject prefab in m_prefabs) m_namedPrefabs[prefab.name.GetStableHashCode()] = prefab;
        Started?.Invoke();
    }

    public GameObject GetPrefab(string name) => GetPrefab(name.GetStableHashCode());
    public GameObject GetPrefab(int hash) => m_namedPrefabs.TryGetValue(hash, out GameObject prefab) ? prefab : null;
}

public class Localization
{
    private static Localization m_instance;
    private readonly Dictionary<string, string> m_translations = new Dictionary<string, string>();
    internal static event Action<Localization, string> LanguageSetUp;

    public static Localization instance
    {
        get
        {
            if (m_instance == null) (m_instance = new Localization()).SetupLanguage("English");
            return m_instance;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool SetupLanguage(string language)
    {
        m_translations.Clear();
        LanguageSetUp?.Invoke(this, language);
        return true;
    }

    public void AddWord(string key, string text) => m_translations[key] = text;
    /// <summary>
    /// Here only a text that is one whole $key gets translated, unlike the game's Localize, which
    /// replaces each $key token inside longer text.
    /// </summary>
    public string Localize(string text) => text.StartsWith("$") && m_translations.TryGetValue(text.Substring(1), out string word) ? word : text;
}

public static class StringExtensionMethods
{
    /// <summary>A hash that stays the same across runs (FNV-1a).</summary>
    public static int GetStableHashCode(this string text) => text.Aggregate(unchecked((int)2166136261), (hash, c) => unchecked((hash ^ c) * 16777619));
}

/// <summary>The vanilla prefabs, made once.</summary>
internal static class Vanilla
{
    private static readonly string[] Materials =
    {
        "BlackMetal", "BoneFragments", "CharredBone", "DeerHide", "Eitr", "FineWood", "FlametalNew", "Iron",
        "LeatherScraps", "LinenThread", "LoxPelt", "Mandible", "Silver", "WolfClaw", "WolfPelt"
    };

    internal static readonly List<GameObject> Items = Materials.Select(name =>
    {
        GameObject prefab = new GameObject(name);
        ItemDrop.ItemData.SharedData shared = prefab.AddComponent<ItemDrop>().m_itemData.m_shared;
        shared.m_name = "$item_" + name.ToLowerInvariant();
        shared.m_itemType = ItemDrop.ItemData.ItemType.Material;
        return prefab;
    }).ToList();

    internal static readonly List<GameObject> Prefabs = new[] { "piece_workbench", "forge", "blackforge" }
        .Select(name => new GameObject(name).AddComponent<CraftingStation>().gameObject).Concat(Items).Append(Player.CreatePrefab()).ToList();
}
