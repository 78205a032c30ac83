/*
 * Loads item prefabs from embedded asset bundles and feeds them into the game as it starts:
 * Harmony postfixes add the items and any extra prefabs to ZNetScene, add the items to ObjectDB
 * with one recipe per crafting-station entry, and add each item's name and description texts
 * whenever Localization sets up a language. An Item's constructor only loads its prefab and points
 * the prefab's shared name and description at $ tokens; stations, resources, amount and the toggle
 * are read later, at ObjectDB's Awake, so they must be filled in before then. Recipe creation
 * looks stations up in ZNetScene, so ZNetScene has to have awoken first. A RecipeIsActive toggle
 * switches the built recipes on and off live.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;

namespace ItemManager
{
    /// <summary>
    /// CreateRecipe reads the InternalName attribute to get the station prefab's name, so a value
    /// without one makes GetCustomAttribute return null and recipe creation throw.
    /// </summary>
    public enum CraftingTable
    {
        [InternalName("piece_workbench")] Workbench,
        [InternalName("forge")] Forge,
        [InternalName("blackforge")] BlackForge
    }

    public class CraftingStationList
    {
        /// <summary>
        /// Each entry becomes its own recipe, so adding the same table twice yields two recipes.
        /// </summary>
        internal readonly List<(CraftingTable Table, int Level)> Stations = new();
        public void Add(CraftingTable table, int level) => Stations.Add((table, level));
    }

    public class RequiredResourceList
    {
        /// <summary>
        /// Names may repeat: Add("Wood", 5) and Add("Wood", 3) give Amount("Wood") == 8, and a name
        /// that was never added gives 0.
        /// </summary>
        internal readonly List<(string Name, int Amount)> Requirements = new();
        public void Add(string itemName, int amount) => Requirements.Add((itemName, amount));
        internal int Amount(string itemName) => Requirements.Where(r => r.Name == itemName).Sum(r => r.Amount);
    }

    /// <summary>The texts of one $ token, by language.</summary>
    public class LocalizeKey
    {
        internal readonly string Key;
        /// <summary>
        /// Keyed by the language name as passed to SetupLanguage; a second call for the same
        /// language overwrites, and For returns "" when neither that language nor English has text.
        /// </summary>
        private readonly Dictionary<string, string> texts = new();
        internal LocalizeKey(string key) => Key = key;
        public void English(string text) => texts["English"] = text;
        public void Spanish(string text) => texts["Spanish"] = text;

        /// <summary>English stands in for a language that has no text.</summary>
        internal string For(string language) => texts.TryGetValue(language, out string text) || texts.TryGetValue("English", out text) ? text : "";
    }

    public class Item
    {
        private const int IconSize = 64;
        /// <summary>
        /// Static and shared by every Item in construction order; the patches below walk it, and
        /// nothing is ever removed.
        /// </summary>
        private static readonly List<Item> registeredItems = new();
        private readonly List<Recipe> recipes = new();
        /// <summary>
        /// Null until RecipeIsActive is set, which counts as enabled.
        /// </summary>
        private ConfigEntryBase recipeIsActive;

        public readonly GameObject Prefab;
        public readonly LocalizeKey Name, Description;
        public readonly CraftingStationList Crafting = new();
        public readonly RequiredResourceList RequiredItems = new(), RequiredUpgradeItems = new();
        public int CraftAmount = 1;

        public Item(string assetBundleFileName, string prefabName, string folderName = "assets")
        {
            Prefab = PrefabManager.RegisterAssetBundle(assetBundleFileName, folderName).LoadAsset<GameObject>(prefabName);
            registeredItems.Add(this);
            // For prefab "VKE_VikignWolfcape" the keys are "item_vke_vikignwolfcape" and
            // "item_vke_vikignwolfcape_description", and the prefab's shared data then holds these
            // keys with a leading $.
            Name = new LocalizeKey("item_" + prefabName.ToLowerInvariant());
            Description = new LocalizeKey(Name.Key + "_description");
            // The prefab needs an ItemDrop, or this line throws.
            ItemDrop.ItemData.SharedData shared = Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            shared.m_name = "$" + Name.Key;
            shared.m_description = "$" + Description.Key;
        }

        public static IEnumerable<GameObject> RegisteredPrefabs => registeredItems.Select(item => item.Prefab);

        /// <summary>A Toggle entry: Off disables the item's recipes, live.</summary>
        public ConfigEntryBase RecipeIsActive
        {
            get => recipeIsActive;
            set
            {
                recipeIsActive = value;
                // The handler re-reads RecipeEnabled on each change and updates only the recipes
                // built at the latest ObjectDB Awake; recipes built afterwards take the value at
                // creation.
                value.SettingChanged += (_, _) => recipes.ForEach(recipe => recipe.m_enabled = RecipeEnabled);
            }
        }

        /// <summary>
        /// Any entry whose boxed value converts to a non-zero int counts as on.
        /// </summary>
        private bool RecipeEnabled => recipeIsActive == null || Convert.ToInt32(recipeIsActive.BoxedValue) != 0;

        /// <summary>Renders the prefab into the item's inventory icon.</summary>
        public void Snapshot()
        {
            Camera camera = new GameObject("Item Snapshot Camera").AddComponent<Camera>();
            camera.targetTexture = new RenderTexture(IconSize, IconSize, 24);
            GameObject visual = UnityEngine.Object.Instantiate(Prefab);
            camera.Render();
            // ReadPixels copies from RenderTexture.active, so it is pointed at the camera's target
            // first and cleared afterwards.
            RenderTexture.active = camera.targetTexture;
            Texture2D icon = new Texture2D(IconSize, IconSize);
            icon.ReadPixels(new Rect(0, 0, IconSize, IconSize), 0, 0);
            icon.Apply();
            RenderTexture.active = null;
            UnityEngine.Object.Destroy(visual);
            UnityEngine.Object.Destroy(camera.gameObject);
            // The icon list is replaced by this single 64x64 sprite with a centred pivot.
            Prefab.GetComponent<ItemDrop>().m_itemData.m_shared.m_icons = new[] { Sprite.Create(icon, new Rect(0, 0, IconSize, IconSize), new Vector2(0.5f, 0.5f)) };
        }

        private Recipe CreateRecipe(ObjectDB objectDB, CraftingTable table, int level)
        {
            Recipe recipe = ScriptableObject.CreateInstance<Recipe>();
            recipe.name = "Recipe_" + Prefab.name;
            recipe.m_item = Prefab.GetComponent<ItemDrop>();
            recipe.m_amount = CraftAmount;
            recipe.m_enabled = RecipeEnabled;
            // The enum value's name finds its member by reflection: Forge gives member "Forge",
            // its InternalName "forge", then ZNetScene's "forge" prefab.
            string station = typeof(CraftingTable).GetMember(table.ToString())[0].GetCustomAttribute<InternalName>().internalName;
            recipe.m_craftingStation = ZNetScene.instance.GetPrefab(station).GetComponent<CraftingStation>();
            recipe.m_minStationLevel = level;
            // Each name from either list appears once: RequiredItems Wood 5 with
            // RequiredUpgradeItems Wood 2 and LeatherScraps 3 gives Wood 5 (+2 a level) and
            // LeatherScraps 0 (+3).
            recipe.m_resources = RequiredItems.Requirements.Concat(RequiredUpgradeItems.Requirements).Select(r => r.Name).Distinct()
                .Select(name => new Piece.Requirement
                {
                    m_resItem = objectDB.GetItemPrefab(name).GetComponent<ItemDrop>(),
                    m_amount = RequiredItems.Amount(name),
                    m_amountPerLevel = RequiredUpgradeItems.Amount(name)
                }).ToArray();
            return recipe;
        }

        [HarmonyPatch(typeof(ZNetScene), "Awake")]
        private static class AddToZNetScene
        {
            private static void Postfix(ZNetScene __instance)
            {
                // Items come first, then PrefabManager's extra prefabs; m_namedPrefabs is keyed by
                // the name's stable hash, so a same-named prefab replaces the earlier one.
                foreach (GameObject prefab in RegisteredPrefabs.Concat(PrefabManager.Prefabs))
                {
                    __instance.m_prefabs.Add(prefab);
                    __instance.m_namedPrefabs[prefab.name.GetStableHashCode()] = prefab;
                }
            }
        }

        /// <summary>The items join ObjectDB; each crafting entry becomes a recipe.</summary>
        [HarmonyPatch(typeof(ObjectDB), "Awake")]
        private static class AddToObjectDB
        {
            private static void Postfix(ObjectDB __instance)
            {
                __instance.m_items.AddRange(RegisteredPrefabs);
                // Runs after the items are added and before CreateRecipe looks requirement prefabs
                // up by name.
                __instance.UpdateRegisters();
                foreach (Item item in registeredItems)
                {
                    // Cleared first, so an ObjectDB that wakes again gets fresh recipes and the
                    // toggle handler updates only these.
                    item.recipes.Clear();
                    item.recipes.AddRange(item.Crafting.Stations.Select(s => item.CreateRecipe(__instance, s.Table, s.Level)));
                    __instance.m_recipes.AddRange(item.recipes);
                }
            }
        }

        [HarmonyPatch(typeof(Localization), nameof(Localization.SetupLanguage))]
        private static class AddWords
        {
            private static void Postfix(Localization __instance, string language)
            {
                // Runs after every SetupLanguage, so switching language re-adds each token in the
                // new language, falling back to English.
                foreach (LocalizeKey key in registeredItems.SelectMany(item => new[] { item.Name, item.Description }))
                    __instance.AddWord(key.Key, key.For(language));
            }
        }
    }

    public static class PrefabManager
    {
        /// <summary>
        /// Cached by file name only, so a later call with the same file name returns the first
        /// bundle whatever its folder.
        /// </summary>
        private static readonly Dictionary<string, AssetBundle> bundles = new();
        internal static readonly List<GameObject> Prefabs = new();

        /// <summary>Loads the bundle embedded as &lt;folder&gt;.&lt;file&gt;, once per name.</summary>
        public static AssetBundle RegisterAssetBundle(string assetBundleFileName, string folderName = "assets")
        {
            if (bundles.TryGetValue(assetBundleFileName, out AssetBundle bundle)) return bundle;
            Assembly assembly = Assembly.GetExecutingAssembly();
            string resource = assembly.GetManifestResourceNames().Single(name => name.EndsWith(folderName + "." + assetBundleFileName));
            using System.IO.Stream stream = assembly.GetManifestResourceStream(resource);
            return bundles[assetBundleFileName] = AssetBundle.LoadFromStream(stream);
        }

        /// <summary>The prefab joins ZNetScene when it starts.</summary>
        public static GameObject RegisterPrefab(AssetBundle assets, string prefabName)
        {
            GameObject prefab = assets.LoadAsset<GameObject>(prefabName);
            // The AddToZNetScene postfix reads this list, so prefabs must be registered before
            // ZNetScene wakes.
            Prefabs.Add(prefab);
            return prefab;
        }
    }
}
