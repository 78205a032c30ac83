// Small working replacement for the ServerSync library: the server sends its synced config entries
// to each new peer, and a changed one to every connected peer; a client takes them, keeps the
// server's value while the server's lock entry is on, and gets its own values back on disconnect.
using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx.Configuration;

namespace ServerSync
{
    public abstract class OwnConfigEntryBase
    {
        public abstract ConfigEntryBase BaseConfig { get; }
        public bool SynchronizedConfig = true;
    }

    public class SyncedConfigEntry<T> : OwnConfigEntryBase
    {
        public SyncedConfigEntry(ConfigEntry<T> sourceConfig) => SourceConfig = sourceConfig;
        public ConfigEntry<T> SourceConfig { get; }
        public override ConfigEntryBase BaseConfig => SourceConfig;
    }

    public class ConfigSync
    {
        private readonly List<OwnConfigEntryBase> entries = new List<OwnConfigEntryBase>();
        private readonly Dictionary<ConfigEntryBase, object> ownValues = new Dictionary<ConfigEntryBase, object>();
        private readonly Dictionary<ConfigEntryBase, object> serverValues = new Dictionary<ConfigEntryBase, object>();
        private ConfigEntryBase lockEntry;
        private bool applying;

        public ConfigSync(string name)
        {
            Name = name;
            ZNet.PeerConnected += OnPeerConnected;
            ZNet.PeerDisconnected += _ =>
            {
                foreach (KeyValuePair<ConfigEntryBase, object> own in ownValues) Set(own.Key, own.Value);
                ownValues.Clear();
                serverValues.Clear();
            };
        }

        public string Name { get; }
        public string DisplayName { get; set; }
        /// <summary>
        /// CurrentVersion and MinimumRequiredVersion are only stored in this stub; ServerSync
        /// compares them with the peer's and turns away clients whose version is incompatible.
        /// </summary>
        public string CurrentVersion { get; set; }
        public string MinimumRequiredVersion { get; set; }
        private string RpcName => Name + " ConfigSync";
        private bool Locked => lockEntry != null && Convert.ToInt32(lockEntry.BoxedValue) != 0;

        public SyncedConfigEntry<T> AddConfigEntry<T>(ConfigEntry<T> configEntry)
        {
            SyncedConfigEntry<T> synced = new SyncedConfigEntry<T>(configEntry);
            entries.Add(synced);
            configEntry.SettingChanged += (_, _) => OnSettingChanged(synced);
            return synced;
        }

        public SyncedConfigEntry<T> AddLockingConfigEntry<T>(ConfigEntry<T> lockingConfig) where T : IConvertible
        {
            lockEntry = lockingConfig;
            return entries.OfType<SyncedConfigEntry<T>>().FirstOrDefault(e => e.SourceConfig == lockingConfig) ?? AddConfigEntry(lockingConfig);
        }

        private void OnPeerConnected(ZNetPeer peer)
        {
            peer.m_rpc.Register<ZPackage>(RpcName, (_, package) => Receive(package));
            if (ZNet.instance.IsServer()) peer.m_rpc.Invoke(RpcName, Pack(entries));
        }

        private void OnSettingChanged(OwnConfigEntryBase synced)
        {
            ConfigEntryBase entry = synced.BaseConfig;
            if (applying || !synced.SynchronizedConfig || ZNet.instance == null) return;
            if (ZNet.instance.IsServer())
            {
                foreach (ZNetPeer peer in ZNet.instance.GetPeers()) peer.m_rpc.Invoke(RpcName, Pack(new[] { synced }));
            }
            else if (serverValues.TryGetValue(entry, out object serverValue))
            {
                if (Locked) Set(entry, serverValue);
                else ownValues[entry] = entry.BoxedValue;
            }
        }

        private static ZPackage Pack(IEnumerable<OwnConfigEntryBase> synced)
        {
            List<ConfigEntryBase> sent = synced.Where(e => e.SynchronizedConfig).Select(e => e.BaseConfig).ToList();
            ZPackage package = new ZPackage();
            package.Write(sent.Count);
            foreach (ConfigEntryBase entry in sent)
            {
                package.Write(entry.Definition.Section);
                package.Write(entry.Definition.Key);
                package.Write(entry.GetSerializedValue());
            }
            return package;
        }

        /// <summary>A client takes the server's values, keeping its own to restore on disconnect.</summary>
        private void Receive(ZPackage package)
        {
            if (ZNet.instance.IsServer()) return;
            Applying(() =>
            {
                for (int count = package.ReadInt(); count > 0; count--)
                {
                    string section = package.ReadString(), key = package.ReadString(), value = package.ReadString();
                    ConfigEntryBase entry = entries.Select(e => e.BaseConfig).FirstOrDefault(e => e.Definition.Section == section && e.Definition.Key == key);
                    if (entry == null) continue;
                    if (!ownValues.ContainsKey(entry)) ownValues[entry] = entry.BoxedValue;
                    entry.SetSerializedValue(value);
                    serverValues[entry] = entry.BoxedValue;
                }
            });
        }

        private void Set(ConfigEntryBase entry, object value) => Applying(() => entry.BoxedValue = value);

        /// <summary>Makes a change without taking it as the user's own.</summary>
        private void Applying(Action change)
        {
            applying = true;
            try
            {
                change();
            }
            finally
            {
                applying = false;
            }
        }
    }
}
