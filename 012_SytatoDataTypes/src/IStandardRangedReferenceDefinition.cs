/*
 * A range exposed as the start and end points of one comparable point type; the range comparisons
 * in DataTypeAlgorithms read only these two.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    public interface IStandardRangedReferenceDefinition<StandardRangedReferencePoint>
        where StandardRangedReferencePoint : DataTypeReference, IComparable<StandardRangedReferencePoint>
    {
        #region Ranges
        StandardRangedReferencePoint StartPoint { get; }
        StandardRangedReferencePoint EndPoint { get; }
        #endregion
    }
}
