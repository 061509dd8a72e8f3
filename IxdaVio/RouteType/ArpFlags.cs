namespace IxdaVio.RouteType
{
    /// <summary>
    /// Represents the type (and validity) of ARP entries.
    /// Value of dwType:
    ///MIB_IPNET_TYPE_OTHER-Some other type.
    ///MIB_IPNET_TYPE_INVALID-An invalid route.
    ///MIB_IPNET_TYPE_DYNAMIC-A dynamic route.
    ///MIB_IPNET_TYPE_STATIC-A static route.
    /// </summary>
    public enum ArpFlags
    {
        /// <summary>
        /// The values match the native MIB_IPNET_TYPE constants from 1 to 4; declaration order does
        /// not matter here.
        /// </summary>
        Static = 4,
        Dynamic = 3,
        Invalid = 2,
        Other = 1,
    }
}
