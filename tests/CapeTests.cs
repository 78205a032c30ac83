/*
 * Tests that the plugin turns the Unity Cloth of capes and chest pieces on the player into
 * MagicaCloth, and that it falls back to Unity Cloth when it cannot do so. Most tests spawn a
 * player, equip an item by name and run frames with Engine.RunFrames. They then read the
 * MagicaCloth SerializeData, the collider capsules or the plugin log. Tests that change the static
 * config entries of RentarelCapeClothAdapter put back the default values in finally, because the
 * other tests of the collection see the same values. The last tests call MatchParticles directly
 * on a few hand-made vertices and particles.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MagicaCloth2;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace brilarex.Tests
{
    /// <summary>
    /// xUnit runs the classes of one collection one at a time and shares one fixture among them, so
    /// any state a test changes is still there for the next test.
    /// </summary>
    [Collection("plugin")]
    public class CapeTests
    {
        public CapeTests(PluginFixture game) { }

        /// <summary>
        /// Each call makes a new copy of the registered Player prefab, so tests do not share
        /// equipment state.
        /// </summary>
        private static VisEquipment Spawn() => Object.Instantiate(ZNetScene.instance.GetPrefab("Player")).GetComponent<VisEquipment>();
        /// <summary>
        /// Single throws unless there is exactly one MagicaCloth, so each call also checks that the
        /// cape was converted exactly once.
        /// </summary>
        private static ClothSerializeData Magica(VisEquipment player) => player.GetComponentsInChildren<MagicaCloth>().Single().SerializeData;
        /// <summary>
        /// True only when there is exactly one Cloth, it is still enabled, and no MagicaCloth was
        /// added.
        /// </summary>
        private static bool KeptUnityCloth(VisEquipment player) => player.GetComponentsInChildren<Cloth>().Single().enabled && player.GetComponentsInChildren<MagicaCloth>().Length == 0;

        [Fact]
        public void J7_equipping_a_mod_cape_converts_its_cloth_to_MagicaCloth_once()
        {
            VisEquipment player = Spawn();
            player.SetShoulderItem("SUN_CAPAMANDOCABALLERO", 0);
            // The Unity Cloth is already off right after the call, before any frame has run.
            Assert.False(player.GetComponentsInChildren<Cloth>().Single().enabled);
            // The ready line is only expected after frames have run, so the test runs two frames
            // before it checks the log.
            Engine.RunFrames(2);
            Assert.Contains("[Cape Cloth] SUN_CAPAMANDOCABALLERO: MagicaCloth ready (5/30 fixed vertices, 12 colliders).", PluginFixture.Log);
            ClothSerializeData data = Magica(player);
            Assert.Equal(12, data.colliderCollisionConstraint.colliderList.Count);
            // These are the default cape values: damping 0.15, wind 0.25 and edge collisions on.
            Assert.Equal((0.15f, 0.25f, ColliderCollisionConstraint.Mode.Edge), (data.damping.value, data.wind.influence, data.colliderCollisionConstraint.mode));

            // Equipping the same cape again does nothing in Equip, "" takes it off and destroys
            // its copies, and then a second cape is put on.
            player.SetShoulderItem("SUN_CAPAMANDOCABALLERO", 0);
            player.SetShoulderItem("", 0);
            player.SetShoulderItem("VKE_VikignWolfcape", 0);
            Engine.RunFrames(2);
            // Only the second cape's cloth is left, because the frames that ran have cleared the
            // destroyed one.
            Assert.Single(player.GetComponentsInChildren<MagicaCloth>());
            // The rig on the player root still holds 12 colliders and there is only one rig, so
            // the second cape does not add a second rig.
            Assert.Equal(12, player.GetComponent<RentarelBodyColliderRig>().Colliders.Count);
            Assert.Single(player.GetComponentsInChildren<RentarelBodyColliderRig>());
            Assert.Contains("[Cape Cloth] VKE_VikignWolfcape: MagicaCloth ready (5/30 fixed vertices, 12 colliders).", PluginFixture.Log);
            Object.Destroy(player.gameObject);
        }

        [Fact]
        public void Cape_settings_reach_the_conversion_and_chest_cloth_moves_less()
        {
            VisEquipment chest = Spawn();
            // The chest piece is checked without running a frame, and it gets more damping (0.25)
            // and less wind (0.1) than a cape.
            chest.SetChestItem("TRI_DruidatribalChest");
            Assert.Equal(0.25f, Magica(chest).damping.value);
            Assert.Equal(0.1f, Magica(chest).wind.influence, 5);
            try
            {
                // Settings changed here only apply to items equipped after the change, so the cape
                // below is spawned after it.
                RentarelCapeClothAdapter.Damping.Value = 0.4f;
                RentarelCapeClothAdapter.EdgeCollisions.Value = false;
                VisEquipment cape = Spawn();
                cape.SetShoulderItem("VKE_Vikignbearcape", 0);
                // With EdgeCollisions off, the collision mode changes from Edge to Point.
                Assert.Equal((0.4f, ColliderCollisionConstraint.Mode.Point), (Magica(cape).damping.value, Magica(cape).colliderCollisionConstraint.mode));

                // With the adapter turned off, a new cape keeps its Unity Cloth.
                RentarelCapeClothAdapter.Enabled.Value = false;
                VisEquipment unity = Spawn();
                unity.SetShoulderItem("VKE_Vikignbearcape", 0);
                Assert.True(KeptUnityCloth(unity));
            }
            finally
            {
                // These are the defaults the other tests expect.
                RentarelCapeClothAdapter.Damping.Value = 0.15f;
                RentarelCapeClothAdapter.EdgeCollisions.Value = true;
                RentarelCapeClothAdapter.Enabled.Value = true;
            }
        }

        [Fact]
        public void Capsules_are_sized_from_the_skeleton_height_and_follow_the_padding_live()
        {
            VisEquipment player = Spawn();
            player.SetShoulderItem("VKE_Vikignmontaincape", 0);
            Engine.RunFrames(2);
            Vector3 Bone(string name) => player.m_bodyModel.bones.Single(b => b.name == name).position;
            // This is the player's height estimate. With the bone heights set in
            // Player.CreatePrefab: Hips to Head 0.6, plus LeftUpLeg to LeftLeg 0.45, plus LeftLeg
            // to LeftFoot 0.42, gives 1.47, and times 1.12 that is 1.6464.
            float height = (Vector3.Distance(Bone("Hips"), Bone("Head")) + Vector3.Distance(Bone("LeftUpLeg"), Bone("LeftLeg")) + Vector3.Distance(Bone("LeftLeg"), Bone("LeftFoot"))) * 1.12f;
            MagicaCapsuleCollider Capsule(string label) => player.GetComponentsInChildren<MagicaCapsuleCollider>().Single(c => c.name == "Rentarel_" + label);

            // The torso radius is 0.115 × height plus the padding, so 0.115 × 1.6464 + 0.025 ≈
            // 0.2143.
            Assert.Equal(0.115f * height + 0.025f, Capsule("Torso").GetSize().x, 4);
            // The torso length is the distance from Hips to Spine2, which is 0.35 with the
            // CreatePrefab heights.
            Assert.Equal(Vector3.Distance(Bone("Hips"), Bone("Spine2")), Capsule("Torso").GetSize().z, 4);
            Assert.Equal(0.001f, Capsule("Head").GetSize().z);
            try
            {
                // After one frame the new padding is already used: the forearm radius becomes
                // 0.043 × 1.6464 + 0.05 ≈ 0.1208.
                RentarelCapeClothAdapter.CollisionPadding.Value = 0.05f;
                Engine.RunFrames(1);
                Assert.Equal(0.043f * height + 0.05f, Capsule("LeftForearm").GetSize().x, 4);
            }
            finally
            {
                RentarelCapeClothAdapter.CollisionPadding.Value = 0.025f;
            }
        }

        [Fact]
        public void In_shelter_the_cape_loses_its_wind_and_gets_it_back_outside()
        {
            VisEquipment player = Spawn();
            player.SetShoulderItem("VKE_VikignshamanCape", 0);
            Engine.RunFrames(2);
            player.GetComponent<Player>().m_inShelter = true;
            // The test gives the wind 16 frames to change, both when going under a roof and when
            // leaving it.
            Engine.RunFrames(16);
            Assert.Equal(0f, Magica(player).wind.influence);
            player.GetComponent<Player>().m_inShelter = false;
            Engine.RunFrames(16);
            // Outside again, the wind goes back to the cape default of 0.25.
            Assert.Equal(0.25f, Magica(player).wind.influence);
        }

        [Fact]
        public void Unity_Cloth_stays_off_the_player_without_a_bone_and_for_particles_off_the_mesh()
        {
            VisEquipment other = Spawn();
            // This is not the player's equipment, so the cape should keep its Unity Cloth.
            other.m_isPlayer = false;
            other.SetShoulderItem("TRI_DruidatribalCape", 0);
            Assert.True(KeptUnityCloth(other));

            VisEquipment maimed = Spawn();
            // With no bone named LeftFoot, the body colliders cannot be built, and the log names
            // the missing bone.
            maimed.m_bodyModel.bones.Single(b => b.name == "LeftFoot").name = "Stump";
            maimed.SetShoulderItem("TRI_DruidatribalCape", 0);
            Assert.True(KeptUnityCloth(maimed));
            Assert.Contains("[Cape Cloth] TRI_DruidatribalCape: own body colliders unavailable; kept Unity Cloth. Player skeleton is missing LeftFoot.", PluginFixture.Log);

            // This mesh belongs to the shared item prefab, so the shift below would affect later
            // tests unless it is undone in finally.
            Mesh mesh = ObjectDB.instance.GetItemPrefab("VKE_Vikignclancape").GetComponentsInChildren<SkinnedMeshRenderer>().Single().sharedMesh;
            Vector3[] original = mesh.vertices;
            // Moving every vertex up by 0.05 leaves vertex 0 with no particle in the same place.
            mesh.vertices = original.Select(v => v + new Vector3(0f, 0.05f, 0f)).ToArray();
            try
            {
                VisEquipment player = Spawn();
                player.SetShoulderItem("VKE_Vikignclancape", 0);
                Assert.True(KeptUnityCloth(player));
                Assert.Contains("[Cape Cloth] VKE_Vikignclancape: kept Unity Cloth. Cannot map mesh vertex 0 to a cloth particle safely.", PluginFixture.Log);
            }
            finally
            {
                mesh.vertices = original;
            }
        }

        [Fact]
        public void A_run_started_with_nographics_keeps_Unity_Cloth()
        {
            ProcessStartInfo start = new("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "example.dll")}\" -nographics") { RedirectStandardOutput = true };
            using Process run = Process.Start(start);
            // The output is read to the end before WaitForExit, so the child process cannot block
            // on a full pipe.
            string output = run.StandardOutput.ReadToEnd();
            run.WaitForExit();
            Assert.Contains("VKE_VikignWolfcape on the player runs on Unity Cloth", output);
        }

        /// <summary>
        /// In Unity a maxDistance of 0 pins a cloth particle in place; 0.2 lets it move.
        /// </summary>
        private static readonly ClothSkinningCoefficient Fixed = new() { maxDistance = 0f }, Moving = new() { maxDistance = 0.2f };
        private static readonly Vector3 A = new(0f, 0f, 0f), B = new(1f, 0f, 0f), C = new(0f, 1f, 0f);

        [Fact]
        public void MatchParticles_maps_each_vertex_to_a_coincident_particle_within_the_tolerance()
        {
            // Each vertex gets the index of the particle at the same position. A gap of 1e-6 still
            // counts as a match, and two vertices (C) may share particle 2.
            Assert.Equal(new[] { 2, 0, 1, 2 }, RentarelCapeClothAdapter.MatchParticles(new[] { C, A, B + new Vector3(1e-6f, 0f, 0f), C }, new[] { A, B, C }, new[] { Fixed, Moving, Moving }));
            // Coincident particles of one painting: the later one wins and the other counts as used.
            Assert.Equal(new[] { 1, 2 }, RentarelCapeClothAdapter.MatchParticles(new[] { A, B }, new[] { A, A, B }, new[] { Fixed, new ClothSkinningCoefficient { maxDistance = -1f }, Moving }));
        }

        /// <summary>
        /// The cases are: 0, no vertices; 1, more particles than coefficients; 2, two particles in
        /// the same place, one fixed and one moving; 3, a gap of 1e-3, which is too big while 1e-6
        /// is not; 4, a NaN vertex; 5, particle C matches no vertex.
        /// </summary>
        [Theory]
        [InlineData(0, "Missing or inconsistent Unity Cloth particle data.")]
        [InlineData(1, "Missing or inconsistent Unity Cloth particle data.")]
        [InlineData(2, "Coincident cloth particles have conflicting fixed/moving painting.")]
        [InlineData(3, "Cannot map mesh vertex 1 to a cloth particle safely.")]
        [InlineData(4, "Cannot map mesh vertex 0 to a cloth particle safely.")]
        [InlineData(5, "Some cloth particles do not match the renderer.")]
        public void MatchParticles_refuses_what_it_cannot_map_safely(int fault, string message)
        {
            (Vector3[] vertices, Vector3[] particles, ClothSkinningCoefficient[] coefficients) = fault switch
            {
                0 => (new Vector3[0], new[] { A }, new[] { Fixed }),
                1 => (new[] { A }, new[] { A, B }, new[] { Fixed }),
                2 => (new[] { A }, new[] { A, A }, new[] { Fixed, Moving }),
                3 => (new[] { A, B + new Vector3(1e-3f, 0f, 0f) }, new[] { A, B }, new[] { Fixed, Moving }),
                4 => (new[] { new Vector3(float.NaN, 0f, 0f), B }, new[] { A, B }, new[] { Fixed, Moving }),
                _ => (new[] { A, B }, new[] { A, B, C }, new[] { Fixed, Moving, Moving })
            };
            Assert.Equal(message, Assert.Throws<InvalidOperationException>(() => RentarelCapeClothAdapter.MatchParticles(vertices, particles, coefficients)).Message);
        }
    }
}
