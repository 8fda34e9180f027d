using Sytato.Utility.ViewModels;
using System.Windows;
namespace Sytato.Utility.Windows.Controls
{
	public sealed partial class RingGraphControl
	{
		#region . fields .
		//--------------------------

		/// <summary>
		/// Identifies the <see cref="RingGraphControl.Model"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ModelProperty;

		/// <summary>
		/// Identifies the <see cref="RingGraphControl.IsCenterSelected"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsCenterSelectedProperty;

		/// <summary>
		/// Identifies the <see cref="RingGraphControl.SelectedIndex"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedIndexProperty;

		/// <summary>
		/// Identifies the <see cref="RingGraphControl.SelectedValue"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedValueProperty;

		/// <summary>
		/// Identifies the <see cref="RingGraphControl.SelectionOffset"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectionOffsetProperty;

		/// <summary>
		/// Identifies the <see cref="RingGraphControl.InnerRadiusScale"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty InnerRadiusScaleProperty;

		/// <summary>
		/// Identifies the <see cref="RingGraphControl.OuterRadius"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OuterRadiusProperty;

		/// <summary>
		/// Identifies the <see cref="RingGraphControl.LabelOffset"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelOffsetProperty;

		/// <summary>
		/// Identifies the <see cref="RingGraphControl.FontSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FontSizeProperty;

		/// <summary>
		/// Identifies the <see cref="RingGraphControl.StartAngle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StartAngleProperty;

		/// <summary>
		/// Identifies the <see cref="RingGraphControl.TooltipContentTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TooltipContentTemplateProperty;

		/// <summary>
		/// Identifies the <see cref="RingGraphControl.EmptyRingBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty EmptyRingBrushProperty;

		/// <summary>
		/// Identifies the <see cref="RingGraphControl.SegmentBrushes"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SegmentBrushesProperty;


		//--------------------------
		#endregion
	}
}
