/*
 * Copies an article number, offset and length between managed code and an unmanaged FoundLocation.
 * The pointer constructor reads the first three 32-bit ints in that order. ToUnmanaged writes them
 * back into memory the caller supplies.
 */
namespace Sytato.DigitalLibrary.Lorvinix
{
    /// <summary>
    /// A wrapper structure for the definition of FoundLocation.
    /// </summary>
    public struct ResourceLocation
    {
        public unsafe ResourceLocation(FoundLocation * loc)
        {
            // The int-to-uint cast keeps the bit pattern in the default unchecked context, so -1
            // becomes 4294967295.
            this.nArticle = (uint)(((int *)loc)[0]);
            this.nOffset = (uint)(((int *)loc)[1]);
            this.nLength = (uint)(((int *)loc)[2]);
        }
        public ResourceLocation(uint _nArticle, uint _nOffset, uint _nLength)
        {
            this.nArticle = _nArticle;
            this.nOffset = _nOffset;
            this.nLength = _nLength;
        }
        /// <summary>
        /// d must point at writable storage. Returning it lets the call be nested in an argument
        /// list.
        /// </summary>
        public unsafe FoundLocation * ToUnmanaged(FoundLocation * d)
        {
            Module1.ConstructFoundLocation(d, this.nArticle, this.nOffset, this.nLength);
            return d;
        }
        public uint nArticle;
        public uint nOffset;
        public uint nLength;
    }
}
