/*
 * Int-backed enum with two values: File is 0, Cookie is 1.
 */
namespace IxdaVio
{
    public enum DEL_CACHE_TYPE : int
    {
        File,
        Cookie
    }
}
