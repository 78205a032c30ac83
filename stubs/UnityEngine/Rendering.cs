// Stand-in for Unity's rendering and cloth types. The renderer draws nothing: what a camera renders
// stays blank. Shader.Find gives the engine's own shader of a name; bundles hold their own copies.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> engineShaders = new Dictionary<string, Shader>();
        internal Shader(string name) => this.name = name;

        public static Shader Find(string name)
        {
            // Any name yields a shader, made on first request; Unity's Shader.Find returns null
            // for a shader it cannot find.
            if (!engineShaders.TryGetValue(name, out Shader shader)) engineShaders[name] = shader = new Shader(name);
            return shader;
        }
    }

    public class Material : Object
    {
        public Material(Shader shader) => this.shader = shader;
        public Shader shader { get; set; }
    }

    public class Mesh : Object
    {
        private Vector3[] points = new Vector3[0];
        public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = (Vector3[])value.Clone(); }
        /// <summary>
        /// Always true; in Unity a mesh imported without read/write access gives false.
        /// </summary>
        public bool isReadable => true;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Counts as visible whenever enabled and active; Unity's isVisible needs some camera to be
        /// rendering it.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Material[] sharedMaterials { get; set; } = new Material[0];
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];

        /// <summary>World bounds of the mesh at the renderer's position.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3[] vertices = sharedMesh?.vertices ?? new Vector3[0];
                Bounds result = new Bounds(transform.position + (vertices.Length > 0 ? vertices[0] : Vector3.zero), Vector3.zero);
                // Vertices are offset by position only, ignoring rotation and scale, which Unity's
                // bounds take into account.
                foreach (Vector3 vertex in vertices) result.Encapsulate(transform.position + vertex);
                return result;
            }
        }

        /// <summary>The stand-in does no skinning: the baked pose is the mesh's own.</summary>
        public void BakeMesh(Mesh mesh) => mesh.vertices = sharedMesh.vertices;
    }

    public struct ClothSkinningCoefficient
    {
        public float maxDistance;
    }

    public class Cloth : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Fixed at what was set, since nothing simulates them, whereas Unity's Cloth updates them
        /// each step.
        /// </summary>
        public Vector3[] vertices { get; internal set; } = new Vector3[0];
        public ClothSkinningCoefficient[] coefficients { get; set; } = new ClothSkinningCoefficient[0];
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) => this.width = width;
        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) => this.width = width;
        /// <summary>Copies from RenderTexture.active, which the stand-in renderer leaves blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        public void Render() { }
    }

    /// <summary>A placeholder bundle: a text file, one prefab a line: &lt;prefab&gt; [&lt;ItemDrop item type&gt;] [cloth].</summary>
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static AssetBundle LoadFromStream(System.IO.Stream stream)
        {
            AssetBundle bundle = new AssetBundle();
            Shader shader = new Shader("Standard");
            using System.IO.StreamReader reader = new System.IO.StreamReader(stream);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                GameObject prefab = new GameObject(words[0]);
                if (words.Length > 1 && System.Enum.TryParse(words[1], out ItemDrop.ItemData.ItemType type))
                    prefab.AddComponent<ItemDrop>().m_itemData.m_shared.m_itemType = type;
                GameObject skin = new GameObject("attach_skin");
                skin.transform.SetParent(prefab.transform);
                SkinnedMeshRenderer renderer = skin.AddComponent<SkinnedMeshRenderer>();
                renderer.sharedMaterials = new[] { new Material(shader) };
                if (words.Contains("cloth")) AddCloth(skin, renderer);
                bundle.prefabs[prefab.name] = prefab;
            }
            return bundle;
        }

        /// <summary>A 5 x 6 grid hanging 1 m down the back from the shoulders; its top row is fixed.</summary>
        private static void AddCloth(GameObject skin, SkinnedMeshRenderer renderer)
        {
            Vector3[] grid = Enumerable.Range(0, 30).Select(i => new Vector3(-0.25f + i % 5 * 0.125f, 1.45f - i / 5 * 0.2f, -0.15f)).ToArray();
            renderer.sharedMesh = new Mesh { vertices = grid };
            Cloth cloth = skin.AddComponent<Cloth>();
            cloth.vertices = grid;
            cloth.coefficients = grid.Select((_, i) => new ClothSkinningCoefficient { maxDistance = i < 5 ? 0f : 0.2f }).ToArray();
        }

        public T LoadAsset<T>(string name) where T : Object => prefabs.TryGetValue(name, out GameObject prefab) ? prefab as T : null;
    }
}
