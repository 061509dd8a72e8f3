namespace IxdaVio
{
    /// <summary>
    /// The state of a TCP connection, with the values of the native MIB_TCP_STATE constants.
    /// DELETE_TCB is the only state that SetTcpEntry accepts for writing.
    /// </summary>
    public enum MIB_TCP_STATE : int
    {
        CLOSED = 1,
        LISTEN,
        SYN_SENT,
        SYN_RCVD,
        ESTAB,
        FIN_WAIT1,
        FIN_WAIT2,
        CLOSE_WAIT,
        CLOSING,
        LAST_ACK,
        TIME_WAIT,
        DELETE_TCB,
    }
}
