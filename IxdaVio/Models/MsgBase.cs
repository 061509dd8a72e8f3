namespace IxdaVio.Models
{
    /// <summary>
    /// A result that a service hands back to its caller.
    /// </summary>
    public class MsgBase
    {
        public MsgState State { get; set; }
    }
}
