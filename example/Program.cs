// The start: the host's part (BepInEx, Unity and the game are stand-ins, see README.md) and no more.
using System;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Bootstrap;
using ItemManager;
using UnityEngine;

Paths.ConfigPath = Path.Combine(AppContext.BaseDirectory, "BepInEx", "config");
// Must be set before LoadPlugins, since the plug-in base constructor combines it with the
// plug-in's GUID to place its .cfg file.
BaseUnityPlugin plugin = Chainloader.LoadPlugins(typeof(brilarex.brilarexPlugin).Assembly).Single();
Console.WriteLine($"Loaded {plugin.GetType().Name}; config: {plugin.Config.ConfigFilePath}");

// ZNetScene must wake before ObjectDB, because the ObjectDB Awake postfix looks the crafting
// stations up through ZNetScene.instance.
new GameObject("_NetScene").AddComponent<ZNetScene>();
new GameObject("ObjectDB").AddComponent<ObjectDB>();
// Setting up a language adds the items' $ tokens, so Localize below can turn their names into
// text.
Localization.instance.SetupLanguage("English");
foreach (GameObject item in Item.RegisteredPrefabs)
{
    Recipe recipe = ObjectDB.instance.m_recipes.FirstOrDefault(r => r.m_item.gameObject == item);
    string crafting = recipe == null ? "no recipe" : $"{recipe.m_craftingStation.name} level {recipe.m_minStationLevel}: " +
        string.Join(", ", recipe.m_resources.Select(r => $"{r.m_resItem.name} {r.m_amount} (+{r.m_amountPerLevel} a level)"));
    Console.WriteLine($"{item.name} \"{Localization.instance.Localize(item.GetComponent<ItemDrop>().m_itemData.m_shared.m_name)}\": {crafting}");
}

GameObject player = UnityEngine.Object.Instantiate(ZNetScene.instance.GetPrefab("Player"));
player.GetComponent<VisEquipment>().SetShoulderItem("VKE_VikignWolfcape", 0);
// Gives components' Update a chance to run, since the cape's cloth build only finishes on a later
// frame.
Engine.RunFrames(10);
bool magicaCloth = player.GetComponentsInChildren<MagicaCloth2.MagicaCloth>().Any();
Console.WriteLine($"VKE_VikignWolfcape on the player runs on {(magicaCloth ? "MagicaCloth" : "Unity Cloth")}");
UnityEngine.Object.Destroy(plugin);
