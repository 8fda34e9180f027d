/*
 * Callback that writes through a BitWriter, with the count of available bits passed by ref so the
 * callback can change it.
 */
namespace Sytato.Utility
{
    public delegate WriteBitsResult WriteBitsHandler(BitWriter writer, ref int nAvailableBits);
}
