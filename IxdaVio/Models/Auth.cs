using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace IxdaVio.Models
{
    /// <summary>
    /// The state that the panels share. The main program sets the account fields after sign-in;
    /// the local network and OS values are read from this machine.
    /// </summary>
    public static class Auth
    {
        public static User user = new User();
        public static string Group = "";
        public static string UserTraffic = "";
        public static string NextDueDate = "";
        public static string UserIP = "";
        public static bool IsLogin = false;
        /// <summary>
        /// Set once the tools panel has checked the services, so they are checked once a run.
        /// </summary>
        public static bool ServiceChecked = false;
        /// <summary>
        /// "Ready" while no acceleration connection is being made.
        /// </summary>
        public static string ConnectionStatus = "Ready";
        /// <summary>
        /// Empty unless a server mode address is in use; the DNS choices apply only when empty.
        /// </summary>
        public static string ServerModeIPAddress = "";
        public static bool RemoteDNS = true;
        public static string CustomDNSM = "null";
        public static string CustomDNSP = "null";
        public static bool pbkLocal = false;
        public static bool showNetStatus = false;
        /// <summary>
        /// The main window's position, which dialogs are placed from.
        /// </summary>
        public static double LocationX = 0;
        public static double LocationY = 0;

        /// <summary>
        /// The DNS choice saved in the profile: "local", or "primary|secondary".
        /// </summary>
        public static string DNSconfig
        {
            get
            {
                StringBuilder value = new StringBuilder(256);
                IxdaVio.Service.Service.GetPrivateProfileString(IxdaVio.Service.Service.strSec, "DNS", "local", value, value.Capacity, IxdaVio.Service.Service.strFilePath);
                return value.ToString();
            }
        }

        public static string localIP
        {
            get { return LocalAddress(p => p.UnicastAddresses.Select(a => a.Address)); }
        }

        public static string localGateway
        {
            get { return LocalAddress(p => p.GatewayAddresses.Select(a => a.Address)); }
        }

        public static string localDNS
        {
            get { return LocalAddress(p => p.DnsAddresses); }
        }

        public static string OSversionMajor
        {
            get { return Environment.OSVersion.Version.Major.ToString(); }
        }

        public static string OSversionMinor
        {
            get { return Environment.OSVersion.Version.Minor.ToString(); }
        }

        /// <summary>
        /// The first IPv4 address of the given kind on the first adapter that is up and has an
        /// IPv4 gateway; empty when there is none.
        /// </summary>
        private static string LocalAddress(Func<IPInterfaceProperties, IEnumerable<IPAddress>> addresses)
        {
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                IPInterfaceProperties properties = adapter.GetIPProperties();
                if (adapter.OperationalStatus == OperationalStatus.Up && FirstIPv4(properties.GatewayAddresses.Select(a => a.Address)) != "")
                {
                    return FirstIPv4(addresses(properties));
                }
            }
            return "";
        }

        private static string FirstIPv4(IEnumerable<IPAddress> addresses)
        {
            IPAddress address = addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return address == null ? "" : address.ToString();
        }
    }
}
