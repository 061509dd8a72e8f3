using System.Runtime.InteropServices;

namespace IxdaVio
{
    /// <summary>
    /// The MIB_TCPROW_OWNER_PID structure contains information that 
    /// describes an IPv4 TCP connection with ownership information.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct MIB_TCPROW_EX
    {
        /// <summary>
        /// Field order must match MIB_TCPROW_OWNER_PID, because SetTcpEntry reads the leading
        /// fields of this struct.
        /// </summary>
        public MIB_TCP_STATE dwState;
        public uint dwLocalAddr;
        /// <summary>
        /// Port values are in network byte order, in the low 16 bits.
        /// </summary>
        public int dwLocalPort;
        public uint dwRemoteAddr;
        public int dwRemotePort;
        public int dwProcessId;
    }
}
