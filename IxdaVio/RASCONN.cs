using System;
using System.Runtime.InteropServices;

namespace IxdaVio
{
    /// <summary>
    /// The RASCONN structure contains information about an active connection. 
    /// </summary>
    public struct RASCONN
    {
        // Specifies the size, in bytes, of the RASCONN structure.
        public int dwSize;
        // Reserved. Handle to the remote access connection.
        public IntPtr hrasconn;
        // Null-terminated string that specifies the entry name of the remote access connection in the phone book. 
        // This value is limited to RAS_MaxEntryName plus the terminating NULL character. 
        // The entry name does not include the file path or the extension. 
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
        public string szEntryName;
        // Null-terminated string that specifies the type of device used by the remote access connection. 
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string szDeviceType;
        // Null-terminated string that specifies the device name of the remote access connection. 
        // This is the name of a RAS-capable device. 
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
        public string szDeviceName;
    }
}
