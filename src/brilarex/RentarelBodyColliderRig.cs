/*
 * Builds capsule colliders that follow the character's skeleton, so that cloth renderers can
 * collide with the body. EnsureInitialized looks up the bones on the equipment's body model and
 * creates a container under the equipment holding one capsule per bone segment; if any step fails,
 * it tears everything down and rethrows. Refresh moves every capsule between its two bones on each
 * call. It resizes the capsules only when geometry is due: every 0.1 s of unscaled time, on a
 * padding change, or on a scale change. LateUpdate calls Refresh only while some registered
 * renderer is enabled, active and visible. The container is shown, hidden and destroyed together
 * with this component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MagicaCloth2;
using UnityEngine;

namespace brilarex
{
    /// <summary>
    /// A high execution order makes this LateUpdate run after scripts with lower order values, so
    /// the capsules read bone poses that those scripts have already moved.
    /// </summary>
    [DefaultExecutionOrder(10000)]
    internal sealed class RentarelBodyColliderRig : MonoBehaviour
    {
        /// <summary>
        /// One capsule spanning Start to End. Its ratios are multiplied by the measured body
        /// height, and LastSize holds the last size pushed to the collider so that unchanged sizes
        /// are skipped.
        /// </summary>
        private sealed class Segment
        {
            internal Transform Start;
            internal Transform End;
            internal float RadiusRatio;
            internal float UpOffsetRatio;
            internal MagicaCapsuleCollider Collider;
            internal Transform Target;
            internal Vector3 LastSize;
        }

        private readonly List<Segment> segments = new List<Segment>();
        /// <summary>
        /// Add appends to this list and to segments together, so both lists share order and count.
        /// </summary>
        internal readonly List<ColliderComponent> Colliders = new List<ColliderComponent>();
        private readonly List<Renderer> consumers = new List<Renderer>();
        private Transform container;
        private Transform hips, head;
        private Transform thigh, knee, ankle;
        private bool initialized;
        /// <summary>
        /// lastPadding starts at -1 and cachedHeight at 0, so the first Refresh always recomputes
        /// the geometry.
        /// </summary>
        private float nextGeometryUpdate, cachedHeight, lastPadding = -1f;
        private Vector3 lastParentScale;

        /// <summary>
        /// Duplicates are ignored. Refresh returns at once until initialization has finished.
        /// </summary>
        internal void Register(Renderer renderer)
        {
            if (!consumers.Contains(renderer))
                consumers.Add(renderer);
            Refresh();
        }

        internal void Unregister(Renderer renderer) => consumers.Remove(renderer);

        /// <summary>
        /// Returns at once after a success. After a failure, initialized stays false, so a later
        /// call tries again.
        /// </summary>
        internal void EnsureInitialized(VisEquipment equipment)
        {
            if (initialized)
                return;
            if (equipment.m_bodyModel == null)
                throw new InvalidOperationException("Player body renderer is unavailable.");

            // Null bones are skipped, and for a repeated name only the first bone is kept.
            Dictionary<string, Transform> bones = equipment.m_bodyModel.bones
                .Where(b => b != null)
                .GroupBy(b => b.name)
                .ToDictionary(g => g.Key, g => g.First());

            Transform GetBone(string name)
            {
                if (!bones.TryGetValue(name, out Transform bone))
                    throw new InvalidOperationException("Player skeleton is missing " + name + ".");
                return bone;
            }

            string[] requiredBones =
            {
                "Hips", "Spine2", "Head", "LeftArm", "LeftForeArm", "LeftHand", "RightArm", "RightForeArm",
                "RightHand", "LeftUpLeg", "LeftLeg", "LeftFoot", "RightUpLeg", "RightLeg", "RightFoot"
            };

            // Every required bone is checked before any GameObject is created, so a missing bone
            // throws without leaving partial objects behind.
            foreach (string bone in requiredBones)
                GetBone(bone);
            hips = GetBone("Hips");
            head = GetBone("Head");
            // Only the left leg is measured when the height is estimated.
            thigh = GetBone("LeftUpLeg");
            knee = GetBone("LeftLeg");
            ankle = GetBone("LeftFoot");

            try
            {
                GameObject rig = new GameObject("Rentarel_CapeBodyColliders");
                rig.transform.SetParent(equipment.transform, false);
                container = rig.transform;

                Add("Torso", hips, GetBone("Spine2"), 0.115f);
                // The pelvis capsule spans the two thighs and is raised by 0.025 × height.
                Add("Pelvis", GetBone("LeftUpLeg"), GetBone("RightUpLeg"), 0.095f, 0.025f);
                Add("Shoulders", GetBone("LeftArm"), GetBone("RightArm"), 0.078f);
                // Start and end are the same bone, so the capsule gets zero length (clamped to
                // 0.001) and takes the rig's rotation.
                Add("Head", head, head, 0.085f, 0.035f);

                foreach (string side in new[] { "Left", "Right" })
                {
                    Add(side + "UpperArm", GetBone(side + "Arm"), GetBone(side + "ForeArm"), 0.055f);
                    Add(side + "Forearm", GetBone(side + "ForeArm"), GetBone(side + "Hand"), 0.043f);
                    Add(side + "Thigh", GetBone(side + "UpLeg"), GetBone(side + "Leg"), 0.070f);
                    Add(side + "Shin", GetBone(side + "Leg"), GetBone(side + "Foot"), 0.052f);
                }

                initialized = true;
                Refresh();
                brilarexPlugin.brilarexLogger.LogInfo(
                    $"[Cape Cloth] Own body collision rig ready: {Colliders.Count} capsules on {equipment.name}.");
            }
            catch
            {
                // Destroy only takes effect at the end of the frame, so the colliders are disabled
                // right away before the lists are cleared.
                for (int i = 0; i < segments.Count; i++)
                    if (segments[i].Collider != null)
                        segments[i].Collider.enabled = false;
                segments.Clear();
                Colliders.Clear();
                if (container != null)
                    Destroy(container.gameObject);
                container = null;
                initialized = false;
                throw;
            }
        }

        /// <summary>
        /// The capsule is aligned on local Y and centred on its transform. Its size is set later by
        /// Refresh.
        /// </summary>
        private void Add(string label, Transform start, Transform end, float radiusRatio, float upOffsetRatio = 0f)
        {
            GameObject child = new GameObject("Rentarel_" + label);
            child.transform.SetParent(container, false);
            MagicaCapsuleCollider collider = child.AddComponent<MagicaCapsuleCollider>();
            collider.direction = MagicaCapsuleCollider.Direction.Y;
            collider.alignedOnCenter = true;
            collider.reverseDirection = false;
            segments.Add(new Segment
            {
                Start = start,
                End = end,
                RadiusRatio = radiusRatio,
                UpOffsetRatio = upOffsetRatio,
                Collider = collider,
                Target = child.transform
            });
            Colliders.Add(collider);
        }

        internal void Refresh()
        {
            if (!initialized || container == null || hips == null || head == null || thigh == null || knee == null || ankle == null)
                return;

            float padding = RentarelCapeClothAdapter.CollisionPadding.Value;
            Vector3 parentScale = container.lossyScale;
            // A squared tolerance of 0.000001 means the scale must move by about 0.001 to count as
            // changed.
            bool scaleChanged = (parentScale - lastParentScale).sqrMagnitude > 0.000001f;
            bool geometryChanged = (Time.unscaledTime >= nextGeometryUpdate || cachedHeight == 0f ||
                                    padding != lastPadding) || scaleChanged;

            if (geometryChanged)
            {
                // The estimated height is hips-to-head plus thigh-to-knee plus knee-to-ankle,
                // times 1.12, with 0.1 as the minimum. For example, 0.7 + 0.45 + 0.45 = 1.6 gives
                // 1.792.
                float height = Vector3.Distance(hips.position, head.position) +
                               Vector3.Distance(thigh.position, knee.position) +
                               Vector3.Distance(knee.position, ankle.position);
                cachedHeight = Mathf.Max(0.1f, height * 1.12f);
                nextGeometryUpdate = Time.unscaledTime + 0.1f;
                lastPadding = padding;
            }

            float measuredHeight = cachedHeight;
            // Uses this component's own transform, not the container's, for the vertical offset
            // and the fallback rotation.
            Vector3 up = transform.up;
            Quaternion rotation = transform.rotation;
            bool uniform = parentScale.x > 0f &&
                           Mathf.Abs(parentScale.x - parentScale.y) < 0.00001f &&
                           Mathf.Abs(parentScale.x - parentScale.z) < 0.00001f;

            for (int i = 0; i < segments.Count; i++)
            {
                Segment s = segments[i];
                if (s.Start == null || s.End == null || s.Collider == null)
                    continue;

                Vector3 offset = up * (s.UpOffsetRatio * measuredHeight);
                Vector3 a = s.Start.position + offset;
                Vector3 b = s.End.position + offset;
                Vector3 delta = b - a;
                Transform target = s.Target;
                // Places the capsule at the midpoint and turns its local Y onto the bone
                // direction. For near-zero spans it keeps the rig's rotation.
                target.SetPositionAndRotation((a + b) * 0.5f, delta.sqrMagnitude > 0.000001f
                    ? Quaternion.FromToRotation(Vector3.up, delta.normalized)
                    : rotation);

                // Under uniform parent scale, setting localScale to 1/scale keeps the world scale
                // at 1. It only needs rewriting when the scale changes; lastParentScale starts at
                // zero, so the first call also writes it.
                if (uniform)
                {
                    if (scaleChanged)
                        target.localScale = Vector3.one / parentScale.x;
                }
                else
                {
                    // Under non-uniform scale, the lossy scale depends on rotation, so it is reset
                    // and inverted per axis on every call. The 0.000001 clamp avoids division by
                    // zero.
                    target.localScale = Vector3.one;
                    Vector3 lossy = target.lossyScale;
                    target.localScale = new Vector3(
                        1f / Mathf.Max(Mathf.Abs(lossy.x), 0.000001f),
                        1f / Mathf.Max(Mathf.Abs(lossy.y), 0.000001f),
                        1f / Mathf.Max(Mathf.Abs(lossy.z), 0.000001f));
                }

                // Positions update on every call; sizes update only on geometry passes.
                if (!geometryChanged)
                    continue;

                // For example, a ratio of 0.055 and a height of 1.792 give 0.0986 plus the
                // padding.
                float radius = s.RadiusRatio * measuredHeight + padding;
                // x and y carry the radius, and z carries the segment length, clamped to at least
                // 0.001.
                Vector3 size = new Vector3(radius, radius, Mathf.Max(delta.magnitude, 0.001f));
                if ((size - s.LastSize).sqrMagnitude > 0.000001f)
                {
                    s.Collider.SetSize(size.x, size.y, size.z);
                    s.Collider.UpdateParameters();
                    s.LastSize = size;
                }
            }

            // Stored after the loop, so the next call compares against this call's scale.
            lastParentScale = parentScale;
        }

        private void LateUpdate()
        {
            // Iterating in reverse lets destroyed renderers be removed without skipping entries.
            // One visible consumer is enough to trigger a single Refresh.
            for (int i = consumers.Count - 1; i >= 0; i--)
            {
                Renderer consumer = consumers[i];
                if (consumer == null)
                {
                    consumers.RemoveAt(i);
                    continue;
                }
                if (!consumer.enabled || !consumer.gameObject.activeInHierarchy || !consumer.isVisible)
                    continue;
                Refresh();
                return;
            }
        }

        private void OnEnable()
        {
            // The capsules stay active only while this component is enabled.
            if (container != null) container.gameObject.SetActive(true);
        }

        private void OnDisable()
        {
            if (container != null) container.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            // The container is the only object this component created, so it is removed along with
            // the component.
            if (container != null) Destroy(container.gameObject);
        }
    }
}
