// Stand-in for the game's player, its equipment visuals and the start menu's connect-failed panel.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;

/// <summary>
/// The game's VisEquipment does not attach an item when SetShoulderItem or SetChestItem is called;
/// it stores the item and attaches it on its own update. This stub attaches it during the call, so
/// a test can check the cloth without running a frame.
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>Stand-in only: whether the player stands under a roof.</summary>
    public bool m_inShelter;

    public bool InShelter() => m_inShelter;

    /// <summary>The "Player" prefab: a body whose bones carry the game's humanoid names at standing heights.</summary>
    internal static GameObject CreatePrefab()
    {
        GameObject player = new GameObject("Player");
        GameObject visual = new GameObject("Visual");
        visual.transform.SetParent(player.transform);
        var bones = new (string Name, float X, float Y)[]
        {
            ("Hips", 0f, 1f), ("Spine", 0f, 1.1f), ("Spine1", 0f, 1.22f), ("Spine2", 0f, 1.35f), ("Neck", 0f, 1.5f), ("Head", 0f, 1.6f),
            ("LeftShoulder", -0.08f, 1.45f), ("LeftArm", -0.2f, 1.42f), ("LeftForeArm", -0.24f, 1.14f), ("LeftHand", -0.27f, 0.88f),
            ("RightShoulder", 0.08f, 1.45f), ("RightArm", 0.2f, 1.42f), ("RightForeArm", 0.24f, 1.14f), ("RightHand", 0.27f, 0.88f),
            ("LeftUpLeg", -0.1f, 0.95f), ("LeftLeg", -0.1f, 0.5f), ("LeftFoot", -0.1f, 0.08f),
            ("RightUpLeg", 0.1f, 0.95f), ("RightLeg", 0.1f, 0.5f), ("RightFoot", 0.1f, 0.08f)
        };
        SkinnedMeshRenderer body = new GameObject("body").AddComponent<SkinnedMeshRenderer>();
        body.transform.SetParent(visual.transform);
        body.bones = bones.Select(b =>
        {
            Transform bone = new GameObject(b.Name).transform;
            bone.SetParent(visual.transform);
            bone.position = new Vector3(b.X, b.Y, 0f);
            return bone;
        }).ToArray();
        player.AddComponent<Player>();
        VisEquipment equipment = player.AddComponent<VisEquipment>();
        equipment.m_isPlayer = true;
        equipment.m_bodyModel = body;
        return player;
    }
}

public class VisEquipment : MonoBehaviour
{
    public bool m_isPlayer;
    public SkinnedMeshRenderer m_bodyModel;
    private string m_shoulderItem = "", m_chestItem = "";
    private List<GameObject> m_shoulderItemInstances, m_chestItemInstances;

    public void SetShoulderItem(string name, int variant) => Equip(ref m_shoulderItem, ref m_shoulderItemInstances, name, variant);
    public void SetChestItem(string name) => Equip(ref m_chestItem, ref m_chestItemInstances, name, -1);

    /// <summary>A new item replaces the attached one; the same item again changes nothing; "" takes it off.</summary>
    private void Equip(ref string current, ref List<GameObject> instances, string name, int variant)
    {
        if (current == name) return;
        current = name;
        instances?.ForEach(Destroy);
        instances = name.Length > 0 ? AttachArmor(name.GetStableHashCode(), variant) : null;
    }

    /// <summary>Puts copies of the item's attach_skin children on the body, bound to its bones.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private List<GameObject> AttachArmor(int itemHash, int variant = -1)
    {
        GameObject prefab = ObjectDB.instance.GetItemPrefab(itemHash);
        if (prefab == null) return null;
        List<GameObject> attached = new List<GameObject>();
        foreach (Transform child in prefab.transform.children.Where(c => c.name == "attach_skin"))
        {
            GameObject instance = Instantiate(child.gameObject, m_bodyModel.transform.parent);
            foreach (SkinnedMeshRenderer renderer in instance.GetComponentsInChildren<SkinnedMeshRenderer>(true)) renderer.bones = m_bodyModel.bones;
            attached.Add(instance);
        }
        return attached;
    }
}

public class FejdStartup : MonoBehaviour
{
    public static FejdStartup instance;
    public GameObject m_connectionFailedPanel;
    public TMP_Text m_connectionFailedError;

    private void Awake()
    {
        instance = this;
        m_connectionFailedPanel = new GameObject("ConnectionFailed");
        m_connectionFailedPanel.SetActive(false);
        m_connectionFailedError = m_connectionFailedPanel.AddComponent<TMP_Text>();
    }

    /// <summary>Shows the panel with the game's text for the connection status.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ShowConnectError()
    {
        m_connectionFailedPanel.SetActive(true);
        m_connectionFailedError.text = ZNet.GetConnectionStatus() == ZNet.ConnectionStatus.ErrorDisconnected ? "Disconnected from server" : "Failed to connect";
    }
}
