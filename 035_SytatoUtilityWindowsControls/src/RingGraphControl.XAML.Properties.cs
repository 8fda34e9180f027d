/*
 * Registers every dependency property of the ring graph once, with its defaults and layout flags,
 * before any instance exists, filling the readonly identifier fields declared in the other
 * partial. Model alone affects measure, arrange and render, and its change callback hands the new
 * model to ViewModelWithBitmapUtility.SetModel, while OnPropertyChanged rebuilds Segments and
 * clears selection and tooltips. The selection properties carry no flags; SelectedValue is kept in
 * step with SelectedIndex by OnPropertyChanged. With the defaults, MeasureOverride uses a radius
 * of 100 + 7.5 + 20 = 127.5, asking for 510 by 255 before clamping to the available size.
 */
using Sytato.Utility.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
namespace Sytato.Utility.Windows.Controls
{
	public sealed partial class RingGraphControl
	{
		/// <summary>
		/// Initializes the <see cref="RingGraphControl"/> type.
		/// </summary>
		static RingGraphControl()
		{
			#region . ModelProperty .
			//--------------------------

			ModelProperty = DependencyPropertyUtility.Register<RingGraphModel, RingGraphControl>("Model", null, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender,
																																 x => x.ModelChanged);
			//--------------------------

			#region . IsCenterSelectedProperty .
			//--------------------------

			IsCenterSelectedProperty = DependencyPropertyUtility.Register<bool, RingGraphControl>("IsCenterSelected", false);

			//--------------------------
			#endregion

			#region . SelectedIndexProperty .
			//--------------------------

			SelectedIndexProperty = DependencyPropertyUtility.Register<Int32?, RingGraphControl>("SelectedIndex", null);

			//--------------------------
			#endregion

			#region . SelectedValueProperty .
			//--------------------------

			SelectedValueProperty = DependencyPropertyUtility.Register<RingGraphDataPoint, RingGraphControl>("SelectedValue", null);

			//--------------------------
			#endregion

			#region . SelectionOffsetProperty .
			//--------------------------

			SelectionOffsetProperty = DependencyPropertyUtility.Register<double, RingGraphControl>("SelectionOffset", 7.5, FrameworkPropertyMetadataOptions.AffectsRender);

			//--------------------------
			#endregion

			#region . InnerRadiusScaleProperty .
			//--------------------------

			InnerRadiusScaleProperty = DependencyPropertyUtility.Register<double, RingGraphControl>("InnerRadiusScale", 0.7, FrameworkPropertyMetadataOptions.AffectsRender);

			//--------------------------
			#endregion

			#region . OuterRadiusProperty .
			//--------------------------

			OuterRadiusProperty = DependencyPropertyUtility.Register<double, RingGraphControl>("OuterRadius", 100, FrameworkPropertyMetadataOptions.AffectsRender);

			//--------------------------
			#endregion

			#region . LabelOffsetProperty .
			//--------------------------

			LabelOffsetProperty = DependencyPropertyUtility.Register<double, RingGraphControl>("LabelOffset", 20, FrameworkPropertyMetadataOptions.AffectsRender);

			//--------------------------
			#endregion

			#region . StartAngleProperty .
			//--------------------------

			StartAngleProperty = DependencyPropertyUtility.Register<double, RingGraphControl>("StartAngle", 0, FrameworkPropertyMetadataOptions.AffectsRender);

			//--------------------------
			#endregion

			#region . TooltipContentTemplateProperty .
			//--------------------------

			TooltipContentTemplateProperty = DependencyPropertyUtility.Register<DataTemplate, RingGraphControl>("TooltipContentTemplate", null, FrameworkPropertyMetadataOptions.AffectsRender);

			//--------------------------
			#endregion

			#region . EmptyRingBrushProperty .
			//--------------------------

			EmptyRingBrushProperty = DependencyPropertyUtility.Register<Brush, RingGraphControl>("EmptyRingBrush", new SolidColorBrush(Color.FromArgb(255, 211, 211, 211)), FrameworkPropertyMetadataOptions.AffectsRender);

			//--------------------------
			#endregion

			#region . SegmentBrushesProperty .
			//--------------------------

			SegmentBrushesProperty = DependencyPropertyUtility.Register<IList<Brush>, RingGraphControl>("SegmentBrushes", ColorUtility.DefaultBrushes, FrameworkPropertyMetadataOptions.AffectsRender);

			#endregion

			// FontSize reuses the existing TextElement.FontSize property through AddOwner, so it
			// follows the inherited font size of ancestors like other text. The text measurements
			// round it and scale it: at FontSize 12, labels use 12, the title 15 and subtitles 9.
			// Each size is raised to at least the pixel value of its point minimum (8, 14 and 6
			// points).
			FontSizeProperty = TextElement.FontSizeProperty.AddOwner(typeof(RingGraphControl));

			//--------------------------
			#endregion
		}
	}
}
