// Stand-in for the game's networking: ZNet (server or client, its peers' rpc polled each frame),
// ZNetPeer, ZRpc (Register and Invoke by name over the socket), ZPackage, ISocket, and an in-memory
// loopback socket pair whose far end a test or example plays.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public class ZPackage
{
    private readonly MemoryStream m_stream = new MemoryStream();
    private readonly BinaryWriter m_writer;
    private readonly BinaryReader m_reader;

    public ZPackage()
    {
        m_writer = new BinaryWriter(m_stream);
        m_reader = new BinaryReader(m_stream);
    }

    public ZPackage(byte[] data) : this()
    {
        m_stream.Write(data, 0, data.Length);
        m_stream.Position = 0;
    }

    public void Write(string data) => m_writer.Write(data);
    public void Write(int data) => m_writer.Write(data);

    public void Write(ZPackage package)
    {
        byte[] data = package.GetArray();
        m_writer.Write(data.Length);
        m_writer.Write(data);
    }

    public string ReadString() => m_reader.ReadString();
    public int ReadInt() => m_reader.ReadInt32();
    public ZPackage ReadPackage() => new ZPackage(m_reader.ReadBytes(m_reader.ReadInt32()));
    public byte[] GetArray() => m_stream.ToArray();
}

public interface ISocket
{
    bool IsConnected();
    void Send(ZPackage pkg);
    /// <summary>The next package that arrived, or null.</summary>
    ZPackage Recv();
    string GetHostName();
    void Close();
}

/// <summary>Stand-in only: two connected in-memory ends; what one sends, the other receives.</summary>
public class LoopbackSocket : ISocket
{
    private readonly ConcurrentQueue<byte[]> m_inbox = new ConcurrentQueue<byte[]>();
    private readonly string m_remoteHost;
    private LoopbackSocket m_other;
    private bool m_open = true;

    private LoopbackSocket(string remoteHost) => m_remoteHost = remoteHost;

    /// <summary>The local end names the remote host, the remote end the local one.</summary>
    public static (ISocket local, ISocket remote) Pair(string localHost, string remoteHost)
    {
        LoopbackSocket local = new LoopbackSocket(remoteHost), remote = new LoopbackSocket(localHost);
        local.m_other = remote;
        remote.m_other = local;
        return (local, remote);
    }

    public bool IsConnected() => m_open && m_other.m_open;

    public void Send(ZPackage pkg)
    {
        if (IsConnected()) m_other.m_inbox.Enqueue(pkg.GetArray());
    }

    public ZPackage Recv() => m_inbox.TryDequeue(out byte[] data) ? new ZPackage(data) : null;
    public string GetHostName() => m_remoteHost;
    public void Close() => m_open = false;
}

public class ZRpc
{
    public ISocket m_socket;
    private readonly Dictionary<int, Action<ZRpc, ZPackage>> m_functions = new Dictionary<int, Action<ZRpc, ZPackage>>();

    public ZRpc(ISocket socket) => m_socket = socket;

    public void Register<T>(string name, Action<ZRpc, T> function) where T : ZPackage =>
        m_functions[name.GetStableHashCode()] = (rpc, pkg) => function(rpc, (T)pkg.ReadPackage());

    public void Invoke(string method, params object[] parameters)
    {
        ZPackage pkg = new ZPackage();
        pkg.Write(method.GetStableHashCode());
        foreach (ZPackage parameter in parameters.Cast<ZPackage>()) pkg.Write(parameter);
        m_socket.Send(pkg);
    }

    /// <summary>Runs the registered handler of each package that arrived; unknown methods are dropped.</summary>
    public void Update()
    {
        ZPackage pkg;
        while ((pkg = m_socket.Recv()) != null)
            if (m_functions.TryGetValue(pkg.ReadInt(), out Action<ZRpc, ZPackage> function)) function(this, pkg);
    }
}

public class ZNetPeer
{
    public ZNetPeer(ISocket socket)
    {
        m_socket = socket;
        m_rpc = new ZRpc(socket);
    }

    public ISocket m_socket;
    public ZRpc m_rpc;
}

public class ZNet : MonoBehaviour
{
    public enum ConnectionStatus { None, Connected, ErrorDisconnected }

    public static ZNet instance;
    private static ConnectionStatus m_connectionStatus;
    /// <summary>Stand-in only: set by the host; true on a server.</summary>
    public bool m_isServer;
    private readonly List<ZNetPeer> m_peers = new List<ZNetPeer>();
    internal static event Action<ZNetPeer> PeerConnected, PeerDisconnected;

    private void Awake() => instance = this;
    public bool IsServer() => m_isServer;
    public static ConnectionStatus GetConnectionStatus() => m_connectionStatus;
    public List<ZNetPeer> GetPeers() => m_peers;
    public ZNetPeer GetPeer(ZRpc rpc) => m_peers.FirstOrDefault(p => p.m_rpc == rpc);

    /// <summary>Stand-in only: a socket the server accepted, or the client's connection to its server.</summary>
    public ZNetPeer Connect(ISocket socket)
    {
        ZNetPeer peer = new ZNetPeer(socket);
        OnNewConnection(peer);
        return peer;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnNewConnection(ZNetPeer peer)
    {
        m_peers.Add(peer);
        if (!m_isServer) m_connectionStatus = ConnectionStatus.Connected;
        PeerConnected?.Invoke(peer);
    }

    /// <summary>Closes the peer's socket. A client that loses its server goes back to the menu, which shows why.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Disconnect(ZNetPeer peer)
    {
        if (!m_peers.Remove(peer)) return;
        peer.m_socket.Close();
        PeerDisconnected?.Invoke(peer);
        if (m_isServer) return;
        m_connectionStatus = ConnectionStatus.ErrorDisconnected;
        if (FejdStartup.instance != null) FejdStartup.instance.ShowConnectError();
    }

    private void Update()
    {
        foreach (ZNetPeer peer in m_peers.ToList())
        {
            peer.m_rpc.Update();
            if (m_peers.Contains(peer) && !peer.m_socket.IsConnected()) Disconnect(peer);
        }
    }
}
