using System.Runtime.InteropServices;

namespace IxdaVio
{
    /// <summary>
    /// The MIB_UDPROW_OWNER_PID structure contains an entry from the User Datagram Protocol (UDP) listener 
    /// table for IPv4 on the local computer and the process that issued the bind request for the entry. 
    /// The attribute that identifies an entry is the pid attribute.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct MIB_UDPROW_EX
    {
        /// <summary>
        /// The address and port are in network byte order, as returned by the native table.
        /// </summary>
        public uint dwLocalAddr;
        public int dwLocalPort;
        public int dwProcessId;
    }
}
