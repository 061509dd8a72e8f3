namespace IxdaVio
{
    /// <summary>
    /// The 16-bit wType of an address row: the native MIB_IPADDR_* flags.
    /// </summary>
    [System.Flags]
    internal enum InterfaceAddressFlag : ushort
    {
        Primary = 0x0001,
        Dynamic = 0x0004,
        Disconnected = 0x0008,
        Deleted = 0x0040,
        Transient = 0x0080,
    }
}
