/*
 * Tests that the plugin's items are registered in ObjectDB and ZNetScene with their recipes and
 * stats. It also checks that item names are translated, that recipes follow IsRecipeEnabled, and
 * that items get icons and shaders as expected. Item names and expected numbers come from the
 * plugin's data, and the tests look them up through ObjectDB.instance.
 */
using System.Linq;
using ItemManager;
using UnityEngine;
using Xunit;

namespace brilarex.Tests
{
    [Collection("plugin")]
    public class ItemTests
    {
        public ItemTests(PluginFixture game) { }

        /// <summary>
        /// Returns null when the item has no recipe and throws when it has more than one.
        /// </summary>
        private static Recipe RecipeOf(string item) => ObjectDB.instance.m_recipes.SingleOrDefault(r => r.m_item.gameObject.name == item);
        private static ItemDrop.ItemData.SharedData Shared(string item) => ObjectDB.instance.GetItemPrefab(item).GetComponent<ItemDrop>().m_itemData.m_shared;

        [Fact]
        public void J2_items_join_ObjectDB_and_ZNetScene_and_each_crafting_entry_is_a_recipe()
        {
            foreach (GameObject prefab in Item.RegisteredPrefabs)
            {
                // Looking up by name, by stable hash and in ZNetScene must all give the same
                // prefab object.
                Assert.Same(prefab, ObjectDB.instance.GetItemPrefab(prefab.name));
                Assert.Same(prefab, ObjectDB.instance.GetItemPrefab(prefab.name.GetStableHashCode()));
                Assert.Same(prefab, ZNetScene.instance.GetPrefab(prefab.name));
            }
            // Effect prefabs are registered in ZNetScene as well as items.
            foreach (string fx in new[] { "fx_shield_startV1", "fx_StaffShield_Break1", "fx_StaffShield_Hit1" })
                Assert.Equal(fx, ZNetScene.instance.GetPrefab(fx).name);
            Assert.Equal(36, ObjectDB.instance.m_recipes.Count);

            Recipe dagger = RecipeOf("SUN_BeskarDagger");
            Assert.Same(ZNetScene.instance.GetPrefab("forge").GetComponent<CraftingStation>(), dagger.m_craftingStation);
            Assert.Equal((4, 1), (dagger.m_minStationLevel, dagger.m_amount));
            // Each tuple is a resource name, its amount and its amount per level.
            Assert.Equal(new[] { ("BlackMetal", 10, 5), ("LinenThread", 5, 3), ("FineWood", 2, 0) },
                dagger.m_resources.Select(r => (r.m_resItem.name, r.m_amount, r.m_amountPerLevel)));
            Assert.Equal("blackforge", RecipeOf("SUN_beskarSWORD").m_craftingStation.name);
            Assert.Equal("piece_workbench", RecipeOf("VKE_VikignWolfcape").m_craftingStation.name);
            // This item has no recipe, so the lookup gives null.
            Assert.Null(RecipeOf("SUN_MANDOCABALLEROHELMET"));

            ItemDrop.ItemData.SharedData chest = Shared("VKE_Vikingmontainchest");
            Assert.Equal((20f, 4f, 6f, 4, 1400f, 260f), (chest.m_armor, chest.m_armorPerLevel, chest.m_weight, chest.m_maxQuality, chest.m_maxDurability, chest.m_durabilityPerLevel));
            Assert.Equal(-0.03f, Shared("VKE_VikingWolfChest").m_movementModifier);
        }

        [Fact]
        public void J3_names_read_in_the_selected_language_and_English_stands_in_for_others()
        {
            ItemDrop.ItemData.SharedData claws = Shared("Sun_Garrasgogo");
            // The name is a localization key, not display text.
            Assert.StartsWith("$item_", claws.m_name);
            try
            {
                Assert.Equal("Gogo Claws", Localization.instance.Localize(claws.m_name));
                Localization.instance.SetupLanguage("Spanish");
                Assert.Equal("Garras Gogo", Localization.instance.Localize(claws.m_name));
                Assert.StartsWith("Forjadas con la plata", Localization.instance.Localize(claws.m_description));
                Localization.instance.SetupLanguage("German");
                // There is no German text, so English is used.
                Assert.Equal("Gogo Claws", Localization.instance.Localize(claws.m_name));
            }
            finally
            {
                // English is the language the other tests expect.
                Localization.instance.SetupLanguage("English");
            }
        }

        [Fact]
        public void J4_IsRecipeEnabled_switches_the_recipe_live_and_an_entry_off_at_start_disables_it()
        {
            // This recipe is off from the start, to match the Off value for SNFX_Caossword in the
            // config file.
            Assert.False(RecipeOf("SNFX_Caossword").m_enabled);
            Recipe dagger = RecipeOf("SUN_BeskarDagger");
            PluginFixture.SetInFile("SUN_BeskarDagger", "IsRecipeEnabled", "Off");
            PluginFixture.WaitFor(() => !dagger.m_enabled);
            // Turning off one recipe leaves the two-handed dagger's recipe alone.
            Assert.True(RecipeOf("SUN_BeskarDagger2H").m_enabled);
            // The entry is set back to On at the end of the test, but not inside a finally.
            PluginFixture.SetInFile("SUN_BeskarDagger", "IsRecipeEnabled", "On");
            PluginFixture.WaitFor(() => dagger.m_enabled);
        }

        [Fact]
        public void J5_items_that_take_a_snapshot_get_a_rendered_icon()
        {
            // The rendered icons are 64 pixels wide.
            foreach (string item in new[] { "SUN_BeskarDagger", "SUN_beskarSWORD", "SUN_beskarSWORD1", "TRI_AtgeirAshlandsSoulreaver", "SNFX_Amenhzor", "SNFX_Amenhzor1", "SNFX_Soulsuckersword", "SNFX_SwordElfica" })
                Assert.Equal(64, Shared(item).m_icons.Single().texture.width);
            Assert.Empty(Shared("SNFX_Caossword").m_icons);
        }

        [Fact]
        public void J6_registered_prefabs_take_the_engine_shader_and_others_keep_the_bundle_copy()
        {
            // Single also checks that the item has exactly one renderer with one material.
            Material Material(string item) => ZNetScene.instance.GetPrefab(item).GetComponentsInChildren<Renderer>(true).Single().sharedMaterials.Single();
            foreach (string item in new[] { "VKE_Vikingmontainchest", "VKE_VikignshamanCape", "TRI_SkullShamanHelm" })
                Assert.Same(Shader.Find("Standard"), Material(item).shader);
            // The dagger's shader has the same name, Standard, but is a different object from the
            // engine's shader.
            Assert.NotSame(Shader.Find("Standard"), Material("SUN_BeskarDagger").shader);
            Assert.Equal("Standard", Material("SUN_BeskarDagger").shader.name);
        }
    }
}
