/*
 * Enumerates the success and failure of a TAP driver install, numbered 0 and 1.
 */
namespace IxdaVio.Models
{
    public enum MsgState : int
    {
        InstallTapDriverSuccess,
        InstallTapDriverFailure
    }
}
