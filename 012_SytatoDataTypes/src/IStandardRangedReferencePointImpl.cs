/*
 * Internal point contract giving a sort key core as bytes or as bits; range sort keys join the
 * start and end cores.
 */
using Sytato.Utility;

namespace Sytato.DataTypes
{
    internal interface IStandardRangedReferencePointImpl<StandardRangedReferencePoint>
        where StandardRangedReferencePoint : DataTypeReference
    {
        #region Sort Keys
        GetBytesResult GetSortKeyCore( byte[] abyDestination, int nOffset );
        WriteBitsResult GetSortKeyCore( BitWriter writer, ref int nAvailableBits );
        #endregion
    }
}
