/*
 * Holds one IPv4 route as managed values that convert to a native row. In the tests, addresses
 * become uints in network byte order and the adapter becomes its kernel interface index. Type,
 * protocol, policy, age, next-hop AS and the five metrics pass through unchanged.
 */
using System.Net;
using System.Net.NetworkInformation;

namespace IxdaVio
{
    /// <summary>
    /// One route of the IP routing table; converts to the native MIB_IPFORWARDROW.
    /// </summary>
    public class RouteEntry
    {
        public IPAddress Destination { get; set; }
        public IPAddress Mask { get; set; }
        public IPAddress NextHop { get; set; }
        public int Policy { get; set; }
        public NetworkInterface RelatedInterface { get; set; }
        public ForwardType ForwardType { get; set; }
        public ForwardProtocol Protocol { get; set; }
        public int Age { get; set; }
        public int NextHopAS { get; set; }
        public int Metric1 { get; set; }
        public int Metric2 { get; set; }
        public int Metric3 { get; set; }
        public int Metric4 { get; set; }
        public int Metric5 { get; set; }
    }
}
