// Small working replacement for PieceManager's MaterialReplacer: when the game's ZNetScene starts,
// every material of each registered prefab gets the engine's own shader of the same name.
using System.Collections.Generic;
using UnityEngine;

namespace PieceManager
{
    public static class MaterialReplacer
    {
        public enum ShaderType { UseUnityShader }

        private static readonly List<GameObject> registered = new List<GameObject>();

        static MaterialReplacer() => ZNetScene.Started += () =>
        {
            foreach (GameObject prefab in registered)
            foreach (Renderer renderer in prefab.GetComponentsInChildren<Renderer>(true))
            foreach (Material material in renderer.sharedMaterials)
                material.shader = Shader.Find(material.shader.name);
        };

        public static void RegisterGameObjectForShaderSwap(GameObject go, ShaderType type) => registered.Add(go);
    }
}
