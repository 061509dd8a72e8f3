using System;
using System.Runtime.InteropServices;

namespace IxdaVio
{
    /// <summary>
    /// Field order and sizes must match the native row exactly, because rows are read straight from
    /// unmanaged memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct MIB_IPADDRROW                       //xp中的结构体
    {
        public UInt32 dwAddr;             // #IP address
        public Int32 dwIndex;             // #interface index
        public UInt32 dwMask;             // #subnet mask
        public UInt32 dwBCastAddr;        // #broadcast address
        public Int32 dwReasmSize;         // #assembly size
        /// <summary>
        /// Keeps the 16-bit padding before wType so that wType sits at the right offset.
        /// </summary>
        public Int16 unused1;             // #not currently used
        public InterfaceAddressFlag wType;                // #type of entry
    }
}
