/*
 * Declares a lookup that maps an integer code point to a 16-bit unsigned value.
 */
namespace Sytato.Globalization
{
    public interface IUnicodeLookup
    {
        ushort GetUInt16(int codePoint);
    }
}
