/*
 * Int-backed enum with two protocol kinds: TCP is 0, UDP is 1.
 */
namespace IxdaVio
{
    public enum PortType : int
    {
        TCP,
        UDP
    }
}
