// Stand-in for Unity's engine core (UnityEngine.CoreModule): Object with Unity's fake null,
// Destroy and Instantiate, GameObject and Component, Behaviour and MonoBehaviour with their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661 // equality stays by reference; == adds Unity's fake null
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; } = "";

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Destroys at once, sending OnDisable and OnDestroy inside the call; Unity destroys the
        /// object at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) obj.OnDestroyed();
        }

        internal virtual void OnDestroyed() => destroyed = true;

        /// <summary>Copies the hierarchy with its components; references inside it point at the copies.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent);
            foreach (Component clone in map.Values.OfType<Component>()) Remap(clone, map);
            foreach (MonoBehaviour behaviour in map.Values.OfType<MonoBehaviour>()) behaviour.Born();
            return copy;
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetPositionAndRotation(source.transform.position, source.transform.rotation);
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                // A shallow copy: lists and other plain objects stay shared with the original, and
                // Remap redirects only Object and Object array fields; Unity copies serialized
                // fields by value.
                Component clone = (Component)component.MemberwiseClone();
                map[component] = clone;
                copy.components.Add(clone);
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        private static void Remap(Component clone, Dictionary<Object, Object> map)
        {
            for (Type type = clone.GetType(); type != null; type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(clone);
                    if (value is Object single && map.TryGetValue(single, out Object mapped)) field.SetValue(clone, mapped);
                    else if (value is Object[] array)
                    {
                        Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++) copy.SetValue(array[i] is Object e && map.TryGetValue(e, out Object m) ? m : array[i], i);
                        field.SetValue(clone, copy);
                    }
                }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) behaviour.Born();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Hierarchy().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too; Unity's GetComponentInParent without arguments
            // skips them.
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        private IEnumerable<GameObject> Hierarchy() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Hierarchy()));

        internal override void OnDestroyed()
        {
            transform.SetParent(null);
            foreach (GameObject child in transform.children.Select(c => c.gameObject).ToList()) child.OnDestroyed();
            foreach (Component component in components.ToList()) component.OnDestroyed();
            base.OnDestroyed();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal override void OnDestroyed()
        {
            gameObject.components.Remove(this);
            base.OnDestroyed();
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                // Sent even while the object is inactive; Unity sends these only to an active
                // object.
                if (this is MonoBehaviour behaviour) Engine.Send(behaviour, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield now, then one step a frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            if (coroutine.Step()) Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        /// <summary>
        /// Awake and OnEnable are sent even on an inactive object; Unity holds both back until it
        /// is activated.
        /// </summary>
        internal void Born()
        {
            started = false;
            Engine.behaviours.Add(this);
            Engine.Send(this, "Awake");
            if (enabled) Engine.Send(this, "OnEnable");
        }

        internal override void OnDestroyed()
        {
            if (enabled) Engine.Send(this, "OnDisable");
            Engine.Send(this, "OnDestroy");
            Engine.behaviours.Remove(this);
            base.OnDestroyed();
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
        /// <summary>
        /// Each step waits one frame whatever was yielded, and deactivating the object does not
        /// stop it; Unity honours instructions such as WaitForSeconds and stops the coroutines of a
        /// deactivated object.
        /// </summary>
        internal bool Step() => owner != null && routine.MoveNext();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public DefaultExecutionOrder(int order) => this.order = order;
        public int order { get; }
    }
}
