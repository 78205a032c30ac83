using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using BepInEx;
using BepInEx.Bootstrap;
using brilarex;
using UnityEngine;
using Xunit;

namespace brilarex.Tests
{
    /// <summary>Harmony patches are global to the process: the plug-in is loaded once, as the host does,
    /// and the game started; the tests run one after another.</summary>
    public sealed class PluginFixture
    {
        private static readonly StringWriter log = new();

        public PluginFixture()
        {
            Console.SetOut(TextWriter.Synchronized(log));
            Paths.ConfigPath = Directory.CreateTempSubdirectory("brilarex").FullName;
            // A value the user left in the file before the game started.
            File.WriteAllText(Path.Combine(Paths.ConfigPath, "Quanoren.brilarex.cfg"), "[SNFX_Caossword]\nIsRecipeEnabled = Off\n");
            Plugin = Chainloader.LoadPlugins(typeof(brilarexPlugin).Assembly).Single();
            new GameObject("_NetScene").AddComponent<ZNetScene>();
            new GameObject("ObjectDB").AddComponent<ObjectDB>();
            Localization.instance.SetupLanguage("English");
        }

        public BaseUnityPlugin Plugin { get; }
        public static string Log => log.ToString();
        public static string ConfigFile => Path.Combine(Paths.ConfigPath, "Quanoren.brilarex.cfg");

        private static Regex Entry(string section, string key) => new($@"(\[{Regex.Escape(section)}\](?:\n(?!\[).*)*?\n{Regex.Escape(key)} = )(.*)");

        /// <summary>Edits one value in the config file, as a user would while the game runs.</summary>
        public static void SetInFile(string section, string key, string value) =>
            File.WriteAllText(ConfigFile, Entry(section, key).Replace(File.ReadAllText(ConfigFile), "${1}" + value));

        public static string ValueInFile(string section, string key) => Entry(section, key).Match(File.ReadAllText(ConfigFile)).Groups[2].Value;

        /// <summary>Runs frames, as the game does, until the condition holds (5 s at most).</summary>
        public static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 250 && !condition(); i++)
            {
                Thread.Sleep(20);
                Engine.RunFrames(1);
            }
            Assert.True(condition());
        }
    }

    [CollectionDefinition("plugin")]
    public sealed class PluginCollection : ICollectionFixture<PluginFixture> { }
}
