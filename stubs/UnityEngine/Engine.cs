// Stand-in for Unity's player loop, Time, Input and SystemInfo. Engine.RunFrames is stand-in only:
// the host (a test or the example) runs frames with it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        /// <summary>Calls posted from other threads, run at the start of the next frame (Unity's main thread).</summary>
        internal static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();

        /// <summary>Each frame: Time moves 1/60 s, posted calls run, then Start, Update, coroutines, LateUpdate.</summary>
        public static void RunFrames(int count)
        {
            for (int frame = 0; frame < count; frame++)
            {
                Time.realtimeSinceStartup += 1f / 60f;
                while (mainThread.TryDequeue(out Action action)) action();
                foreach (MonoBehaviour behaviour in Live().Where(b => !b.started))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
                foreach (MonoBehaviour behaviour in Live()) Send(behaviour, "Update");
                foreach (Coroutine coroutine in coroutines.ToList())
                    if (!coroutine.Step()) coroutines.Remove(coroutine);
                foreach (MonoBehaviour behaviour in Live()) Send(behaviour, "LateUpdate");
                Input.down.Clear();
            }
        }

        private static List<MonoBehaviour> Live() => behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy)
            .OrderBy(b => Order(b.GetType())).ToList();

        private static int Order(Type type) =>
            orders.TryGetValue(type, out int order) ? order : orders[type] = type.GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;

        /// <summary>Calls the behaviour's message method (public or private, own or inherited), if it has one.</summary>
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            if (behaviour.destroyed) return;
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public static class Time
    {
        public static float realtimeSinceStartup { get; internal set; }
        public static float unscaledTime => realtimeSinceStartup;
    }

    public enum KeyCode { None, K, LeftControl }

    /// <summary>The keyboard. Press and Release are stand-in only; a press counts as down until its frame ends.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static void Press(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);
    }

    public static class SystemInfo
    {
        /// <summary>Null only in a process started with -nographics, as a dedicated server is.</summary>
        public static GraphicsDeviceType graphicsDeviceType =>
            Environment.GetCommandLineArgs().Contains("-nographics") ? GraphicsDeviceType.Null : GraphicsDeviceType.Vulkan;
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { Null, Vulkan }
}
