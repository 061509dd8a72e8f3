using System;
using System.Runtime.InteropServices;

namespace IxdaVio
{
    internal static class NativeMethods
    {
        /// <summary>
        /// Sets the state of a TCP connection; returns 0 or a Win32 error code.
        /// </summary>
        [DllImport("iphlpapi")]
        public static extern int SetTcpEntry(ref MIB_TCPROW_EX pTcpRow);

        [DllImport("rasapi32", CharSet = CharSet.Ansi)]
        public static extern int RasEnumConnections([In, Out] RASCONN[] lprasconn, ref int lpcb, out int lpcConnections);

        [DllImport("rasapi32")]
        public static extern int RasHangUp(IntPtr hrasconn);

        [DllImport("rasapi32", CharSet = CharSet.Ansi)]
        public static extern int RasDeleteEntry(string lpszPhonebook, string lpszEntry);
    }
}
