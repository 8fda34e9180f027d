using Sytato.Utility.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// A graphical control for displaying labeled ratio (segment) values for specified data.
	/// </summary>
	public sealed partial class RingGraphControl
		: FrameworkElement, IRingGraphView
	{
		#region . fields .
		//--------------------------

		private readonly ToolTip m_tooltip;
		/// <summary>
		/// Holds tooltip content keyed by segment index. It is cleared whenever Model changes, so
		/// an entry never outlives the segments whose indices it was stored under.
		/// </summary>
		private readonly Dictionary<int, object> m_dictTooltipCache;
		/// <summary>
		/// Guards against subscribing to CompositionTarget.Rendering twice; StartAnimating only
		/// subscribes while this is false.
		/// </summary>
		private bool m_bAnimating;
		/// <summary>
		/// Passed by reference to RingGraphViewImpl.UpdateAnimation on every frame, so each frame
		/// can update the tick the next one is measured from.
		/// </summary>
		private int? m_nLastTickCount;

		private const double c_fLabelMarkerLength = 5;
		/// <summary>
		/// The minimum sizes are in points and go through LengthUtility.PointsToPixels. Each one is
		/// a floor under the size derived from FontSize, so small FontSize values still give
		/// readable text.
		/// </summary>
		private const double c_fLabelMinSize = 8;
		private const double c_fSublabelMinSize = 6;
		private const double c_fTitleMinSize = 14;
		private const int c_nLabelCollisionPadding = 5;
		private const int c_nLabelCollisionPaddingVertical = 1;
		private const double c_fLabelCutoffInitialPercentage = 0.01;
		private const double c_fMaxAngle = 40;
		private const double c_fLabelMarginWeight = 1.5;


		//--------------------------
		#endregion

		#region .ctor .
		//--------------------------

		/// <summary>
		/// Initializes a new instance of <see cref="RingGraphControl"/>
		/// </summary>
		public RingGraphControl()
		{
			// With AbsolutePoint placement, HorizontalOffset and VerticalOffset set the tooltip's
			// screen position, which is why SetTooltipOffset writes both.
			m_tooltip = new ToolTip()
			{
				Placement = System.Windows.Controls.Primitives.PlacementMode.AbsolutePoint,
			};
			// Dropping the content and template on close means the next opening never briefly
			// shows the previous segment's content.
			m_tooltip.Closed += ToolTip_Closed;

			m_dictTooltipCache = new Dictionary<int, object>();
		}


		//--------------------------
		#endregion

		#region . properties .
		//--------------------------

		/// <summary>
		/// Gets the graph model to render.
		/// </summary>
		public RingGraphModel Model
		{
			get { return (RingGraphModel)GetValue(ModelProperty); }
			set { SetValue(ModelProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the center ring is selected.
		/// </summary>
		/// <remarks>
		/// Mouse clicking within the inner ring will toggle this value.
		/// </remarks>
		public bool IsCenterSelected
		{
			get { return (Boolean)GetValue(IsCenterSelectedProperty); }
			set { SetValue(IsCenterSelectedProperty, value); }
		}

		/// <summary>
		/// Gets or sets the index of the currently selected data point.
		/// </summary>
		public int? SelectedIndex
		{
			get { return (Int32?)GetValue(SelectedIndexProperty); }
			set { SetValue(SelectedIndexProperty, value); }
		}

		/// <summary>
		/// Gets or sets the currently selected data point.
		/// </summary>
		public RingGraphDataPoint SelectedValue
		{
			get { return (RingGraphDataPoint)GetValue(SelectedValueProperty); }
			set { SetValue(SelectedValueProperty, value); }
		}

		/// <summary>
		/// Gets or sets the offset to apply to the selected segment.
		/// </summary>
		/// <remarks>
		/// The selected segment gets pushed outward from the center by this amount.
		/// </remarks>
		public double SelectionOffset
		{
			get { return (Double)GetValue(SelectionOffsetProperty); }
			set { SetValue(SelectionOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the scale for the inner ring.
		/// </summary>
		/// <remarks>
		/// Acceptable values in the range of 0.5 to 1.
		/// </remarks>
		public double InnerRadiusScale
		{
			get { return (Double)GetValue(InnerRadiusScaleProperty); }
			set { SetValue(InnerRadiusScaleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the radius of the graph.
		/// </summary>
		public double OuterRadius
		{
			get { return (Double)GetValue(OuterRadiusProperty); }
			set { SetValue(OuterRadiusProperty, value); }
		}

		/// <summary>
		/// Gets or sets the maximum size in point that labels can extend beyond the <see cref="OuterRadius"/>.
		/// </summary>
		public double LabelOffset
		{
			get { return (Double)GetValue(LabelOffsetProperty); }
			set { SetValue(LabelOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the font size for labels.
		/// </summary>
		public double FontSize
		{
			get { return (Double)GetValue(FontSizeProperty); }
			set { SetValue(FontSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the offset angle for the first segment.
		/// </summary>
		public double StartAngle
		{
			get { return (Double)GetValue(StartAngleProperty); }
			set { SetValue(StartAngleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the content template for the tooltip.
		/// </summary>
		public DataTemplate TooltipContentTemplate
		{
			get { return (DataTemplate)GetValue(TooltipContentTemplateProperty); }
			set { SetValue(TooltipContentTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush used to draw a ring with only one <see cref="RingGraphSegment"/>.
		/// </summary>
		public Brush EmptyRingBrush
		{
			get { return (Brush)GetValue(EmptyRingBrushProperty); }
			set { SetValue(EmptyRingBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the collection of brushes available for use.
		/// </summary>
		/// <remarks>
		/// The control will cycle through this collection infinitely.
		/// </remarks>
		public IList<Brush> SegmentBrushes
		{
			get { return (IList<Brush>)GetValue(SegmentBrushesProperty); }
			set { SetValue(SegmentBrushesProperty, value); }
		}

		/// <summary>
		/// Gets the collection of <see cref="RingGraphSegment"/>s.
		/// </summary>
		public ReadOnlyCollection<RingGraphSegment> Segments { get; private set; }

		/// <summary>
		/// Gets or sets the <see cref="RingGraphSegment"/> for whom data is being loaded.
		/// </summary>
		/// <remarks>
		/// A <see langword="null"/> value represents the inner ring.
		/// </remarks>
		public int? MouseHoverSegment { get; set; }

		/// <summary>
		/// Gets the tooltip cache.
		/// </summary>
		public IDictionary<int, object> TooltipCache
		{
			get { return m_dictTooltipCache; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the mouse is hovering over a label.
		/// </summary>
		public bool IsMouseOverLabel
		{
			// This has no state of its own: it is true only while Cursor is exactly Cursors.Hand.
			// Setting it to false forces the Arrow cursor, which replaces any other cursor set on
			// the control.
			get { return ReferenceEquals(Cursor, System.Windows.Input.Cursors.Hand); }
			set
			{
				Cursor = value ? System.Windows.Input.Cursors.Hand : System.Windows.Input.Cursors.Arrow;
			}
		}

		//--------------------------
		#endregion

		#region . methods .
		//--------------------------

		/// <summary>
		/// Sets the offset of the tooltip.
		/// </summary>
		/// <param name="offset">The offset to apply to the tooltip.</param>
		public void SetTooltipOffset(Vector offset)
		{
			m_tooltip.HorizontalOffset = offset.X;
			m_tooltip.VerticalOffset = offset.Y;
		}

		/// <summary>
		/// Gets the mouse position relative to the parent.
		/// </summary>
		/// <returns>A <see cref="Point"/> representing the mouse position.</returns>
		public Point GetMousePosition()
		{
			return MouseUtility.GetWpfCursorPosition();
		}

		/// <summary>
		/// Sets the tooltip content.
		/// </summary>
		/// <param name="objContent">The tooltip content to display.</param>
		public void SetTooltipContent(object objContent)
		{
			m_tooltip.IsOpen = true;
			m_tooltip.Content = objContent;
			m_tooltip.ContentTemplate = TooltipContentTemplate;
		}

		/// <summary>
		/// Sets the tooltip content with a message indicating that data is being loaded.
		/// </summary>
		public void ShowTooltipLoadingMessage()
		{
			m_tooltip.IsOpen = true;
			// The template is cleared before the plain loading string is assigned, so the string
			// is not shown through TooltipContentTemplate, which is meant for the loaded content.
			m_tooltip.ContentTemplate = null;
			m_tooltip.Content = OurResources.RingGraphTooltipLoadingText;
		}

		/// <summary>
		/// Hides the tooltip.
		/// </summary>
		public void ClearTooltip()
		{
			m_tooltip.IsOpen = false;
		}

		/// <summary>
		/// Creates an <see cref="IGeometry"/> object to represent the bounds of a <see cref="RingGraphSegment"/>.
		/// </summary>
		/// <returns>An <see cref="IGeometry"/> of the correct type.</returns>
		public IGeometry CreateSegment()
		{
			return new WpfGeometry();
		}

		/// <summary>
		/// Gets the <see cref="ITextDimensions"/> for the specified <see cref="RingGraphSegment"/>'s title.
		/// </summary>
		/// <param name="segment">The segment whose title to measure.</param>
		/// <returns>An <see cref="ITextDimensions"/> that provides info about how large the title will be to draw on screen.</returns>
		public ITextDimensions GetLabelDimensions(RingGraphSegment segment)
		{
			Typeface typeface = new Typeface(TextElement.GetFontFamily(this), TextElement.GetFontStyle(this), TextElement.GetFontWeight(this), TextElement.GetFontStretch(this));
			// The size is the larger of the rounded FontSize and the minimum. For example,
			// FontSize 11.6 gives 12 unless the 8 pt minimum converts to more pixels than that.
			FormattedText text = new FormattedText(segment.Data.Title, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, Math.Max(Math.Round(FontSize), LengthUtility.PointsToPixels(c_fLabelMinSize)), TextElement.GetForeground(this));
			return new TextDimensions(text);
		}

		/// <summary>
		/// Gets the <see cref="ITextDimensions"/> for the control's <see cref="RingGraphModel.Title"/>.
		/// </summary>
		/// <returns>An <see cref="ITextDimensions"/> that provides info about how large the title will be to draw on screen.</returns>
		public ITextDimensions GetTitleDimensions()
		{
			Typeface typeface = new Typeface(TextElement.GetFontFamily(this), TextElement.GetFontStyle(this), TextElement.GetFontWeight(this), TextElement.GetFontStretch(this));
			// The title uses 1.25 times FontSize, so FontSize 12 gives 15 before the 14 pt floor
			// is applied.
			return new TextDimensions(new FormattedText(Model.Title, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, Math.Max(Math.Round(FontSize * 1.25), LengthUtility.PointsToPixels(c_fTitleMinSize)), TextElement.GetForeground(this))
			{
				TextAlignment = System.Windows.TextAlignment.Center,
			});
		}

		/// <summary>
		/// Gets the <see cref="ITextDimensions"/> for the specified subtitle.
		/// </summary>
		/// <param name="strSubtitle">The subtitle string to measure.</param>
		/// <returns>An <see cref="ITextDimensions"/> that provides info about how large the subtitle will be to draw on screen.</returns>
		public ITextDimensions GetSubtitleDimensions(string strSubtitle)
		{
			return new TextDimensions(GetSubtitleText(strSubtitle, null));
		}

		/// <summary>
		/// Gets the <see cref="ITextDimensions"/> for the specified subtitle.
		/// </summary>
		/// <param name="strSubtitle">The string whose dimensions to measure.</param>
		/// <param name="fMaxWidth">The maximum allowable width in points.</param>
		/// <returns>A <see cref="ITextDimensions"/> that provides info about how large the subtitle will be to draw on screen.</returns>
		public ITextDimensions GetSubtitleDimensions(string strSubtitle, double? fMaxWidth)
		{
			return new TextDimensions(GetSubtitleText(strSubtitle, fMaxWidth));
		}
		#region IRingGraphView Members

		/// <summary>
		/// Starts the animation if one is not already running.
		/// </summary>
		/// <param name="nTickCount">The tick count that identifies the moment animation started.</param>
		public void StartAnimating(int nTickCount)
		{
			// If an animation is already running, the tick count passed in is ignored, so a second
			// call does not restart the timing.
			if (!m_bAnimating)
			{
				m_bAnimating = true;
				CompositionTarget.Rendering += CompositionTarget_Rendering;
				m_nLastTickCount = nTickCount;
			}
		}

		/// <summary>
		/// Stops the animation if one is already running.
		/// </summary>
		public void StopAnimating()
		{
			// Unsubscribing is unconditional, and removing a handler that was never added has no
			// effect. InvalidateVisual draws the final state once frames stop.
			CompositionTarget.Rendering -= CompositionTarget_Rendering;
			InvalidateVisual();
			m_bAnimating = false;
		}
		/// <summary>
		/// Redraws the entire control.
		/// </summary>
		void IRingGraphView.InvalidateVisual()
		{
			InvalidateVisual();
		}

		/// <summary>
		/// These explicit members only forward the framework's own values to IRingGraphView.
		/// </summary>
		Thickness IRingGraphView.Margin
		{
			get { return Margin; }
		}

		double IRingGraphView.ActualWidth
		{
			get { return ActualWidth; }
		}

		double IRingGraphView.ActualHeight
		{
			get { return ActualHeight; }
		}

		Size IRingGraphView.RenderSize
		{
			get { return RenderSize; }
		}

		#endregion
		//--------------------------
		#endregion

		#region . methods internal .
		//--------------------------

		internal Brush GetBrushByIndex(int? nIndex)
		{
			// A null SegmentBrushes falls back to the default brushes, and a null index means the
			// empty-ring brush. Indices wrap around, so with 5 brushes index 7 uses brush 2.
			IList<Brush> listBrushes = SegmentBrushes ?? ColorUtility.DefaultBrushes;
			return nIndex == null ? EmptyRingBrush : listBrushes[nIndex.Value % listBrushes.Count];
		}


		//--------------------------
		#endregion

		#region . methods private .
		//--------------------------

		private void ModelChanged(RingGraphModel modelOld, RingGraphModel modelNew)
		{
			ViewModelWithBitmapUtility.SetModel(this, modelNew);
		}

		/// <summary>
		/// The subtitle uses 0.75 times FontSize, so 12 gives 9 before the floor. While the text is
		/// wider than fMaxWidth, the part after the last ';' is dropped and the text measured
		/// again. "a;b;c" becomes "a;b", then "a". Text with no ';' is returned even if it is still
		/// too wide. A null fMaxWidth never trims.
		/// </summary>
		private FormattedText GetSubtitleText(string strText, double? fMaxWidth)
		{
			Typeface typeface = new Typeface(TextElement.GetFontFamily(this), TextElement.GetFontStyle(this), TextElement.GetFontWeight(this), TextElement.GetFontStretch(this));
			FormattedText text = new FormattedText(strText, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, Math.Max(Math.Round(FontSize * 0.75), LengthUtility.PointsToPixels(c_fSublabelMinSize)), TextElement.GetForeground(this));

			if (fMaxWidth != null && text.Width > fMaxWidth && strText.LastIndexOf(';') != -1)
				return GetSubtitleText(strText.Substring(0, strText.LastIndexOf(';')), fMaxWidth);
			else
			{
				text.TextAlignment = System.Windows.TextAlignment.Center;
				return text;
			}
		}

		#endregion

		#region . event handlers .
		//--------------------------

		private void CompositionTarget_Rendering(object sender, EventArgs e)
		{
			// The reference lets the animation code store the tick of this frame for the next one.
			RingGraphViewImpl.UpdateAnimation(this, ref m_nLastTickCount);
		}

		private void ToolTip_Closed(object sender, RoutedEventArgs e)
		{
			m_tooltip.Content = null;
			m_tooltip.ContentTemplate = null;
		}


		//--------------------------
		#endregion
	}
}
