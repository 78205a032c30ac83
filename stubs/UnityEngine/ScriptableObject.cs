// Stand-in for Unity's ScriptableObject: a data asset made by CreateInstance.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }
}
