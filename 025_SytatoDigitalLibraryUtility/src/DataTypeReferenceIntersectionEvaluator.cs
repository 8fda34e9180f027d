using System;
using System.Collections.ObjectModel;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Utility
{
  /// <summary>
  /// Extends RangeIntersectionEvaluatorBase to use DataTypeReference as range types.
  /// </summary>
  public class DataTypeReferenceIntersectionEvaluator<TDataTypeReferenceObject> :
    RangeIntersectionEvaluatorBase<TDataTypeReferenceObject, DataTypeReference, DataTypeReference>
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="listRangeObjects">Range objects to evaluate</param>
    /// <param name="fnGetRangeObject">Function to get DataTypeReference from range objects</param>
    public DataTypeReferenceIntersectionEvaluator(ReadOnlyCollection<TDataTypeReferenceObject> listRangeObjects,
                                                  Func<TDataTypeReferenceObject, DataTypeReference> fnGetRangeObject)
      : base(listRangeObjects, fnGetRangeObject)
    {
    }

    /// <summary>
    /// Return the part of the DTR that we use for our starting point.
    /// </summary>
    protected override DataTypeReference GetStartPoint(DataTypeReference dtr)
    {
      // Each getter splits the whole range and keeps only one half, so a reference is split twice
      // when both ends are needed.
      DataTypeReference strippedStart, end;
      dtr.SplitRange(out strippedStart, out end);
      // The start half of the split is the key used for sorting and searching starts, so it must
      // compare consistently with the end halves that queries test against.
      return strippedStart;
    }

    /// <summary>
    /// Return the part of the DTR that we use for our ending point.
    /// </summary>
    protected override DataTypeReference GetEndPoint(DataTypeReference dtr)
    {
      DataTypeReference start, strippedEnd;
      dtr.SplitRange(out start, out strippedEnd);
      // The end half is used as an inclusive bound when finding subsets and intersections.
      return strippedEnd;
    }
  }
}
