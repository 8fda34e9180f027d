/*
 * Declares a public interface that exposes a range's start and end points, which must be
 * references comparable to their own type. It also declares an internal interface that writes a
 * point's sort key either to a byte array or through a BitWriter.
 */
using System;

namespace Sytato.DataTypes
{
    public interface IStandardRangedReferenceDefinition<StandardRangedReferencePoint>
        where StandardRangedReferencePoint : DataTypeReference, IComparable<StandardRangedReferencePoint>
    {
        StandardRangedReferencePoint StartPoint { get; }
        StandardRangedReferencePoint EndPoint { get; }
    }

    internal interface IStandardRangedReferencePointImpl<StandardRangedReferencePoint>
        where StandardRangedReferencePoint : DataTypeReference
    {
        Utility.GetBytesResult GetSortKeyCore (byte[] abyDestination, int nOffset);
        Utility.WriteBitsResult GetSortKeyCore (Utility.BitWriter writer, ref int nAvailableBits);
    }
}
