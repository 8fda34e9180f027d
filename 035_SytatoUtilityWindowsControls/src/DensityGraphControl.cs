/*
 * Draws a density graph for the DensityGraphModel in Model, handing measuring, rendering and mouse
 * moves to DensityGraphViewImpl and serving that code through the IDensityGraphView members.
 * Assigning a model invalidates measure, arrange and render and passes the new model to
 * ViewModelWithBitmapUtility.SetModel. One ToolTip is opened when the mouse enters and closed when
 * it leaves; while it is open, SetTooltipOffset and SetTooltipContent move it and set its text.
 * Guideline sets snap drawing to whole pixel rows and to bar edges that start at
 * DensityGraphLeftEdge. Bar brushes come from two palettes picked by a two-part color index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows;
using Sytato.Utility.ViewModels;
using System.Windows.Media;
using System.Windows.Input;
using System.Globalization;
using Sytato.Utility.Windows;

namespace Sytato.Utility.Windows.Controls
{
	public class DensityGraphControl : FrameworkElement, IDensityGraphView
	{
		public static readonly DependencyProperty FontSizeProperty;
		/// <summary>
		/// Registering with AffectsMeasure, AffectsArrange and AffectsRender makes a new model
		/// trigger a full layout and redraw, and ModelChanged is called with the old and new
		/// values.
		/// </summary>
		public static readonly DependencyProperty ModelProperty = DependencyPropertyUtility.Register<DensityGraphModel, DensityGraphControl>("Model", null, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender, x => x.ModelChanged);
		public static readonly DependencyProperty RenderingTypeProperty = DependencyPropertyUtility<DensityGraphControl>.Register<DensityGraphRenderingType>(x => x.RenderingType, default(DensityGraphRenderingType));
		public static readonly DependencyProperty ColorPalette1Property = DependencyPropertyUtility<DensityGraphControl>.Register<IList>(x => x.ColorPalette1, (IList)null);
		public static readonly DependencyProperty ColorPalette2Property = DependencyPropertyUtility<DensityGraphControl>.Register<IList>(x => x.ColorPalette2, (IList)null);

		/// <summary>
		/// AbsolutePoint placement treats HorizontalOffset and VerticalOffset as screen
		/// coordinates, which is why SetTooltipOffset converts its point with PointToScreen.
		/// </summary>
		private readonly ToolTip m_tooltip = new ToolTip { Placement = System.Windows.Controls.Primitives.PlacementMode.AbsolutePoint };
		/// <summary>
		/// X position of the first bar, read and written through DensityGraphLeftEdge and used as
		/// the origin of the vertical guidelines; it stays 0 until something assigns it.
		/// </summary>
		private double m_fBarsStart = 0;

		static DensityGraphControl()
		{
			// Clipping is on by default, so anything drawn outside the render size is cut off.
			UIElement.ClipToBoundsProperty.OverrideMetadata(typeof(DensityGraphControl), new FrameworkPropertyMetadata(true));
			// Sharing TextElement.FontSize lets the control take the font size inherited from its
			// ancestors.
			FontSizeProperty = TextElement.FontSizeProperty.AddOwner(typeof(DensityGraphControl));
		}

		public double FontSize
		{
			get { return (double)GetValue(FontSizeProperty); }
			set { SetValue(FontSizeProperty, value); }
		}

		public DensityGraphModel Model
		{
			get { return (DensityGraphModel)GetValue(ModelProperty); }
			set { SetValue(ModelProperty, value); }
		}

		public DensityGraphRenderingType RenderingType
		{
			get { return (DensityGraphRenderingType)GetValue(RenderingTypeProperty); }
			set { SetValue(RenderingTypeProperty, value); }
		}

		public IList ColorPalette1
		{
			get { return (IList)GetValue(ColorPalette1Property); }
			set { SetValue(ColorPalette1Property, value); }
		}

		public IList ColorPalette2
		{
			get { return (IList)GetValue(ColorPalette2Property); }
			set { SetValue(ColorPalette2Property, value); }
		}

		/// <summary>
		/// Measures the text of Model.TotalHitCount in the element's inherited font, with the size
		/// reduced by the vertical margins. For example, FontSize 12 with top and bottom margins of
		/// 1 measures at 10. Model must be set before this is called.
		/// </summary>
		public ITextDimensions GetLabelDimensions(Thickness textMargin)
		{
			var typeface = new Typeface(
				TextElement.GetFontFamily(this),
				TextElement.GetFontStyle(this),
				TextElement.GetFontWeight(this),
				TextElement.GetFontStretch(this));
			var formattedText = new FormattedText(
				Model.TotalHitCount.ToString(),
				CultureInfo.CurrentCulture,
				FlowDirection.LeftToRight,
				typeface,
				FontSize - textMargin.Top - textMargin.Bottom,
				TextElement.GetForeground(this));
			return new TextDimensions(formattedText);
		}

		public double DensityGraphLeftEdge
		{
			get { return m_fBarsStart; }
			set { m_fBarsStart = value; }
		}

		#region IDensityGraphView Members
		/// <summary>
		/// The incoming point is relative to this element and is converted to screen coordinates
		/// for the absolutely placed tooltip.
		/// </summary>
		public void SetTooltipOffset(Point pt)
		{
			pt = PointToScreen(pt);
			m_tooltip.HorizontalOffset = pt.X;
			m_tooltip.VerticalOffset = pt.Y;
		}

		public void SetTooltipContent(String str)
		{
			m_tooltip.Content = str;
		}

		/// <summary>
		/// Adds one horizontal guideline at every whole y from 0 up to, but not including, the
		/// render height, and one vertical guideline at the left edge of each bar. For example, a
		/// start of 5, a bar width of 10 and 3 densities give x = 5, 15, 25, plus 35 from the
		/// closing edge added below. The set is frozen before it is returned.
		/// </summary>
		public GuidelineSet CreateGuidelines(double fBarWidth)
		{
			GuidelineSet guideSet = new GuidelineSet();
			for (int i = 0; i < RenderSize.Height; i++)
				guideSet.GuidelinesY.Add(i);
			for (int i = 0; i < Model.Densities.Count; i++)
				guideSet.GuidelinesX.Add(m_fBarsStart + fBarWidth * i);
			// Right edge of the last bar, so the final bar is snapped on both sides.
			guideSet.GuidelinesX.Add(m_fBarsStart + fBarWidth * Model.Densities.Count);
			guideSet.Freeze();
			return guideSet;
		}

		/// <summary>
		/// Snaps the left and top edges at 0, and snaps the bottom edge half a pen thickness below
		/// the render height.
		/// </summary>
		public GuidelineSet CreateBorderGuidelines(double fHalfPenThickness)
		{
			GuidelineSet guideSet = new GuidelineSet();
			guideSet.GuidelinesX.Add(0);
			guideSet.GuidelinesY.Add(0);
			guideSet.GuidelinesY.Add(RenderSize.Height + fHalfPenThickness);
			guideSet.Freeze();
			return guideSet;
		}

		public Point GetMousePosition()
		{
			return Mouse.GetPosition(this);
		}

		#endregion

		/// <summary>
		/// The available size is ignored; the size comes entirely from DensityGraphViewImpl for the
		/// current rendering type.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			return DensityGraphViewImpl.MeasureView(this, RenderingType);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// Returns the measured size rather than finalSize, so the element keeps the size it
			// asked for.
			return DesiredSize;
		}

		protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
		{
			m_tooltip.IsOpen = false;
			// Besides closing the tooltip, a redraw is requested when the pointer leaves.
			InvalidateVisual();
		}

		protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
		{
			m_tooltip.IsOpen = true;
		}

		protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
		{
			DensityGraphViewImpl.HandleMouseMove(this, e.GetPosition(this));
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			DensityGraphViewImpl.Render(this, new DensityGraphDrawingContext(this, drawingContext), RenderingType);
		}

		/// <summary>
		/// Returns null when the index is null, when either palette is null, or when the chosen
		/// palette is empty. An even ColorIndex1 selects ColorPalette1 and an odd one selects
		/// ColorPalette2; ColorIndex2 wraps by the palette length. For example, ColorIndex1 3 and
		/// ColorIndex2 7 with a five-entry ColorPalette2 give entry 2.
		/// </summary>
		internal Brush GetBrushFromIndex(DensityDataColorIndex index)
		{
			if ((index == null) || (ColorPalette1 == null) || (ColorPalette2 == null))
				return null;
			var list = (index.ColorIndex1 % 2 == 0) ? ColorPalette1 : ColorPalette2;
			if (list.Count == 0)
				return null;
			// Palette entries are cast to Brush, so each entry must be a Brush.
			return (Brush)list[index.ColorIndex2 % list.Count];
		}

		private void ModelChanged(DensityGraphModel modelOld, DensityGraphModel modelNew)
		{
			ViewModelWithBitmapUtility.SetModel(this, modelNew);
		}
		
		#region IDensityGraphView Members


		/// <summary>
		/// Explicit interface members forward to the element's own InvalidateVisual and RenderSize.
		/// </summary>
		void Sytato.Utility.ViewModels.IDensityGraphView.InvalidateVisual()
		{
			this.InvalidateVisual();
		}

		Size Sytato.Utility.ViewModels.IDensityGraphView.RenderSize
		{
			get
			{
				return this.RenderSize;
			}
		}

		#endregion
	}
}
