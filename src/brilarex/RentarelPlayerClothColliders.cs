/*
 * Reuses or adds a body collider rig on the equipment object, initialises and refreshes it, then
 * returns a copy of its collider list.
 */
using System.Collections.Generic;
using MagicaCloth2;
using UnityEngine;

namespace brilarex
{
    internal static class RentarelPlayerClothColliders
    {
        internal static List<ColliderComponent> GetCapeColliders(VisEquipment equipment)
        {
            RentarelBodyColliderRig rig = equipment.GetComponent<RentarelBodyColliderRig>();
            if (rig == null) rig = equipment.gameObject.AddComponent<RentarelBodyColliderRig>();
            rig.EnsureInitialized(equipment);
            rig.Refresh();
            return new List<ColliderComponent>(rig.Colliders);
        }
    }
}
