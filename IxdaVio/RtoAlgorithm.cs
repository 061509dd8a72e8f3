namespace IxdaVio
{
    /// <summary>
    /// The RtoAlgorithm enumeration defines the algorithm used to determine the timeout 
    /// value used for retransmitting unacknowledged transmissions. The Routing and Remote Access service 
    /// passes this value to the operating system when the IP router manager calls the MIB_OPAQUE_INFO structure 
    /// with a dwInfoType value equal to IP_MIB_STATS_ID and the IPStats structure contains a dwRtoAlgorithm value. 
    /// The dwRtoAlgorithm member of the IPStats structure must specify a value that 
    /// corresponds to one of the values in this enumeration. The values in this enumeration are defined in RFC 1213.
    /// </summary>
    public enum RtoAlgorithm : int
    {
        // Other, none of the following.
        OTHER = 1,
        // Constant Re-transmission TimeOut
        CONSTANT = 2,
        // Re-transmission is rsre.
        RSRE = 3,
        // Re-transmission is vanj.
        VANJ = 4,
    }
}
