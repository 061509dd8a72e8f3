namespace IxdaVio
{
    /// <summary>
    /// Represents the forward types for a route entry.
    /// Value of dwForwardType:
    ///MIB_IPROUTE_TYPE_OTHER - Some other type not specified in RFC 1354
    ///MIB_IPROUTE_TYPE_INVALID - An invalid route. This value can result if the route is no longer valid due to a change in the IP routing table.
    ///MIB_IPROUTE_TYPE_DIRECT - The local system is directly connected to the network. 
    ///MIB_IPROUTE_TYPE_INDIRECT - The next hop is not the final destination. The route is controlled by a separate routing protocol.
    /// </summary>
    public enum ForwardType : int
    {
        /// <summary>
        /// Numbering starts at 1 to match the native MIB_IPROUTE_TYPE constants; the following
        /// members continue 2, 3, 4.
        /// </summary>
        Other = 1,
        Invalid,
        Direct,
        Indirect,
    }
}
