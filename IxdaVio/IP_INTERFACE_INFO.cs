using System;
using System.Runtime.InteropServices;

namespace IxdaVio
{
    /// <summary>
    /// The IP_INTERFACE_INFO structure contains the number of network
    /// adapters with IPv4 enabled and a pointer to their index map entries.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct IP_INTERFACE_INFO
    {
        /// <summary>
        /// Adapter is a pointer to the first index map entry, and NumAdapters entries follow it in
        /// memory.
        /// </summary>
        public int NumAdapters;
        public IntPtr Adapter;
    }
}
