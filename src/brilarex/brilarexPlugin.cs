/*
 * Registers a Valheim BepInEx plugin that adds custom weapons and armor sets through ItemManager,
 * loading them from embedded asset bundles and giving each English and Spanish names and
 * descriptions. Awake does all setup in one pass. It creates a lockable configuration, builds
 * every item, and gives each a recipe toggle through the config helper at the bottom. It also
 * rewrites armor stats on some prefabs' shared item data and registers three shield effect
 * prefabs. It then applies Harmony patches and starts a file watcher that reloads the config file
 * when it is edited. OnDestroy saves the config file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using HarmonyLib;
using ItemManager;
using JetBrains.Annotations;
using LocalizationManager;
using PieceManager;
using ServerSync;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;
using TMPro;
using CraftingTable = ItemManager.CraftingTable;


namespace brilarex
{
    /// <summary>
    /// BepInEx reads this attribute to identify and load the plugin. The same ModGUID also names
    /// the Harmony instance, the ConfigSync object and the config file. Changing it moves saved
    /// settings to a new file name and stops matching with peers that still use the old identifier.
    /// </summary>
    [BepInPlugin(ModGUID, ModName, ModVersion)]
    public class brilarexPlugin : BaseUnityPlugin
    {
        /// <summary>
        /// Besides naming the plugin, this is the asset bundle name for every item built with
        /// ModName below, the bundle the shield effects come from, and the source name on this
        /// plugin's log lines.
        /// </summary>
        internal const string ModName = "brilarex";
        /// <summary>
        /// ConfigSync gets this value as both its current and its minimum required version. A peer
        /// reporting any lower version therefore fails the check, and raising it forces server and
        /// clients to update together.
        /// </summary>
        internal const string ModVersion = "1.0.6";
        internal const string Author = "Quanoren";
        /// <summary>
        /// Built at compile time from the author constant, a dot and ModName. It is the single key
        /// shared by the plugin attribute, the Harmony instance and ConfigSync.
        /// </summary>
        private const string ModGUID = Author + "." + ModName;
        /// <summary>
        /// The GUID plus ".cfg" is the name BepInEx gives this plugin's own Config file. That is
        /// why the watcher filter and the existence check below point at the same file that Config
        /// reads and writes.
        /// </summary>
        private static string ConfigFileName = ModGUID + ".cfg";
        /// <summary>
        /// Used only by ReadConfigValues to skip a reload when the file is absent. It is the config
        /// folder, the platform's directory separator and the file name joined by plain string
        /// concatenation.
        /// </summary>
        private static string ConfigFileFullPath = BepInEx.Paths.ConfigPath + Path.DirectorySeparatorChar + ConfigFileName;
        /// <summary>
        /// Starts empty, and is static so other classes of the plugin can read or set it without an
        /// instance.
        /// </summary>
        internal static string ConnectionError = "";
        /// <summary>
        /// Static so any class of the plugin can log under the ModName source; ReadConfigValues
        /// writes its debug and error lines through it.
        /// </summary>
        public static readonly ManualLogSource brilarexLogger =
        BepInEx.Logging.Logger.CreateLogSource(ModName);
        /// <summary>
        /// Harmony instance keyed by the GUID. PatchAll at the end of Awake applies this assembly's
        /// patches through it, so they are all grouped under that id.
        /// </summary>
        private readonly Harmony _harmony = new(ModGUID);
        /// <summary>
        /// One static sync object shared by the lock entry and by every entry the config helper
        /// creates. DisplayName is set to ModName, and the two version fields make the version
        /// check strict as set out on ModVersion.
        /// </summary>
        private static readonly ConfigSync ConfigSync = new(ModGUID) { DisplayName = ModName, CurrentVersion = ModVersion, MinimumRequiredVersion = ModVersion};
        /// <summary>
        /// Two-state switch used instead of bool for the lock and every recipe entry, so the config
        /// file shows On or Off. The explicit values pin Off to 0 and On to 1 whatever order the
        /// members are written in.
        /// </summary>
        public enum Toggle
        {
            On = 1,
            Off = 0
        }

        /// <summary>
        /// Holds settings that a configuration manager UI reads by field name through reflection,
        /// which is why each field carries UsedImplicitly. The nullable types let a field left
        /// unset mean "keep the default".
        /// </summary>
        private class ConfigurationManagerAttributes
        {
            [UsedImplicitly] public int? Order;
            [UsedImplicitly] public bool? Browsable;
            [UsedImplicitly] public string Category;
            /// <summary>
            /// Delegate that receives the entry to draw, so a custom editor can stand in for the
            /// default one.
            /// </summary>
            [UsedImplicitly] public Action<ConfigEntryBase> CustomDrawer;
        }

        /// <summary>
        /// Set once in Awake through the config helper and then registered as the lock. The
        /// null-forgiving initializer only silences the nullable warning, so the field is still
        /// null until Awake runs.
        /// </summary>
        private static ConfigEntry<Toggle> _serverConfigLocked = null!;
        /// <summary>
        /// Scratch slot reused by the knight and TRI armor blocks. Each block writes a new entry
        /// here, and the next statement hands it to that item's RecipeIsActive, so every item keeps
        /// its own entry. After Awake the field holds only the last entry bound, the one for
        /// TRI_Druidatriballegs.
        /// </summary>
        private static ConfigEntry<Toggle> _recipeIsActiveConfig = null!;
        /// <summary>
        /// Filled by SetupWatcher at the very end of Awake; until then it stays the null
        /// placeholder.
        /// </summary>
        private FileSystemWatcher _configWatcher = null!;

        /// <summary>
        /// Unity calls this once, when BepInEx creates the plugin component. The order of setup is:
        /// the lock entry, every item with its config entry, the shield effects, the cloth adapter,
        /// and only then Harmony patches and the watcher. Patching and reloading therefore start
        /// only after the item list is complete. An exception in any item block ends Awake early
        /// and skips everything after it, patches and watcher included.
        /// </summary>
        public void Awake()
        {
            // Loads LocalizationManager's translations as the first step, before any item strings
            // are assigned below.
            LocalizationManager.Localizer.Load();
            // The numeric prefix in the section name is only part of the text. This entry, like
            // every one made by the helper, is synced and gets the sync suffix on its description.
            // Its default of On means a fresh install starts locked.
            _serverConfigLocked = config("1 - General", "Lock Configuration", Toggle.On,
                "If on, the configuration is locked and can be changed by server admins only.");
            // Marks this entry as ServerSync's lock switch. The returned object is not needed, so
            // the discard underscore drops it.
            _ = ConfigSync.AddLockingConfigEntry(_serverConfigLocked);

   
            // Item configs
            var Sun_Garrasgogo = new Item(ModName, "Sun_Garrasgogo", "assets");
            // The Item above is loaded by prefab name from the bundle named ModName in the assets
            // folder. Name and Description take one call per language, here English and Spanish,
            // for the item's display text.
            Sun_Garrasgogo.Name.English("Gogo Claws");
            Sun_Garrasgogo.Name.Spanish("Garras Gogo");

            Sun_Garrasgogo.Description.English("Forged from silver drawn from the veins of the mountains and the remains of the Children of Fenring These claws do not merely cut flesh; they claim the primal spirit of the one who wields them.");
            Sun_Garrasgogo.Description.Spanish("Forjadas con la plata de las venas de la montaña y los restos de los Hijos de Fenring Estas garras no solo cortan la carne; reclaman el espíritu salvaje de aquel que las empuña.");

            // Crafted at the Forge, which must be at least level 2 for the recipe to show.
            Sun_Garrasgogo.Crafting.Add(CraftingTable.Forge, 2);
            // The first craft costs 18 Silver, 6 WolfClaw and 4 BoneFragments. These are the
            // game's item prefab names passed as strings, so a misspelled name is not caught at
            // compile time.
            Sun_Garrasgogo.RequiredItems.Add("Silver", 18);
            Sun_Garrasgogo.RequiredItems.Add("WolfClaw", 6);
            Sun_Garrasgogo.RequiredItems.Add("BoneFragments", 4);
            // Upgrade costs live in a separate list from the first craft's costs; here only Silver
            // is asked for when raising the item's quality.
            Sun_Garrasgogo.RequiredUpgradeItems.Add("Silver", 6);
            // Number of items one craft produces; every item in Awake uses 1.
            Sun_Garrasgogo.CraftAmount = 1;
            // The section is the prefab name and the key is IsRecipeEnabled, with a default of On.
            // If the config file already holds a value for this key, Bind returns the saved value
            // instead of the default.
            var _itemRecipe1 = config("Sun_Garrasgogo", "IsRecipeEnabled", Toggle.On, "Enable recipe for Garras Gogo");
            // ItemManager's RecipeIsActive takes the entry itself rather than its current value,
            // tying this recipe's availability to whatever the entry holds.
            Sun_Garrasgogo.RecipeIsActive = _itemRecipe1;

            // = Mandalorian Knight Set
            var SUN_CAPAMANDOCABALLERO = new Item(ModName, "SUN_CAPAMANDOCABALLERO", "assets");
            // Unlike the weapons further down, this set's blocks give no crafting station or
            // requirement lists. Each one sets the two languages, a craft amount of 1 and a recipe
            // toggle passed through the shared static slot.
            SUN_CAPAMANDOCABALLERO.Name.English("Mandalorian Knight Cloak");
            SUN_CAPAMANDOCABALLERO.Description.English("A heavy ceremonial cloak worn by Mandalorian knight-warriors.");
            SUN_CAPAMANDOCABALLERO.Name.Spanish("Capa de Caballero Mandaloriano");
            SUN_CAPAMANDOCABALLERO.Description.Spanish("Una capa ceremonial pesada usada por los caballeros mandalorianos.");
            SUN_CAPAMANDOCABALLERO.CraftAmount = 1;
            // Writes the shared slot. The very next statement must read it, because the following
            // block overwrites it; putting another block between these two lines would hand this
            // item the wrong entry.
            _recipeIsActiveConfig = config("SUN_CAPAMANDOCABALLERO", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            // RecipeIsActive receives the entry reference held in the slot at this moment, not the
            // slot itself, so later overwrites of the field leave this item's toggle untouched.
            SUN_CAPAMANDOCABALLERO.RecipeIsActive = _recipeIsActiveConfig;

            // The five chestplates that follow differ only in prefab name and texts: golden,
            // crystal, copper, silver and black metal. Each binds its own section named after its
            // prefab.
            var SUN_MANDOCABALLEROCHEST = new Item(ModName, "SUN_MANDOCABALLEROCHEST", "assets");
            SUN_MANDOCABALLEROCHEST.Name.English("Golden Chestplate of the Mandalorian Knight");
            SUN_MANDOCABALLEROCHEST.Description.English("A ceremonial golden chestplate worn by noble Mandalorian knights, symbol of rank and honor.");
            SUN_MANDOCABALLEROCHEST.Name.Spanish("Peto Dorado del Caballero Mandaloriano");
            SUN_MANDOCABALLEROCHEST.Description.Spanish("Un peto dorado ceremonial usado por nobles caballeros mandalorianos, símbolo de rango y honor.");
            SUN_MANDOCABALLEROCHEST.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROCHEST", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROCHEST.RecipeIsActive = _recipeIsActiveConfig;

            // Crystal chestplate; its toggle sits under its own prefab-named section, so disabling
            // it leaves the golden one's recipe alone.
            var SUN_MANDOCABALLEROCHESTA = new Item(ModName, "SUN_MANDOCABALLEROCHESTA", "assets");
            SUN_MANDOCABALLEROCHESTA.Name.English("Crystal Chestplate of the Mandalorian Knight");
            SUN_MANDOCABALLEROCHESTA.Description.English("A chestplate forged from reinforced crystal, shimmering with elegant clarity.");
            SUN_MANDOCABALLEROCHESTA.Name.Spanish("Peto de Cristal del Caballero Mandaloriano");
            SUN_MANDOCABALLEROCHESTA.Description.Spanish("Un peto forjado en cristal reforzado, brillante y elegante.");
            SUN_MANDOCABALLEROCHESTA.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROCHESTA", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROCHESTA.RecipeIsActive = _recipeIsActiveConfig;

            // Copper chestplate, built the same way; the order of these blocks has no effect
            // beyond the order in which the entries are bound.
            var SUN_MANDOCABALLEROCHESTC = new Item(ModName, "SUN_MANDOCABALLEROCHESTC", "assets");
            SUN_MANDOCABALLEROCHESTC.Name.English("Copper Chestplate of the Mandalorian Knight");
            SUN_MANDOCABALLEROCHESTC.Description.English("A chestplate reinforced with tempered copper, durable and reliable in battle.");
            SUN_MANDOCABALLEROCHESTC.Name.Spanish("Peto de Cobre del Caballero Mandaloriano");
            SUN_MANDOCABALLEROCHESTC.Description.Spanish("Un peto reforzado con cobre templado, resistente y confiable en combate.");
            SUN_MANDOCABALLEROCHESTC.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROCHESTC", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROCHESTC.RecipeIsActive = _recipeIsActiveConfig;

            // Silver chestplate; same slot-then-assign pairing as the blocks above.
            var SUN_MANDOCABALLEROCHESTP = new Item(ModName, "SUN_MANDOCABALLEROCHESTP", "assets");
            SUN_MANDOCABALLEROCHESTP.Name.English("Silver Chestplate of the Mandalorian Knight");
            SUN_MANDOCABALLEROCHESTP.Description.English("A polished silver chestplate worn by ceremonial honor guards.");
            SUN_MANDOCABALLEROCHESTP.Name.Spanish("Peto de Plata del Caballero Mandaloriano");
            SUN_MANDOCABALLEROCHESTP.Description.Spanish("Un peto de plata pulida usado por guardias ceremoniales mandalorianos.");
            SUN_MANDOCABALLEROCHESTP.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROCHESTP", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROCHESTP.RecipeIsActive = _recipeIsActiveConfig;

            // Black metal chestplate, the last of the five chest variants.
            var SUN_MANDOCABALLEROCHESTV = new Item(ModName, "SUN_MANDOCABALLEROCHESTV", "assets");
            SUN_MANDOCABALLEROCHESTV.Name.English("Black Metal Chestplate of the Mandalorian Knight");
            SUN_MANDOCABALLEROCHESTV.Description.English("A brutal black metal chestplate favored by seasoned warriors.");
            SUN_MANDOCABALLEROCHESTV.Name.Spanish("Peto de Metal Negro del Caballero Mandaloriano");
            SUN_MANDOCABALLEROCHESTV.Description.Spanish("Un peto de metal negro, brutal y usado por guerreros experimentados.");
            SUN_MANDOCABALLEROCHESTV.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROCHESTV", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROCHESTV.RecipeIsActive = _recipeIsActiveConfig;

            // The helmets follow the same scheme as the chestplates, with one extra helmet whose
            // display name uses the Sherk wording.
            var SUN_MANDOCABALLEROHELMET = new Item(ModName, "SUN_MANDOCABALLEROHELMET", "assets");
            SUN_MANDOCABALLEROHELMET.Name.English("Golden Helmet of the Mandalorian Knight");
            SUN_MANDOCABALLEROHELMET.Description.English("A ceremonial golden helmet symbolizing rank, honor, and Mandalorian tradition.");
            SUN_MANDOCABALLEROHELMET.Name.Spanish("Casco Dorado del Caballero Mandaloriano");
            SUN_MANDOCABALLEROHELMET.Description.Spanish("Un casco dorado ceremonial que simboliza rango, honor y la tradición mandaloriana.");
            SUN_MANDOCABALLEROHELMET.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROHELMET", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROHELMET.RecipeIsActive = _recipeIsActiveConfig;

            // Crystal helmet; its toggle is independent of the crystal chestplate's, even though
            // both share the key name IsRecipeEnabled, because the sections differ.
            var SUN_MANDOCABALLEROHELMETA = new Item(ModName, "SUN_MANDOCABALLEROHELMETA", "assets");
            SUN_MANDOCABALLEROHELMETA.Name.English("Crystal Helmet of the Mandalorian Knight");
            SUN_MANDOCABALLEROHELMETA.Description.English("A shining helmet crafted from reinforced crystal.");
            SUN_MANDOCABALLEROHELMETA.Name.Spanish("Casco de Cristal del Caballero Mandaloriano");
            SUN_MANDOCABALLEROHELMETA.Description.Spanish("Un casco brillante hecho de cristal reforzado.");
            SUN_MANDOCABALLEROHELMETA.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROHELMETA", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROHELMETA.RecipeIsActive = _recipeIsActiveConfig;

            // Copper helmet, same pattern.
            var SUN_MANDOCABALLEROHELMETC = new Item(ModName, "SUN_MANDOCABALLEROHELMETC", "assets");
            SUN_MANDOCABALLEROHELMETC.Name.English("Copper Helmet of the Mandalorian Knight");
            SUN_MANDOCABALLEROHELMETC.Description.English("A durable helmet reinforced with tempered copper.");
            SUN_MANDOCABALLEROHELMETC.Name.Spanish("Casco de Cobre del Caballero Mandaloriano");
            SUN_MANDOCABALLEROHELMETC.Description.Spanish("Un casco resistente reforzado con cobre templado.");
            SUN_MANDOCABALLEROHELMETC.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROHELMETC", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROHELMETC.RecipeIsActive = _recipeIsActiveConfig;

            // Silver helmet, same pattern.
            var SUN_MANDOCABALLEROHELMETP = new Item(ModName, "SUN_MANDOCABALLEROHELMETP", "assets");
            SUN_MANDOCABALLEROHELMETP.Name.English("Silver Helmet of the Mandalorian Knight");
            SUN_MANDOCABALLEROHELMETP.Description.English("A polished silver helmet worn by ceremonial guards.");
            SUN_MANDOCABALLEROHELMETP.Name.Spanish("Casco de Plata del Caballero Mandaloriano");
            SUN_MANDOCABALLEROHELMETP.Description.Spanish("Un casco de plata pulida usado por guardias ceremoniales.");
            SUN_MANDOCABALLEROHELMETP.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROHELMETP", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROHELMETP.RecipeIsActive = _recipeIsActiveConfig;

            // Only this helmet uses a different display-name wording; its config section still
            // follows its prefab name like the others.
            var SUN_MANDOCABALLEROHELMETSHERK = new Item(ModName, "SUN_MANDOCABALLEROHELMETSHERK", "assets");
            SUN_MANDOCABALLEROHELMETSHERK.Name.English("Black Metal Helmet of the Mandalorian Sherk");
            SUN_MANDOCABALLEROHELMETSHERK.Description.English("A brutal black metal helmet worn by the Sherk warriors of the Mandalorian order.");
            SUN_MANDOCABALLEROHELMETSHERK.Name.Spanish("Casco de Metal Negro del Mandaloriano Sherk");
            SUN_MANDOCABALLEROHELMETSHERK.Description.Spanish("Un casco brutal de metal negro usado por los guerreros Sherk de la orden Mandaloriana.");
            SUN_MANDOCABALLEROHELMETSHERK.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROHELMETSHERK", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROHELMETSHERK.RecipeIsActive = _recipeIsActiveConfig;

            // Black metal helmet, the last of the helmet variants.
            var SUN_MANDOCABALLEROHELMETV = new Item(ModName, "SUN_MANDOCABALLEROHELMETV", "assets");
            SUN_MANDOCABALLEROHELMETV.Name.English("Black Metal Helmet of the Mandalorian Knight");
            SUN_MANDOCABALLEROHELMETV.Description.English("A menacing helmet forged from hardened black metal.");
            SUN_MANDOCABALLEROHELMETV.Name.Spanish("Casco de Metal Negro del Caballero Mandaloriano");
            SUN_MANDOCABALLEROHELMETV.Description.Spanish("Un casco imponente forjado en metal negro endurecido.");
            SUN_MANDOCABALLEROHELMETV.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROHELMETV", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROHELMETV.RecipeIsActive = _recipeIsActiveConfig;

            // The greaves variants follow. The copper one is placed after black metal, which
            // changes nothing because each block binds and assigns its own entry.
            var SUN_MANDOCABALLEROLEGS = new Item(ModName, "SUN_MANDOCABALLEROLEGS", "assets");
            SUN_MANDOCABALLEROLEGS.Name.English("Golden Greaves of the Mandalorian Knight");
            SUN_MANDOCABALLEROLEGS.Description.English("Ceremonial golden greaves worn by noble Mandalorian knights.");
            SUN_MANDOCABALLEROLEGS.Name.Spanish("Grebas Doradas del Caballero Mandaloriano");
            SUN_MANDOCABALLEROLEGS.Description.Spanish("Grebas doradas ceremoniales usadas por los nobles caballeros mandalorianos.");
            SUN_MANDOCABALLEROLEGS.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROLEGS", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROLEGS.RecipeIsActive = _recipeIsActiveConfig;

            // Crystal greaves; same slot-then-assign pairing.
            var SUN_MANDOCABALLEROLEGSA = new Item(ModName, "SUN_MANDOCABALLEROLEGSA", "assets");
            SUN_MANDOCABALLEROLEGSA.Name.English("Crystal Greaves of the Mandalorian Knight");
            SUN_MANDOCABALLEROLEGSA.Description.English("Greaves forged from reinforced crystal, shimmering with refined elegance.");
            SUN_MANDOCABALLEROLEGSA.Name.Spanish("Grebas de Cristal del Caballero Mandaloriano");
            SUN_MANDOCABALLEROLEGSA.Description.Spanish("Grebas forjadas en cristal reforzado, brillando con una elegancia refinada.");
            SUN_MANDOCABALLEROLEGSA.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROLEGSA", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROLEGSA.RecipeIsActive = _recipeIsActiveConfig;

            // Silver greaves, same pattern.
            var SUN_MANDOCABALLEROLEGSP = new Item(ModName, "SUN_MANDOCABALLEROLEGSP", "assets");
            SUN_MANDOCABALLEROLEGSP.Name.English("Silver Greaves of the Mandalorian Knight");
            SUN_MANDOCABALLEROLEGSP.Description.English("Polished silver greaves worn by ceremonial Mandalorian honor guards.");
            SUN_MANDOCABALLEROLEGSP.Name.Spanish("Grebas de Plata del Caballero Mandaloriano");
            SUN_MANDOCABALLEROLEGSP.Description.Spanish("Grebas de plata pulida usadas por los guardias ceremoniales mandalorianos.");
            SUN_MANDOCABALLEROLEGSP.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROLEGSP", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROLEGSP.RecipeIsActive = _recipeIsActiveConfig;

            // Black metal greaves, same pattern.
            var SUN_MANDOCABALLEROLEGSV = new Item(ModName, "SUN_MANDOCABALLEROLEGSV", "assets");
            SUN_MANDOCABALLEROLEGSV.Name.English("Black Metal Greaves of the Mandalorian Knight");
            SUN_MANDOCABALLEROLEGSV.Description.English("Greaves forged from hardened black metal, built for harsh battle conditions.");
            SUN_MANDOCABALLEROLEGSV.Name.Spanish("Grebas de Metal Negro del Caballero Mandaloriano");
            SUN_MANDOCABALLEROLEGSV.Description.Spanish("Grebas forjadas en metal negro endurecido, hechas para las condiciones más duras del combate.");
            SUN_MANDOCABALLEROLEGSV.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROLEGSV", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROLEGSV.RecipeIsActive = _recipeIsActiveConfig;

            // Copper greaves; this is the last block of the knight set.
            var SUN_MANDOCABALLEROLEGSC = new Item(ModName, "SUN_MANDOCABALLEROLEGSC", "assets");
            SUN_MANDOCABALLEROLEGSC.Name.English("Copper Greaves of the Mandalorian Knight");
            SUN_MANDOCABALLEROLEGSC.Description.English("Greaves reinforced with tempered copper, balanced between protection and mobility.");
            SUN_MANDOCABALLEROLEGSC.Name.Spanish("Grebas de Cobre del Caballero Mandaloriano");
            SUN_MANDOCABALLEROLEGSC.Description.Spanish("Grebas reforzadas con cobre templado, equilibradas entre protección y movilidad.");
            SUN_MANDOCABALLEROLEGSC.CraftAmount = 1;
            _recipeIsActiveConfig = config("SUN_MANDOCABALLEROLEGSC", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            SUN_MANDOCABALLEROLEGSC.RecipeIsActive = _recipeIsActiveConfig;

            // = Skull Shaman Set
            var TRI_SkullShamanLegs = new Item(ModName, "TRI_SkullShamanLegs", "assets");
            // The skull shaman pieces keep the knight set's pattern, with a different description
            // wording on their toggles, plus one extra step at the end of each block.
            TRI_SkullShamanLegs.Name.English("Bonebound Greaves of the Skull Shaman");
            TRI_SkullShamanLegs.Description.English("Greaves wrapped in bones, fetishes, and dark hides, allowing the Skull Shaman to stride through ritual battlefields.");
            TRI_SkullShamanLegs.Name.Spanish("Grebas de Huesos del Chamán Calavera");
            TRI_SkullShamanLegs.Description.Spanish("Grebas envueltas en huesos, fetiches y pieles oscuras, que permiten al Chamán Calavera avanzar por campos de batalla rituales.");
            TRI_SkullShamanLegs.CraftAmount = 1;
            _recipeIsActiveConfig = config("TRI_SkullShamanLegs", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            TRI_SkullShamanLegs.RecipeIsActive = _recipeIsActiveConfig;
            // Registers the loaded prefab with MaterialReplacer in UseUnityShader mode. Of the TRI
            // items, only the three skull shaman pieces are registered this way.
            MaterialReplacer.RegisterGameObjectForShaderSwap(TRI_SkullShamanLegs.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // Chest piece of the skull shaman set; same steps, including the MaterialReplacer
            // registration.
            var TRI_SkullShamanChest = new Item(ModName, "TRI_SkullShamanChest", "assets");
            TRI_SkullShamanChest.Name.English("Boneweaver Chest of the Skull Shaman");
            TRI_SkullShamanChest.Description.English("A ritual chestpiece woven with bones, channeling ancient shamanic power.");
            TRI_SkullShamanChest.Name.Spanish("Peto Tejedor de Huesos del Chamán Calavera");
            TRI_SkullShamanChest.Description.Spanish("Un peto ritual tejido con huesos, canalizando antiguo poder chamánico.");
            TRI_SkullShamanChest.CraftAmount = 1;
            _recipeIsActiveConfig = config("TRI_SkullShamanChest", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            TRI_SkullShamanChest.RecipeIsActive = _recipeIsActiveConfig;
            MaterialReplacer.RegisterGameObjectForShaderSwap(TRI_SkullShamanChest.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // Helm of the skull shaman set, the third and last piece registered with
            // MaterialReplacer in this group.
            var TRI_SkullShamanHelm = new Item(ModName, "TRI_SkullShamanHelm", "assets");
            TRI_SkullShamanHelm.Name.English("Skullmask Helm of the Shaman");
            TRI_SkullShamanHelm.Description.English("A terrifying skull helm worn by those who commune with spirits and the dead.");
            TRI_SkullShamanHelm.Name.Spanish("Yelmo de Máscara Ósea del Chamán");
            TRI_SkullShamanHelm.Description.Spanish("Un yelmo de calavera aterrador usado por quienes se comunican con espíritus y los muertos.");
            TRI_SkullShamanHelm.CraftAmount = 1;
            _recipeIsActiveConfig = config("TRI_SkullShamanHelm", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            TRI_SkullShamanHelm.RecipeIsActive = _recipeIsActiveConfig;
            MaterialReplacer.RegisterGameObjectForShaderSwap(TRI_SkullShamanHelm.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // = Rex Set
            var TRI_Rexchest = new Item(ModName, "TRI_Rexchest", "assets");
            // The Rex set uses the same pattern as the knight set, with no MaterialReplacer
            // registration and no stats or recipe lists set here.
            TRI_Rexchest.Name.English("Direbeast Chest of the Rex");
            TRI_Rexchest.Description.English("A savage chestpiece fashioned from the hide and fangs of the Direbeast. Its presence alone asserts dominance over the wilds.");
            TRI_Rexchest.Name.Spanish("Peto de Bestia Aullante del Rex");
            TRI_Rexchest.Description.Spanish("Un peto salvaje hecho de piel y colmillos de la Bestia Aullante. Su sola presencia impone dominio sobre las tierras salvajes.");
            TRI_Rexchest.CraftAmount = 1;
            _recipeIsActiveConfig = config("TRI_Rexchest", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            TRI_Rexchest.RecipeIsActive = _recipeIsActiveConfig;

            // Rex helmet; its toggle is bound under the TRI_Rexhelmet section.
            var TRI_Rexhelmet = new Item(ModName, "TRI_Rexhelmet", "assets");
            TRI_Rexhelmet.Name.English("Direbeast Helm of the Rex");
            TRI_Rexhelmet.Description.English("A terrifying helm shaped like the snarling head of the Direbeast, worn only by apex hunters of the Rex tribe.");
            TRI_Rexhelmet.Name.Spanish("Yelmo de Bestia Aullante del Rex");
            TRI_Rexhelmet.Description.Spanish("Un yelmo aterrador con la forma de la cabeza enfurecida de la Bestia Aullante, usado solo por los cazadores supremos del clan Rex.");
            TRI_Rexhelmet.CraftAmount = 1;
            _recipeIsActiveConfig = config("TRI_Rexhelmet", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            TRI_Rexhelmet.RecipeIsActive = _recipeIsActiveConfig;

            // Rex greaves, the last of the three Rex pieces.
            var TRI_Rexlegs = new Item(ModName, "TRI_Rexlegs", "assets");
            TRI_Rexlegs.Name.English("Direbeast Greaves of the Rex");
            TRI_Rexlegs.Description.English("Greaves reinforced with bone plates and dark fur, crafted to enhance the brutal agility of Rex warriors.");
            TRI_Rexlegs.Name.Spanish("Grebas de Bestia Aullante del Rex");
            TRI_Rexlegs.Description.Spanish("Grebas reforzadas con placas óseas y pelaje oscuro, hechas para potenciar la agilidad brutal de los guerreros Rex.");
            TRI_Rexlegs.CraftAmount = 1;
            _recipeIsActiveConfig = config("TRI_Rexlegs", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            TRI_Rexlegs.RecipeIsActive = _recipeIsActiveConfig;

            // = Tribal Druid Set
            var TRI_DruidatribalCape = new Item(ModName, "TRI_DruidatribalCape", "assets");
            // The tribal druid set has four pieces, a cape included, all built like the Rex set.
            TRI_DruidatribalCape.Name.English("Feathered Cloak of the Tribal Druid");
            TRI_DruidatribalCape.Description.English("A cloak adorned with ritual feathers and wild furs, worn by druids who walk in harmony with the untamed world.");
            TRI_DruidatribalCape.Name.Spanish("Capa Plumeada del Druida Tribal");
            TRI_DruidatribalCape.Description.Spanish("Una capa adornada con plumas rituales y pieles salvajes, usada por druidas que caminan en armonía con el mundo indómito.");
            TRI_DruidatribalCape.CraftAmount = 1;
            _recipeIsActiveConfig = config("TRI_DruidatribalCape", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            TRI_DruidatribalCape.RecipeIsActive = _recipeIsActiveConfig;

            // Druid chest, same pattern.
            var TRI_DruidatribalChest = new Item(ModName, "TRI_DruidatribalChest", "assets");
            TRI_DruidatribalChest.Name.English("Wildheart Chest of the Tribal Druid");
            TRI_DruidatribalChest.Description.English("A chestpiece crafted from layered leather, bones, and ceremonial feathers, channeling the strength of the living forest.");
            TRI_DruidatribalChest.Name.Spanish("Peto del Corazón Salvaje del Druida Tribal");
            TRI_DruidatribalChest.Description.Spanish("Un peto hecho de cuero trenzado, huesos y plumas ceremoniales, que canaliza la fuerza del bosque viviente.");
            TRI_DruidatribalChest.CraftAmount = 1;
            _recipeIsActiveConfig = config("TRI_DruidatribalChest", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            TRI_DruidatribalChest.RecipeIsActive = _recipeIsActiveConfig;

            // Druid helmet, same pattern.
            var TRI_Druidatribalhelmet = new Item(ModName, "TRI_Druidatribalhelmet", "assets");
            TRI_Druidatribalhelmet.Name.English("Antler Crown of the Tribal Druid");
            TRI_Druidatribalhelmet.Description.English("A ceremonial helm crowned with carved antlers, symbolizing unity between druid and spirit-beast.");
            TRI_Druidatribalhelmet.Name.Spanish("Corona de Astas del Druida Tribal");
            TRI_Druidatribalhelmet.Description.Spanish("Un yelmo ceremonial coronado con astas talladas, símbolo de la unión entre el druida y el espíritu bestial.");
            TRI_Druidatribalhelmet.CraftAmount = 1;
            _recipeIsActiveConfig = config("TRI_Druidatribalhelmet", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            TRI_Druidatribalhelmet.RecipeIsActive = _recipeIsActiveConfig;

            // Druid greaves. This is the last block that uses the shared static slot; every later
            // item keeps its own local variable.
            var TRI_Druidatriballegs = new Item(ModName, "TRI_Druidatriballegs", "assets");
            TRI_Druidatriballegs.Name.English("Wildstride Greaves of the Tribal Druid");
            TRI_Druidatriballegs.Description.English("Light, flexible greaves made for silent travel through dense forests and sacred groves.");
            TRI_Druidatriballegs.Name.Spanish("Grebas de Zancada Salvaje del Druida Tribal");
            TRI_Druidatriballegs.Description.Spanish("Grebas ligeras y flexibles hechas para desplazarse en silencio por bosques densos y arboledas sagradas.");
            TRI_Druidatriballegs.CraftAmount = 1;
            _recipeIsActiveConfig = config("TRI_Druidatriballegs", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            TRI_Druidatriballegs.RecipeIsActive = _recipeIsActiveConfig;

            // = Beskar Dagger
            var beskarDagger = new Item(ModName, "SUN_BeskarDagger", "assets");
            // From here on, locals take readable names instead of the prefab name. The string
            // passed to the constructor is still what the bundle lookup and the config section
            // use.
            beskarDagger.Name.English("Beskar Dagger");
            beskarDagger.Description.English("A dagger forged from pure Beskar, light yet indestructible.");
            beskarDagger.Name.Spanish("Daga de Beskar");
            beskarDagger.Description.Spanish("Una daga forjada en puro Beskar, liviana pero indestructible.");

            // Forge level 4. The SNFX Amenhzor and Caossword blocks further down use exactly these
            // recipe numbers.
            beskarDagger.Crafting.Add(CraftingTable.Forge, 4);
            beskarDagger.RequiredItems.Add("BlackMetal", 10);
            beskarDagger.RequiredItems.Add("LinenThread", 5);
            beskarDagger.RequiredItems.Add("FineWood", 2);
            beskarDagger.RequiredUpgradeItems.Add("BlackMetal", 5);
            beskarDagger.RequiredUpgradeItems.Add("LinenThread", 3);
            beskarDagger.CraftAmount = 1;
            // Snapshot is ItemManager's call for rendering the item's icon from its prefab. Only
            // some weapons call it, and here it comes after the recipe lists are set.
            beskarDagger.Snapshot();
            var _itemRecipe2 = config("SUN_BeskarDagger", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            beskarDagger.RecipeIsActive = _itemRecipe2;

            // = Beskar Great Dagger
            var beskarGreatDagger = new Item(ModName, "SUN_BeskarDagger2H", "assets");
            // The great dagger asks for roughly twice the dagger: 20 BlackMetal, 8 LinenThread and
            // 5 FineWood, with upgrades of 10 BlackMetal and 5 LinenThread, at the same Forge
            // level 4.
            beskarGreatDagger.Name.English("Beskar Great Dagger");
            beskarGreatDagger.Description.English("A massive Beskar blade, wielded with both hands. Nearly unbreakable.");
            beskarGreatDagger.Name.Spanish("Gran Daga de Beskar");
            beskarGreatDagger.Description.Spanish("Una enorme hoja de Beskar, empuñada con ambas manos. Prácticamente irrompible.");

            beskarGreatDagger.Crafting.Add(CraftingTable.Forge, 4);
            beskarGreatDagger.RequiredItems.Add("BlackMetal", 20);
            beskarGreatDagger.RequiredItems.Add("LinenThread", 8);
            beskarGreatDagger.RequiredItems.Add("FineWood", 5);
            beskarGreatDagger.RequiredUpgradeItems.Add("BlackMetal", 10);
            beskarGreatDagger.RequiredUpgradeItems.Add("LinenThread", 5);
            beskarGreatDagger.CraftAmount = 1;
            var _itemRecipe3 = config("SUN_BeskarDagger2H", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            beskarGreatDagger.RecipeIsActive = _itemRecipe3;

            // = Beskar Sword
            var beskarSword = new Item(ModName, "SUN_beskarSWORD", "assets");
            beskarSword.Name.English("Beskar Sword");
            beskarSword.Description.English("A sword forged from pure Beskar alloy, empowered with Mistlands eitr.");
            beskarSword.Name.Spanish("Espada de Beskar");
            beskarSword.Description.Spanish("Una espada forjada en aleación de Beskar, potenciada con eitr de las Tierras Neblinosas.");

            // The sword moves to the BlackForge at level 1. Its requirement strings use the game's
            // prefab names, such as Eitr and Mandible.
            beskarSword.Crafting.Add(CraftingTable.BlackForge, 1);
            beskarSword.RequiredItems.Add("BlackMetal", 10);
            beskarSword.RequiredItems.Add("Eitr", 5);
            beskarSword.RequiredItems.Add("Mandible", 3);
            beskarSword.RequiredUpgradeItems.Add("Mandible", 5);
            beskarSword.RequiredUpgradeItems.Add("Eitr", 2);
            beskarSword.CraftAmount = 1;
            beskarSword.Snapshot();
            var _itemRecipe4 = config("SUN_beskarSWORD", "IsRecipeEnabled", Toggle.On, 
                "Enables crafting for this item.");
            beskarSword.RecipeIsActive = _itemRecipe4;

            // = Beskar Eitrblade
            var beskarEitrblade = new Item(ModName, "SUN_beskarSWORD1", "assets");
            // The Eitrblade repeats the sword's station and costs exactly; only its prefab, texts
            // and config section differ.
            beskarEitrblade.Name.English("Beskar Eitrblade");
            beskarEitrblade.Description.English("An enhanced Beskar blade infused with concentrated eitr, humming with arcane power.");
            beskarEitrblade.Name.Spanish("Hoja de Beskar Eitr");
            beskarEitrblade.Description.Spanish("Una hoja de Beskar mejorada, infundida con eitr concentrado y cargada de poder arcano.");

            beskarEitrblade.Crafting.Add(CraftingTable.BlackForge, 1);
            beskarEitrblade.RequiredItems.Add("BlackMetal", 10);
            beskarEitrblade.RequiredItems.Add("Eitr", 5);
            beskarEitrblade.RequiredItems.Add("Mandible", 3);
            beskarEitrblade.RequiredUpgradeItems.Add("Mandible", 5);
            beskarEitrblade.RequiredUpgradeItems.Add("Eitr", 2);
            beskarEitrblade.CraftAmount = 1;
            var _itemRecipe5 = config("SUN_beskarSWORD1", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            beskarEitrblade.RecipeIsActive = _itemRecipe5;
            // Here Snapshot follows the toggle assignment, whereas the sword calls it before;
            // neither call reads the other's result.
            beskarEitrblade.Snapshot();

            // = Daedri Fist
            var daedriFist = new Item(ModName, "Sun_Daedrifist", "assets");

            daedriFist.Name.English("Daedri Fist");
            daedriFist.Description.English("A brutal Ashlands weapon forged in daedric fire, radiating raw destructive force.");
            daedriFist.Name.Spanish("Puño Daedri");
            daedriFist.Description.Spanish("Un arma brutal de Ashlands forjada en fuego daédrico, que irradia una fuerza destructiva pura.");

            // BlackForge level 1. The upgrade costs (6, 4, 3) are half of the first craft's
            // FlametalNew, Eitr and CharredBone (12, 8, 5), rounded up.
            daedriFist.Crafting.Add(CraftingTable.BlackForge, 1);
            daedriFist.RequiredItems.Add("FlametalNew", 12);
            daedriFist.RequiredItems.Add("Eitr", 8);
            daedriFist.RequiredItems.Add("CharredBone", 5);
            daedriFist.RequiredUpgradeItems.Add("FlametalNew", 6);
            daedriFist.RequiredUpgradeItems.Add("Eitr", 4);
            daedriFist.RequiredUpgradeItems.Add("CharredBone", 3);
            daedriFist.CraftAmount = 1;
            var _itemRecipe6 = config("Sun_Daedrifist", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            daedriFist.RecipeIsActive = _itemRecipe6;

            // = Soulreaver Atgeir
            var soulreaverAtgeir = new Item(ModName, "TRI_AtgeirAshlandsSoulreaver", "assets");
            soulreaverAtgeir.Name.English("Soulreaver Atgeir");
            soulreaverAtgeir.Description.English("Forged from the shattered remains of a soul-devouring blade, this atgeir was reforged in Ashlands. It whispers of fallen kings, broken oaths, and the countless souls it once claimed.");

            soulreaverAtgeir.Name.Spanish("Atgeir Devora almas");
            soulreaverAtgeir.Description.Spanish("Forjado a partir de los restos destrozados de una hoja devoradora de almas, este atgeir fue reforjado en Ashlands. Susurra sobre reyes caídos, juramentos rotos y las innumerables almas que reclamó.");

            // The largest cost among the BlackForge weapons: 16 FlametalNew, 10 Eitr and 8
            // CharredBone, with upgrades of 8, 5 and 5.
            soulreaverAtgeir.Crafting.Add(CraftingTable.BlackForge, 1);
            soulreaverAtgeir.RequiredItems.Add("FlametalNew", 16);
            soulreaverAtgeir.RequiredItems.Add("Eitr", 10);
            soulreaverAtgeir.RequiredItems.Add("CharredBone", 8);
            soulreaverAtgeir.RequiredUpgradeItems.Add("FlametalNew", 8);
            soulreaverAtgeir.RequiredUpgradeItems.Add("Eitr", 5);
            soulreaverAtgeir.RequiredUpgradeItems.Add("CharredBone", 5);
            soulreaverAtgeir.CraftAmount = 1;
            soulreaverAtgeir.Snapshot();
            var _itemRecipe7 = config("TRI_AtgeirAshlandsSoulreaver", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            soulreaverAtgeir.RecipeIsActive = _itemRecipe7;

            // = Mountain Viking Set
            var VKE_Vikingmontainchest = new Item("medievaleras","VKE_Vikingmontainchest", "assets");
            VKE_Vikingmontainchest.Name.English("Mountain Viking Chest");
            VKE_Vikingmontainchest.Name.Spanish("Pechera Vikinga de Montaña");
            VKE_Vikingmontainchest.Description.English("A heavy chestpiece forged to withstand the frozen winds of the mountains.");
            VKE_Vikingmontainchest.Description.Spanish("Una pechera pesada forjada para resistir los vientos helados de la montaña.");
            // Forge level 2, as for every medievaleras chest, helmet and legs piece except where a
            // block says otherwise.
            VKE_Vikingmontainchest.Crafting.Add(CraftingTable.Forge, 2);

            // = configuración
            VKE_Vikingmontainchest.RequiredItems.Add("Silver", 26);
            VKE_Vikingmontainchest.RequiredItems.Add("WolfPelt", 6);
            VKE_Vikingmontainchest.RequiredUpgradeItems.Add("Silver", 8);
            VKE_Vikingmontainchest.CraftAmount = 1;
            // Reaches the prefab's ItemDrop component and edits its shared item data in place,
            // overriding whatever values the bundle stored. GetComponent returns null when the
            // prefab has no ItemDrop; this line would then throw and end Awake before the patches
            // and watcher are set up.
            var sharedData = VKE_Vikingmontainchest.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Armor and durability each grow by their per-level value for every quality step above
            // 1. At the cap of 4, this chest reaches 20 + 3 × 4 = 32 armor and 1400 + 3 × 260 =
            // 2180 durability.
            sharedData.m_armor = 20f; 
            sharedData.m_armorPerLevel = 4f; 
            sharedData.m_weight = 6f; 
            // Caps quality at 4, so the per-level values above are added at most three times.
            sharedData.m_maxQuality = 4;
            sharedData.m_maxDurability = 1400f; 
            sharedData.m_durabilityPerLevel = 260f; 
            // Recipe toggle for this chest. It lives in a local variable, so nothing else can
            // overwrite it before the assignment below.
            var _vikingMountainRecipeChest = config("VKE_Vikingmontainchest", "IsRecipeEnabled", Toggle.On, "Enable recipe for Mountain Viking Chest");
            VKE_Vikingmontainchest.RecipeIsActive = _vikingMountainRecipeChest;
            // Registered with MaterialReplacer after the stats edit. Every medievaleras piece in
            // Awake goes through this same call with UseUnityShader.
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_Vikingmontainchest.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var  VKE_Vikingmontainhelmet = new Item("medievaleras","VKE_Vikingmontainhelmet", "assets");
            VKE_Vikingmontainhelmet.Name.English("Mountain Viking Helmet");
            
            VKE_Vikingmontainhelmet.Name.Spanish("Casco Vikingo de Montaña");
            VKE_Vikingmontainhelmet.Description.English("A sturdy helmet crafted for warriors of the frozen peaks.");
            
            VKE_Vikingmontainhelmet.Description.Spanish("Un casco resistente forjado para los guerreros de las cumbres heladas.");
            VKE_Vikingmontainhelmet.Crafting.Add(CraftingTable.Forge, 2);

            // = configuración
            VKE_Vikingmontainhelmet.RequiredItems.Add("Silver", 18);
            VKE_Vikingmontainhelmet.RequiredItems.Add("WolfPelt", 4);
            VKE_Vikingmontainhelmet.RequiredUpgradeItems.Add("Silver", 6);
            VKE_Vikingmontainhelmet.CraftAmount = 1;
            var sharedData2 = VKE_Vikingmontainhelmet.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Helmet: 14 + 3 × 3 = 23 armor and 1100 + 3 × 200 = 1700 durability at quality 4.
            sharedData2.m_armor = 14f; 
            sharedData2.m_armorPerLevel = 3f; 
            sharedData2.m_weight = 3f; 
            sharedData2.m_maxQuality = 4;
            sharedData2.m_maxDurability = 1100f; 
            sharedData2.m_durabilityPerLevel = 200f; 
            var _vikingMountainRecipeHelm = config("VKE_Vikingmontainhelmet", "IsRecipeEnabled", Toggle.On, 
                "Enable recipe for Mountain Viking Helmet");
            VKE_Vikingmontainhelmet.RecipeIsActive = _vikingMountainRecipeHelm;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_Vikingmontainhelmet.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_Vikingmontainlegs = new Item("medievaleras","VKE_Vikingmontainlegs", "assets");
            VKE_Vikingmontainlegs.Name.English("Mountain Viking Legs");

            VKE_Vikingmontainlegs.Name.Spanish("Grebas Vikingas de Montaña");
            VKE_Vikingmontainlegs.Description.English("Heavy leggings designed for harsh mountain climates.");

            VKE_Vikingmontainlegs.Description.Spanish("Grebas pesadas diseñadas para los climas montañosos más hostiles.");
            VKE_Vikingmontainlegs.Crafting.Add(CraftingTable.Forge, 2);

            // = configuración
            VKE_Vikingmontainlegs.RequiredItems.Add("Silver", 22);
            VKE_Vikingmontainlegs.RequiredItems.Add("WolfPelt", 5);
            VKE_Vikingmontainlegs.RequiredUpgradeItems.Add("Silver", 7);
            VKE_Vikingmontainlegs.CraftAmount = 1;
            var sharedData3 = VKE_Vikingmontainlegs.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Legs: 16 + 3 × 3 = 25 armor and 1300 + 3 × 230 = 1990 durability at quality 4.
            sharedData3.m_armor = 16f; 
            sharedData3.m_armorPerLevel = 3f; 
            sharedData3.m_weight = 5f; 
            sharedData3.m_maxQuality = 4;
            sharedData3.m_maxDurability = 1300f; 
            sharedData3.m_durabilityPerLevel = 230f; 
            var _vikingMountainRecipeLegs = config("VKE_Vikingmontainlegs", "IsRecipeEnabled", Toggle.On, "Enable recipe for Mountain Viking Legs");
            VKE_Vikingmontainlegs.RecipeIsActive = _vikingMountainRecipeLegs;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_Vikingmontainlegs.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_Vikignmontaincape = new Item("medievaleras","VKE_Vikignmontaincape", "assets");
            VKE_Vikignmontaincape.Name.English("Mountain Viking Cape");
           
            VKE_Vikignmontaincape.Name.Spanish("Capa Vikinga de Montaña");
            VKE_Vikignmontaincape.Description.English("A thick fur-lined cape offering protection against icy winds.");
            
            VKE_Vikignmontaincape.Description.Spanish("Una capa gruesa forrada en piel que protege de los vientos helados.");
            // The capes in this armor group are made at the Workbench, level 2, rather than the
            // Forge.
            VKE_Vikignmontaincape.Crafting.Add(CraftingTable.Workbench, 2);

            // = configuración
            VKE_Vikignmontaincape.RequiredItems.Add("WolfPelt", 10);
            VKE_Vikignmontaincape.RequiredItems.Add("Silver", 8);
            VKE_Vikignmontaincape.RequiredUpgradeItems.Add("WolfPelt", 5);
            VKE_Vikignmontaincape.CraftAmount = 1;
            var sharedData4 = VKE_Vikignmontaincape.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Cape: 2 + 3 × 1 = 5 armor and 900 + 3 × 180 = 1440 durability at quality 4.
            sharedData4.m_armor = 2f; 
            sharedData4.m_armorPerLevel = 1f; 
            sharedData4.m_weight = 2f; 
            sharedData4.m_maxQuality = 4;
            sharedData4.m_maxDurability = 900f; 
            sharedData4.m_durabilityPerLevel = 180f; 
            var _vikingMountainRecipeCape = config("VKE_Vikignmontaincape", "IsRecipeEnabled", Toggle.On, 
                "Enable recipe for Mountain Viking Cape");
            VKE_Vikignmontaincape.RecipeIsActive = _vikingMountainRecipeCape;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_Vikignmontaincape.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            //Bear viking


            var VKE_Vikingbearchest = new Item("medievaleras","VKE_Vikingbearchest", "assets");
            VKE_Vikingbearchest.Name.English("Bear Viking Chest");
           
            VKE_Vikingbearchest.Name.Spanish("Pechera Vikinga del Oso");
            VKE_Vikingbearchest.Description.English("A heavy chestpiece made from bear hide, favored by the fiercest mountain warriors.");
            
            VKE_Vikingbearchest.Description.Spanish("Una pechera pesada hecha con piel de oso, usada por los guerreros más feroces de la montaña.");
            VKE_Vikingbearchest.Crafting.Add(CraftingTable.Forge, 2);

            // = configuración
            VKE_Vikingbearchest.RequiredItems.Add("Silver", 28);
            VKE_Vikingbearchest.RequiredItems.Add("WolfPelt", 4);
            VKE_Vikingbearchest.RequiredItems.Add("LeatherScraps", 6);
            VKE_Vikingbearchest.RequiredUpgradeItems.Add("Silver", 9);
            VKE_Vikingbearchest.CraftAmount = 1;
            var sharedData5 = VKE_Vikingbearchest.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Bear chest: 22 + 3 × 4 = 34 armor and 1500 + 3 × 280 = 2340 durability at quality 4,
            // the highest of the Silver chests here.
            sharedData5.m_armor = 22f; 
            sharedData5.m_armorPerLevel = 4f; 
            sharedData5.m_weight = 7f; 
            sharedData5.m_maxQuality = 4;
            sharedData5.m_maxDurability = 1500f; 
            sharedData5.m_durabilityPerLevel = 280f; 
            var _vikingBearRecipeChest = config("VKE_Vikingbearchest", "IsRecipeEnabled", Toggle.On,
                "Enable recipe for Bear Viking Chest");
            VKE_Vikingbearchest.RecipeIsActive = _vikingBearRecipeChest;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_Vikingbearchest.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_Vikingbearhelmet = new Item("medievaleras","VKE_Vikingbearhelmet", "assets");
            VKE_Vikingbearhelmet.Name.English("Bear Viking Helmet");
           
            VKE_Vikingbearhelmet.Name.Spanish("Casco Vikingo del Oso");
            VKE_Vikingbearhelmet.Description.English("A fearsome helmet adorned with bear motifs, symbol of raw strength.");
            
            VKE_Vikingbearhelmet.Description.Spanish("Un casco temible adornado con motivos de oso, símbolo de fuerza bruta.");
            VKE_Vikingbearhelmet.Crafting.Add(CraftingTable.Forge, 2);

            // = configuración
            VKE_Vikingbearhelmet.RequiredItems.Add("Silver", 20);
            VKE_Vikingbearhelmet.RequiredItems.Add("LeatherScraps", 8);
            VKE_Vikingbearhelmet.RequiredUpgradeItems.Add("Silver", 7);
            VKE_Vikingbearhelmet.CraftAmount = 1;
            var sharedData6 = VKE_Vikingbearhelmet.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Bear helmet: 15 + 3 × 3 = 24 armor and 1150 + 3 × 210 = 1780 durability; the weight
            // field takes fractions such as 3.5.
            sharedData6.m_armor = 15f; 
            sharedData6.m_armorPerLevel = 3f; 
            sharedData6.m_weight = 3.5f; 
            sharedData6.m_maxQuality = 4;
            sharedData6.m_maxDurability = 1150f; 
            sharedData6.m_durabilityPerLevel = 210f; 
            var _vikingBearRecipeHelm = config("VKE_Vikingbearhelmet", "IsRecipeEnabled", Toggle.On,
                "Enable recipe for Bear Viking Helmet");
            VKE_Vikingbearhelmet.RecipeIsActive = _vikingBearRecipeHelm;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_Vikingbearhelmet.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_Vikingbearlegs = new Item("medievaleras","VKE_Vikingbearlegs", "assets");
            VKE_Vikingbearlegs.Name.English("Bear Viking Legs");
            
            VKE_Vikingbearlegs.Name.Spanish("Grebas Vikingas del Oso");
            VKE_Vikingbearlegs.Description.English("Sturdy leg armor reinforced with thick bear hide.");
            
            VKE_Vikingbearlegs.Description.Spanish("Grebas robustas reforzadas con gruesa piel de oso.");
            VKE_Vikingbearlegs.Crafting.Add(CraftingTable.Forge, 2);

            // = configuración
            VKE_Vikingbearlegs.RequiredItems.Add("Silver", 24);
            VKE_Vikingbearlegs.RequiredItems.Add("LeatherScraps", 10);
            VKE_Vikingbearlegs.RequiredUpgradeItems.Add("Silver", 8);
            VKE_Vikingbearlegs.CraftAmount = 1;
            var sharedData7 = VKE_Vikingbearlegs.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Bear legs: 17 + 3 × 3 = 26 armor and 1350 + 3 × 240 = 2070 durability at quality 4.
            sharedData7.m_armor = 17f; 
            sharedData7.m_armorPerLevel = 3f; 
            sharedData7.m_weight = 5.5f; 
            sharedData7.m_maxQuality = 4;
            sharedData7.m_maxDurability = 1350f; 
            sharedData7.m_durabilityPerLevel = 240f; 
            var _vikingBearRecipeLegs = config("VKE_Vikingbearlegs", "IsRecipeEnabled", Toggle.On,
                "Enable recipe for Bear Viking Legs");
            VKE_Vikingbearlegs.RecipeIsActive = _vikingBearRecipeLegs;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_Vikingbearlegs.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_Vikignbearcape = new Item("medievaleras","VKE_Vikignbearcape", "assets");
            VKE_Vikignbearcape.Name.English("Bear Viking Cape");
           
            VKE_Vikignbearcape.Name.Spanish("Capa Vikinga del Oso");
            VKE_Vikignbearcape.Description.English("A massive bear-fur cape that radiates primal strength.");
            
            VKE_Vikignbearcape.Description.Spanish("Una enorme capa de piel de oso que irradia fuerza primitiva.");
            VKE_Vikignbearcape.Crafting.Add(CraftingTable.Workbench, 2);

            // = configuración
            VKE_Vikignbearcape.RequiredItems.Add("WolfPelt", 6);
            VKE_Vikignbearcape.RequiredItems.Add("LeatherScraps", 12);
            VKE_Vikignbearcape.RequiredUpgradeItems.Add("WolfPelt", 4);
            VKE_Vikignbearcape.CraftAmount = 1;
            var sharedData8 = VKE_Vikignbearcape.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Bear cape: 3 + 3 × 1 = 6 armor and 950 + 3 × 190 = 1520 durability at quality 4.
            sharedData8.m_armor = 3f; 
            sharedData8.m_armorPerLevel = 1f; 
            sharedData8.m_weight = 2.5f; 
            sharedData8.m_maxQuality = 4;
            sharedData8.m_maxDurability = 950f; 
            sharedData8.m_durabilityPerLevel = 190f; 
            var _vikingBearRecipeCape = config("VKE_Vikignbearcape", "IsRecipeEnabled", Toggle.On,
                "Enable recipe for Bear Viking Cape");
            VKE_Vikignbearcape.RecipeIsActive = _vikingBearRecipeCape;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_Vikignbearcape.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


            //village


            var VKE_Villagechest = new Item("medievaleras","VKE_Villagechest", "assets");
            VKE_Villagechest.Name.English("Village Chest");
          
            VKE_Villagechest.Name.Spanish("Pechera Aldeana");
            VKE_Villagechest.Description.English("A simple chestpiece worn by villagers and common folk.");
            
            VKE_Villagechest.Description.Spanish("Una pechera sencilla usada por aldeanos y gente común.");
            VKE_Villagechest.Crafting.Add(CraftingTable.Workbench, 2);

            // = configuración
            VKE_Villagechest.RequiredItems.Add("LeatherScraps", 10);
            VKE_Villagechest.RequiredItems.Add("DeerHide", 6);
            VKE_Villagechest.RequiredUpgradeItems.Add("LeatherScraps", 5);
            VKE_Villagechest.CraftAmount = 1;
            var sharedData9 = VKE_Villagechest.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Village chest: 8 + 3 × 2 = 14 armor and 900 + 3 × 180 = 1440 durability at quality
            // 4.
            sharedData9.m_armor = 8f; 
            sharedData9.m_armorPerLevel = 2f; 
            sharedData9.m_weight = 3.5f; 
            sharedData9.m_maxQuality = 4;
            sharedData9.m_maxDurability = 900f; 
            sharedData9.m_durabilityPerLevel = 180f; 
            var _villageRecipeChest = config("VKE_Villagechest", "IsRecipeEnabled", Toggle.On,
                "Enable recipe for Village Chest");
            VKE_Villagechest.RecipeIsActive = _villageRecipeChest;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_Villagechest.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_Villagelegs = new Item("medievaleras","VKE_Villagelegs", "assets");
            VKE_Villagelegs.Name.English("Village Legs");
            
            VKE_Villagelegs.Name.Spanish("Pantalones Aldeanos");
            VKE_Villagelegs.Description.English("Simple legwear made for daily work in the village.");
            
            VKE_Villagelegs.Description.Spanish("Ropa sencilla para las piernas, hecha para el trabajo diario en la aldea.");
            VKE_Villagelegs.Crafting.Add(CraftingTable.Workbench, 2);

            // = configuración
            VKE_Villagelegs.RequiredItems.Add("LeatherScraps", 8);
            VKE_Villagelegs.RequiredItems.Add("DeerHide", 4);
            VKE_Villagelegs.RequiredUpgradeItems.Add("LeatherScraps", 4);
            VKE_Villagelegs.CraftAmount = 1;
            var sharedData10 = VKE_Villagelegs.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Village legs: 6 + 3 × 2 = 12 armor and 850 + 3 × 160 = 1330 durability at quality 4.
            sharedData10.m_armor = 6f; 
            sharedData10.m_armorPerLevel = 2f; 
            sharedData10.m_weight = 3f; 
            sharedData10.m_maxQuality = 4;
            sharedData10.m_maxDurability = 850f; 
            sharedData10.m_durabilityPerLevel = 160f; 
            var _villageRecipeLegs = config("VKE_Villagelegs", "IsRecipeEnabled", Toggle.On,
                "Enable recipe for Village Legs");
            VKE_Villagelegs.RecipeIsActive = _villageRecipeLegs;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_Villagelegs.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


            //VikingClan

            var VKE_Vikingclanchest = new Item("medievaleras","VKE_Vikingclanchest", "assets");
            VKE_Vikingclanchest.Name.English("Viking Clan Chest");
           
            VKE_Vikingclanchest.Name.Spanish("Pechera del Clan Vikingo");
            VKE_Vikingclanchest.Description.English("A chestpiece bearing the marks and colors of a proud viking clan.");
            
            VKE_Vikingclanchest.Description.Spanish("Una pechera que porta las marcas y colores de un orgulloso clan vikingo.");
            VKE_Vikingclanchest.Crafting.Add(CraftingTable.Forge, 2);

            VKE_Vikingclanchest.RequiredItems.Add("Silver", 24);
            VKE_Vikingclanchest.RequiredItems.Add("WolfPelt", 5);
            VKE_Vikingclanchest.RequiredItems.Add("LeatherScraps", 6);
            VKE_Vikingclanchest.RequiredUpgradeItems.Add("Silver", 8);
            VKE_Vikingclanchest.CraftAmount = 1;
            var sharedData11 = VKE_Vikingclanchest.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Clan chest: 18 + 3 × 3 = 27 armor and 1350 + 3 × 240 = 2070 durability at quality 4.
            sharedData11.m_armor = 18f; 
            sharedData11.m_armorPerLevel = 3f; 
            sharedData11.m_weight = 6f; 
            sharedData11.m_maxQuality = 4;
            sharedData11.m_maxDurability = 1350f; 
            sharedData11.m_durabilityPerLevel = 240f; 
            var _vikingClanRecipeChest = config("VKE_Vikingclanchest", "IsRecipeEnabled", Toggle.On,
                "Enable recipe for Viking Clan Chest");
            VKE_Vikingclanchest.RecipeIsActive = _vikingClanRecipeChest;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_Vikingclanchest.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_Vikingclanhelmet = new Item("medievaleras","VKE_Vikingclanhelmet", "assets");
            VKE_Vikingclanhelmet.Name.English("Viking Clan Helmet");
            
            VKE_Vikingclanhelmet.Name.Spanish("Casco del Clan Vikingo");
            VKE_Vikingclanhelmet.Description.English("A helmet worn by seasoned warriors of the viking clans.");
            
            VKE_Vikingclanhelmet.Description.Spanish("Un casco usado por los guerreros experimentados de los clanes vikingos.");
            VKE_Vikingclanhelmet.Crafting.Add(CraftingTable.Forge, 2);

            VKE_Vikingclanhelmet.RequiredItems.Add("Silver", 18);
            VKE_Vikingclanhelmet.RequiredItems.Add("LeatherScraps", 8);
            VKE_Vikingclanhelmet.RequiredUpgradeItems.Add("Silver", 6);
            VKE_Vikingclanhelmet.CraftAmount = 1;
            var sharedData12 = VKE_Vikingclanhelmet.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Clan helmet: 14 + 3 × 3 = 23 armor and 1100 + 3 × 200 = 1700 durability, the same as
            // the mountain helmet.
            sharedData12.m_armor = 14f; 
            sharedData12.m_armorPerLevel = 3f; 
            sharedData12.m_weight = 3.5f; 
            sharedData12.m_maxQuality = 4;
            sharedData12.m_maxDurability = 1100f; 
            sharedData12.m_durabilityPerLevel = 200f; 
            var _vikingClanRecipeHelm = config("VKE_Vikingclanhelmet", "IsRecipeEnabled", Toggle.On,
                "Enable recipe for Viking Clan Helmet");
            VKE_Vikingclanhelmet.RecipeIsActive = _vikingClanRecipeHelm;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_Vikingclanhelmet.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_Vikingclanlegs = new Item("medievaleras","VKE_Vikingclanlegs", "assets");
            VKE_Vikingclanlegs.Name.English("Viking Clan Legs");

            VKE_Vikingclanlegs.Name.Spanish("Grebas del Clan Vikingo");
            VKE_Vikingclanlegs.Description.English("Leg armor crafted for long marches and clan warfare.");

            VKE_Vikingclanlegs.Description.Spanish("Armadura para las piernas forjada para largas marchas y guerras de clan.");
            VKE_Vikingclanlegs.Crafting.Add(CraftingTable.Forge, 2);

            VKE_Vikingclanlegs.RequiredItems.Add("Silver", 22);
            VKE_Vikingclanlegs.RequiredItems.Add("LeatherScraps", 10);
            VKE_Vikingclanlegs.RequiredUpgradeItems.Add("Silver", 7);
            VKE_Vikingclanlegs.CraftAmount = 1;
            var sharedData13 = VKE_Vikingclanlegs.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Clan legs: 16 + 3 × 3 = 25 armor and 1300 + 3 × 230 = 1990 durability at quality 4.
            sharedData13.m_armor = 16f; 
            sharedData13.m_armorPerLevel = 3f; 
            sharedData13.m_weight = 5.5f; 
            sharedData13.m_maxQuality = 4;
            sharedData13.m_maxDurability = 1300f; 
            sharedData13.m_durabilityPerLevel = 230f; 
            var _vikingClanRecipeLegs = config("VKE_Vikingclanlegs", "IsRecipeEnabled", Toggle.On,
                "Enable recipe for Viking Clan Legs");
            VKE_Vikingclanlegs.RecipeIsActive = _vikingClanRecipeLegs;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_Vikingclanlegs.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_Vikignclancape = new Item("medievaleras","VKE_Vikignclancape", "assets");
            VKE_Vikignclancape.Name.English("Viking Clan Cape");
           
            VKE_Vikignclancape.Name.Spanish("Capa del Clan Vikingo");
            VKE_Vikignclancape.Description.English("A ceremonial cape representing loyalty to a viking clan.");
           
            VKE_Vikignclancape.Description.Spanish("Una capa ceremonial que representa la lealtad a un clan vikingo.");
            VKE_Vikignclancape.Crafting.Add(CraftingTable.Workbench, 2);

            VKE_Vikignclancape.RequiredItems.Add("WolfPelt", 6);
            VKE_Vikignclancape.RequiredItems.Add("LeatherScraps", 10);
            VKE_Vikignclancape.RequiredUpgradeItems.Add("WolfPelt", 4);
            VKE_Vikignclancape.CraftAmount = 1;
            var sharedData14 = VKE_Vikignclancape.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Clan cape: 3 + 3 × 1 = 6 armor and 950 + 3 × 190 = 1520 durability, the same numbers
            // as the bear cape.
            sharedData14.m_armor = 3f; 
            sharedData14.m_armorPerLevel = 1f; 
            sharedData14.m_weight = 2.5f; 
            sharedData14.m_maxQuality = 4;
            sharedData14.m_maxDurability = 950f; 
            sharedData14.m_durabilityPerLevel = 190f; 
            var _vikingClanRecipeCape = config("VKE_Vikignclancape", "IsRecipeEnabled", Toggle.On,
                "Enable recipe for Viking Clan Cape");
            VKE_Vikignclancape.RecipeIsActive = _vikingClanRecipeCape;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_Vikignclancape.Prefab, MaterialReplacer.ShaderType.UseUnityShader);


            //wolftesst
            var VKE_VikingWolfHelmet = new Item("medievaleras","VKE_VikingWolfHelmet", "assets");
            VKE_VikingWolfHelmet.Name.English("Viking Wolf Helmet");
            
            VKE_VikingWolfHelmet.Name.Spanish("Casco Vikingo del Lobo");
            VKE_VikingWolfHelmet.Description.English("A fierce helmet crafted from wolf hide, worn by hunters of the frozen lands.");
            
            VKE_VikingWolfHelmet.Description.Spanish("Un casco feroz hecho con piel de lobo, usado por cazadores de las tierras heladas.");
            VKE_VikingWolfHelmet.Crafting.Add(CraftingTable.Forge, 2);

            VKE_VikingWolfHelmet.RequiredItems.Add("Silver", 20);
            VKE_VikingWolfHelmet.RequiredItems.Add("WolfPelt", 6);
            VKE_VikingWolfHelmet.RequiredUpgradeItems.Add("Silver", 6);
            VKE_VikingWolfHelmet.CraftAmount = 1;
            var sharedData15 = VKE_VikingWolfHelmet.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Wolf helmet: 15 + 3 × 3 = 24 armor and 1150 + 3 × 210 = 1780 durability at quality
            // 4.
            sharedData15.m_armor = 15f; 
            sharedData15.m_armorPerLevel = 3f; 
            sharedData15.m_weight = 3.5f; 
            sharedData15.m_maxQuality = 4;
            sharedData15.m_maxDurability = 1150f; 
            sharedData15.m_durabilityPerLevel = 210f; 
            var _vikingWolfRecipeHelm = config("VKE_VikingWolfHelmet", "IsRecipeEnabled", Toggle.On,
                "Enable recipe for Viking Wolf Helmet");
            VKE_VikingWolfHelmet.RecipeIsActive = _vikingWolfRecipeHelm;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_VikingWolfHelmet.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_VikingWolfHelmetWhite = new Item("medievaleras","VKE_VikingWolfHelmetWhite", "assets");
            VKE_VikingWolfHelmetWhite.Name.English("White Viking Wolf Helmet");
           
            VKE_VikingWolfHelmetWhite.Name.Spanish("Casco Vikingo del Lobo Blanco");
            VKE_VikingWolfHelmetWhite.Description.English("A rare white wolf helmet symbolizing dominance and honor.");
           
            VKE_VikingWolfHelmetWhite.Description.Spanish("Un raro casco de lobo blanco que simboliza dominio y honor.");
            VKE_VikingWolfHelmetWhite.Crafting.Add(CraftingTable.Forge, 2);

            VKE_VikingWolfHelmetWhite.RequiredItems.Add("Silver", 22);
            VKE_VikingWolfHelmetWhite.RequiredItems.Add("WolfPelt", 6);
            VKE_VikingWolfHelmetWhite.RequiredUpgradeItems.Add("Silver", 7);
            VKE_VikingWolfHelmetWhite.CraftAmount = 1;
            var sharedData16 = VKE_VikingWolfHelmetWhite.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // White wolf helmet: 16 + 3 × 3 = 25 armor and 1200 + 3 × 220 = 1860 durability at
            // quality 4.
            sharedData16.m_armor = 16f; 
            sharedData16.m_armorPerLevel = 3f; 
            sharedData16.m_weight = 3.6f; 
            sharedData16.m_maxQuality = 4;
            sharedData16.m_maxDurability = 1200f; 
            sharedData16.m_durabilityPerLevel = 220f; 
            var _vikingWolfRecipeHelmWhite = config("VKE_VikingWolfHelmetWhite", "IsRecipeEnabled", Toggle.On,
                "Enable recipe for White Viking Wolf Helmet");
            VKE_VikingWolfHelmetWhite.RecipeIsActive = _vikingWolfRecipeHelmWhite;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_VikingWolfHelmetWhite.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_VikingWolfChest = new Item("medievaleras","VKE_VikingWolfChest", "assets");
            // The lamellar chest takes four materials, Iron among them, on top of Silver.
            VKE_VikingWolfChest.Name.English("Viking Lamellar Chest");
            
            VKE_VikingWolfChest.Name.Spanish("Pechera Lamelar Vikinga");
            VKE_VikingWolfChest.Description.English("Heavy lamellar armor forged from steel, leather, and silver.");
            
            VKE_VikingWolfChest.Description.Spanish("Armadura lamelar pesada forjada con acero, cuero y plata.");
            VKE_VikingWolfChest.Crafting.Add(CraftingTable.Forge, 2);

            VKE_VikingWolfChest.RequiredItems.Add("Silver", 20);
            VKE_VikingWolfChest.RequiredItems.Add("Iron", 10);
            VKE_VikingWolfChest.RequiredItems.Add("LinenThread", 10);
            VKE_VikingWolfChest.RequiredItems.Add("LeatherScraps", 6);
            VKE_VikingWolfChest.RequiredUpgradeItems.Add("Silver", 6);
            VKE_VikingWolfChest.CraftAmount = 1;
            var sharedData17 = VKE_VikingWolfChest.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Lamellar chest: 22 + 3 × 3 = 31 armor and 1400 + 3 × 260 = 2180 durability at
            // quality 4.
            sharedData17.m_armor = 22f; 
            sharedData17.m_armorPerLevel = 3f; 
            sharedData17.m_weight = 8f; 
            sharedData17.m_maxQuality = 4;
            sharedData17.m_maxDurability = 1400f; 
            sharedData17.m_durabilityPerLevel = 260f; 
            // The movement modifier is a fraction of speed, so -0.03 slows the wearer by 3% while
            // worn.
            sharedData17.m_movementModifier = -0.03f;
            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_VikingWolfChest.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_VikignWolfcape = new Item("medievaleras","VKE_VikignWolfcape", "assets");
            VKE_VikignWolfcape.Name.English("Northern Fur Cape");
           
            VKE_VikignWolfcape.Name.Spanish("Capa de Piel del Norte");
            VKE_VikignWolfcape.Description.English("A heavy fur cape that protects its wearer from the northern cold.");
          
            VKE_VikignWolfcape.Description.Spanish("Una pesada capa de piel que protege a su portador del frío del norte.");
            // This cape needs Workbench level 4, unlike the level 2 capes above, and takes LoxPelt
            // among its costs.
            VKE_VikignWolfcape.Crafting.Add(CraftingTable.Workbench, 4);

            VKE_VikignWolfcape.RequiredItems.Add("LeatherScraps", 10);
            VKE_VikignWolfcape.RequiredItems.Add("LoxPelt", 4);
            VKE_VikignWolfcape.RequiredItems.Add("LinenThread", 6);
            VKE_VikignWolfcape.RequiredItems.Add("Iron", 2);
            VKE_VikignWolfcape.RequiredUpgradeItems.Add("LeatherScraps", 4);
            VKE_VikignWolfcape.CraftAmount = 1;
            var _itemRecipeVike = config("VKE_VikignWolfcape", "IsRecipeEnabled", Toggle.On, 
                "Determines if the recipe is enabled for this prefab");
            VKE_VikignWolfcape.RecipeIsActive = _itemRecipeVike;

            var sharedData18 = VKE_VikignWolfcape.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // With 0 armor per level, this cape stays at 1 armor at every quality, while its
            // durability still climbs to 1000 + 3 × 200 = 1600.
            sharedData18.m_armor = 1f; 
            sharedData18.m_armorPerLevel = 0f; 
            sharedData18.m_weight = 2.5f; 
            sharedData18.m_maxQuality = 4;
            sharedData18.m_maxDurability = 1000f; 
            sharedData18.m_durabilityPerLevel = 200f; 

            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_VikignWolfcape.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_VikingWolflegs = new Item("medievaleras","VKE_VikingWolflegs", "assets");
            VKE_VikingWolflegs.Name.English("Viking Lamellar Legs");
          
            VKE_VikingWolflegs.Name.Spanish("Grebas Lamelar Vikingas");
            VKE_VikingWolflegs.Description.English("Reinforced lamellar leggings designed for disciplined warriors.");

            VKE_VikingWolflegs.Description.Spanish("Grebas lamelares reforzadas diseñadas para guerreros disciplinados.");
            VKE_VikingWolflegs.Crafting.Add(CraftingTable.Forge, 2);

            VKE_VikingWolflegs.RequiredItems.Add("Iron", 10);
            VKE_VikingWolflegs.RequiredItems.Add("LinenThread", 10);
            VKE_VikingWolflegs.RequiredItems.Add("LeatherScraps", 6);
            VKE_VikingWolflegs.RequiredItems.Add("Silver", 6);
            VKE_VikingWolflegs.RequiredUpgradeItems.Add("Iron", 4);
            VKE_VikingWolflegs.CraftAmount = 1;
            var _itemRecipeVike1 = config("VKE_VikingWolflegs", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            VKE_VikingWolflegs.RecipeIsActive = _itemRecipeVike1;

            var sharedData20 = VKE_VikingWolflegs.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Lamellar legs: 16 + 3 × 3 = 25 armor and 1200 + 3 × 220 = 1860 durability, with a 1%
            // slowdown.
            sharedData20.m_armor = 16f;
            sharedData20.m_armorPerLevel = 3f;
            sharedData20.m_weight = 5f;
            sharedData20.m_maxQuality = 4;
            sharedData20.m_maxDurability = 1200f;
            sharedData20.m_durabilityPerLevel = 220f;
            sharedData20.m_movementModifier = -0.01f;

            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_VikingWolflegs.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            // The shaman pieces are paid mainly in Iron and LinenThread; their upgrades ask only
            // for Iron, or LinenThread for the cape.
            var VKE_VikingShamanLegs = new Item("medievaleras","VKE_VikingShamanLegs", "assets");
            VKE_VikingShamanLegs.Name.English("Viking Shaman Legs");
           
            VKE_VikingShamanLegs.Name.Spanish("Grebas Chamán Vikingas");
            VKE_VikingShamanLegs.Description.English("Mystic leggings worn by Viking shamans, reinforced for harsh rituals.");
            
            VKE_VikingShamanLegs.Description.Spanish("Grebas místicas usadas por chamanes vikingos, reforzadas para rituales duros.");
            VKE_VikingShamanLegs.Crafting.Add(CraftingTable.Forge, 2);

            VKE_VikingShamanLegs.RequiredItems.Add("Iron", 8);
            VKE_VikingShamanLegs.RequiredItems.Add("LinenThread", 12);
            VKE_VikingShamanLegs.RequiredItems.Add("LeatherScraps", 6);
            VKE_VikingShamanLegs.RequiredItems.Add("Silver", 4);
            VKE_VikingShamanLegs.RequiredUpgradeItems.Add("Iron", 3);
            VKE_VikingShamanLegs.CraftAmount = 1;
            var _itemRecipeVike2 = config("VKE_VikingShamanLegs", "IsRecipeEnabled", Toggle.On, 
                "Determines if the recipe is enabled for this prefab");
            VKE_VikingShamanLegs.RecipeIsActive = _itemRecipeVike2;

            var sharedData21 = VKE_VikingShamanLegs.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Shaman legs: 14 + 3 × 3 = 23 armor and 1100 + 3 × 200 = 1700 durability, with a 1%
            // slowdown.
            sharedData21.m_armor = 14f;
            sharedData21.m_armorPerLevel = 3f;
            sharedData21.m_weight = 4.5f;
            sharedData21.m_maxQuality = 4;
            sharedData21.m_maxDurability = 1100f;
            sharedData21.m_durabilityPerLevel = 200f;
            sharedData21.m_movementModifier = -0.01f;

            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_VikingShamanLegs.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_VikingShamanHelmet = new Item("medievaleras","VKE_VikingShamanHelmet", "assets");
            VKE_VikingShamanHelmet.Name.English("Viking Shaman Helmet");
           
            VKE_VikingShamanHelmet.Name.Spanish("Casco Chamán Vikingo");
            VKE_VikingShamanHelmet.Description.English("A ritual helm adorned for shamanic rites, offering sturdy protection.");
            
            VKE_VikingShamanHelmet.Description.Spanish("Yelmo ritual adornado para ritos chamánicos, ofrece protección resistente.");
            VKE_VikingShamanHelmet.Crafting.Add(CraftingTable.Forge, 2);

            VKE_VikingShamanHelmet.RequiredItems.Add("Iron", 10);
            VKE_VikingShamanHelmet.RequiredItems.Add("LinenThread", 8);
            VKE_VikingShamanHelmet.RequiredItems.Add("LeatherScraps", 4);
            VKE_VikingShamanHelmet.RequiredItems.Add("Silver", 6);
            VKE_VikingShamanHelmet.RequiredUpgradeItems.Add("Iron", 4);
            VKE_VikingShamanHelmet.CraftAmount = 1;
            var _itemRecipeVike3 = config("VKE_VikingShamanHelmet", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            VKE_VikingShamanHelmet.RecipeIsActive = _itemRecipeVike3;

            var sharedData22 = VKE_VikingShamanHelmet.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Shaman helmet: 16 + 3 × 3 = 25 armor and 1200 + 3 × 220 = 1860 durability. No
            // movement modifier is written, so the prefab keeps its own value.
            sharedData22.m_armor = 16f;
            sharedData22.m_armorPerLevel = 3f;
            sharedData22.m_weight = 3f;
            sharedData22.m_maxQuality = 4;
            sharedData22.m_maxDurability = 1200f;
            sharedData22.m_durabilityPerLevel = 220f;

            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_VikingShamanHelmet.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_VikingShamanChest = new Item("medievaleras","VKE_VikingShamanChest", "assets");
            VKE_VikingShamanChest.Name.English("Viking Shaman Chest");
           
            VKE_VikingShamanChest.Name.Spanish("Pechera Chamán Vikinga");
            VKE_VikingShamanChest.Description.English("A ritual chestpiece worn by Viking shamans, infused with ancient protection.");
            
            VKE_VikingShamanChest.Description.Spanish("Pechera ritual usada por chamanes vikingos, imbuida con protección ancestral.");
            VKE_VikingShamanChest.Crafting.Add(CraftingTable.Forge, 2);

            VKE_VikingShamanChest.RequiredItems.Add("Iron", 12);
            VKE_VikingShamanChest.RequiredItems.Add("LinenThread", 14);
            VKE_VikingShamanChest.RequiredItems.Add("LeatherScraps", 8);
            VKE_VikingShamanChest.RequiredItems.Add("Silver", 6);
            VKE_VikingShamanChest.RequiredUpgradeItems.Add("Iron", 4);
            VKE_VikingShamanChest.CraftAmount = 1;
            var _itemRecipeVike4 = config("VKE_VikingShamanChest", "IsRecipeEnabled", Toggle.On,
                "Determines if the recipe is enabled for this prefab");
            VKE_VikingShamanChest.RecipeIsActive = _itemRecipeVike4;

            var sharedData23 = VKE_VikingShamanChest.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Shaman chest: 18 + 3 × 3 = 27 armor and 1300 + 3 × 240 = 2020 durability, with a 2%
            // slowdown.
            sharedData23.m_armor = 18f;
            sharedData23.m_armorPerLevel = 3f;
            sharedData23.m_weight = 6f;
            sharedData23.m_maxQuality = 4;
            sharedData23.m_maxDurability = 1300f;
            sharedData23.m_durabilityPerLevel = 240f;
            sharedData23.m_movementModifier = -0.02f;

            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_VikingShamanChest.Prefab, MaterialReplacer.ShaderType.UseUnityShader);
            var VKE_VikignshamanCape = new Item("medievaleras","VKE_VikignshamanCape", "assets");
            VKE_VikignshamanCape.Name.English("Viking Shaman Cape");
            
            VKE_VikignshamanCape.Name.Spanish("Capa Chamán Vikinga");
            VKE_VikignshamanCape.Description.English("A weathered ritual cape used by Viking shamans to endure the wilds.");
           
            VKE_VikignshamanCape.Description.Spanish("Capa ritual desgastada usada por chamanes vikingos para resistir la naturaleza.");
            VKE_VikignshamanCape.Crafting.Add(CraftingTable.Workbench, 2);

            VKE_VikignshamanCape.RequiredItems.Add("LinenThread", 10);
            VKE_VikignshamanCape.RequiredItems.Add("LeatherScraps", 6);
            VKE_VikignshamanCape.RequiredItems.Add("Silver", 2);
            VKE_VikignshamanCape.RequiredUpgradeItems.Add("LinenThread", 4);
            VKE_VikignshamanCape.CraftAmount = 1;
            // The section name is the string written here, independent of the prefab name passed
            // to the Item constructor above; users find this toggle under this text.
            var _itemRecipeVike5 = config("VKE_VikingShamanCape", "IsRecipeEnabled", Toggle.On, 
                "Determines if the recipe is enabled for this prefab");
            VKE_VikignshamanCape.RecipeIsActive = _itemRecipeVike5;

            var sharedData24 = VKE_VikignshamanCape.Prefab.GetComponent<ItemDrop>().m_itemData.m_shared;
            // Shaman cape: 1 + 3 × 1 = 4 armor and 800 + 3 × 150 = 1250 durability. The movement
            // modifier is written as 0 rather than left to the prefab.
            sharedData24.m_armor = 1f;
            sharedData24.m_armorPerLevel = 1f;
            sharedData24.m_weight = 1.5f;
            sharedData24.m_maxQuality = 4;
            sharedData24.m_maxDurability = 800f;
            sharedData24.m_durabilityPerLevel = 150f;
            sharedData24.m_movementModifier = 0f;

            MaterialReplacer.RegisterGameObjectForShaderSwap(VKE_VikignshamanCape.Prefab, MaterialReplacer.ShaderType.UseUnityShader);

            // Sheild Recources
            PrefabManager.RegisterPrefab(PrefabManager.RegisterAssetBundle(ModName, 
                    "assets"), "fx_shield_startV1");

            // The three effect prefabs are taken from the main bundle by name and registered with
            // the game through PieceManager. Nothing in Awake attaches them to an item, so
            // whatever uses them must find them by these names.
            PrefabManager.RegisterPrefab(PrefabManager.RegisterAssetBundle(ModName, 
                    "assets"), "fx_StaffShield_Break1");

            // Third effect prefab, registered the same way; each call passes the same bundle name
            // and folder.
            PrefabManager.RegisterPrefab(PrefabManager.RegisterAssetBundle(ModName, 
                    "assets"), "fx_StaffShield_Hit1");


            # region SNFXTools

            // = Amenhzor
            var SNFX_Amenhzor = new Item(ModName, "SNFX_Amenhzor", "assets");
            // The SNFX weapons reuse the ModName bundle and the Forge level 4 dagger-style recipe,
            // differing mainly in BlackMetal and FineWood counts.
            SNFX_Amenhzor.Name.English("Amenhzor");
            SNFX_Amenhzor.Description.English("A legendary weapon of dark origins.");
            SNFX_Amenhzor.Name.Spanish("Amenhzor");
            SNFX_Amenhzor.Description.Spanish("Un arma legendaria de orígenes oscuros.");
            
            SNFX_Amenhzor.Crafting.Add(CraftingTable.Forge, 4);
            SNFX_Amenhzor.RequiredItems.Add("BlackMetal", 10);
            SNFX_Amenhzor.RequiredItems.Add("LinenThread", 5);
            SNFX_Amenhzor.RequiredItems.Add("FineWood", 2);
            SNFX_Amenhzor.RequiredUpgradeItems.Add("BlackMetal", 5);
            SNFX_Amenhzor.RequiredUpgradeItems.Add("LinenThread", 3);
            
            SNFX_Amenhzor.CraftAmount = 1;
            SNFX_Amenhzor.Snapshot();
            var _itemRecipe11 = config("SNFX_Amenhzor", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            SNFX_Amenhzor.RecipeIsActive = _itemRecipe11;

            // = Amenhzor Awakened
            var SNFX_Amenhzor1 = new Item(ModName, "SNFX_Amenhzor1", "assets");
            SNFX_Amenhzor1.Name.English("Amenhzor Awakened");
            SNFX_Amenhzor1.Description.English("The true, unleashed form of Amenhzor.");
            SNFX_Amenhzor1.Name.Spanish("Amenhzor Despertada");
            SNFX_Amenhzor1.Description.Spanish("La verdadera forma desatada de Amenhzor.");
            
            SNFX_Amenhzor1.Crafting.Add(CraftingTable.Forge, 4);
            // The awakened form costs 15 BlackMetal, 5 more than the base Amenhzor, and has the
            // same upgrade cost.
            SNFX_Amenhzor1.RequiredItems.Add("BlackMetal", 15);
            SNFX_Amenhzor1.RequiredItems.Add("LinenThread", 5);
            SNFX_Amenhzor1.RequiredItems.Add("FineWood", 2);
            SNFX_Amenhzor1.RequiredUpgradeItems.Add("BlackMetal", 5);
            SNFX_Amenhzor1.RequiredUpgradeItems.Add("LinenThread", 3);
            
            SNFX_Amenhzor1.CraftAmount = 1;
            SNFX_Amenhzor1.Snapshot();
            var _itemRecipe12 = config("SNFX_Amenhzor1", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            SNFX_Amenhzor1.RecipeIsActive = _itemRecipe12;

            // = Caossword
            var SNFX_Caossword = new Item(ModName, "SNFX_Caossword", "assets");
            SNFX_Caossword.Name.English("Sword of Chaos");
            SNFX_Caossword.Description.English("A blade forged in absolute turmoil.");
            SNFX_Caossword.Name.Spanish("Espada del Caos");
            SNFX_Caossword.Description.Spanish("Una hoja forjada en absoluto caos.");
            
            SNFX_Caossword.Crafting.Add(CraftingTable.Forge, 4);
            // Same costs as the base Amenhzor and the Beskar dagger. This block makes no Snapshot
            // call.
            SNFX_Caossword.RequiredItems.Add("BlackMetal", 10);
            SNFX_Caossword.RequiredItems.Add("LinenThread", 5);
            SNFX_Caossword.RequiredItems.Add("FineWood", 2);
            SNFX_Caossword.RequiredUpgradeItems.Add("BlackMetal", 5);
            SNFX_Caossword.RequiredUpgradeItems.Add("LinenThread", 3);
            
            SNFX_Caossword.CraftAmount = 1;
          
            var _snfx_Caossword = config("SNFX_Caossword", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            SNFX_Caossword.RecipeIsActive = _snfx_Caossword;

            // = Nemeaguantelete
            var SNFX_Nemeaguantelete = new Item(ModName, "SNFX_Nemeaguantelete", "assets");
            SNFX_Nemeaguantelete.Name.English("Nemean Gauntlet");
            SNFX_Nemeaguantelete.Description.English("Crush your enemies with the strength of a beast.");
            SNFX_Nemeaguantelete.Name.Spanish("Guantelete de Nemea");
            SNFX_Nemeaguantelete.Description.Spanish("Aplasta a tus enemigos con la fuerza de una bestia.");
            
            SNFX_Nemeaguantelete.Crafting.Add(CraftingTable.Forge, 4);
            // 12 BlackMetal, between the base and awakened Amenhzor, with the shared upgrade cost.
            SNFX_Nemeaguantelete.RequiredItems.Add("BlackMetal", 12);
            SNFX_Nemeaguantelete.RequiredItems.Add("LinenThread", 5);
            SNFX_Nemeaguantelete.RequiredItems.Add("FineWood", 2);
            SNFX_Nemeaguantelete.RequiredUpgradeItems.Add("BlackMetal", 5);
            SNFX_Nemeaguantelete.RequiredUpgradeItems.Add("LinenThread", 3);
            
            SNFX_Nemeaguantelete.CraftAmount = 1;
            
            var _snfx_Nemeaguantelete = config("SNFX_Nemeaguantelete", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            SNFX_Nemeaguantelete.RecipeIsActive = _snfx_Nemeaguantelete;

            // = Soulsuckersword
            var SNFX_Soulsuckersword = new Item(ModName, "SNFX_Soulsuckersword", "assets");
            SNFX_Soulsuckersword.Name.English("Soul Sucker Sword");
            SNFX_Soulsuckersword.Description.English("It feeds on the life of those it strikes.");
            SNFX_Soulsuckersword.Name.Spanish("Espada Devoraalmas");
            SNFX_Soulsuckersword.Description.Spanish("Se alimenta de la vida de aquellos a los que golpea.");
            
            SNFX_Soulsuckersword.Crafting.Add(CraftingTable.Forge, 4);
            // Same first-craft and upgrade costs as the base Amenhzor; Snapshot is called before
            // the toggle is bound.
            SNFX_Soulsuckersword.RequiredItems.Add("BlackMetal", 10);
            SNFX_Soulsuckersword.RequiredItems.Add("LinenThread", 5);
            SNFX_Soulsuckersword.RequiredItems.Add("FineWood", 2);
            SNFX_Soulsuckersword.RequiredUpgradeItems.Add("BlackMetal", 5);
            SNFX_Soulsuckersword.RequiredUpgradeItems.Add("LinenThread", 3);
            
            SNFX_Soulsuckersword.CraftAmount = 1;
            SNFX_Soulsuckersword.Snapshot();
            var _snfx_Soulsuckersword = config("SNFX_Soulsuckersword", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            SNFX_Soulsuckersword.RecipeIsActive = _snfx_Soulsuckersword;

            // = SwordElfica
            var SNFX_SwordElfica = new Item(ModName, "SNFX_SwordElfica", "assets");
            SNFX_SwordElfica.Name.English("Elven Sword");
            SNFX_SwordElfica.Description.English("An elegant and deadly weapon from the deep woods.");
            SNFX_SwordElfica.Name.Spanish("Espada Élfica");
            SNFX_SwordElfica.Description.Spanish("Un arma elegante y mortal de los bosques profundos.");
            
            SNFX_SwordElfica.Crafting.Add(CraftingTable.Forge, 4);
            // Cheapest in BlackMetal of the SNFX weapons at 8 but dearest in FineWood at 5, with
            // an upgrade of 4 BlackMetal.
            SNFX_SwordElfica.RequiredItems.Add("BlackMetal", 8);
            SNFX_SwordElfica.RequiredItems.Add("LinenThread", 5);
            SNFX_SwordElfica.RequiredItems.Add("FineWood", 5);
            SNFX_SwordElfica.RequiredUpgradeItems.Add("BlackMetal", 4);
            SNFX_SwordElfica.RequiredUpgradeItems.Add("LinenThread", 3);
            
            SNFX_SwordElfica.CraftAmount = 1;
            SNFX_SwordElfica.Snapshot();
            var _snfx_SwordElfica = config("SNFX_SwordElfica", "IsRecipeEnabled", Toggle.On,
                "Enables crafting for this item.");
            SNFX_SwordElfica.RecipeIsActive = _snfx_SwordElfica;
            # endregion


            // Receives the plugin's Config and ItemManager's registered prefab collection. It sits
            // after the last Item and the effect registrations, so every item above has already
            // been constructed when it runs.
            RentarelCapeClothAdapter.Initialize(Config, Item.RegisteredPrefabs);


            // PatchAll scans the executing assembly, which is this plugin's own, for Harmony patch
            // classes and applies them under the GUID-named instance.
            Assembly assembly = Assembly.GetExecutingAssembly();
            _harmony.PatchAll(assembly);
            // Started last, so no reload can run while the entries above are still being bound.
            SetupWatcher();
        }

        /// <summary>
        /// Unity calls this when the plugin object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            // Writes every bound entry back to the plugin's config file.
            Config.Save();
        }

        /// <summary>
        /// Creates the watcher that keeps the in-memory config in step with hand edits to the file
        /// on disk.
        /// </summary>
        private void SetupWatcher()
        {
            // Watches the BepInEx config folder, filtered to this plugin's file name.
            FileSystemWatcher watcher = new(BepInEx.Paths.ConfigPath, ConfigFileName);
            // One handler takes changes, creations and renames. Editors that save through a
            // temporary file and then rename it arrive as Renamed or Created rather than Changed.
            watcher.Changed += ReadConfigValues;
            watcher.Created += ReadConfigValues;
            watcher.Renamed += ReadConfigValues;
            // With subdirectories included, a file of the same name in any subfolder also triggers
            // a reload, and that reload still reads the top-level file.
            watcher.IncludeSubdirectories = true;
            // BepInEx's synchronizing object moves the handler onto Unity's main thread, so
            // Config.Reload runs there instead of on a thread-pool thread.
            watcher.SynchronizingObject = ThreadingHelper.SynchronizingObject;
            // Events start only from here, once the handlers and options above are in place.
            watcher.EnableRaisingEvents = true;
            // Held by the plug-in: a watcher nothing references is collected and stops raising events.
            _configWatcher = watcher;
        }

        /// <summary>
        /// Runs for each watcher event. A single save can raise several events, and each one
        /// reloads the whole file.
        /// </summary>
        private void ReadConfigValues(object sender, FileSystemEventArgs e)
        {
            // Skips the reload while the file is missing, for example between a delete and the
            // rename that replaces it.
            if (!File.Exists(ConfigFileFullPath)) return;
            try
            {
                brilarexLogger.LogDebug("ReadConfigValues called");
                // Re-reads every bound entry from the plugin's config file on disk.
                Config.Reload();
            }
            catch
            {
                // Any exception thrown by Reload ends up here and is turned into these two error
                // lines that point the user at the file's formatting.
                brilarexLogger.LogError($"There was an issue loading your {ConfigFileName}");
                brilarexLogger.LogError("Please check your config entries for spelling and format!");
            }
        }
        
        
        #region ConfigOptions

        /// <summary>
        /// Every entry in Awake goes through this method. It adds a suffix naming the sync state to
        /// the description, binds the entry into the plugin's Config, and registers it with the
        /// shared ConfigSync. For example, config("TRI_Rexlegs", "IsRecipeEnabled", Toggle.On,
        /// "Enables crafting for this item.") returns a Toggle entry whose description in the file
        /// ends in "[Synced with Server]".
        /// </summary>
        private ConfigEntry<T> config<T>(string group, string name, T value, ConfigDescription description,
            bool synchronizedSetting = true)
        {
            // Builds a new description rather than editing the old one, carrying over acceptable
            // values and tags. The string overload below supplies neither, so for every call in
            // Awake they keep their constructor defaults.
            ConfigDescription extendedDescription =
                new(
                    description.Description +
                    (synchronizedSetting ? " [Synced with Server]" : " [Not Synced with Server]"),
                    description.AcceptableValues, description.Tags);
            // Bind reads a saved value from the file if one exists and otherwise uses the default;
            // binding the same section and key a second time returns the entry already bound.
            ConfigEntry<T> configEntry = Config.Bind(group, name, value, extendedDescription);

            // Must follow Bind, because ConfigSync takes the bound entry; the returned wrapper
            // carries the sync flag.
            SyncedConfigEntry<T> syncedConfigEntry = ConfigSync.AddConfigEntry(configEntry);
            // Every call in Awake leaves synchronizedSetting at its default of true, so all
            // entries, the lock included, are marked for syncing.
            syncedConfigEntry.SynchronizedConfig = synchronizedSetting;

            // Callers get the plain BepInEx entry, which is the object handed to RecipeIsActive
            // and AddLockingConfigEntry in Awake.
            return configEntry;
        }

        /// <summary>
        /// Convenience overload that wraps a plain string in a ConfigDescription with no acceptable
        /// values or tags and forwards it to the overload above.
        /// </summary>
        private ConfigEntry<T> config<T>(string group, string name, T value, string description,
            bool synchronizedSetting = true) =>
            config(group, name, value, new ConfigDescription(description), synchronizedSetting);
        #endregion
    }
}
