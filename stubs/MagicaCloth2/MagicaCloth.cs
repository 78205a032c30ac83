// Stand-in for MagicaCloth 2: the MagicaCloth component with the serialize data and enums the cape
// adapter sets, its build result, and the capsule collider. BuildAndRun completes on the next frame:
// the build succeeds when the vertex attribute list matches the source mesh and holds both fixed
// and moving vertices, else it fails with an error ResultCode. No cloth is simulated.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MagicaCloth2
{
    public class MagicaCloth : MonoBehaviour
    {
        private readonly ClothSerializeData serializeData = new ClothSerializeData();
        private readonly ClothSerializeData2 serializeData2 = new ClothSerializeData2();
        private bool building;

        public ClothSerializeData SerializeData => serializeData;
        public ClothProcess Process { get; } = new ClothProcess();
        public event Action<MagicaCloth, bool> OnBuildComplete;

        public ClothSerializeData2 GetSerializeData2() => serializeData2;
        /// <summary>The stand-in builds only on BuildAndRun.</summary>
        public void DisableAutoBuild() { }
        /// <summary>
        /// Initialize and SetParameterChange do nothing in this stub, while in MagicaCloth 2 they
        /// set the component up and apply changed parameters to a running cloth.
        /// </summary>
        public void Initialize() { }
        public void SetParameterChange() { }

        public bool BuildAndRun()
        {
            if (building) return false;
            building = true;
            return true;
        }

        private void Update()
        {
            if (!building) return;
            building = false;
            List<VertexAttribute[]> attributes = serializeData2.vertexAttributeList;
            Mesh mesh = (serializeData.sourceRenderers.FirstOrDefault() as SkinnedMeshRenderer)?.sharedMesh;
            bool valid = mesh != null && attributes.Count == 1 && attributes[0].Length == mesh.vertices.Length &&
                         attributes[0].Contains(VertexAttribute.Fixed) && attributes[0].Contains(VertexAttribute.Move);
            Process.Result = new ResultCode(valid ? Define.Result.Success : Define.Result.Init_InvalidPaintMap);
            OnBuildComplete?.Invoke(this, valid);
        }
    }

    public class ClothProcess : IDisposable
    {
        public enum ClothType { MeshCloth }
        public ResultCode Result { get; internal set; }
        public void Dispose() { }
    }

    public static class Define
    {
        public enum Result { None, Success, Cancel, Init_InvalidPaintMap }
    }

    public struct ResultCode
    {
        private readonly Define.Result result;
        public ResultCode(Define.Result result) => this.result = result;
        public bool IsError() => result > Define.Result.Cancel;
        public bool IsCancel() => result == Define.Result.Cancel;
        public string GetResultString() => result.ToString();
        public string GetResultInformation() => IsError() ? "The vertex painting does not fit the mesh or lacks fixed or moving vertices." : "";
        public string GetWarningString() => "None";
    }

    public enum ClothUpdateMode { Normal }

    public enum VertexAttribute : byte { Invalid, Fixed, Move }

    public class CheckSliderSerializeData
    {
        public bool use;
        public float value;
        public void SetValue(bool use, float value) { this.use = use; this.value = value; }
    }

    public class CurveSerializeData
    {
        public float value;
        public void SetValue(float value) => this.value = value;
    }

    public class CullingSettings
    {
        public enum CameraCullingMode { Off, Reset }
        public enum CameraCullingMethod { AutomaticRenderer, ManualRenderer }
        public CameraCullingMode cameraCullingMode;
        public CameraCullingMethod cameraCullingMethod;
        public List<Renderer> cameraCullingRenderers = new List<Renderer>();
        public CheckSliderSerializeData distanceCullingLength = new CheckSliderSerializeData();
    }

    public class WindSettings
    {
        public float influence = 1f, turbulence = 1f;
    }

    public class InertiaConstraint
    {
        public enum TeleportMode { None, Reset }
        public float worldInertia, localInertia, teleportDistance, teleportRotation;
        public CheckSliderSerializeData particleSpeedLimit = new CheckSliderSerializeData();
        public TeleportMode teleportMode;
    }

    public class ColliderCollisionConstraint
    {
        public enum Mode { None, Point, Edge }
        public Mode mode;
        public float friction;
        public List<ColliderComponent> colliderList = new List<ColliderComponent>();
    }

    public class MotionConstraint
    {
        public bool useMaxDistance;
        public CurveSerializeData maxDistance = new CurveSerializeData();
    }

    public class ClothSerializeData
    {
        public enum PaintMode { Manual }
        public ClothProcess.ClothType clothType;
        public ClothUpdateMode updateMode;
        public List<Renderer> sourceRenderers = new List<Renderer>();
        public CullingSettings cullingSettings = new CullingSettings();
        public PaintMode paintMode;
        public float gravity = 5f, stablizationTimeAfterReset;
        public CurveSerializeData damping = new CurveSerializeData(), radius = new CurveSerializeData();
        public WindSettings wind = new WindSettings();
        public InertiaConstraint inertiaConstraint = new InertiaConstraint();
        public ColliderCollisionConstraint colliderCollisionConstraint = new ColliderCollisionConstraint();
        public MotionConstraint motionConstraint = new MotionConstraint();
    }

    public class ClothSerializeData2
    {
        public List<VertexAttribute[]> vertexAttributeList = new List<VertexAttribute[]>();
    }

    public class ColliderComponent : MonoBehaviour
    {
        protected Vector3 size;
        public Vector3 GetSize() => size;
        /// <summary>
        /// Does nothing in this stub; in MagicaCloth 2 it applies the collider's changed size and
        /// settings.
        /// </summary>
        public void UpdateParameters() { }
    }

    public class MagicaCapsuleCollider : ColliderComponent
    {
        public enum Direction { Y }
        public Direction direction;
        public bool alignedOnCenter, reverseDirection;
        /// <summary>Start radius, end radius and length.</summary>
        public void SetSize(float startRadius, float endRadius, float length) => size = new Vector3(startRadius, endRadius, length);
    }
}
