using System;
using System.Runtime.InteropServices;

namespace IxdaVio
{
    //typedef struct _MIB_TCPTABLE2 {
    //  DWORD dwNumEntries;
    //  MIB_TCPROW2  table[ANY_SIZE];
    //} MIB_TCPTABLE2, *PMIB_TCPTABLE2;
    [StructLayout(LayoutKind.Sequential)]
    internal struct MIB_TCPTABLE2
    {
        /// <summary>
        /// The row array starts right after this count in native memory. Rows are read from there,
        /// not through the pointer.
        /// </summary>
        public int dwNumEntries;
        public IntPtr table;
    }
}
