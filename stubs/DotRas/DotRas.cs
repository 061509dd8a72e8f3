// Stand-in for the DotRas library and the Windows Remote Access service it wraps, neither of
// which exists here. It holds only what SolteTor calls. The phonebook is real: a text file of
// [entry] sections that a later run reads back. Dialing is not: no VPN server is reached, and a
// dialed entry is listed as an active connection of this process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace DotRas
{
    public enum RasPhoneBookType { User }

    public enum RasVpnStrategy { Default, IkeV2Only }

    public enum RasEncryptionType { Require }

    public enum RasDeviceType { Vpn }

    public enum RasPreSharedKey { Client }

    public enum RasProjectionType { IP }

    public class RasDevice
    {
        internal string Name { get; private set; }
        internal RasDeviceType DeviceType { get; private set; }

        public static RasDevice Create(string name, RasDeviceType deviceType)
        {
            return new RasDevice { Name = name, DeviceType = deviceType };
        }
    }

    public class RasEntryOptions
    {
        public bool RequireEap { get; set; }
        public bool RequireMSChap2 { get; set; }
        public bool UsePreSharedKey { get; set; }
        public bool ReconnectIfDropped { get; set; }
        public bool RemoteDefaultGateway { get; set; }
    }

    public class RasEntry
    {
        internal RasPhoneBook Owner;
        internal string PreSharedKey;

        internal string Name { get; private set; }
        internal RasDevice Device { get; private set; }
        public string PhoneNumber { get; set; }
        public RasVpnStrategy VpnStrategy { get; set; }
        public RasEncryptionType EncryptionType { get; set; }
        public RasEntryOptions Options { get; private set; }
        public IPAddress DnsAddress { get; set; }
        public IPAddress DnsAddressAlt { get; set; }

        private RasEntry(string name)
        {
            Name = name;
            Options = new RasEntryOptions();
        }

        public static RasEntry CreateVpnEntry(string name, string serverAddress, RasVpnStrategy strategy, RasDevice device)
        {
            return new RasEntry(name) { PhoneNumber = serverAddress, VpnStrategy = strategy, Device = device };
        }

        /// <summary>Writes the entry's phonebook; throws when the entry is in none or the file can't be written.</summary>
        public bool Update()
        {
            if (Owner == null)
                throw new InvalidOperationException("The entry " + Name + " is not in a phone book.");
            Owner.Save();
            return true;
        }

        /// <summary>Keeps the preshared key with the entry in its phonebook.</summary>
        public bool UpdateCredentials(RasPreSharedKey key, string value)
        {
            // This stub writes the key into the phonebook file as plain text, which Windows does
            // not do; Windows keeps RAS credentials apart from the .pbk file.
            PreSharedKey = value;
            return Update();
        }

        internal void Write(TextWriter writer)
        {
            writer.WriteLine("[" + Name + "]");
            writer.WriteLine("Device=" + Device.Name);
            writer.WriteLine("DeviceType=" + Device.DeviceType);
            writer.WriteLine("PhoneNumber=" + PhoneNumber);
            writer.WriteLine("VpnStrategy=" + VpnStrategy);
            writer.WriteLine("EncryptionType=" + EncryptionType);
            writer.WriteLine("RequireEap=" + Options.RequireEap);
            writer.WriteLine("RequireMSChap2=" + Options.RequireMSChap2);
            writer.WriteLine("UsePreSharedKey=" + Options.UsePreSharedKey);
            writer.WriteLine("ReconnectIfDropped=" + Options.ReconnectIfDropped);
            writer.WriteLine("RemoteDefaultGateway=" + Options.RemoteDefaultGateway);
            writer.WriteLine("DnsAddress=" + DnsAddress);
            writer.WriteLine("DnsAddressAlt=" + DnsAddressAlt);
            writer.WriteLine("PreSharedKey=" + PreSharedKey);
            writer.WriteLine();
        }

        internal static RasEntry Read(string name, Dictionary<string, string> values)
        {
            RasEntry entry = new RasEntry(name);
            entry.Device = RasDevice.Create(values["Device"], (RasDeviceType)Enum.Parse(typeof(RasDeviceType), values["DeviceType"]));
            entry.PhoneNumber = values["PhoneNumber"];
            entry.VpnStrategy = (RasVpnStrategy)Enum.Parse(typeof(RasVpnStrategy), values["VpnStrategy"]);
            entry.EncryptionType = (RasEncryptionType)Enum.Parse(typeof(RasEncryptionType), values["EncryptionType"]);
            entry.Options.RequireEap = bool.Parse(values["RequireEap"]);
            entry.Options.RequireMSChap2 = bool.Parse(values["RequireMSChap2"]);
            entry.Options.UsePreSharedKey = bool.Parse(values["UsePreSharedKey"]);
            entry.Options.ReconnectIfDropped = bool.Parse(values["ReconnectIfDropped"]);
            entry.Options.RemoteDefaultGateway = bool.Parse(values["RemoteDefaultGateway"]);
            entry.DnsAddress = values["DnsAddress"] == "" ? null : IPAddress.Parse(values["DnsAddress"]);
            entry.DnsAddressAlt = values["DnsAddressAlt"] == "" ? null : IPAddress.Parse(values["DnsAddressAlt"]);
            entry.PreSharedKey = values["PreSharedKey"] == "" ? null : values["PreSharedKey"];
            return entry;
        }
    }

    public class RasEntryCollection
    {
        private readonly RasPhoneBook _owner;
        private readonly List<RasEntry> _entries = new List<RasEntry>();

        internal RasEntryCollection(RasPhoneBook owner)
        {
            _owner = owner;
        }

        internal IEnumerable<RasEntry> Items { get { return _entries; } }

        public RasEntry this[string name]
        {
            get { return _entries.Find(e => e.Name == name); }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public void Add(RasEntry item)
        {
            Load(item);
            _owner.Save();
        }

        internal void Load(RasEntry item)
        {
            item.Owner = _owner;
            _entries.Add(item);
        }

        public bool Remove(string name)
        {
            RasEntry item = this[name];
            if (item == null)
                return false;
            _entries.Remove(item);
            item.Owner = null;
            _owner.Save();
            return true;
        }
    }

    public class RasPhoneBook
    {
        private string _path;

        public RasEntryCollection Entries { get; private set; }

        public RasPhoneBook()
        {
            Entries = new RasEntryCollection(this);
        }

        /// <summary>The user's phonebook: rasphone.pbk under the user's application data folder.</summary>
        public static string GetPhoneBookPath(RasPhoneBookType phoneBookType)
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            return Path.Combine(appData, "Microsoft", "Network", "Connections", "Pbk", "rasphone.pbk");
        }

        /// <summary>Reads the phonebook, creating the file and its folder when they are missing.</summary>
        public void Open(string phoneBookPath)
        {
            _path = phoneBookPath;
            if (!File.Exists(_path))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
                File.WriteAllText(_path, "");
            }
            string name = null;
            Dictionary<string, string> values = null;
            foreach (string line in File.ReadAllLines(_path))
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    if (name != null)
                        Entries.Load(RasEntry.Read(name, values));
                    name = line.Substring(1, line.Length - 2);
                    values = new Dictionary<string, string>();
                }
                else if (name != null && line.Contains("="))
                {
                    values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
            }
            if (name != null)
                Entries.Load(RasEntry.Read(name, values));
        }

        internal void Save()
        {
            using (StreamWriter writer = new StreamWriter(_path))
            {
                foreach (RasEntry entry in Entries.Items)
                    entry.Write(writer);
            }
        }
    }

    public class RasIPInfo
    {
    }

    public class RasConnection
    {
        private static readonly List<RasConnection> active = new List<RasConnection>();

        internal static void Connect()
        {
            // One connection is added per Dial and none is ever removed, unlike DotRas, which asks
            // Windows for the connections open on the system.
            active.Add(new RasConnection());
        }

        public static RasConnection[] GetActiveConnections()
        {
            return active.ToArray();
        }

        public object GetProjectionInfo(RasProjectionType projectionType)
        {
            // Returns an empty RasIPInfo, unlike DotRas, whose RasIPInfo carries the connection's
            // local and server IP addresses.
            return projectionType == RasProjectionType.IP ? new RasIPInfo() : null;
        }
    }

    public class RasDialer
    {
        public string EntryName { get; set; }
        public string PhoneBookPath { get; set; }
        public NetworkCredential Credentials { get; set; }

        /// <summary>Dials synchronously; throws with the reason when the entry or the credentials are missing.</summary>
        public void Dial()
        {
            RasPhoneBook phoneBook = new RasPhoneBook();
            phoneBook.Open(PhoneBookPath);
            if (!phoneBook.Entries.Contains(EntryName))
                throw new InvalidOperationException("The entry " + EntryName + " was not found in the phone book " + PhoneBookPath + ".");
            if (Credentials == null)
                throw new InvalidOperationException("No credentials were given for the entry " + EntryName + ".");
            RasConnection.Connect();
        }
    }
}
