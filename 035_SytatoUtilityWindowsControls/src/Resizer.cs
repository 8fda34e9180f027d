/*
 * Resizer is a content control that lets the user resize it by dragging, driven by four
 * class-bound routed commands. StartResize records the cursor position and the actual size,
 * UpdateSize turns the cursor's movement into a new Width and Height according to ResizeDirection,
 * and EndResize ends the drag. AutoSize clears the explicit size when IsAutoSizeEnabled is true.
 * When IsPopupResizer is set, the resize direction is worked out from where the popup sits
 * relative to its placement target. That direction is recomputed after render-size changes, when
 * the popup opens and after a drag ends, but not while a drag is under way.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using Sytato.Utility.Windows.Controls.Automation.Peers;

namespace Sytato.Utility.Windows.Controls
{
	public class Resizer : ContentControl
	{
		static Resizer()
		{
			// The defaults are: grip enabled and visible, auto-size off, and south-east direction.
			// Only IsPopupResizer has a change callback, which turns the popup direction logic on
			// or off.
			IsGripEnabledProperty = DependencyProperty.Register("IsGripEnabled", typeof(bool), typeof(Resizer), new FrameworkPropertyMetadata(true));
			IsGripVisibleProperty = DependencyProperty.Register("IsGripVisible", typeof(bool), typeof(Resizer), new FrameworkPropertyMetadata(true));
			IsAutoSizeEnabledProperty = DependencyProperty.Register("IsAutoSizeEnabled", typeof(bool), typeof(Resizer), new FrameworkPropertyMetadata(false));
			ResizeDirectionProperty = DependencyProperty.Register("ResizeDirection", typeof(ResizeDirection), typeof(Resizer), new FrameworkPropertyMetadata(ResizeDirection.SouthEast));
			IsPopupResizerProperty = DependencyProperty.Register("IsPopupResizer", typeof(bool), typeof(Resizer), new FrameworkPropertyMetadata(false, IsPopupResizer_Changed));
		   
			// The control looks up its default style by its own type, stretches its content to
			// fill it, and is kept out of keyboard focus.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Resizer), new FrameworkPropertyMetadata(typeof(Resizer)));
			Control.HorizontalContentAlignmentProperty.OverrideMetadata(typeof(Resizer), new FrameworkPropertyMetadata(HorizontalAlignment.Stretch));
			Control.VerticalContentAlignmentProperty.OverrideMetadata(typeof(Resizer), new FrameworkPropertyMetadata(VerticalAlignment.Stretch));
			UIElement.FocusableProperty.OverrideMetadata(typeof(Resizer), new FrameworkPropertyMetadata(false));
			
			// Register the StartResize command.
			_startResizeCommand = new RoutedCommand("StartResize", typeof(Resizer));
			// Because these are class bindings, the Resizer the command reaches handles it, and
			// each static handler reads that instance's state through sender.
			CommandManager.RegisterClassCommandBinding(typeof(Resizer), new CommandBinding(_startResizeCommand, OnStartResizeCommand));
			
			// Register the UpdateSize command.
			_updateSizeCommand = new RoutedCommand("UpdateSize", typeof(Resizer));
			CommandManager.RegisterClassCommandBinding(typeof(Resizer), new CommandBinding(_updateSizeCommand, OnUpdateSizeCommand));
			
			// Register the EndResize command.
			_endResizeCommand = new RoutedCommand("EndResize", typeof(Resizer));
			CommandManager.RegisterClassCommandBinding(typeof(Resizer), new CommandBinding(_endResizeCommand, OnEndResizeCommand));
			
			// Register the AutoSize command.
			_autoSizeCommand = new RoutedCommand("AutoSize", typeof(Resizer));
			CommandManager.RegisterClassCommandBinding(typeof(Resizer), new CommandBinding(_autoSizeCommand, OnAutoSizeCommand));
		}

		/// <summary>
		/// Popup.Opened is subscribed on load and unsubscribed on unload, using the popup ancestor
		/// found at each point.
		/// </summary>
		public Resizer()
		{
			Loaded += Resizer_Loaded;
			Unloaded += Resizer_Unloaded;
		}

        public bool IsGripEnabled { get { return (bool)GetValue(IsGripEnabledProperty); } set { SetValue(IsGripEnabledProperty, value); } }

        public bool IsGripVisible { get { return (bool)GetValue(IsGripVisibleProperty); } set { SetValue(IsGripVisibleProperty, value); } }

        public bool IsAutoSizeEnabled { get { return (bool)GetValue(IsAutoSizeEnabledProperty); } set { SetValue(IsAutoSizeEnabledProperty, value); } }

        public bool IsPopupResizer { get { return (bool)GetValue(IsPopupResizerProperty); } set { SetValue(IsPopupResizerProperty, value); } }

        public ResizeDirection ResizeDirection { get { return (ResizeDirection)GetValue(ResizeDirectionProperty); } set { SetValue(ResizeDirectionProperty, value); } }

		public static RoutedCommand StartResizeCommand
		{
			get
			{
				return _startResizeCommand;
			}
		}
		
		public static RoutedCommand UpdateSizeCommand
		{
			get
			{
				return _updateSizeCommand;
			}
		}
		
		public static RoutedCommand EndResizeCommand
		{
			get
			{
				return _endResizeCommand;
			}
		}

		public static RoutedCommand AutoSizeCommand
		{
			get
			{
				return _autoSizeCommand;
			}
		}

		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new ResizerAutomationPeer(this);
		}

		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);

			// Clamps any explicit Width or Height that has grown past the parent's actual size.
			KeepSizeWithinParent();

			// When they drag the resizer around, the popup (of which we are the single element) sometimes moves, which means that we have
			// to refigure out what resize direction we want to use.
			if (_callerUseResizeDirectionFromPopup != null && _frameworkElement == null)
				_callerUseResizeDirectionFromPopup.CallSoon();
		}

		/// <summary>
		/// Scores each corner by the squared distance between that corner of the Resizer and the
		/// matching corner of the popup's placement target, all in screen coordinates, and keeps
		/// the corner with the largest distance. Nothing happens while the height is zero or when
		/// there is no popup.
		/// </summary>
		private void UseResizeDirectionFromPopup()
		{
			var actualSize = RenderSize;
			var popup = GetPopupAncestor();
			if (actualSize.Height != 0 && popup != null)
			{
				var ptUs = new Point(0,0);
				var ptTopLeftScreen = VisualUtility.PointToWpfScreen(this, ptUs);
				var ptBottomRightScreen = ptTopLeftScreen + (Vector)actualSize;

				var elemPlacementTarget = popup.PlacementTarget;
				if (elemPlacementTarget != null)
				{
					var ptPlacementTopLeftScreen = VisualUtility.PointToWpfScreen(elemPlacementTarget, ptUs);
					var ptPlacementBottomRightScreen = ptPlacementTopLeftScreen + (Vector)elemPlacementTarget.RenderSize;

					// Skips the work when the placement target's two corners coincide, so there is
					// no target area to measure against.
					if (ptPlacementTopLeftScreen != ptBottomRightScreen && ptPlacementTopLeftScreen != ptPlacementBottomRightScreen)
					{
						var arrDirections = new ResizeDirection[4]
						{
							ResizeDirection.NorthWest,
							ResizeDirection.NorthEast,
							ResizeDirection.SouthWest,
							ResizeDirection.SouthEast
						};
						var arrVectors = new double[4]
						{
							(ptPlacementTopLeftScreen.X - ptTopLeftScreen.X) * (ptPlacementTopLeftScreen.X - ptTopLeftScreen.X) +
								(ptPlacementTopLeftScreen.Y - ptTopLeftScreen.Y) * (ptPlacementTopLeftScreen.Y - ptTopLeftScreen.Y),
							(ptPlacementBottomRightScreen.X - ptBottomRightScreen.X) * (ptPlacementBottomRightScreen.X - ptBottomRightScreen.X) +
								(ptPlacementTopLeftScreen.Y - ptTopLeftScreen.Y) * (ptPlacementTopLeftScreen.Y - ptTopLeftScreen.Y),
							(ptPlacementTopLeftScreen.X - ptTopLeftScreen.X) * (ptPlacementTopLeftScreen.X - ptTopLeftScreen.X) +
								(ptPlacementBottomRightScreen.Y - ptBottomRightScreen.Y) * (ptPlacementBottomRightScreen.Y - ptBottomRightScreen.Y),
							(ptPlacementBottomRightScreen.X - ptBottomRightScreen.X) * (ptPlacementBottomRightScreen.X - ptBottomRightScreen.X) +
								(ptPlacementBottomRightScreen.Y - ptBottomRightScreen.Y) * (ptPlacementBottomRightScreen.Y - ptBottomRightScreen.Y)
						};
						// Sorting the distances in ascending order moves the directions along with
						// them, so index 3 holds the farthest corner. Example: a target at (0,0)
						// sized 100x20 and a popup at (0,20) sized 200x100 give NW 400, NE 10400,
						// SW 10000 and SE 20000, so SouthEast is chosen.
						Array.Sort(arrVectors, arrDirections);
						ResizeDirection = arrDirections[3];
						// Shows the grip that IsPopupResizer_Changed hid, now that a direction has
						// been chosen.
						IsGripVisible = true;
					}
				}
			}
		}

		/// <summary>
		/// The root of the visual tree has the Popup as its logical parent when the content is
		/// hosted in one. Otherwise the cast returns null.
		/// </summary>
		private Popup GetPopupAncestor()
		{
			var elemParent = VisualTreeUtility.GetRoot(this);
			return LogicalTreeHelper.GetParent(elemParent) as Popup;
		}

		private static void IsPopupResizer_Changed(object sender, DependencyPropertyChangedEventArgs e)
		{
			var elem = (Resizer) sender;
			if (elem.IsPopupResizer)
			{
				// A non-null caller is what the other handlers use to tell that popup mode is on.
				// The grip stays hidden until the direction has been computed.
				elem._callerUseResizeDirectionFromPopup = new DispatcherCaller(TimeSpan.FromMilliseconds(0), elem.UseResizeDirectionFromPopup);
				elem.IsGripVisible = false;
			}
			else
			{
				if (elem._callerUseResizeDirectionFromPopup != null)
				{
					// The caller is cancelled before it is dropped, so a pending direction update
					// is stopped when popup mode is turned off.
					elem._callerUseResizeDirectionFromPopup.Cancel();
					elem._callerUseResizeDirectionFromPopup = null;
				}
			}
		}

		private static void OnStartResizeCommand(object sender, ExecutedRoutedEventArgs e)
		{
			var elem = ((Resizer) sender);
			// A non-null _frameworkElement marks a drag in progress. UpdateSize does nothing until
			// it is set, and EndResize clears it.
			elem._frameworkElement = (e.Parameter as FrameworkElement);
			if (elem._frameworkElement == null)
			{
				throw new InvalidOperationException("Parameter to this command must be a FrameworkElement (normally the control being used to represent the Grip).");
			}
            
			// The starting cursor position and size are the fixed baseline. Every UpdateSize works
			// from these values, not from the previous step.
			elem._resizeOrigin = MouseUtility.GetWpfCursorPosition();
			elem._originalWidth = elem.ActualWidth;
			elem._originalHeight = elem.ActualHeight;
			e.Handled = true;
		}
		
		private static void OnUpdateSizeCommand(object sender, ExecutedRoutedEventArgs e)
		{
			var elem = ((Resizer) sender);
			if (elem._frameworkElement != null)
			{
                var ptCursorDevice = MouseUtility.GetWpfCursorPosition();
                var dimensionDeltas = new Point(0, 0);
				// Each direction flips the signs so that dragging away from the anchored corner
				// makes the element larger. Example for SouthWest: origin (500,300) and cursor
				// (480,320) give deltas of (20,20).
				switch (elem.ResizeDirection)
				{
					case ResizeDirection.NorthEast:
                        dimensionDeltas.X = ptCursorDevice.X - elem._resizeOrigin.X;
                        dimensionDeltas.Y = elem._resizeOrigin.Y - ptCursorDevice.Y;
						break;
					case ResizeDirection.NorthWest:
                        dimensionDeltas.X = elem._resizeOrigin.X - ptCursorDevice.X;
                        dimensionDeltas.Y = elem._resizeOrigin.Y - ptCursorDevice.Y;
						break;
					case ResizeDirection.SouthEast:
                        dimensionDeltas.X = ptCursorDevice.X - elem._resizeOrigin.X;
                        dimensionDeltas.Y = ptCursorDevice.Y - elem._resizeOrigin.Y;
						break;
					case ResizeDirection.SouthWest:
                        dimensionDeltas.X = elem._resizeOrigin.X - ptCursorDevice.X;
                        dimensionDeltas.Y = ptCursorDevice.Y - elem._resizeOrigin.Y;
						break;
				}
				var window = Window.GetWindow(elem);
                if (window != null)
                {
                    // Translating two window points into the Resizer's space and subtracting them
                    // turns the delta into a local vector. This removes the offset but keeps any
                    // scale or transform.
                    dimensionDeltas = window.TranslatePoint(dimensionDeltas, elem) - (Vector)window.TranslatePoint(new Point(0, 0), elem);
                }
                // Clamped at zero so that dragging past the opposite edge cannot give a negative
                // size.
                elem.Width = Math.Max(0, elem._originalWidth + dimensionDeltas.X);
                elem.Height = Math.Max(0, elem._originalHeight + dimensionDeltas.Y);
            }
			// The command is marked handled even when no drag is active.
			e.Handled = true;
		}

        /// <summary>
        /// Width and Height are NaN when auto-sized, and comparisons with NaN are false, so only
        /// explicit sizes are clamped to the parent.
        /// </summary>
        private void KeepSizeWithinParent()
        {
            var frameworkParent = VisualTreeUtility.GetParent(this) as FrameworkElement;
            if (frameworkParent != null)
            {
                if (this.Width > frameworkParent.ActualWidth)
                {
                    Width = frameworkParent.ActualWidth;
                }
                if (Height > frameworkParent.ActualHeight)
                {
                    Height = frameworkParent.ActualHeight;
                }
            }
        }

		private static void OnEndResizeCommand(object sender, ExecutedRoutedEventArgs e)
		{
			var elem = (Resizer) sender;
			if (elem._frameworkElement != null)
			{
				elem._frameworkElement = null;
			}
			// The popup may have moved during the drag, so the direction is recomputed once the
			// drag ends. OnRenderSizeChanged skips this while _frameworkElement is set.
			if (elem._callerUseResizeDirectionFromPopup != null)
				elem._callerUseResizeDirectionFromPopup.CallSoon();
			e.Handled = true;
		}

		private static void OnAutoSizeCommand(object sender, ExecutedRoutedEventArgs e)
		{
			var elem = sender as Resizer;
			if (elem != null)
			{
				// Setting NaN returns both dimensions to automatic sizing. When auto-size is
				// disabled, the event is left unhandled so it keeps routing.
				if ( elem.IsAutoSizeEnabled )
				{
					elem.Width = Double.NaN;
					elem.Height = Double.NaN;

					e.Handled = true;
				}
			}
		}

		private void Resizer_Loaded( object sender, RoutedEventArgs e )
		{
			var popup = GetPopupAncestor();
			if (popup != null)
			{
				popup.Opened += Popup_Opened;
			}
		}

		private void Resizer_Unloaded( object sender, RoutedEventArgs e )
		{
			// The caller is cancelled but kept, so popup mode still works if the control is loaded
			// again.
			if (_callerUseResizeDirectionFromPopup != null)
				_callerUseResizeDirectionFromPopup.Cancel();

			var popup = GetPopupAncestor();
			if (popup != null)
			{
				popup.Opened -= Popup_Opened;
			}
		}

		private void Popup_Opened( object sender, EventArgs e )
		{
			// When the popup opens, the direction is computed directly rather than through the
			// deferred caller.
			KeepSizeWithinParent();
			if (_callerUseResizeDirectionFromPopup != null)
				UseResizeDirectionFromPopup();
		}

		/// <summary>
		/// The grip element passed to StartResize. It is non-null only during a drag.
		/// </summary>
		private FrameworkElement _frameworkElement;
		/// <summary>
		/// The cursor position when the drag started, as returned by MouseUtility.
		/// </summary>
		private Point _resizeOrigin;
		/// <summary>
		/// The ActualWidth and ActualHeight at the start of the drag.
		/// </summary>
		private double _originalWidth;
		private double _originalHeight;
		/// <summary>
		/// Set only while IsPopupResizer is true, and used to defer UseResizeDirectionFromPopup.
		/// </summary>
		private DispatcherCaller _callerUseResizeDirectionFromPopup;

		public static readonly DependencyProperty IsGripEnabledProperty;
		public static readonly DependencyProperty IsGripVisibleProperty;
		public static readonly DependencyProperty IsAutoSizeEnabledProperty;
		public static readonly DependencyProperty ResizeDirectionProperty;
		public static readonly DependencyProperty IsPopupResizerProperty;

		private static readonly RoutedCommand _startResizeCommand;
		private static readonly RoutedCommand _updateSizeCommand;
		private static readonly RoutedCommand _endResizeCommand;
		private static readonly RoutedCommand _autoSizeCommand;
	}
}
