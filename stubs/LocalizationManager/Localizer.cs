// Small working replacement for the LocalizationManager library: Load() gives the game's
// Localization the plug-in's embedded translation files, if any (resources named
// "translations.<Language>.yml", one "key: text" a line), whenever its language is set up.
using System.IO;
using System.Linq;
using System.Reflection;

namespace LocalizationManager
{
    public static class Localizer
    {
        public static void Load()
        {
            Assembly plugin = Assembly.GetCallingAssembly();
            Localization.LanguageSetUp += (localization, language) =>
            {
                string resource = plugin.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith($"translations.{language}.yml"));
                if (resource == null) return;
                using StreamReader reader = new StreamReader(plugin.GetManifestResourceStream(resource));
                foreach (string[] pair in reader.ReadToEnd().Split('\n').Select(l => l.Split(new[] { ':' }, 2)).Where(p => p.Length == 2))
                    localization.AddWord(pair[0].Trim(), pair[1].Trim());
            };
        }
    }
}
