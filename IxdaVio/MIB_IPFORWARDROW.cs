/*
 * Sequential-layout mirror of one native IPv4 route-table row, with its fields in the native order
 * so it can be marshaled directly. An implicit conversion builds a row from a RouteEntry. It
 * copies the scalar fields, packs each IPv4 address into a DWORD, and looks up the interface index
 * through AdaptersTable.
 */
using System.Runtime.InteropServices;
using System;

namespace IxdaVio
{
    /// <summary>
    /// MIB_IPFORWARDROW structure contains information for one entry in an IP 
    /// forward table (route table).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct MIB_IPFORWARDROW
    {
        public uint dwForwardDest;// DWORD->unsigned int
        public uint dwForwardMask;// DWORD->unsigned int
        public int dwForwardPolicy;// DWORD->unsigned int
        public uint dwForwardNextHop;// DWORD->unsigned int
        public int dwForwardIfIndex;// DWORD->unsigned int
        public ForwardType dwForwardType;
        public ForwardProtocol dwForwardProto;
        public int dwForwardAge;
        public int dwForwardNextHopAS;
        public int dwForwardMetric1;
        public int dwForwardMetric2;
        public int dwForwardMetric3;
        public int dwForwardMetric4;
        public int dwForwardMetric5;

        public static implicit operator MIB_IPFORWARDROW(RouteEntry value)
        {
            MIB_IPFORWARDROW row = new MIB_IPFORWARDROW();
            row.dwForwardAge = value.Age;
            row.dwForwardDest = BitConverter.ToUInt32(value.Destination.GetAddressBytes(), 0);
            row.dwForwardMask = BitConverter.ToUInt32(value.Mask.GetAddressBytes(), 0);
            row.dwForwardMetric1 = value.Metric1;
            row.dwForwardMetric2 = value.Metric2;
            row.dwForwardMetric3 = value.Metric3;
            row.dwForwardMetric4 = value.Metric4;
            row.dwForwardMetric5 = value.Metric5;
            row.dwForwardNextHop = BitConverter.ToUInt32(value.NextHop.GetAddressBytes(), 0);
            row.dwForwardNextHopAS = value.NextHopAS;
            row.dwForwardPolicy = value.Policy;
            row.dwForwardProto = value.Protocol;
            row.dwForwardType = value.ForwardType;
            // A new AdaptersTable is created for each conversion, and GetAdapterIndex turns
            // RelatedInterface into the index the row stores.
            AdaptersTable adapters = new AdaptersTable();
            row.dwForwardIfIndex = adapters.GetAdapterIndex(value.RelatedInterface);
            return row;
        }
    }
}
