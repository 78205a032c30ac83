// Stand-in for BepInEx: the plug-in base class and attribute, Paths, ThreadingHelper, the Chainloader
// that hosts plug-ins, and log sources that write to the console.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) => this.GUID = GUID;
        public string GUID { get; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        /// <summary>The plug-in's config lives at Paths.ConfigPath/&lt;GUID&gt;.cfg.</summary>
        protected BaseUnityPlugin() =>
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, GetType().GetCustomAttribute<BepInPlugin>().GUID + ".cfg"), true);

        public ConfigFile Config { get; }
    }

    public static class Paths
    {
        /// <summary>Set by the host before a plug-in's type is first touched.</summary>
        public static string ConfigPath { get; set; } = "";
    }

    public static class ThreadingHelper
    {
        /// <summary>Queues calls to run on the frame loop, as on Unity's main thread.</summary>
        public static ISynchronizeInvoke SynchronizingObject { get; } = new MainThread();

        private sealed class MainThread : ISynchronizeInvoke
        {
            public bool InvokeRequired => true;

            public IAsyncResult BeginInvoke(Delegate method, object[] args)
            {
                Engine.mainThread.Enqueue(() => method.DynamicInvoke(args));
                return null;
            }

            public object EndInvoke(IAsyncResult result) => null;
            public object Invoke(Delegate method, object[] args) => method.DynamicInvoke(args);
        }
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        public static GameObject ManagerObject { get; private set; }

        /// <summary>Stand-in only: adds each plug-in of the assembly to the one manager GameObject, which runs its Awake.</summary>
        public static List<BaseUnityPlugin> LoadPlugins(Assembly assembly)
        {
            ManagerObject ??= new GameObject("BepInEx_Manager");
            return assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(BaseUnityPlugin)) && t.GetCustomAttribute<BepInPlugin>() != null)
                .Select(t => (BaseUnityPlugin)ManagerObject.AddComponent(t)).ToList();
        }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public ManualLogSource(string sourceName) => SourceName = sourceName;
        public string SourceName { get; }
        public void LogDebug(object data) => Log("Debug", data);
        public void LogInfo(object data) => Log("Info", data);
        public void LogWarning(object data) => Log("Warning", data);
        public void LogError(object data) => Log("Error", data);
        private void Log(string level, object data) => Console.WriteLine($"[{level,-7}:{SourceName,10}] {data}");
    }

    public static class Logger
    {
        public static ManualLogSource CreateLogSource(string sourceName) => new ManualLogSource(sourceName);
    }
}
