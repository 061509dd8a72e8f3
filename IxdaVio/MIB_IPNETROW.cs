using System.Runtime.InteropServices;

namespace IxdaVio
{
    using RouteType;

    /// <summary>
    /// The MIB_IPNETROW structure contains information that specifies an 
    /// Address Resolution Protocol (ARP) entry.
    /// </summary>
    /// <remarks>
    /// Value of dwType:
    /// MIB_IPNET_TYPE_OTHER-Some other type.
    /// MIB_IPNET_TYPE_INVALID-An invalid route.
    /// MIB_IPNET_TYPE_DYNAMIC-A dynamic route.
    /// MIB_IPNET_TYPE_STATIC-A static route.
    /// </remarks>
    [StructLayout(LayoutKind.Sequential)]
    internal struct MIB_IPNETROW
    {
        /// <summary>
        /// The native row always reserves 8 bytes for the hardware address.
        /// </summary>
        private const int MAXLEN_PHYSADDR = 8;
        public int dwIndex;
        /// <summary>
        /// Only the first dwPhysAddrLen bytes of bPhysAddr are meaningful, for example 6 for an
        /// Ethernet address.
        /// </summary>
        public int dwPhysAddrLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAXLEN_PHYSADDR)]
        public byte[] bPhysAddr;
        public uint dwAddr;
        /// <summary>
        /// Stored as the numeric ArpFlags values 1 to 4.
        /// </summary>
        public ArpFlags dwType;
    }
}
