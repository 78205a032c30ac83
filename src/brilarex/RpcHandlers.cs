using System.Collections.Generic;

namespace brilarex
{
    public static class RpcHandlers
    {
        /// <summary>The rpc of each peer whose version matched; the server keeps it while connected.</summary>
        public static readonly List<ZRpc> ValidatedPeers = new();

        /// <summary>Compares the peer's version with this mod's. A mismatch disconnects the peer (server) or
        /// leaves the server with the reason on the connect-failed panel (client).</summary>
        public static void RPC_brilarex_Version(ZRpc rpc, ZPackage pkg)
        {
            string version = pkg.ReadString();
            brilarexPlugin.brilarexLogger.LogInfo($"Version check, local: {brilarexPlugin.ModVersion}, remote: {version}");
            if (version == brilarexPlugin.ModVersion)
            {
                if (!ZNet.instance.IsServer()) return;
                brilarexPlugin.brilarexLogger.LogInfo($"Adding peer ({rpc.m_socket.GetHostName()}) to validated list");
                ValidatedPeers.Add(rpc);
                return;
            }
            if (ZNet.instance.IsServer())
                brilarexPlugin.brilarexLogger.LogWarning($"Peer ({rpc.m_socket.GetHostName()}) has incompatible version {version}, disconnecting");
            else
                brilarexPlugin.ConnectionError = $"{brilarexPlugin.ModName} Installed: {brilarexPlugin.ModVersion}\n Needed: {version}";
            ZNet.instance.Disconnect(ZNet.instance.GetPeer(rpc));
        }
    }
}
