/*
 * Tests the plugin's version check and config sync over the stub ZNet. The test plays the other
 * machine with a plain ZRpc on the far end of a loopback socket. It calls Update on that ZRpc to
 * receive and Invoke to send, while Engine.RunFrames lets the local ZNet poll its peers. Each test
 * destroys its ZNet object, and it closes the far end when a peer should go away.
 */
using System.Collections.Generic;
using Xunit;
using Object = UnityEngine.Object;

namespace brilarex.Tests
{
    /// <summary>The other machine is played on the far end of a loopback socket.</summary>
    [Collection("plugin")]
    public class NetworkTests
    {
        private const string ConfigRpc = "Quanoren.brilarex ConfigSync";
        public NetworkTests(PluginFixture game) { }

        /// <summary>Starts this machine's ZNet and connects it to the far end of a loopback socket.</summary>
        private static (ZNet net, ZNetPeer peer, ISocket remote) Connect(bool server, string remoteHost)
        {
            ZNet net = new UnityEngine.GameObject("ZNet").AddComponent<ZNet>();
            net.m_isServer = server;
            (ISocket local, ISocket remote) = LoopbackSocket.Pair(server ? "server" : "client", remoteHost);
            // Connect adds the peer and raises PeerConnected before it returns.
            return (net, net.Connect(local), remote);
        }

        private static ZPackage Package(params object[] values)
        {
            // Values are written in order; an int is written as an int and anything else is cast
            // to string, which throws if the value is not a string.
            ZPackage package = new();
            foreach (object value in values)
                if (value is int number) package.Write(number);
                else package.Write((string)value);
            return package;
        }

        [Fact]
        public void J8_server_validates_a_client_of_the_same_version_until_it_disconnects()
        {
            (ZNet server, ZNetPeer peer, ISocket remote) = Connect(true, "client-a");
            ZRpc client = new(remote);
            string sent = null;
            client.Register<ZPackage>("brilarex_VersionCheck", (_, package) => sent = package.ReadString());
            // The server sends its version as soon as the peer connects, so one Update on the
            // client already receives it.
            client.Update();
            Assert.Equal("1.0.6", sent);

            client.Invoke("brilarex_VersionCheck", Package("1.0.6"));
            // One frame lets the server's ZNet.Update run the peer's handlers.
            UnityEngine.Engine.RunFrames(1);
            Assert.Contains(peer.m_rpc, RpcHandlers.ValidatedPeers);
            // After the far end closes, the next ZNet.Update finds the socket no longer connected
            // and calls Disconnect.
            remote.Close();
            UnityEngine.Engine.RunFrames(1);
            Assert.DoesNotContain(peer.m_rpc, RpcHandlers.ValidatedPeers);
            Assert.Contains("Peer (client-a) disconnected, removing from validated list", PluginFixture.Log);
            Object.Destroy(server.gameObject);
        }

        [Fact]
        public void J8_server_disconnects_a_client_of_another_version()
        {
            (ZNet server, ZNetPeer peer, ISocket remote) = Connect(true, "client-b");
            new ZRpc(remote).Invoke("brilarex_VersionCheck", Package("1.0.5"));
            UnityEngine.Engine.RunFrames(1);
            // The server has closed its end, and LoopbackSocket.IsConnected needs both ends open,
            // so the far end reports false as well.
            Assert.False(remote.IsConnected());
            Assert.DoesNotContain(peer.m_rpc, RpcHandlers.ValidatedPeers);
            Assert.Contains("Peer (client-b) has incompatible version 1.0.5, disconnecting", PluginFixture.Log);
            Object.Destroy(server.gameObject);
        }

        [Fact]
        public void J8_client_shows_the_version_mismatch_on_the_connect_failed_panel()
        {
            // The menu is created first, so that FejdStartup.instance exists when Disconnect calls
            // ShowConnectError.
            FejdStartup menu = new UnityEngine.GameObject("Menu").AddComponent<FejdStartup>();
            (ZNet client, ZNetPeer peer, ISocket remote) = Connect(false, "server");
            ZRpc server = new(remote);
            server.Invoke("brilarex_VersionCheck", Package("1.0.6"));
            UnityEngine.Engine.RunFrames(1);
            Assert.True(peer.m_socket.IsConnected());
            Assert.Equal("", brilarexPlugin.ConnectionError);

            server.Invoke("brilarex_VersionCheck", Package("1.0.5"));
            UnityEngine.Engine.RunFrames(1);
            Assert.False(peer.m_socket.IsConnected());
            Assert.Equal("brilarex Installed: 1.0.6\n Needed: 1.0.5", brilarexPlugin.ConnectionError);
            Assert.True(menu.m_connectionFailedPanel.activeSelf);
            // The stub only writes the status line, so the newline and the error text are expected
            // to be added by the plugin.
            Assert.Equal("Disconnected from server\n" + brilarexPlugin.ConnectionError, menu.m_connectionFailedError.text);
            Assert.Equal((15f, 25f), (menu.m_connectionFailedError.fontSizeMin, menu.m_connectionFailedError.fontSizeMax));

            // A later connection that fails for another reason shows no earlier mismatch.
            (ZNet again, _, ISocket far) = Connect(false, "server");
            far.Close();
            UnityEngine.Engine.RunFrames(1);
            // Nothing follows the newline, so the earlier mismatch text has been cleared.
            Assert.Equal("Disconnected from server\n", menu.m_connectionFailedError.text);
            Object.Destroy(client.gameObject);
            Object.Destroy(again.gameObject);
            Object.Destroy(menu.gameObject);
        }

