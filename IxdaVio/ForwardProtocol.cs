namespace IxdaVio
{
    /// <summary>
    /// Represents the protocol that generated a route entry.
    /// Value of dwForwardProto: the native MIB_IPPROTO constants (RFC 1354, and the ones Windows adds).
    /// </summary>
    public enum ForwardProtocol : int
    {
        Other = 1,
        Local,
        NetMgmt,
        ICMP,
        EGP,
        GGP,
        Hello,
        RIP,
        IS_IS,
        ES_IS,
        Cisco,
        BBN,
        OSPF,
        BGP,
        NT_Autostatic = 10002,
        NT_Static = 10006,
        NT_Static_Non_DOD = 10007,
    }
}
