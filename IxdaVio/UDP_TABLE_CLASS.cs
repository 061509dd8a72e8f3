namespace IxdaVio
{
    //typedef enum _UDP_TABLE_CLASS {
    //  UDP_TABLE_BASIC,
    //  UDP_TABLE_OWNER_PID,
    //  UDP_TABLE_OWNER_MODULE
    //} UDP_TABLE_CLASS;

    //Enumerate the UDP table structures added as supported.
    internal enum UDP_TABLE_CLASS : int
    {
        /// <summary>
        /// The order gives 0, 1, 2 as the native API expects; OWNER_PID = 1 adds the process id to
        /// each row.
        /// </summary>
        UDP_TABLE_BASIC,
        UDP_TABLE_OWNER_PID,
        UDP_TABLE_OWNER_MODULE
    }
}
