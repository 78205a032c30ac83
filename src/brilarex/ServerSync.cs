/*
 * Harmony patches for a version handshake. Each new connection clears the stored error, registers
 * the version RPC and sends this mod's version. The connection-failed screen appends the stored
 * error. A server drops a disconnecting peer from the validated set.
 */
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace brilarex
{
	[HarmonyPatch(typeof(ZNet), nameof(ZNet.OnNewConnection))]
	public static class RegisterAndCheckVersion
	{
		private static void Prefix(ZNetPeer peer, ref ZNet __instance)
		{
			brilarexPlugin.brilarexLogger.LogDebug("Registering version RPC handler");
			// A mismatch found on an earlier connection is not this one's.
			brilarexPlugin.ConnectionError = "";
			// Registered before the invoke so the peer's reply on this connection has a handler.
			peer.m_rpc.Register<ZPackage>("brilarex_VersionCheck", RpcHandlers.RPC_brilarex_Version);

			brilarexPlugin.brilarexLogger.LogInfo("Invoking version check");
			ZPackage zpackage = new ZPackage();
			zpackage.Write(brilarexPlugin.ModVersion);
			peer.m_rpc.Invoke("brilarex_VersionCheck", zpackage);
		}
	}

	[HarmonyPatch(typeof(FejdStartup), nameof(FejdStartup.ShowConnectError))]
	public class ShowConnectionError
	{
		private static void Postfix(FejdStartup __instance)
		{
			if (__instance.m_connectionFailedPanel.activeSelf)
			{
				// The font range is widened so the longer combined message fits.
				__instance.m_connectionFailedError.fontSizeMax = 25f;
				__instance.m_connectionFailedError.fontSizeMin = 15f;
				__instance.m_connectionFailedError.text += "\n" + brilarexPlugin.ConnectionError;
			}
		}
	}

	[HarmonyPatch(typeof(ZNet), nameof(ZNet.Disconnect))]
	public static class RemoveDisconnectedPeerFromVerified
	{
		private static void Prefix(ZNetPeer peer, ref ZNet __instance)
		{
			// Only the server keeps the validated set, so clients skip this.
			if (!__instance.IsServer()) return;
			brilarexPlugin.brilarexLogger.LogInfo("Peer (" + peer.m_rpc.m_socket.GetHostName() + ") disconnected, removing from validated list");
			RpcHandlers.ValidatedPeers.Remove(peer.m_rpc);
		}
	}
}
