/*
 * Tests the plugin's BepInEx config file. It checks what the file holds after loading, the
 * descriptions of its entries, how edits to the file are picked up while the game runs, and that
 * the file is saved when the plugin is destroyed. It also checks how KeyboardShortcut reads keys.
 * Edits go through PluginFixture.SetInFile, and WaitFor polls until the reload has taken effect.
 */
using System.IO;
using System.Linq;
using BepInEx.Configuration;
using ItemManager;
using UnityEngine;
using Xunit;

namespace brilarex.Tests
{
    [Collection("plugin")]
    public class ConfigTests
    {
        private readonly PluginFixture game;
        /// <summary>
        /// The fixture is kept so the destroy test can reach the plugin object.
        /// </summary>
        public ConfigTests(PluginFixture game) => this.game = game;
        private static string ConfigFile => PluginFixture.ConfigFile;

        [Fact]
        public void J1_the_plugin_loads_with_its_config_and_item_prefabs()
        {
            string text = File.ReadAllText(ConfigFile);
            Assert.EndsWith("Quanoren.brilarex.cfg", ConfigFile);
            Assert.Contains("Lock Configuration = On", text);
            // Splitting on '[' also splits each "[Synced with Server]" tag, but only the piece
            // after that tag holds the IsRecipeEnabled line, so each entry is counted once.
            Assert.Equal(62, text.Split('[').Count(section => section.Contains("IsRecipeEnabled = ")));
            foreach (string key in new[] { "Use MagicaCloth", "Damping", "Wind Influence", "Body Collision Padding", "Use Edge Collisions" })
                Assert.Contains(key + " = ", text.Substring(text.IndexOf("[2 - Cape Cloth]")));
            Assert.Equal(63, Item.RegisteredPrefabs.Distinct().Count(prefab => prefab != null && prefab.GetComponent<ItemDrop>() != null));
        }

        [Fact]
        public void J10_the_file_describes_each_entry_and_a_value_in_it_is_taken_at_bind()
        {
            string text = File.ReadAllText(ConfigFile);
            // Carriage returns are removed, so the check passes whether the file uses CRLF or LF
            // line endings.
            Assert.Contains("[SNFX_Caossword]\n\n## Enables crafting for this item. [Synced with Server]\nIsRecipeEnabled = Off", text.Replace("\r", ""));
            Assert.Contains("## Wind influence for converted capes. Re-equip to apply.\nWind Influence = ", text.Replace("\r", ""));
            // Cape Cloth entries are local only, so no "[Synced" tag follows their description.
            Assert.DoesNotContain("Re-equip to apply. [Synced", text);
        }

        [Fact]
        public void J10_editing_the_file_applies_within_frames_and_a_bad_value_is_logged()
        {
            string original = File.ReadAllText(ConfigFile);
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            try
            {
                PluginFixture.SetInFile("2 - Cape Cloth", "Wind Influence", "1.5");
                // A padding of 0.5 is expected to be read back as 0.08; the wind, edited in the
                // same round, is read as 1.5.
                PluginFixture.SetInFile("2 - Cape Cloth", "Body Collision Padding", "0.5");
                PluginFixture.WaitFor(() => RentarelCapeClothAdapter.CollisionPadding.Value == 0.08f);
                Assert.Equal(1.5f, RentarelCapeClothAdapter.Wind.Value);

                // A value that is not a number is expected to be reported in the log, not thrown.
                PluginFixture.SetInFile("2 - Cape Cloth", "Wind Influence", "strong");
                PluginFixture.WaitFor(() => PluginFixture.Log.Contains("Please check your config entries for spelling and format!"));
                Assert.Contains("There was an issue loading your Quanoren.brilarex.cfg", PluginFixture.Log);
            }
            finally
            {
                File.WriteAllText(ConfigFile, original);
                // The test waits until the restored file has been read again, so the next test
                // starts with the defaults.
                PluginFixture.WaitFor(() => RentarelCapeClothAdapter.Wind.Value == 0.25f && RentarelCapeClothAdapter.CollisionPadding.Value == 0.025f);
            }
        }

        [Fact]
        public void J10_destroying_the_plugin_saves_its_config()
        {
            File.Delete(ConfigFile);
            Object.Destroy(game.Plugin);
            // The file is expected to be written again right away, with no frame run in between.
            Assert.Contains("Lock Configuration = On", File.ReadAllText(ConfigFile));
        }

        [Fact]
        public void J11_a_shortcut_is_down_in_its_frame_and_held_after_with_all_modifiers()
        {
            KeyboardShortcut shortcut = new(KeyCode.K, KeyCode.LeftControl);
            Input.Press(KeyCode.K);
            // K alone does not count while Left Control is up.
            Assert.False(shortcut.IsKeyDown() || shortcut.IsKeyHeld());
            Input.Release(KeyCode.K);
            // Letting go of K and running one frame clears the earlier press before the next
            // check.
            Engine.RunFrames(1);

            Input.Press(KeyCode.LeftControl);
            Input.Press(KeyCode.K);
            Assert.True(shortcut.IsKeyDown() && shortcut.IsKeyHeld());
            Engine.RunFrames(1);
            // One frame later the shortcut is no longer down but is still held.
            Assert.False(shortcut.IsKeyDown());
            Assert.True(shortcut.IsKeyHeld());
            // A shortcut with no key is never held.
            Assert.False(new KeyboardShortcut(KeyCode.None).IsKeyHeld());
            Input.Release(KeyCode.K);
            Input.Release(KeyCode.LeftControl);
            Assert.False(shortcut.IsKeyHeld());
        }
    }
}