        [Fact]
        public void J9_server_sends_synced_entries_to_a_new_peer_and_a_changed_one_to_all()
        {
            (ZNet server, _, ISocket remote) = Connect(true, "client-c");
            ZRpc client = new(remote);
            List<Dictionary<string, string>> received = new();
            client.Register<ZPackage>(ConfigRpc, (_, package) =>
            {
                Dictionary<string, string> values = new();
                // A packet holds a count followed by that many section, key and value strings.
                for (int count = package.ReadInt(); count > 0; count--) values[package.ReadString() + "/" + package.ReadString()] = package.ReadString();
                received.Add(values);
            });
            client.Update();
            Assert.Equal("On", received[0]["1 - General/Lock Configuration"]);
            Assert.Equal("Off", received[0]["SNFX_Caossword/IsRecipeEnabled"]);
            // Cape Cloth entries are not synced, so they are not sent.
            Assert.DoesNotContain("2 - Cape Cloth/Damping", received[0].Keys);

            PluginFixture.SetInFile("SNFX_Amenhzor", "IsRecipeEnabled", "Off");
            PluginFixture.WaitFor(() => { client.Update(); return received.Count == 2; });
            // After a change, only the changed entry is sent.
            Assert.Equal(new Dictionary<string, string> { ["SNFX_Amenhzor/IsRecipeEnabled"] = "Off" }, received[1]);
            PluginFixture.SetInFile("SNFX_Amenhzor", "IsRecipeEnabled", "On");
            // The entry is set back to On, which sends a third packet.
            PluginFixture.WaitFor(() => { client.Update(); return received.Count == 3; });
            remote.Close();
            UnityEngine.Engine.RunFrames(1);
            Object.Destroy(server.gameObject);
        }

        [Fact]
        public void J9_client_keeps_the_server_values_while_locked_and_gets_its_own_back_on_disconnect()
        {
            (ZNet client, _, ISocket remote) = Connect(false, "server");
            ZRpc server = new(remote);
            string Dagger() => PluginFixture.ValueInFile("SUN_BeskarDagger2H", "IsRecipeEnabled");
            string Lock() => PluginFixture.ValueInFile("1 - General", "Lock Configuration");

            // The server locks the config and turns the two-handed dagger's recipe off, and the
            // client is expected to write these values into its own file.
            server.Invoke(ConfigRpc, Package(2, "1 - General", "Lock Configuration", "On", "SUN_BeskarDagger2H", "IsRecipeEnabled", "Off"));
            UnityEngine.Engine.RunFrames(1);
            Assert.Equal("Off", Dagger());
            PluginFixture.SetInFile("SUN_BeskarDagger2H", "IsRecipeEnabled", "On");
            // While the config is locked, a local edit is put back to the server's value.
            PluginFixture.WaitFor(() => Dagger() == "Off");

            server.Invoke(ConfigRpc, Package(1, "1 - General", "Lock Configuration", "Off"));
            UnityEngine.Engine.RunFrames(1);
            PluginFixture.SetInFile("SUN_BeskarDagger2H", "IsRecipeEnabled", "On");
            // The frames and short sleeps give the file reload time to happen, so that the check
            // below sees the local edit kept once the lock is off.
            for (int frame = 0; frame < 20; frame++) { System.Threading.Thread.Sleep(10); UnityEngine.Engine.RunFrames(1); }
            Assert.Equal(("Off", "On"), (Lock(), Dagger()));

            remote.Close();
            UnityEngine.Engine.RunFrames(1);
            // After the disconnect, the client's own values come back: the lock On and the recipe
            // On.
            Assert.Equal(("On", "On"), (Lock(), Dagger()));
            Object.Destroy(client.gameObject);
        }
    }
}
