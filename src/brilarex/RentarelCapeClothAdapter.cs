/*
 * Converts the Unity Cloth on a player's equipped items into MagicaCloth mesh cloth, and switches
 * the original component back on when any step fails. Initialize reads the prefab list once to
 * note which item names carry Cloth and which of those are chest items, and binds the settings. A
 * Harmony prefix on VisEquipment.AttachArmor collects body colliders for a listed item and passes
 * them through AttachState to the postfix. The postfix adds a RentarelCapeClothInstance to each
 * eligible Cloth. That instance paints each vertex fixed or moving by matching mesh vertices to
 * cloth particles, then configures and builds MagicaCloth. It waits up to fifteen seconds for the
 * build and, after success, cuts wind while the player is in shelter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx.Configuration;
using HarmonyLib;
using MagicaCloth2;
using UnityEngine;

namespace brilarex
{
    /// <summary>Swaps this mod's cloth capes to MagicaCloth when collider setup succeeds; legacy Unity Cloth remains the fallback.</summary>
    internal static class RentarelCapeClothAdapter
    {
        /// <summary>
        /// Names of prefabs with a Cloth anywhere in their children, inactive ones included. The
        /// prefix skips any item not in this set. Comparison is ordinal, so names must match
        /// exactly.
        /// </summary>
        private static readonly HashSet<string> ClothPrefabs = new HashSet<string>(StringComparer.Ordinal);
        /// <summary>
        /// Subset of the cloth prefabs whose item type is Chest. Begin gives these more damping,
        /// less wind and a shorter travel limit.
        /// </summary>
        private static readonly HashSet<string> ChestPrefabs = new HashSet<string>(StringComparer.Ordinal);
        /// <summary>
        /// Bound in Initialize, so Initialize must run before any AttachArmor call reaches the
        /// prefix, or reading Value throws.
        /// </summary>
        internal static ConfigEntry<bool> Enabled;
        /// <summary>
        /// Damping and Wind are read once per conversion in Begin, so a changed value only takes
        /// effect on the next equip.
        /// </summary>
        internal static ConfigEntry<float> Damping, Wind, CollisionPadding;
        internal static ConfigEntry<bool> EdgeCollisions;

        internal static bool IsChestCloth(string prefab) => ChestPrefabs.Contains(prefab);

        internal static void Initialize(ConfigFile config, IEnumerable<GameObject> prefabs)
        {
            // Clearing first lets a repeated call rebuild both sets from the new list instead of
            // adding to the old one.
            ClothPrefabs.Clear(); ChestPrefabs.Clear();
            foreach (GameObject prefab in prefabs)
            {
                if (prefab == null || prefab.GetComponentsInChildren<Cloth>(true).Length == 0) continue;
                ClothPrefabs.Add(prefab.name);
                ItemDrop item = prefab.GetComponent<ItemDrop>();
                if (item != null && item.m_itemData.m_shared.m_itemType == ItemDrop.ItemData.ItemType.Chest) ChestPrefabs.Add(prefab.name);
            }
            Enabled = config.Bind("2 - Cape Cloth", "Use MagicaCloth", true, "Convert this mod's equipped clothing from Unity Cloth to MagicaCloth. Re-equip after changing. Visual setting, local to each client.");
            Damping = config.Bind("2 - Cape Cloth", "Damping", 0.15f, new ConfigDescription("Damping for converted capes. Higher values reduce oscillation. Re-equip to apply.", new AcceptableValueRange<float>(0f, 1f)));
            Wind = config.Bind("2 - Cape Cloth", "Wind Influence", 0.25f, new ConfigDescription("Wind influence for converted capes. Re-equip to apply.", new AcceptableValueRange<float>(0f, 2f)));
            CollisionPadding = config.Bind("2 - Cape Cloth", "Body Collision Padding", 0.025f, new ConfigDescription("Extra body collider radius in world metres. Increase slightly if a cape clips through armour. Applies live.", new AcceptableValueRange<float>(0f, 0.08f)));
            EdgeCollisions = config.Bind("2 - Cape Cloth", "Use Edge Collisions", true, "True checks cloth edges for better collision coverage. False uses cheaper point collisions, which can allow more clipping. Re-equip to apply.");
        }

        /// <summary>Map the render vertices to restored cloth particles by position. Geometrically coincident particles must agree on fixed/moving painting.</summary>
        internal static int[] MatchParticles(Vector3[] vertices, Vector3[] particles, ClothSkinningCoefficient[] coefficients)
        {
            // Rejects empty input and requires exactly one skinning coefficient per particle,
            // since coefficients are indexed by particle.
            if (vertices.Length == 0 || particles.Length == 0 || particles.Length != coefficients.Length) throw new InvalidOperationException("Missing or inconsistent Unity Cloth particle data.");
            Bounds bounds = new Bounds(particles[0], Vector3.zero);
            foreach (Vector3 particle in particles) bounds.Encapsulate(particle);
            // Tolerance scales with the particles' bounding-box diagonal, with a floor of 1e-5. A
            // cape spanning 1 x 1.5 x 0.2 m has a diagonal near 1.81, so match is about 1.81e-5
            // and the squared limit about 3.3e-10. A 0.5 m item falls to the floor, giving a limit
            // of 1e-10.
            float match = Mathf.Max(1e-5f, bounds.size.magnitude * 1e-5f), limit = match * match;
            int[] result = new int[vertices.Length]; bool[] used = new bool[particles.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                // Starting best at the limit means only particles within tolerance can be
                // selected; -1 marks that none has been found yet.
                float best = limit; int selected = -1;
                for (int j = 0; j < particles.Length; j++)
                {
                    float distance = (vertices[i] - particles[j]).sqrMagnitude;
                    // Skips particles that are out of range or whose distance is NaN.
                    if (distance > limit || float.IsNaN(distance)) continue;
                    bool fixedParticle = coefficients[j].maxDistance <= 0f;
                    // Every in-range particle is compared with the one currently selected, so any
                    // disagreement on fixed painting within the group aborts. Otherwise the
                    // vertex's attribute would depend on which particle happened to win.
                    if (selected >= 0 && (coefficients[selected].maxDistance <= 0f) != fixedParticle) throw new InvalidOperationException("Coincident cloth particles have conflicting fixed/moving painting.");
                    // Ties go to the later index.
                    if (distance <= best) { best = distance; selected = j; }
                }
                // Callers catch this InvalidOperationException; Begin retries with a baked mesh
                // before giving up.
                if (selected < 0) throw new InvalidOperationException($"Cannot map mesh vertex {i} to a cloth particle safely.");
                result[i] = selected; used[selected] = true;
            }
            // Each particle must be used directly or coincide with a used particle of the same
            // painting. Otherwise a simulated point would have no rendered vertex.
            for (int i = 0; i < particles.Length; i++)
                if (!used[i] && !Enumerable.Range(0, particles.Length).Any(j => used[j] && (particles[i] - particles[j]).sqrMagnitude <= limit && (coefficients[i].maxDistance <= 0f) == (coefficients[j].maxDistance <= 0f))) throw new InvalidOperationException("Some cloth particles do not match the renderer.");
            return result;
        }

        [HarmonyPatch(typeof(VisEquipment), "AttachArmor")]
        private static class AttachCapePatch
        {
            /// <summary>
            /// A null state tells the postfix to do nothing.
            /// </summary>
            private static void Prefix(VisEquipment __instance, int itemHash, out AttachState __state)
            {
                __state = null;
                if (!Enabled.Value || !__instance.m_isPlayer || ObjectDB.instance == null || SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.Null) return; // headless/server has no GPU.
                GameObject prefab = ObjectDB.instance.GetItemPrefab(itemHash);
                if (prefab == null || !ClothPrefabs.Contains(prefab.name)) return;
                // Colliders are gathered before the item attaches. A failure here leaves the state
                // null, so the item keeps its Unity Cloth untouched.
                try { __state = new AttachState { Name = prefab.name, Colliders = RentarelPlayerClothColliders.GetCapeColliders(__instance) }; }
                catch (Exception e) { brilarexPlugin.brilarexLogger.LogWarning($"[Cape Cloth] {prefab.name}: own body colliders unavailable; kept Unity Cloth. {e.Message}"); }
            }

            /// <summary>
            /// __result holds the objects AttachArmor instantiated.
            /// </summary>
            private static void Postfix(VisEquipment __instance, List<GameObject> __result, AttachState __state)
            {
                if (__state == null || __result == null) return;
                foreach (GameObject item in __result)
                {
                    if (item == null) continue;
                    foreach (Cloth original in item.GetComponentsInChildren<Cloth>(true))
                    {
                        // Skips disabled Cloth, and any Cloth already converted, so a repeated
                        // attach does not convert twice.
                        if (!original.enabled || original.GetComponent<RentarelCapeClothInstance>() != null) continue;
                        SkinnedMeshRenderer renderer = original.GetComponent<SkinnedMeshRenderer>();
                        // The renderer must sit on the same object as the Cloth.
                        if (renderer == null || item.GetComponentsInChildren<MagicaCloth>(true).Any(c => c.SerializeData.sourceRenderers.Contains(renderer))) continue; // existing MagicaCloth objects are left alone.
                        try
                        {
                            // Begin catches its own failures and restores the Unity Cloth. This
                            // catch only logs exceptions that escape Begin.
                            RentarelCapeClothInstance converted = original.gameObject.AddComponent<RentarelCapeClothInstance>();
                            // GetComponent yields null when the equipment is not on a Player;
                            // Update then skips shelter checks.
                            converted.Begin(original, renderer, __state.Name, __state.Colliders, __instance.GetComponent<Player>());
                        }
                        catch (Exception e)
                        {
                            brilarexPlugin.brilarexLogger.LogWarning($"[Cape Cloth] {__state.Name}: {e.Message}");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Carries the item name and its collider list from the prefix to the postfix of a single
        /// AttachArmor call.
        /// </summary>
        internal sealed class AttachState
        {
            internal string Name = "";
            internal List<ColliderComponent> Colliders = new List<ColliderComponent>();
        }
    }

    /// <summary>
    /// One per converted Cloth. It owns the MagicaCloth it creates and keeps what it needs to
    /// restore the Unity Cloth.
    /// </summary>
    internal sealed class RentarelCapeClothInstance : MonoBehaviour
    {
        /// <summary>
        /// legacy, source and originalMesh are kept for RestoreLegacy. baseWind is the wind after
        /// chest scaling, and nextShelterCheck throttles Update.
        /// </summary>
        private Cloth legacy; private SkinnedMeshRenderer source; private Mesh originalMesh; private MagicaCloth converted; private Player player; private RentarelBodyColliderRig bodyRig; private string itemName = ""; private float baseWind, nextShelterCheck;
        /// <summary>
        /// The completion flags are written by the build callback and read by the coroutine and
        /// Update. restored makes RestoreLegacy run at most once.
        /// </summary>
        private volatile bool buildCompleted, buildSucceeded; private bool restored;

        internal void Begin(Cloth cloth, SkinnedMeshRenderer renderer, string prefab, List<ColliderComponent> colliders, Player player)
        {
            // The shared mesh is captured before any change so RestoreLegacy can put it back on
            // the renderer.
            legacy = cloth; source = renderer; originalMesh = renderer.sharedMesh; itemName = prefab;
            try
            {
                // Reading mesh vertices requires a readable mesh.
                if (originalMesh == null || !originalMesh.isReadable) throw new InvalidOperationException("Cape mesh must have Read/Write enabled.");
                if (GetComponent<MagicaCloth>() != null) throw new InvalidOperationException("A MagicaCloth component already owns this object.");
                ClothSkinningCoefficient[] coefficients = cloth.coefficients; Vector3[] particles = cloth.vertices; int[] vertexToParticle;
                VertexAttribute[] attributes; int fixedCount = 0;
                // Tries the raw mesh vertices first. If they do not line up with the particles,
                // the current skinned pose is baked and matched instead. The baked mesh is
                // destroyed either way, and a second failure falls through to the outer catch.
                try { vertexToParticle = RentarelCapeClothAdapter.MatchParticles(originalMesh.vertices, particles, coefficients); }
                catch (InvalidOperationException) { Mesh baked = new Mesh(); try { renderer.BakeMesh(baked); vertexToParticle = RentarelCapeClothAdapter.MatchParticles(baked.vertices, particles, coefficients); } finally { Destroy(baked); } }
                attributes = new VertexAttribute[vertexToParticle.Length];
                // A vertex is Fixed when its particle's maxDistance is 0 or less. A particle
                // painted 0 pins its vertex, while one painted 0.1 lets it move.
                for (int i = 0; i < vertexToParticle.Length; i++) { bool @fixed = coefficients[vertexToParticle[i]].maxDistance <= 0f; attributes[i] = @fixed ? VertexAttribute.Fixed : VertexAttribute.Move; if (@fixed) fixedCount++; }
                // With every vertex fixed nothing moves; with none fixed nothing anchors the
                // cloth.
                if (fixedCount == 0 || fixedCount == attributes.Length) throw new InvalidOperationException("Cape needs both fixed and movable vertices.");

                // Unity Cloth is switched off before MagicaCloth is added; RestoreLegacy switches
                // it back on.
                cloth.enabled = false;
                // Auto build is disabled so nothing builds before the data below is filled in and
                // BuildAndRun is called.
                converted = gameObject.AddComponent<MagicaCloth>(); converted.DisableAutoBuild();
                ClothSerializeData data = converted.SerializeData;
                data.clothType = ClothProcess.ClothType.MeshCloth; data.updateMode = ClothUpdateMode.Normal;
                data.sourceRenderers.Add(renderer);
                // Simulation resets while the renderer is culled by the camera, and stops beyond
                // 35 m.
                data.cullingSettings.cameraCullingMode = CullingSettings.CameraCullingMode.Reset;
                data.cullingSettings.cameraCullingMethod = CullingSettings.CameraCullingMethod.ManualRenderer;
                data.cullingSettings.cameraCullingRenderers.Add(renderer);
                data.cullingSettings.distanceCullingLength.SetValue(true, 35f);
                // Manual paint mode takes the per-vertex attributes added to the second serialize
                // data below.
                data.paintMode = ClothSerializeData.PaintMode.Manual;
                bool chestCloth = RentarelCapeClothAdapter.IsChestCloth(prefab);
                data.gravity = 5f;
                // Chest items get at least 0.25 damping. With the default 0.15, a chest gets 0.25
                // and a cape gets 0.15.
                data.damping.SetValue(chestCloth ? Mathf.Max(0.25f, RentarelCapeClothAdapter.Damping.Value) : RentarelCapeClothAdapter.Damping.Value);
                data.radius.SetValue(0.015f);
                // Chest wind is scaled by 0.4, so the default 0.25 becomes 0.1.
                data.wind.influence = RentarelCapeClothAdapter.Wind.Value * (chestCloth ? 0.4f : 1f); data.wind.turbulence = 0.3f;
                data.inertiaConstraint.worldInertia = 0.35f; data.inertiaConstraint.localInertia = 0.35f;
                data.inertiaConstraint.particleSpeedLimit.SetValue(true, 3f);
                data.inertiaConstraint.teleportMode = InertiaConstraint.TeleportMode.Reset;
                // A jump of more than 2 m or 120 degrees resets the cloth instead of letting it
                // swing, then it settles for 0.2 s.
                data.inertiaConstraint.teleportDistance = 2f; data.inertiaConstraint.teleportRotation = 120f;
                data.stablizationTimeAfterReset = 0.2f;
                // Copies the list so later changes to the caller's list do not reach the cloth.
                data.colliderCollisionConstraint.colliderList = new List<ColliderComponent>(colliders);
                data.colliderCollisionConstraint.mode = RentarelCapeClothAdapter.EdgeCollisions.Value ? ColliderCollisionConstraint.Mode.Edge : ColliderCollisionConstraint.Mode.Point;
                data.colliderCollisionConstraint.friction = 0.15f;
                float clothHeight = renderer.bounds.size.y;
                data.motionConstraint.useMaxDistance = true;
                // The travel limit comes from the world-space height of the renderer bounds. A 1.2
                // m cape gives 0.48. A 2 m cape gives 0.8, clamped to 0.6. A 0.5 m chest piece
                // gives 0.125, inside 0.06 to 0.20.
                data.motionConstraint.maxDistance.SetValue(chestCloth ? Mathf.Clamp(clothHeight * 0.25f, 0.06f, 0.20f) : Mathf.Clamp(clothHeight * 0.40f, 0.12f, 0.60f));
                converted.GetSerializeData2().vertexAttributeList.Add(attributes);
                // Subscribes before Initialize and BuildAndRun so a fast completion is not missed.
                converted.OnBuildComplete += OnBuildComplete;
                converted.Initialize();
                this.player = player; baseWind = data.wind.influence;
                // The rig is found from the first collider's parents. It is registered here and
                // unregistered in RestoreLegacy and OnDestroy.
                bodyRig = colliders.Count > 0 ? colliders[0].GetComponentInParent<RentarelBodyColliderRig>() : null;
                if (bodyRig != null) bodyRig.Register(renderer);
                if (!converted.BuildAndRun()) throw new InvalidOperationException("MagicaCloth could not start its runtime build. " + BuildDiagnostic());
                // The counts are passed only for the success log.
                StartCoroutine(WaitForBuild(fixedCount, attributes.Length, colliders.Count));
            }
            catch (Exception e) { RestoreLegacy(e.Message); }
        }

        private void OnBuildComplete(MagicaCloth cloth, bool success)
        {
            // Only the first completion is recorded.
            if (buildCompleted) return;
            ResultCode result = cloth.Process.Result;
            // A failure that is neither an error nor a cancel is ignored, leaving WaitForBuild to
            // keep polling until its deadline.
            if (!success && !result.IsError() && !result.IsCancel()) return;
            // buildSucceeded is written before buildCompleted, so a reader that sees completion
            // also sees the outcome.
            buildSucceeded = success; buildCompleted = true;
        }

        private string BuildDiagnostic()
        {
            if (converted == null) return "MagicaCloth component unavailable.";
            ResultCode result = converted.Process.Result;
            // Reports the result codes and the lossy scale.
            return $"Result={result.GetResultString()}; {result.GetResultInformation()} " + $"Warning={result.GetWarningString()}; scale={converted.transform.lossyScale}.";
        }

        private System.Collections.IEnumerator WaitForBuild(int fixedCount, int vertexCount, int colliderCount)
        {
            // Uses real time so time scaling does not stretch the 15 s limit. Polls once per
            // frame.
            float deadline = Time.realtimeSinceStartup + 15f;
            while (!buildCompleted && Time.realtimeSinceStartup < deadline) yield return null;
            // The message tells a failed build apart from one that never reported in time.
            if (!buildCompleted || !buildSucceeded) { RestoreLegacy((buildCompleted ? "MagicaCloth build failed. " : "MagicaCloth build timed out. ") + BuildDiagnostic()); yield break; }
            brilarexPlugin.brilarexLogger.LogInfo($"[Cape Cloth] {itemName}: MagicaCloth ready ({fixedCount}/{vertexCount} fixed vertices, {colliderCount} colliders).");
        }

        private void RestoreLegacy(string reason)
        {
            if (restored) return; restored = true;
            // Unsubscribes first so the callback cannot fire during teardown, then disposes the
            // process and destroys the component.
            if (converted != null) { converted.OnBuildComplete -= OnBuildComplete; converted.enabled = false; converted.Process.Dispose(); Destroy(converted); }
            if (bodyRig != null && source != null) bodyRig.Unregister(source);
            // Puts back the mesh captured in Begin in case the renderer's mesh was swapped during
            // conversion.
            if (source != null && originalMesh != null) source.sharedMesh = originalMesh;
            if (legacy != null) legacy.enabled = true;
            brilarexPlugin.brilarexLogger.LogWarning($"[Cape Cloth] {itemName}: kept Unity Cloth. {reason}");
        }

        /// <summary>
        /// Only unsubscribes and unregisters; the Unity Cloth is not touched.
        /// </summary>
        private void OnDestroy() { if (converted != null) converted.OnBuildComplete -= OnBuildComplete; if (bodyRig != null && source != null) bodyRig.Unregister(source); }

        private void Update()
        {
            // Runs only after a successful build, at most every 0.25 s of unscaled time.
            if (restored || !buildCompleted || !buildSucceeded || player == null || converted == null || Time.unscaledTime < nextShelterCheck) return;
            nextShelterCheck = Time.unscaledTime + 0.25f;
            float target = player.InShelter() ? 0f : baseWind;
            // Skips the update when the value already matches, avoiding a parameter change on
            // every check.
            if (Mathf.Approximately(converted.SerializeData.wind.influence, target)) return;
            // SetParameterChange makes MagicaCloth pick up the edited wind value.
            converted.SerializeData.wind.influence = target; converted.SetParameterChange();
        }
    }
}
