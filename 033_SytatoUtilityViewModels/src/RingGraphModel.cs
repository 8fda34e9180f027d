/*
 * Immutable view model for a ring graph: a title, an optional subtitle and a read-only list of
 * data points, plus optional asynchronous tooltip creation and bitmap capture. The shorter
 * constructors default the subtitle to an empty string and the work group, tooltip function and
 * context to null. A tooltip is produced by running the supplied function for one point as async
 * actions. A bitmap is obtained by raising NeedsBitmap so that a view can render the graph.
 */
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;

namespace Sytato.Utility.ViewModels
{
  /// <summary>
  /// After deserialization the non-serialized fields and the event are null, so HasTooltip is false
  /// and AsyncWorkGroup is null.
  /// </summary>
  [Serializable]
  [ObjectiveCVisible]
  public sealed class RingGraphModel : IViewModelWithBitmap
  {
    private readonly ReadOnlyCollection<RingGraphDataPoint> m_collDataPoints;
    private readonly string m_strTitle;
    private readonly string m_strSubtitle;
    [NonSerialized]
    private readonly AsyncWorkGroup m_workGroup;
    [NonSerialized]
    private readonly Func<object, RingGraphDataPoint, Action<object>, IEnumerable<AsyncAction>> m_fnCreateTooltip;
    [NonSerialized]
    private readonly object m_objCreateTooltipContext;

    public RingGraphModel(string strTitle, IEnumerable<RingGraphDataPoint> seqDataPoints,
      AsyncWorkGroup workGroup, Func<object, RingGraphDataPoint, Action<object>, IEnumerable<AsyncAction>> fnCreateTooltip, object objCreateTooltipContext) :
      this(strTitle, string.Empty, seqDataPoints, workGroup, fnCreateTooltip, objCreateTooltipContext)
    {
    }

    public RingGraphModel(string strTitle, IEnumerable<RingGraphDataPoint> seqDataPoints) :
      this(strTitle, string.Empty, seqDataPoints, null, null, null)
    {
    }

    public RingGraphModel(string strTitle, string strSubtitle, IEnumerable<RingGraphDataPoint> seqDataPoints) :
      this(strTitle, strSubtitle, seqDataPoints, null, null, null)
    {
    }

    public RingGraphModel(string strTitle, string strSubtitle, IEnumerable<RingGraphDataPoint> seqDataPoints,
      AsyncWorkGroup workGroup, Func<object, RingGraphDataPoint, Action<object>, IEnumerable<AsyncAction>> fnCreateTooltip, object objCreateTooltipContext)
    {
      if (seqDataPoints == null)
      {
        throw new System.ArgumentNullException("seqDataPoints");
      }

      // A null sequence throws, but an empty one is replaced with a single placeholder point, so
      // DataPoints is never empty.
      if (!seqDataPoints.Any())
      {
        var coloredSeqDataPoints = new RingGraphDataPoint[]{
          new RingGraphDataPoint(null, null, 1, null, false)
        };
        seqDataPoints = coloredSeqDataPoints;
      }

      m_strTitle = strTitle;
      m_strSubtitle = strSubtitle;
      // Copied into a list, so later changes to the caller's sequence do not reach the model.
      m_collDataPoints = seqDataPoints.ToList().AsReadOnly();
      m_workGroup = workGroup;

      m_fnCreateTooltip = fnCreateTooltip;
      m_objCreateTooltipContext = objCreateTooltipContext;
    }

    public string Title
    {
      get
      {
        return m_strTitle;
      }
    }

    public string Subtitle
    {
      get
      {
        return m_strSubtitle;
      }
    }

    public ReadOnlyCollection<RingGraphDataPoint> DataPoints
    {
      get
      {
        return m_collDataPoints;
      }
    }

    public AsyncWorkGroup AsyncWorkGroup
    {
      get
      {
        return m_workGroup;
      }
    }

    public bool HasTooltip
    {
      get
      {
        return m_fnCreateTooltip != null;
      }
    }

    /// <summary>
    /// Yields nothing when no tooltip function was given. Otherwise the function receives the
    /// stored context, the chosen point and fnSetTooltip, and its actions run as one work item.
    /// </summary>
    public IEnumerable<AsyncAction> CreateTooltip(int nPointIndex, Action<object> fnSetTooltip)
    {
      // The index must be below the point count; for example, with three points an index of 3
      // fails this check.
      Verify.IsTrue(nPointIndex < m_collDataPoints.Count);

      if (m_fnCreateTooltip != null)
      {
        AsyncWorkItem workItem;
        yield return AsyncActions.Execute(m_fnCreateTooltip(
          m_objCreateTooltipContext, m_collDataPoints[nPointIndex], fnSetTooltip), out workItem);
        // Checked only after the yield resumes, once the work item has run.
        workItem.Verify();
      }
    }

    #region NeedsBitmap

    /// <summary>
    /// Requests an antialiased bitmap; the returned value is whatever handlers stored in the event
    /// args by the time Raise returns.
    /// </summary>
    public BitmapSource GetBitmap()
    {
      var eventArgs = new NeedsBitmapEventArgs(BitmapRenderQuality.Antialiased);
      EventHandlerUtility.Raise(NeedsBitmap, this, eventArgs);
      return eventArgs.Bitmap;
    }

    [field: NonSerialized]
    public event EventHandler<NeedsBitmapEventArgs> NeedsBitmap;
    #endregion
  }
}
