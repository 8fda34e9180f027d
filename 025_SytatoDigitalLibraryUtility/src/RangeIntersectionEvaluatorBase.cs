using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility
{
  /// <summary>
  /// This class is for doing fast queries of a set of ranges, especially to find
  /// which ranges from a set of ranges intersect another range.
  /// </summary>
  /// <typeparam name="TRangeObject">Owner of TRange</typeparam>
  /// <typeparam name="TRange"></typeparam>
  /// <typeparam name="TRangeEndpoint"></typeparam>
  public abstract class RangeIntersectionEvaluatorBase<TRangeObject, TRange, TRangeEndpoint>
    where TRangeEndpoint : IComparable<TRangeEndpoint>
  {
    #region Public functions and properties

    /// <summary>
    /// Return the range objects passed in
    /// </summary>
    public ReadOnlyCollection<TRangeObject> RangeObjects { get { return m_listObjects; } }

    /// <summary>
    /// Find the list of last-known range objects that are subsets of the specified range.
    /// </summary>
    /// <param name="range">The range</param>
    /// <returns>
    /// The list of range objects whose range is a proper subset of the specified range
    /// </returns>
    public ReadOnlyCollection<TRangeObject> FindSubsetsOf(TRange range)
    {
      // constant order O(log N) here
      TRangeEndpoint endpointStart = GetStartPoint(range);
      // Endpoints come from the abstract getters, so a derived class decides what "start" and
      // "end" mean for every query and for the sorted arrays alike.
      TRangeEndpoint endpointEnd = GetEndPoint(range);

      // ---
      // attempt to eliminate ranges because the start of the object is outside the range
      // constant order grows slowly; O(log N + M)

      // log N step and K step
      int nIndex;
      // The out index is the first entry whose start is not below endpointStart, which is the
      // lower bound, so everything from here on starts at or after the query start.
      ListUtility.BinarySearchForKey(m_aRangeObjectStarts, endpointStart, CompareToEndpoint, out nIndex);

      // K steps
      HashSet<int> setStarting = new HashSet<int>();
      // Starts are sorted ascending, so the first start past endpointEnd ends the scan; equal
      // starts and ends are kept, making the bounds inclusive.
      for (; nIndex < m_aRangeObjectStarts.Length; nIndex++)
      {
        RangeObjectIndexWithEndpoint roiStart = m_aRangeObjectStarts[nIndex];
        if (CompareToEndpoint(roiStart, endpointEnd) > 0)
          break;

        setStarting.Add(roiStart.Index);
      }

      // ---
      // attempt to eliminate ranges because the end of the object is outside the range
      // constant order grows slowly; O(log N + M)

      // log N step
      int nEndIndex = ListUtility.BinarySearchForKey(m_aRangeObjectEnds, endpointEnd, CompareToEndpoint, out nIndex);

      // K steps (go in reverse)
      nIndex += nEndIndex - 1;
      HashSet<int> setEnding = new HashSet<int>();
      // Ends are sorted ascending, so walking backwards visits only ends at or before endpointEnd
      // until one falls before endpointStart.
      for (; nIndex >= 0; nIndex--)
      {
        RangeObjectIndexWithEndpoint roiEnd = m_aRangeObjectEnds[nIndex];
        if (CompareToEndpoint(roiEnd, endpointStart) < 0)
          break;

        setEnding.Add(roiEnd.Index);
      }

      // take the intersecting elements between the ranges that start inside and ranges that end inside
      setStarting.IntersectWith(setEnding);

      // HashSet order is unspecified, so the returned order does not follow the input list.
      ReadOnlyCollection<TRangeObject> listOut = GetObjectsFromIndexes(setStarting);

      return listOut;
    }

    /// <summary>
    /// Find the list of last-known range objects that intersect the specified range.
    /// </summary>
    /// <param name="range">The range</param>
    /// <returns>
    /// The list of range objects whose range intersect the specified range
    /// </returns>
    public ReadOnlyCollection<TRangeObject> FindIntersecting(TRange range)
    {
      // constant order O(log N) here
      TRangeEndpoint endpointStart = GetStartPoint(range);
      TRangeEndpoint endpointEnd = GetEndPoint(range);

      // ---
      // attempt to eliminate ranges because the start of the object is after the range
      // constant order grows slowly; O(log N + M)

      // log N step
      int nIndex;
      // The search is on the query end; adding the match count minus one points at the last start
      // not after endpointEnd.
      int nEndIndex = ListUtility.BinarySearchForKey(m_aRangeObjectStarts, endpointEnd, CompareToEndpoint, out nIndex);

      HashSet<int> setStarting = new HashSet<int>();

      // K steps (go in reverse)
      nIndex += nEndIndex - 1;
      // Every range starting at or before the query end is a candidate, including those starting
      // exactly at it, so touching ranges count as intersecting.
      for (; nIndex >= 0; nIndex--)
      {
        setStarting.Add(m_aRangeObjectStarts[nIndex].Index);
      }

      // ---
      // attempt to eliminate ranges because the end of the object is before the range
      // constant order grows slowly; O(log N + M)

      // log N step
      ListUtility.BinarySearchForKey(m_aRangeObjectEnds, endpointStart, CompareToEndpoint, out nIndex);

      // K steps
      HashSet<int> setEnding = new HashSet<int>();
      for (; nIndex < m_aRangeObjectEnds.Length; nIndex++)
        setEnding.Add(m_aRangeObjectEnds[nIndex].Index);

      // take the intersecting elements between the ranges that start inside and ranges that end inside
      setStarting.IntersectWith(setEnding);

      ReadOnlyCollection<TRangeObject> listOut = GetObjectsFromIndexes(setStarting);

      return listOut;
    }

    /// <summary>
    /// Find the list of last-known range objects that have the same start as the specified range (but may have a different end).
    /// </summary>
    /// <returns>
    /// The list of range objects whose range start at the same point as the specified range
    /// </returns>
    public ReadOnlyCollection<TRangeObject> FindRangesSharingStart(TRange range)
    {
      // constant order O(log N) here
      TRangeEndpoint endpointStart = GetStartPoint(range);

      int nStart;
      // The out index is the first start equal to or above endpointStart, and the return value is
      // how many are equal, so the matches are contiguous from nStart.
      int nMatchingCount = ListUtility.BinarySearchForKey(m_aRangeObjectStarts, endpointStart, CompareToEndpoint, out nStart);

      List<TRangeObject> listOut = new List<TRangeObject>();
      for (int n = 0; n < nMatchingCount; n++)
        listOut.Add(m_listObjects[m_aRangeObjectStarts[nStart + n].Index]);

      return listOut.AsReadOnly();
    }

    /// <summary>
    /// Find the first last-known range object starting after the specified range.
    /// </summary>
    /// <param name="range">The range</param>
    /// <returns>
    /// The range object whose range is the first starting after the specified range.
    /// Returns null if none.
    /// </returns>
    public TRangeObject FindFirstStartingAfter(TRange range)
    {
      // constant order O(log N) here
      TRangeEndpoint endpointStart = GetStartPoint(range);

      int nIndex;
      int nMatchingCount = ListUtility.BinarySearchForKey(m_aRangeObjectStarts, endpointStart, CompareToEndpoint, out nIndex);

      // Skipping past all equal starts gives the first strictly later start. With starts [1,3,3,7]
      // and query start 3, the result is index 1 + 2 = 3, which is 7. Past the end of the array,
      // the default value is returned.
      nIndex = nIndex + nMatchingCount;

      if (nIndex >= 0 && nIndex < m_aRangeObjectStarts.Length)
        return m_listObjects[m_aRangeObjectStarts[nIndex].Index];

      return default(TRangeObject);
    }

    /// <summary>
    /// Find the first last-known range object starting before the specified range.
    /// </summary>
    /// <param name="range">The range</param>
    /// <returns>
    /// The range object whose range is the first starting before the specified range.
    /// Returns null if none.
    /// </returns>
    public TRangeObject FindFirstStartingBefore(TRange range)
    {
      // constant order O(log N) here
      TRangeEndpoint endpointStart = GetStartPoint(range);

      int nIndex;
      ListUtility.BinarySearchForKey(m_aRangeObjectStarts, endpointStart, CompareToEndpoint, out nIndex);

      // The lower bound is the first start not below the query start, so the entry before it is
      // the nearest strictly earlier start. At index 0 this becomes -1 and yields the default
      // value.
      nIndex--; // get the next one before

      if (nIndex >= 0 && nIndex < m_aRangeObjectStarts.Length)
        return m_listObjects[m_aRangeObjectStarts[nIndex].Index];

      return default(TRangeObject);
    }

    #endregion

    #region Protected functions

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="listRangeObjects">List of range objects to construct into our ranges</param>
    /// <param name="fnGetRangeObject">Specific method that can extract a range from a range object</param>
    protected RangeIntersectionEvaluatorBase(ReadOnlyCollection<TRangeObject> listRangeObjects, Func<TRangeObject, TRange> fnGetRangeObject)
    {
      if (listRangeObjects == null)
        throw new ArgumentNullException("listRangeObjects");
      if (fnGetRangeObject == null)
        throw new ArgumentNullException("fnGetRangeObject");

      m_listObjects = listRangeObjects;
      m_fnGetRangeObject = fnGetRangeObject;

      // Both arrays hold one entry per object, keyed by the object's position in m_listObjects;
      // that position is how query results map back to objects.
      m_aRangeObjectStarts = new RangeObjectIndexWithEndpoint[m_listObjects.Count];
      m_aRangeObjectEnds = new RangeObjectIndexWithEndpoint[m_listObjects.Count];

      for (int n = 0; n < m_listObjects.Count; n++)
      {
        TRange range = m_fnGetRangeObject(m_listObjects[n]);

        m_aRangeObjectStarts[n] = new RangeObjectIndexWithEndpoint(n, GetStartPoint(range));
        m_aRangeObjectEnds[n] = new RangeObjectIndexWithEndpoint(n, GetEndPoint(range));
      }

      EndpointComparer endpoint = new EndpointComparer();
      // The searches above assume both arrays are sorted ascending by endpoint. Array.Sort is not
      // stable, so entries with equal endpoints may be in any order, which only affects result
      // order.
      Array.Sort(m_aRangeObjectStarts, endpoint);
      Array.Sort(m_aRangeObjectEnds, endpoint);
    }

    /// <summary>
    /// Get the start point within the range object.
    /// </summary>
    protected abstract TRangeEndpoint GetStartPoint(TRange range);

    /// <summary>
    /// Get the end point within the range object.
    /// </summary>
    protected abstract TRangeEndpoint GetEndPoint(TRange range);
    #endregion

    #region Private functions and types

    /// <summary>
    /// Given a list of indexes, return a collection of range objects.
    /// </summary>
    private ReadOnlyCollection<TRangeObject> GetObjectsFromIndexes(IEnumerable<int> listIndexes)
    {
      // Indexes are positions in m_listObjects, set in the constructor.
      return listIndexes.Select(index => m_listObjects[index]).ToList().AsReadOnly();
    }

    /// <summary>
    /// This matches the key-comparison form the binary search uses: the array element is compared
    /// against a bare endpoint.
    /// </summary>
    private static int CompareToEndpoint(RangeObjectIndexWithEndpoint withEndpoint, TRangeEndpoint endpoint)
    {
      TRangeEndpoint endpointForIndex = withEndpoint.Endpoint;
      return endpointForIndex.CompareTo(endpoint);
    }

    private sealed class EndpointComparer : IComparer<RangeObjectIndexWithEndpoint>
    {
      public int Compare(RangeObjectIndexWithEndpoint x, RangeObjectIndexWithEndpoint y)
      {
        TRangeEndpoint endpointX = x.Endpoint;
        return endpointX.CompareTo(y.Endpoint);
      }
    }

    /// <summary>
    /// The original index travels with the endpoint so that sorting does not lose which object it
    /// belongs to.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Endpoint} [{Index}]")]
    private struct RangeObjectIndexWithEndpoint
    {
      public readonly int Index;
      public readonly TRangeEndpoint Endpoint;

      public RangeObjectIndexWithEndpoint(int nIndex, TRangeEndpoint endpoint)
      {
        this.Index = nIndex;
        this.Endpoint = endpoint;
      }
    }

    readonly ReadOnlyCollection<TRangeObject> m_listObjects;
    readonly Func<TRangeObject, TRange> m_fnGetRangeObject;
    readonly RangeObjectIndexWithEndpoint[] m_aRangeObjectStarts, m_aRangeObjectEnds;
    #endregion
  }
}
