/*
 * Edits a WPF LinearGradientBrush through draggable thumbs laid over a template canvas: one row of
 * thumbs for the user's gradient stops and one for the midpoints between neighbouring stops. When
 * the brush is assigned, its stops are sorted and split into user stops and midpoints, and thumbs
 * are built from those two lists. Dragging, clicking, deleting or recolouring then changes the
 * parallel lists in place by index: stop i with thumb i, and midpoint i with midpoint thumb i,
 * which sits between stops i and i+1. UpdateGradientStopCollection writes the result back as a
 * cloned brush. Three Scoped<bool> flags keep the control's own property writes from re-entering
 * their change handlers, and GradientAngle is converted to and from the brush's start and end
 * points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// Missing parts are tolerated: without all three elements AddThumbs returns early and no
	/// thumbs are shown.
	/// </summary>
	[TemplatePart(Name = c_gradientStopGridName, Type = typeof(Grid))]
	[TemplatePart(Name = c_gradientMidpointGridName, Type = typeof(Grid))]
	[TemplatePart(Name = c_linearGradientBrushCanvasName, Type = typeof(FrameworkElement))]
    public class GradientPicker : Control
    {
    	/// <summary>
    	/// Pixels a stop thumb must be dragged up or down before it counts as being in the delete
    	/// zone.
    	/// </summary>
    	private const double c_verticalChangeRequiredForDeleting = 15;
    	/// <summary>
    	/// Midpoints are kept this many hundredths of their range away from each neighbouring stop,
    	/// so they stay inside the middle 80% of the range.
    	/// </summary>
    	private const double c_midpointMarginUnits = 10;
    	private const double c_hundred = 100;
    	private const string c_linearGradientBrushCanvasName = "PART_LinearGradientBrushCanvas";
		private const string c_gradientStopGridName = "PART_GradientStopGrid";
    	private const string c_gradientMidpointGridName = "PART_GradientMidpointGrid";

		public static readonly DependencyProperty LinearGradientBrushProperty;
		public static readonly DependencyProperty DefaultBrushProperty;
		public static readonly DependencyProperty ColorPickerProperty;
		public static readonly DependencyProperty GradientAngleProperty;
		public static readonly DependencyProperty CurrentMidpointLocationProperty;
		public static readonly DependencyProperty CurrentGradientStopLocationProperty;
		public static readonly DependencyProperty GradientStopThumbStyleProperty;
		public static readonly DependencyProperty GradientMidpointThumbStyleProperty;
		private static readonly DependencyPropertyKey HasGradientStopsPropertyKey;
		public static readonly DependencyProperty HasGradientStopsProperty;
		private static readonly DependencyPropertyKey SelectedThumbIsAMidpointPropertyKey;
		public static readonly DependencyProperty SelectedThumbIsAMidpointProperty;

		static GradientPicker()
    	{
			// The brush and the angle bind two-way by default, so edits made here flow back to the
			// binding source. The brush callback rebuilds the stop and midpoint lists.
			LinearGradientBrushProperty = DependencyPropertyUtility<GradientPicker>.Register(x => x.LinearGradientBrush, default(LinearGradientBrush), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, x => x.LinearGradientBrush_PropertyChanged);
			// The fallback brush used when the stop area is clicked with no stops: a horizontal
			// black-to-white gradient.
			DefaultBrushProperty = DependencyPropertyUtility<GradientPicker>.Register(x => x.DefaultBrush, new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(1, 0), GradientStops = new GradientStopCollection { new GradientStop(Colors.Black, 0), new GradientStop(Colors.White, 1) } });
			ColorPickerProperty = DependencyPropertyUtility<GradientPicker>.Register(x => x.ColorPicker, default(ColorPicker), x => x.ColorPicker_PropertyChanged);
    		GradientAngleProperty = DependencyPropertyUtility<GradientPicker>.Register(x => x.GradientAngle, 0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, x => x.GradientAngle_PropertyChanged);
    		// The midpoint location is a percentage of the range between its two stops, and 50 is
    		// the centre. The stop location is a percentage of the canvas width.
    		CurrentMidpointLocationProperty = DependencyPropertyUtility<GradientPicker>.Register(x => x.CurrentMidpointLocation, 50, x => x.CurrentMidpointLocation_PropertyChanged);
			CurrentGradientStopLocationProperty = DependencyPropertyUtility<GradientPicker>.Register(x => x.CurrentGradientStopLocation, 0, x => x.CurrentGradientStopLocation_PropertyChanged);
			GradientStopThumbStyleProperty = DependencyPropertyUtility<GradientPicker>.Register(x => x.GradientStopThumbStyle, default(Style));
			GradientMidpointThumbStyleProperty = DependencyPropertyUtility<GradientPicker>.Register(x => x.GradientMidpointThumbStyle, default(Style));

			// Read-only properties: only the private setters below can change them, through the
			// keys.
			HasGradientStopsPropertyKey = DependencyPropertyUtility.RegisterReadOnly<bool, GradientPicker>("HasGradientStops", false);
			HasGradientStopsProperty = HasGradientStopsPropertyKey.DependencyProperty;
			SelectedThumbIsAMidpointPropertyKey = DependencyPropertyUtility.RegisterReadOnly<bool, GradientPicker>("SelectedThumbIsAMidpoint", false);
			SelectedThumbIsAMidpointProperty = SelectedThumbIsAMidpointPropertyKey.DependencyProperty;
    	}

    	public GradientPicker()
    	{
			// Each flag is raised inside a using block around a write the control makes to itself,
			// and the matching change handler checks it to skip work.
			m_suppressThumbsUpdate = new Scoped<bool>(false);
			m_suppressStartEndPointUpdate = new Scoped<bool>(false);
			m_suppressLocationUpdate = new Scoped<bool>(false);
    	}

    	public LinearGradientBrush LinearGradientBrush
    	{
			get { return (LinearGradientBrush) GetValue(LinearGradientBrushProperty); }
			set { SetValue(LinearGradientBrushProperty, value); }
    	}

		public LinearGradientBrush DefaultBrush
		{
			get { return (LinearGradientBrush) GetValue(DefaultBrushProperty); }
			set { SetValue(DefaultBrushProperty, value); }
		}

		public ColorPicker ColorPicker
		{
			get { return (ColorPicker) GetValue(ColorPickerProperty); }
			set { SetValue(ColorPickerProperty, value); }
		}

		public double GradientAngle
		{
			get { return (double) GetValue(GradientAngleProperty); }
			set { SetValue(GradientAngleProperty, value); }
		}

		public int CurrentMidpointLocation
		{
			get { return (int) GetValue(CurrentMidpointLocationProperty); }
			set { SetValue(CurrentMidpointLocationProperty, value); }
		}

		public int CurrentGradientStopLocation
		{
			get { return (int) GetValue(CurrentGradientStopLocationProperty); }
			set { SetValue(CurrentGradientStopLocationProperty, value); }
		}

		public Style GradientStopThumbStyle
		{
			get { return (Style) GetValue(GradientStopThumbStyleProperty); }
			set { SetValue(GradientStopThumbStyleProperty, value); }
		}

		public Style GradientMidpointThumbStyle
		{
			get { return (Style) GetValue(GradientMidpointThumbStyleProperty); }
			set { SetValue(GradientMidpointThumbStyleProperty, value); }
		}

    	public bool HasGradientStops
    	{
    		get { return (bool) GetValue(HasGradientStopsProperty); }
    		private set { SetValue(HasGradientStopsPropertyKey, value); }
    	}

    	public bool SelectedThumbIsAMidpoint
    	{
    		get { return (bool) GetValue(SelectedThumbIsAMidpointProperty); }
    		private set { SetValue(SelectedThumbIsAMidpointPropertyKey, value); }
    	}
		
    	/// <summary>
    	/// Goes through GradientAngle_PropertyChanged, so the brush's start and end points follow
    	/// the new angle.
    	/// </summary>
    	public void SetGradientAngle(double angle)
    	{
    		GradientAngle = angle;
    	}

    	public IBehavior DeleteThumbBehavior
    	{
    		// A new behaviour is created on each read. It pairs DeleteThumb with CanDeleteThumb,
    		// so only stop thumbs can be deleted, and only while more than two remain.
    		get { return new Behavior<Thumb>(DeleteThumb, CanDeleteThumb); }
    	}

    	public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			
			m_linearGradientBrushCanvas = GetTemplateChild(c_linearGradientBrushCanvasName) as FrameworkElement;
			m_gradientStopGrid = GetTemplateChild(c_gradientStopGridName) as Grid;
			m_gradientMidpointGrid = GetTemplateChild(c_gradientMidpointGridName) as Grid;

			if (m_linearGradientBrushCanvas != null)
			{
				m_linearGradientBrushCanvas.SizeChanged += LinearGradientBrushCanvas_SizeChanged;
			}

			// Fills the stop grid with a button whose template is an empty transparent Grid. The
			// transparent background makes empty areas hit-testable, so a click anywhere on the
			// strip reaches GradientStopGridButton_Click. Thumbs are added to the same grid later
			// and sit above the button.
			if (m_gradientStopGrid != null)
			{
				var template = new FrameworkElementFactory(typeof(Grid));
				template.SetValue(BackgroundProperty, Brushes.Transparent);
				var button = new Button { Style = new Style(), Template = new ControlTemplate(typeof(Button)) { VisualTree = template }};
				button.Click += GradientStopGridButton_Click;
				m_gradientStopGrid.Children.Add(button);
			}
		}
    	
		private void LinearGradientBrush_PropertyChanged(LinearGradientBrush oldBrush, LinearGradientBrush newBrush)
    	{
    		// Skipped while the control writes the brush itself, so drags and recolours don't tear
    		// down and rebuild the thumbs being used.
    		if (!m_suppressThumbsUpdate.Value)
    		{
    			m_gradientStops = new List<GradientStopInfo>();
    			m_gradientMidpoints = new List<GradientMidpointInfo>();
    			DeleteThumbs();

    			if (newBrush != null)
    			{
    				// Derives the displayed angle from the incoming points without writing the
    				// points back.
    				UpdateGradientAngle(newBrush.StartPoint.X, newBrush.EndPoint.X, newBrush.StartPoint.Y, newBrush.EndPoint.Y);

					if (newBrush.GradientStops.Count != 0)
					{
						var tempStops = new GradientStop[newBrush.GradientStops.Count];
						newBrush.GradientStops.CopyTo(tempStops, 0);
						// Sorting a copy leaves the incoming brush's collection untouched, and the
						// pairing below depends on ascending offsets.
						var gradientStops = tempStops.OrderBy(gradientStop => gradientStop.Offset).ToList();

						m_gradientStops.Add(new GradientStopInfo(gradientStops.First()));

						// A stop becomes a midpoint when its colour exactly equals the 50/50 blend
						// of the stops on either side. For example, with Black 0, gray 0.5 (equal
						// to Blend(Black, White)) and White 1, the list ends up with stops [Black,
						// White] and midpoints [gray]. The flag stops two midpoints from landing
						// in a row and marks that the next stop's midpoint already exists.
						var addedMidpoint = false;
						for (int i = 0; i < gradientStops.Count - 1; i++)
						{
							var currentGradientStop = gradientStops[i];
							var nextGradientStop = gradientStops[i + 1];
							var nextNextGradientStop = (i + 2 < gradientStops.Count) ? gradientStops[i + 2] : null;
							if (nextNextGradientStop != null && !addedMidpoint && nextGradientStop.Color == Blend(currentGradientStop.Color, nextNextGradientStop.Color))
							{
								m_gradientMidpoints.Add(new GradientMidpointInfo(nextGradientStop, currentGradientStop, nextNextGradientStop));
								addedMidpoint = true;
							}
							else
							{
								m_gradientStops.Add(new GradientStopInfo(nextGradientStop));
								if (!addedMidpoint)
								{
									// No blended stop lay between these two, so a centred midpoint
									// is made. A two-stop brush such as DefaultBrush therefore
									// gets a third, middle stop when written back.
									m_gradientMidpoints.Add(new GradientMidpointInfo(currentGradientStop, nextGradientStop));
								}
								addedMidpoint = false;
							}
						}

						AddThumbs();
					}
    			}
    		}
    		// Evaluated even when suppressed, so it reflects whatever stop list is current.
    		HasGradientStops = !m_gradientStops.IsNullOrEmpty();
    	}
    	
		private void GradientAngle_PropertyChanged(double oldAngle, double newAngle)
		{
			// Skipped while UpdateGradientAngle is only reporting an angle read from the brush,
			// and when there is no brush to change.
			if (m_suppressStartEndPointUpdate.Value || (LinearGradientBrush == null))
			{
				return;
			}
			while (newAngle < 0)
			{
				newAngle += 360;
			}

			// The angle is normalised to [0, 360), and each 45-degree octant picks a start corner
			// and an end point on the unit square's edge. For example, 30 degrees gives tan(30) ≈
			// 0.577, start (0,1) and end (1,0.423): bottom-left to upper-right, with y pointing
			// down.
			newAngle %= 360;
			var tan = Math.Tan(MathUtility.DegreesToRadians(newAngle % 45));
			var startPoint = new Point(0, 0);
			var endPoint = new Point(0, 0);
			if ((newAngle >= 0) && (newAngle < 45))
			{
				startPoint = new Point(0, 1);
				endPoint = new Point(1, 1 - tan);
			}
			else if ((newAngle >= 45) && (newAngle < 90))
			{
				startPoint = new Point(0, 1);
				endPoint = new Point(1 - tan, 0);
			}
			else if ((newAngle >= 90) && (newAngle < 135))
			{
				startPoint = new Point(1, 1);
				endPoint = new Point(1 - tan, 0);
			}
			else if ((newAngle >= 135) && (newAngle < 180))
			{
				startPoint = new Point(1, 1);
				endPoint = new Point(0, tan);
			}
			else if ((newAngle >= 180) && (newAngle < 225))
			{
				startPoint = new Point(1, 0);
				endPoint = new Point(0, tan);
			}
			else if ((newAngle >= 225) && (newAngle < 270))
			{
				startPoint = new Point(1, 0);
				endPoint = new Point(tan, 1);
			}
			else if ((newAngle >= 270) && (newAngle < 315))
			{
				startPoint = new Point(0, 0);
				endPoint = new Point(tan, 1);
			}
			else if ((newAngle >= 315) && (newAngle < 360))
			{
				startPoint = new Point(0, 0);
				endPoint = new Point(1, 1 - tan);
			}
			// A clone with new points is assigned under m_suppressThumbsUpdate: the stops are
			// unchanged, so the thumbs are kept.
			var newGradientBrush = LinearGradientBrush.Clone();
			newGradientBrush.StartPoint = startPoint;
			newGradientBrush.EndPoint = endPoint;
			using (m_suppressThumbsUpdate.SetValue(true))
			{
				LinearGradientBrush = newGradientBrush;
			}
		}

		private void CurrentMidpointLocation_PropertyChanged(int oldPercentage, int newPercentage)
		{
			// Skipped when SetSelectedMidpointThumb writes the value only to display it, or when
			// no midpoint is selected.
			if (!m_suppressLocationUpdate.Value && (m_selectedMidpointThumb != null))
			{
				var midpoint = (GradientMidpointInfo)m_selectedMidpointThumb.DataContext;
				midpoint.UpdateMidpointPercentage(newPercentage);
				UpdateMidpointThumbPosition(m_selectedMidpointThumb, midpoint);
				UpdateGradientStopCollection();
			}
		}

		private void CurrentGradientStopLocation_PropertyChanged(int oldPercentage, int newPercentage)
		{
			if (!m_suppressLocationUpdate.Value && (m_selectedGradientStopThumb != null))
			{
				var transform = (TranslateTransform) m_selectedGradientStopThumb.RenderTransform;
				// Places the selected stop at the percentage of the canvas width. For example, 25
				// on a 200-pixel canvas gives X = 50 and offset 0.25. Passing false for isDragging
				// makes a move past a neighbour delete the stop and re-add it in order, not swap
				// it.
				transform.X = (m_linearGradientBrushCanvas.ActualWidth * newPercentage) / c_hundred;
				UpdateGradientStopPosition(m_selectedGradientStopThumb, ((newPercentage == 0) ? 0 : (newPercentage / c_hundred)), false);
			}
		}

    	private void LinearGradientBrushCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
    	{
			// Thumb X positions are in pixels (offset times width), so every size change rebuilds
			// them. AddThumbs also clears the existing thumbs itself.
			if ((e.PreviousSize != Size.Empty) && (e.PreviousSize.Width != 0) && (e.PreviousSize.Height != 0))
			{
				DeleteThumbs();
			}
			AddThumbs();
    	}

		private void GradientStopGridButton_Click(object sender, RoutedEventArgs e)
		{
			// With nothing to edit, a click installs DefaultBrush. Its change handler then builds
			// the stops and thumbs.
			if ((LinearGradientBrush == null) || (m_gradientStops.Count == 0))
			{
				LinearGradientBrush = DefaultBrush;
				return;
			}
			
			var adjustedMousePos = Mouse.GetPosition(m_linearGradientBrushCanvas);
			// Clamped to [0, width], so the new offset stays within 0 to 1. Passing true for
			// positiveDelta puts the new stop before any existing stop at the same X.
			var offsetLocation = Math.Max(0, Math.Min(m_linearGradientBrushCanvas.ActualWidth, adjustedMousePos.X));
			AddGradientStop(offsetLocation, null, true);
		}
		
		private void ColorPicker_PropertyChanged(ColorPicker oldColorPicker, ColorPicker newColorPicker)
		{
			if (oldColorPicker != null)
			{
			    // The handler is moved from the old picker to the new one, so only one picker
			    // drives the selected stop's colour.
			    ColorPicker.RemoveSelectedColorChangedEventHandler(oldColorPicker, ColorPicker_SelectedColorChanged);
			}
			
			if (newColorPicker != null)
			{
			    ColorPicker.AddSelectedColorChangedEventHandler(newColorPicker, ColorPicker_SelectedColorChanged);

				if (m_selectedGradientStopThumb != null)
				{
					// The picker is enabled only for a stop. A midpoint's colour is always the
					// blend of its neighbours, so it is only shown.
					newColorPicker.IsEnabled = true;
					newColorPicker.SelectedColor = ((GradientStopInfo)m_selectedGradientStopThumb.DataContext).GradientStop.Color;
				}
				else if (m_selectedMidpointThumb != null)
				{
					newColorPicker.IsEnabled = false;
					newColorPicker.SelectedColor = ((GradientMidpointInfo)m_selectedMidpointThumb.DataContext).GradientStop.Color;
				}
			}
		}

		private void ColorPicker_SelectedColorChanged(object sender, RoutedEventArgs e)
		{
			var selectedGradientStopInfo = (m_selectedGradientStopThumb != null) ? (GradientStopInfo)m_selectedGradientStopThumb.DataContext : null;
			if (selectedGradientStopInfo != null)
			{
				// The stop is cloned, not changed, so the GradientStop object inside the current
				// brush stays as it is until UpdateGradientStopCollection builds a new brush.
				var newGradientStop = selectedGradientStopInfo.GradientStop.Clone();
				newGradientStop.Color = ColorPicker.SelectedColor;
				selectedGradientStopInfo.GradientStop = newGradientStop;

				// Stop k borders midpoint k-1 on its left and midpoint k on its right, and both
				// are re-blended. For example, with three stops, recolouring stop 1 updates
				// midpoints 0 and 1, while stop 0 updates only midpoint 0.
				var index = m_gradientStopThumbs.IndexOf(m_selectedGradientStopThumb);
				if (index != 0)
				{
					UpdateMidpointColor(index - 1, m_gradientStops[index - 1].GradientStop, newGradientStop);
				}
				if (index != m_gradientStops.Count - 1)
				{
					UpdateMidpointColor(index, newGradientStop, m_gradientStops[index + 1].GradientStop);
				}

				UpdateGradientStopCollection();
			}
		}

		private void AddThumbs()
		{
			// Thumbs need all three template parts, and the canvas width to place them.
			if ((m_linearGradientBrushCanvas == null) || (m_gradientStopGrid == null) || (m_gradientMidpointGrid == null))
			{
				return;
			}
			DeleteThumbs();
			int i = 0;
			foreach (var gradientStopInfo in m_gradientStops.EmptyIfNull())
			{
				// Indices follow list order, so thumb i keeps matching m_gradientStops[i], and
				// midpoint thumb i matches m_gradientMidpoints[i].
				AddGradientStopThumb(i, gradientStopInfo);
				i++;
			}

			i = 0;
			foreach (var gradientMidpointInfo in m_gradientMidpoints.EmptyIfNull())
			{
				AddMidpointThumb(i, gradientMidpointInfo);
				i++;
			}
			// After a rebuild the first stop is selected, which also pushes its colour and
			// location to the picker and the properties.
			SetSelectedGradientStopThumb(m_gradientStopThumbs.FirstOrDefault());
		}
		
		private void AddGradientStopThumb(int index, GradientStopInfo gradientStopInfo)
		{
			// Horizontal position in pixels is offset times canvas width. For example, offset 0.5
			// on a 300-pixel canvas gives X = 150. Drag handlers change this transform directly.
			var gradientThumb = new Thumb
			{
				RenderTransform = new TranslateTransform { X = gradientStopInfo.GradientStop.Offset * m_linearGradientBrushCanvas.ActualWidth, Y = 0 },
				HorizontalAlignment = HorizontalAlignment.Left,
				Style = GradientStopThumbStyle,
				DataContext = gradientStopInfo,
			};
			gradientThumb.DragDelta += GradientThumb_DragDelta;
			gradientThumb.DragCompleted += GradientThumb_DragCompleted;
			gradientThumb.PreviewMouseLeftButtonUp += GradientThumb_PreviewMouseLeftButtonUp;
			// Insert, not Add, so thumbs created mid-list by AddGradientStop land at the same
			// index as their data.
			m_gradientStopThumbs.Insert(index, gradientThumb);
			m_gradientStopGrid.Children.Add(gradientThumb);
		}

		private void AddMidpointThumb(int index, GradientMidpointInfo gradientMidpointInfo)
		{
			var midpointThumb = new Thumb
			{
				RenderTransform = new TranslateTransform { X = gradientMidpointInfo.GradientStop.Offset * m_linearGradientBrushCanvas.ActualWidth, Y = 0 },
				HorizontalAlignment = HorizontalAlignment.Left,
				Style = GradientMidpointThumbStyle,
				DataContext = gradientMidpointInfo,
			};
			midpointThumb.DragDelta += MidpointThumb_DragDelta;
			midpointThumb.PreviewMouseLeftButtonUp += MidpointThumb_PreviewMouseLeftButtonUp;
			// Midpoint thumbs get no DragCompleted handler, so they cannot be dragged off to
			// delete them.
			m_gradientMidpointThumbs.Insert(index, midpointThumb);
			m_gradientMidpointGrid.Children.Add(midpointThumb);
		}
		
		private void SetSelectedGradientStopThumb(Thumb thumb)
		{
			// Only the previous selection's IsSelected flag is cleared, so a bound style can
			// unhighlight it.
			if ((m_selectedGradientStopThumb != null) && (m_selectedGradientStopThumb != thumb))
			{
				((GradientStopInfo)m_selectedGradientStopThumb.DataContext).IsSelected = false;
			}

			m_selectedGradientStopThumb = thumb;
			var gradientStopInfo = (thumb != null) ? (GradientStopInfo)thumb.DataContext : null;
			if (gradientStopInfo != null)
			{
				gradientStopInfo.IsSelected = true;
				SelectedThumbIsAMidpoint = false;
				// The location is written under suppression. Otherwise
				// CurrentGradientStopLocation_PropertyChanged would move the stop to the truncated
				// whole-number percentage.
				using (m_suppressLocationUpdate.SetValue(true))
				{
					if (ColorPicker != null)
					{
						ColorPicker.IsEnabled = true;
						ColorPicker.SelectedColor = gradientStopInfo.GradientStop.Color;
					}
					CurrentGradientStopLocation = (int)(gradientStopInfo.GradientStop.Offset * c_hundred);
				}
				// A stop selection and a midpoint selection exclude each other. Passing null only
				// clears the other side, so the two setters don't keep calling each other.
				SetSelectedMidpointThumb(null);
			}
		}

		private void SetSelectedMidpointThumb(Thumb thumb)
		{
			if ((m_selectedMidpointThumb != null) && (m_selectedMidpointThumb != thumb))
			{
				((GradientMidpointInfo)m_selectedMidpointThumb.DataContext).IsSelected = false;
			}

			m_selectedMidpointThumb = thumb;
			var midpointInfo = (thumb != null) ? (GradientMidpointInfo)thumb.DataContext : null;
			if (midpointInfo != null)
			{
				midpointInfo.IsSelected = true;
				SelectedThumbIsAMidpoint = true;
				using (m_suppressLocationUpdate.SetValue(true))
				{
					// Percentage is truncated to an int here. Suppression keeps the truncated
					// value from being written back into the midpoint.
					CurrentMidpointLocation = (int)midpointInfo.Percentage;
				}

				SetSelectedGradientStopThumb(null);
				if (ColorPicker != null)
				{
					ColorPicker.IsEnabled = false;
					ColorPicker.SelectedColor = midpointInfo.GradientStop.Color;
				}
			}
		}

		/// <summary>
		/// Removes only the thumbs and the selection. m_gradientStops and m_gradientMidpoints are
		/// kept, so AddThumbs can rebuild from them.
		/// </summary>
		private void DeleteThumbs()
		{
			foreach (var gradientStopThumb in m_gradientStopThumbs.EmptyIfNull())
			{
				gradientStopThumb.DragDelta -= GradientThumb_DragDelta;
				gradientStopThumb.DragCompleted -= GradientThumb_DragCompleted;
				gradientStopThumb.PreviewMouseLeftButtonUp -= GradientThumb_PreviewMouseLeftButtonUp;
				m_gradientStopGrid.Children.Remove(gradientStopThumb);
			}
			foreach (var gradientMidpointThumb in m_gradientMidpointThumbs.EmptyIfNull())
			{
				gradientMidpointThumb.DragDelta -= MidpointThumb_DragDelta;
				gradientMidpointThumb.PreviewMouseLeftButtonUp -= MidpointThumb_PreviewMouseLeftButtonUp;
				m_gradientMidpointGrid.Children.Remove(gradientMidpointThumb);
			}
			m_selectedGradientStopThumb = null;
			m_selectedMidpointThumb = null;
			// Fresh lists also replace the nulls these fields hold before the first rebuild.
			m_gradientStopThumbs = new List<Thumb>();
			m_gradientMidpointThumbs = new List<Thumb>();
		}

		private void DeleteThumb(Thumb thumb)
		{
			if (CanDeleteThumb(thumb))
			{
				var index = m_gradientStopThumbs.IndexOf(thumb);
				if (index >= 0)
				{
					DeleteGradientStop(index);
				}
			}
		}

		private bool CanDeleteThumb(Thumb thumb)
		{
			// Midpoints can never be deleted, and a gradient keeps at least two stops.
			return (thumb != null) && (thumb.DataContext is GradientStopInfo) && (m_gradientStopThumbs.Count > 2);
		}

		private void GradientThumb_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			// The delete happens on release, after the thumb was dragged far enough up or down, so
			// a drag that comes back within 15 pixels keeps the stop.
			if (IsThumbInDeleteZone(e.VerticalChange))
			{
				DeleteThumb((Thumb) sender);
			}
		}

		private void GradientThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			var thumb = (Thumb)sender;
			var gradientStopInfo = (GradientStopInfo)thumb.DataContext;
			// Updated on every delta so a bound style can show the pending delete before the drag
			// ends.
			gradientStopInfo.IsInDeleteZone = IsThumbInDeleteZone(e.VerticalChange);
			if (e.HorizontalChange == 0)
			{
				return;
			}

			var transform = (TranslateTransform)thumb.RenderTransform;
			// The new X is clamped to the canvas. For example, with a 200-pixel width, X at 190
			// and a change of +30, X becomes 200 and the offset 1.0.
			var newOffsetLocation = Math.Max(0, Math.Min(m_linearGradientBrushCanvas.ActualWidth, e.HorizontalChange + transform.X));
			transform.X = newOffsetLocation;
			var gradientOffset = newOffsetLocation/m_linearGradientBrushCanvas.ActualWidth;
			UpdateGradientStopPosition(thumb, gradientOffset, true);
			// Dragging also selects the thumb, which updates the picker colour and
			// CurrentGradientStopLocation.
			SetSelectedGradientStopThumb(thumb);
		}

		private void MidpointThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			var thumb = (Thumb)sender;
			SetSelectedMidpointThumb(thumb);
			var midpointInfo = (GradientMidpointInfo) thumb.DataContext;
			var transform = (TranslateTransform)thumb.RenderTransform;

			var newOffsetLocationLeftBound = midpointInfo.MidpointOffsetLeftBound * m_linearGradientBrushCanvas.ActualWidth;
			var newOffsetLocationRightBound = midpointInfo.MidpointOffsetRightBound * m_linearGradientBrushCanvas.ActualWidth;
			// The midpoint is clamped between its bounds. For example, with stops at 0.2 and 0.6
			// on a 500-pixel canvas, the margin is 0.04 and the bounds are 0.24 and 0.56, which is
			// 120 to 280 pixels.
			var newOffsetLocation = Math.Max(newOffsetLocationLeftBound, Math.Min(newOffsetLocationRightBound, e.HorizontalChange + transform.X));

			// The clamped movement, not the raw delta, feeds the percentage. In the example above,
			// 20 pixels is 0.04 of the width, which is 10% of the 0.4 range.
			var horizontalChange = newOffsetLocation - transform.X;
			transform.X = newOffsetLocation;
			midpointInfo.UpdateMidpointPercentageFromHorizontalChange(horizontalChange/m_linearGradientBrushCanvas.ActualWidth);

			var newMidpointGradientStop = midpointInfo.GradientStop.Clone();
			newMidpointGradientStop.Offset = newOffsetLocation/m_linearGradientBrushCanvas.ActualWidth;
			midpointInfo.GradientStop = newMidpointGradientStop;

			UpdateGradientStopCollection();
		}

		private void GradientThumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			SetSelectedGradientStopThumb((Thumb) sender);
		}

		private void MidpointThumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			SetSelectedMidpointThumb((Thumb) sender);
		}

		/// <summary>
		/// positiveDelta breaks ties when an existing stop has the same X: true puts the new stop
		/// before it, false puts it after. The scan relies on thumbs being sorted by X, and stops
		/// at the first thumb to the right.
		/// </summary>
		private void AddGradientStop(double position, Color? gradientStopColor, bool positiveDelta)
		{
			var leftIndex = -1;
			var rightIndex = m_gradientStopThumbs.Count;
			TranslateTransform leftTransform = null;
			TranslateTransform rightTransform = null;
			for (var i = 0; i < m_gradientStopThumbs.Count; i++)
			{
				var transform = (TranslateTransform) m_gradientStopThumbs[i].RenderTransform;
				if ((transform.X < position) || (!positiveDelta && (transform.X == position)))
				{
					leftIndex = i;
					leftTransform = transform;
				}
				else if ((transform.X > position) || (positiveDelta && (transform.X == position)))
				{
					rightIndex = i;
					rightTransform = transform;
					break;
				}
			}

			var leftGradientStop = (leftIndex >= 0) ? m_gradientStops[leftIndex].GradientStop : null;
			var rightGradientStop = (rightIndex < m_gradientStops.Count) ? m_gradientStops[rightIndex].GradientStop : null;
			var newGradientStop = new GradientStop { Offset = position / m_linearGradientBrushCanvas.ActualWidth };
			var gradientStopInfo = new GradientStopInfo(newGradientStop);
			// Inserting at rightIndex places the new stop between its neighbours, and every later
			// stop shifts up by one.
			m_gradientStops.Insert(rightIndex, gradientStopInfo);
			if ((leftGradientStop == null) && (rightGradientStop != null))
			{
				newGradientStop.Color = gradientStopColor ?? rightGradientStop.Color;
				// The new stop becomes the first stop: it takes the old first stop's colour, and a
				// midpoint is put in front of the old first midpoint.
				AddMidpoint(0, newGradientStop, rightGradientStop);
			}
			else if ((leftGradientStop != null) && (rightGradientStop == null))
			{
				newGradientStop.Color = gradientStopColor ?? leftGradientStop.Color;
				AddMidpoint(m_gradientMidpoints.Count, leftGradientStop, newGradientStop);
			}
			else if ((leftGradientStop != null) && (rightGradientStop != null))
			{
				// The colour is interpolated by pixel distance between the neighbours. For
				// example, Black at X 0 and White at X 200 with a click at 50 gives amount 0.25
				// and each RGB channel (byte)(255*0.25) = 63.
				var amount = (position - leftTransform.X)/(rightTransform.X - leftTransform.X);
				newGradientStop.Color = gradientStopColor ?? Blend(leftGradientStop.Color, rightGradientStop.Color, amount);
				// The new stop splits midpoint leftIndex. A new midpoint for new..right is
				// inserted after it, and the old one is rebuilt for left..new.
				AddMidpoint(rightIndex, newGradientStop, rightGradientStop);
				ReplaceMidpoint(leftIndex, rightIndex);
			}
			else
			{
				newGradientStop.Color = gradientStopColor ?? default(Color);
			}
			AddGradientStopThumb(rightIndex, gradientStopInfo);
			SetSelectedGradientStopThumb(m_gradientStopThumbs[rightIndex]);
		}

		private void DeleteGradientStop(int index)
		{
			// Unhooks the thumb and removes it with its data at the same index, keeping the two
			// lists parallel.
			m_gradientStops.RemoveAt(index);
			var thumb = m_gradientStopThumbs[index];
			thumb.DragDelta -= GradientThumb_DragDelta;
			thumb.DragCompleted -= GradientThumb_DragCompleted;
			m_gradientStopThumbs.RemoveAt(index);
			m_gradientStopGrid.Children.Remove(thumb);

			// Removing an end stop drops the only midpoint next to it. Removing an inner stop k
			// drops midpoint k-1 and rebuilds the one that slid into k-1 across the new
			// neighbours. For example, stops A,B,C with midpoints AB,BC lose B and keep one
			// midpoint A..C.
			if (index == 0)
			{
				DeleteMidpoint(index);
			}
			else if (index == m_gradientStopThumbs.Count)
			{
				DeleteMidpoint(index - 1);
			}
			else
			{
				DeleteMidpoint(index - 1);
				if (m_gradientStops.Count >= 2)
				{
					ReplaceMidpoint(index - 1, index);
				}
			}
			if (thumb == m_selectedGradientStopThumb)
			{
				// The selection field is moved to the first thumb directly, without going through
				// SetSelectedGradientStopThumb.
				m_selectedGradientStopThumb = m_gradientStopThumbs.FirstOrDefault();
			}
			UpdateGradientStopCollection();
		}
				
		/// <summary>
		/// rightIndex is always leftIndex + 1, so this swaps two adjacent stops and their thumbs.
		/// It is used for drags in both directions. Then every midpoint touching the swapped pair
		/// is rebuilt: midpoint leftIndex, the one before it if any, and the one after if it
		/// exists.
		/// </summary>
		private void ShiftGradientStopToTheRight(int leftIndex, int rightIndex)
		{
			var gradientStopInfo = m_gradientStops[leftIndex];
			m_gradientStops.RemoveAt(leftIndex);
			m_gradientStops.Insert(rightIndex, gradientStopInfo);

			var thumb = m_gradientStopThumbs[leftIndex];
			m_gradientStopThumbs.RemoveAt(leftIndex);
			m_gradientStopThumbs.Insert(rightIndex, thumb);

			ReplaceMidpoint(leftIndex, rightIndex);
			if (leftIndex != 0)
			{
				ReplaceMidpoint(leftIndex - 1, leftIndex);
			}
			if (rightIndex != m_gradientMidpoints.Count)
			{
				ReplaceMidpoint(rightIndex, rightIndex + 1);
			}
		}

		private bool ShouldReorderGradientStops(int index, double newGradientOffset, double oldGradientOffset, out int leftIndex, out int rightIndex, out bool positiveDelta)
		{
			// Picks the neighbour pair the moved stop might now be out of order with. For example,
			// with offsets [0, 0.4, 0.6], moving index 1 to 0.7 checks pair (1,2) and finds 0.7 >
			// 0.6, so it reorders. Moving it to 0.3 checks pair (0,1) and finds 0 < 0.3, so it
			// does not. An end stop moving outward returns false.
			positiveDelta = newGradientOffset > oldGradientOffset;
			leftIndex = positiveDelta ? index : index - 1;
			rightIndex = leftIndex + 1;
			if ((leftIndex < 0) || (rightIndex >= m_gradientStops.Count))
			{
				return false;
			}
			var leftGradientOffset = positiveDelta ? newGradientOffset : m_gradientStops[leftIndex].GradientStop.Offset;
			var rightGradientOffset = positiveDelta ? m_gradientStops[rightIndex].GradientStop.Offset : newGradientOffset;
			return leftGradientOffset > rightGradientOffset;
		}

		private void AddMidpoint(int midpointIndex, GradientStop left, GradientStop right)
		{
			// The data and the thumb are inserted at the same index so the midpoint lists stay
			// parallel.
			var midpoint = new GradientMidpointInfo(left, right);
			m_gradientMidpoints.Insert(midpointIndex, midpoint);
			AddMidpointThumb(midpointIndex, midpoint);
		}

		private void ReplaceMidpoint(int leftGradientIndex, int rightGradientIndex)
		{
			var leftGradientStop = m_gradientStops[leftGradientIndex].GradientStop;
			var rightGradientStop = m_gradientStops[rightGradientIndex].GradientStop;
			// A replacement midpoint always starts centred at 50% between the two given stops, so
			// any earlier percentage is dropped.
			var replacingMidpoint = new GradientMidpointInfo(leftGradientStop, rightGradientStop);
			m_gradientMidpoints[leftGradientIndex] = replacingMidpoint;

			// Update the data context too
			m_gradientMidpointThumbs[leftGradientIndex].DataContext = replacingMidpoint;
			UpdateMidpointThumbPosition(leftGradientIndex, leftGradientStop, rightGradientStop);
		}

		private void DeleteMidpoint(int index)
		{
			// Out-of-range indices are ignored, for example when no midpoint is left to delete.
			if (index < m_gradientMidpointThumbs.Count)
			{
				var thumb = m_gradientMidpointThumbs[index];
				thumb.DragDelta -= MidpointThumb_DragDelta;
				m_gradientMidpointThumbs.RemoveAt(index);
				m_gradientMidpoints.RemoveAt(index);
				m_gradientMidpointGrid.Children.Remove(thumb);
			}
		}

		private void UpdateGradientAngle(double x1, double x2, double y1, double y2)
		{
			var yDelta = Math.Abs(y2 - y1);
			var xDelta = Math.Abs(x2 - x1);
			double degrees;
			
			// Vertical and horizontal lines are handled first to avoid dividing by zero. Otherwise
			// the acute angle from the smaller-over-larger ratio is placed into its octant. For
			// example, start (0,1) and end (1,0.423) give a ratio of 0.577 and 30 degrees, and no
			// branch adjusts it.
			if (xDelta == 0)
			{
				degrees = (y1 > y2) ? 90 : 270;
			}
			else if (yDelta == 0)
			{
				degrees = (x1 < x2) ? 0 : 180;
			}
			else
			{
				var ratio = (xDelta > yDelta) ? (yDelta/xDelta) : (xDelta/yDelta);
				degrees = MathUtility.RadiansToDegrees(Math.Atan(ratio));
				if ((x1 <= x2) && (y1 > y2) && (xDelta < yDelta))
				{
					degrees = 90 - degrees;
				}
				else if ((x1 >= x2) && (y1 > y2) && (xDelta <= yDelta))
				{
					degrees += 90;
				}
				else if ((x1 > x2) && (y1 >= y2) && (xDelta > yDelta))
				{
					degrees = 180 - degrees;
				}
				else if ((x1 > x2) && (y1 <= y2) && (xDelta >= yDelta))
				{
					degrees += 180;
				}
				else if ((x1 >= x2) && (y1 < y2) && (xDelta <= yDelta))
				{
					degrees = 270 - degrees;
				}
				else if ((x1 <= x2) && (y1 < y2) && (xDelta <= yDelta))
				{
					degrees += 270;
				}
				else if ((x1 < x2) && (y1 <= y2) && (xDelta > yDelta))
				{
					degrees = 360 - degrees;
				}
			}
			// Written under suppression so GradientAngle_PropertyChanged does not recompute and
			// overwrite the brush's own points.
			using (m_suppressStartEndPointUpdate.SetValue(true))
			{
				GradientAngle = degrees;
			}
		}

		private void UpdateGradientStopCollection()
		{
			using (m_suppressThumbsUpdate.SetValue(true))
			{
				var stops = new List<GradientStop>();
				// The stops are interleaved as stop0, mid0, stop1, mid1, and so on, then the last
				// stop, so n stops with n-1 midpoints give 2n-1 brush stops. A brush and at least
				// one stop are needed, since Last throws on an empty list.
				for (var i = 0; i < m_gradientMidpoints.Count; i++)
				{
					stops.Add(m_gradientStops[i].GradientStop);
					stops.Add(m_gradientMidpoints[i].GradientStop);
				}
				stops.Add(m_gradientStops.Last().GradientStop);
				// Writing a clone under suppression updates the bound brush without rebuilding the
				// thumbs.
				var newGradientBrush = LinearGradientBrush.Clone();
				newGradientBrush.GradientStops = new GradientStopCollection(stops);
				LinearGradientBrush = newGradientBrush;
			}
		}

		private void UpdateGradientStopPosition(Thumb thumb, double newGradientOffset, bool isDragging)
		{
			var gradientStopInfo = (GradientStopInfo) thumb.DataContext;
			var gradientStop = gradientStopInfo.GradientStop;

			// The old stop is kept in a local, so its offset still gives the move direction after
			// the clone takes the new offset.
			gradientStopInfo.GradientStop = gradientStop.Clone();
			gradientStopInfo.GradientStop.Offset = newGradientOffset;

			var index = m_gradientStopThumbs.IndexOf(thumb);

			int leftIndex, rightIndex;
			bool positiveDelta;
			if (ShouldReorderGradientStops(index, newGradientOffset, gradientStop.Offset, out leftIndex, out rightIndex, out positiveDelta))
			{
				// A move set by a property value can cross several stops, so the stop is removed
				// and re-added at its place in order. A drag moves in small steps, so swapping
				// with one neighbour keeps the lists sorted.
				if (!isDragging)
				{
					DeleteGradientStop(index);
					AddGradientStop(newGradientOffset * m_linearGradientBrushCanvas.ActualWidth, gradientStopInfo.GradientStop.Color, positiveDelta);
				}
				else
				{
					ShiftGradientStopToTheRight(leftIndex, rightIndex);
				}
			}

			// The midpoints on either side follow the moved stop, keeping their percentage within
			// the new range.
			if (index != 0)
			{
				UpdateMidpointThumbPosition(index - 1, m_gradientStops[index - 1].GradientStop, m_gradientStops[index].GradientStop);
			}
			if (index != m_gradientStops.Count - 1)
			{
				UpdateMidpointThumbPosition(index, m_gradientStops[index].GradientStop, m_gradientStops[index + 1].GradientStop);
			}
			UpdateGradientStopCollection();
		}

		private void UpdateMidpointThumbPosition(Thumb midpointThumb, GradientMidpointInfo midpointInfo)
		{
			var gradientOffset = midpointInfo.GradientStop.Offset;
			// Converts the midpoint's offset to a pixel X on the canvas, the same way stop thumbs
			// are placed.
			var xChange = gradientOffset * m_linearGradientBrushCanvas.ActualWidth;
			((TranslateTransform)midpointThumb.RenderTransform).X = xChange;
		}

		private void UpdateMidpointThumbPosition(int midpointIndex, GradientStop left, GradientStop right)
		{
			var midpointInfo = m_gradientMidpoints[midpointIndex];
			// The bounds are recomputed from the new neighbours before the offset is placed. For
			// example, with neighbours at 0.2 and 0.6 and percentage 50, the offset is 0.24 - 0.04
			// + 50*0.004 = 0.4.
			midpointInfo.UpdateMidpoint(left, right);
			midpointInfo.UpdateMidpointOffset();
			UpdateMidpointThumbPosition(m_gradientMidpointThumbs[midpointIndex], midpointInfo);
		}

		private void UpdateMidpointColor(int midpointIndex, GradientStop left, GradientStop right)
		{
			var midpointInfo = m_gradientMidpoints[midpointIndex];
			midpointInfo.UpdateMidpointColor(left, right);
			m_gradientMidpointThumbs[midpointIndex].DataContext = midpointInfo;
		}

		private bool IsThumbInDeleteZone(double verticalChange)
		{
			// Uses the same two-stop minimum as CanDeleteThumb, so the delete-zone flag is never
			// raised for a stop that can't be deleted.
			return (Math.Abs(verticalChange) >= c_verticalChangeRequiredForDeleting) && (m_gradientStopThumbs.Count > 2);
		}

    	private static Color Blend(Color color1, Color color2)
    	{
    		return Blend(color1, color2, 0.5);
    	}

    	private static Color Blend(Color color1, Color color2, double amount)
    	{
			// Each channel is mixed linearly and truncated to a byte. For example, Black and White
			// at 0.5 give alpha 255 and RGB 127.
			var a = (byte)(color1.A * (1 - amount) + color2.A * (amount));
			var r = (byte)(color1.R * (1 - amount) + color2.R * (amount));
			var g = (byte)(color1.G * (1 - amount) + color2.G * (amount));
			var b = (byte)(color1.B * (1 - amount) + color2.B * (amount));
			return Color.FromArgb(a, r, g, b);
    	}

		private readonly Scoped<bool> m_suppressThumbsUpdate;
		private readonly Scoped<bool> m_suppressStartEndPointUpdate;
		private readonly Scoped<bool> m_suppressLocationUpdate;
		/// <summary>
		/// Parallel to m_gradientStops by index, in ascending offset order.
		/// </summary>
		private List<Thumb> m_gradientStopThumbs;
		/// <summary>
		/// Parallel to m_gradientMidpoints. Midpoint i lies between stops i and i+1.
		/// </summary>
		private List<Thumb> m_gradientMidpointThumbs;
		private List<GradientStopInfo> m_gradientStops;
		private List<GradientMidpointInfo> m_gradientMidpoints;
		/// <summary>
		/// At most one of the two selection fields is set after a call to
		/// SetSelectedGradientStopThumb or SetSelectedMidpointThumb.
		/// </summary>
		private Thumb m_selectedGradientStopThumb;
		private Thumb m_selectedMidpointThumb;
		private FrameworkElement m_linearGradientBrushCanvas;
		private Grid m_gradientStopGrid;
		private Grid m_gradientMidpointGrid;

		/// <summary>
		/// Holds the stop shown by one stop thumb, along with the selection and delete-zone flags
		/// the thumb style can bind to through change notification. The stop is replaced with a
		/// clone on each edit, never changed in place.
		/// </summary>
		private class GradientStopInfo : NotifyPropertyChangedDispatcherBase
		{
			public static readonly string GradientStopProperty = ExpressionUtility.GetPropertyName<GradientStopInfo, GradientStop>(x => x.GradientStop);
			public static readonly string IsInDeleteZoneProperty = ExpressionUtility.GetPropertyName<GradientStopInfo, bool>(x => x.IsInDeleteZone);
			public static readonly string IsSelectedProperty = ExpressionUtility.GetPropertyName<GradientStopInfo, bool>(x => x.IsSelected);

			public GradientStopInfo(GradientStop gradientStop)
			{
				m_gradientStop = gradientStop;
			}

			public GradientStop GradientStop
			{
				get
				{
					VerifyAccess();
					return m_gradientStop;
				}
				set { SetPropertyField(GradientStopProperty, value, ref m_gradientStop); }
			}

			public bool IsInDeleteZone
			{
				get
				{
					VerifyAccess();
					return m_isInDeleteZone;
				}
				set { SetPropertyField(IsInDeleteZoneProperty, value, ref m_isInDeleteZone); }
			}

			public bool IsSelected
			{
				get
				{
					VerifyAccess();
					return m_isSelected;
				}
				set { SetPropertyField(IsSelectedProperty, value, ref m_isSelected); }
			}

			private GradientStop m_gradientStop;
			private bool m_isInDeleteZone;
			private bool m_isSelected;
		}

		private class GradientMidpointInfo : NotifyPropertyChangedDispatcherBase
		{
			public static readonly string GradientStopProperty = ExpressionUtility.GetPropertyName<GradientMidpointInfo, GradientStop>(x => x.GradientStop);
			public static readonly string IsSelectedProperty = ExpressionUtility.GetPropertyName<GradientMidpointInfo, bool>(x => x.IsSelected);
			
			/// <summary>
			/// Wraps an existing blended stop read from a brush and derives its percentage from
			/// where it sits. For example, left 0.2, right 0.6 and midpoint 0.5 give 100*0.3/0.4 =
			/// 75. When both neighbours have the same offset it falls back to 50.
			/// </summary>
			public GradientMidpointInfo(GradientStop gradientStop, GradientStop left, GradientStop right)
			{
				GradientStop = gradientStop;
				UpdateMidpoint(left, right);
				m_percentage = m_rangeLength != 0 ? (c_hundred*(GradientStop.Offset - left.Offset))/m_rangeLength : 50;
			}

			public GradientMidpointInfo(GradientStop left, GradientStop right)
			{
				// UpdateMidpoint runs first because the centred offset below needs m_rangeLength.
				UpdateMidpoint(left, right);
				m_percentage = 50;
				GradientStop = new GradientStop
				{
					Color = Blend(left.Color, right.Color),
					Offset = left.Offset + (m_rangeLength / 2),
				};
			}

			public GradientStop GradientStop
			{
				get
				{
					VerifyAccess();
					return m_gradientStop;
				}
				set { SetPropertyField(GradientStopProperty, value, ref m_gradientStop); }
			}

			public bool IsSelected
			{
				get
				{
					VerifyAccess();
					return m_isSelected;
				}
				set { SetPropertyField(IsSelectedProperty, value, ref m_isSelected); }
			}

			public double MidpointOffsetLeftBound
			{
				get { return m_midpointOffsetLeftBound; }
			}

			public double MidpointOffsetRightBound
			{
				get { return m_midpointOffsetRightBound; }
			}

			public double Percentage
			{
				get { return m_percentage; }
			}

			public void UpdateMidpoint(GradientStop left, GradientStop right)
			{
				// One unit is 1/100 of the range between the neighbours. For example, offsets 0.2
				// and 0.6 give a range of 0.4, a unit of 0.004, a margin of 0.04 and bounds from
				// 0.24 to 0.56.
				m_rangeLength = right.Offset - left.Offset;
				m_oneUnit = m_rangeLength/c_hundred;
				m_midpointMargin = m_oneUnit*c_midpointMarginUnits;
				m_midpointOffsetLeftBound = left.Offset + m_midpointMargin;
				m_midpointOffsetRightBound = right.Offset - m_midpointMargin;
			}

			public void UpdateMidpointColor(GradientStop left, GradientStop right)
			{
				var newGradientStop = GradientStop.Clone();
				newGradientStop.Color = Blend(left.Color, right.Color);
				GradientStop = newGradientStop;
			}

			public void UpdateMidpointOffset()
			{
				var newGradientStop = GradientStop.Clone();
				// The left bound minus the margin is the left stop's offset, so this is
				// left.Offset plus the percentage of the range.
				newGradientStop.Offset = m_midpointOffsetLeftBound - m_midpointMargin + (m_percentage*m_oneUnit);
				GradientStop = newGradientStop;
			}

			public void UpdateMidpointPercentage(double percentage)
			{
				// Stored as given, with no clamping, and the offset is recomputed from it.
				m_percentage = percentage;
				UpdateMidpointOffset();
			}

			public void UpdateMidpointPercentageFromHorizontalChange(double horizontalChange)
			{
				// The change is in offset units, a fraction of the canvas width, so anything
				// beyond ±1 is rejected.
				if ((horizontalChange < -1) || (horizontalChange > 1))
				{
					throw new ArgumentOutOfRangeException("horizontalChange");
				}
				if (m_rangeLength != 0)
				{
					// Converts the change to hundredths of the range. For example, 0.04 over a
					// range of 0.4 adds 10. With a zero range the percentage is left unchanged.
					m_percentage += (horizontalChange/m_rangeLength)*c_hundred;
				}
			}

			private GradientStop m_gradientStop;
			private bool m_isSelected;

			private double m_midpointOffsetLeftBound;
			private double m_midpointOffsetRightBound;
			private double m_rangeLength;
			private double m_oneUnit;
			private double m_midpointMargin;
			private double m_percentage;
		}
    }
}
