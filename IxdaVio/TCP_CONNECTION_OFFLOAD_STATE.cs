/*
 * Managed mirror of the native enum in the comment above, used as the type of
 * MIB_TCPROW2.dwOffloadState; members take values 0 to 4 in declaration order, so order must not
 * change.
 */
namespace IxdaVio
{
    //typedef enum _TCP_CONNECTION_OFFLOAD_STATE {
    //  TcpConnectionOffloadStateInHost,
    //  TcpConnectionOffloadStateOffloading,
    //  TcpConnectionOffloadStateOffloaded,
    //  TcpConnectionOffloadStateUploading,
    //  TcpConnectionOffloadStateMax
    //} TCP_CONNECTION_OFFLOAD_STATE, *PTCP_CONNECTION_OFFLOAD_STATE;
    internal enum TCP_CONNECTION_OFFLOAD_STATE : int
    {
        TcpConnectionOffloadStateInHost,
        TcpConnectionOffloadStateOffloading,
        TcpConnectionOffloadStateOffloaded,
        TcpConnectionOffloadStateUploading,
        TcpConnectionOffloadStateMax
    }
}
