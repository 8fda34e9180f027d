/*
 * Callback that takes a byte array and a start offset and returns a GetBytesResult.
 */
namespace Sytato.Utility
{
    public delegate GetBytesResult GetBytesHandler(byte[] aby, int nOffset);
}
