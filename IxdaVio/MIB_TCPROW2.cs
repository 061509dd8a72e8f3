using System.Runtime.InteropServices;

namespace IxdaVio
{
    //typedef struct _MIB_TCPROW2 {
    //  DWORD dwState;
    //  DWORD dwLocalAddr;
    //  DWORD dwLocalPort;
    //  DWORD dwRemoteAddr;
    //  DWORD dwRemotePort;
    //  TCP_CONNECTION_OFFLOAD_STATE dwOffloadState;
    //} MIB_TCPROW2, *PMIB_TCPROW2;
    [StructLayout(LayoutKind.Sequential)]
    internal struct MIB_TCPROW2
    {
        /// <summary>
        /// The layout copies the native MIB_TCPROW2 above. Ports sit in the low 16 bits, in network
        /// byte order.
        /// </summary>
        public MIB_TCP_STATE dwState;
        public int dwLocalAddr;
        public int dwLocalPort;
        public int dwRemoteAddr;
        public int dwRemotePort;
        /// <summary>
        /// Adds the offload state field that the plain TCP row does not have.
        /// </summary>
        public TCP_CONNECTION_OFFLOAD_STATE dwOffloadState;
    }
}
