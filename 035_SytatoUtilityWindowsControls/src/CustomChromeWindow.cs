/*
 * A WPF window that replaces the standard Windows frame with its own content, drawn either on DWM
 * glass extended into the client area or inside a shaped window region. Once the native handle
 * exists it hooks the window procedure. Changes to the glass, border thickness, corner radius,
 * caption height and full-screen properties go through coercion and change callbacks into
 * RefreshChrome. RefreshChrome applies the glass or region and then forces a frame recalculation,
 * which WndProc answers by making the client area cover the whole window. WndProc also does hit
 * testing for resize borders and the caption, trims the maximized client area for auto-hide
 * taskbars, and keeps the system menu and remembered normal position in fields. Caption buttons
 * are matched by name through a class-wide Click handler.
 */
namespace Sytato.Utility.Windows.Controls
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows;
	using System.Windows.Controls.Primitives;
	using System.Windows.Interop;
	using System.Windows.Media;
	using System.Windows.Threading;
	using Sytato.Utility;
	using Sytato.Utility.Logging;

	public class CustomChromeWindow : Window
	{
		/// <summary>
		/// SetWindowPos flags that keep size, position, Z order and activation unchanged, so the
		/// call only signals a frame change (DRAWFRAME is the same bit as FRAMECHANGED). Windows
		/// then sends WM_NCCALCSIZE.
		/// </summary>
		private const NativeMethods.SWP c_swpFrameChanged = NativeMethods.SWP.NOSIZE
			| NativeMethods.SWP.NOMOVE
			| NativeMethods.SWP.NOZORDER
			| NativeMethods.SWP.NOOWNERZORDER
			| NativeMethods.SWP.NOACTIVATE
			| NativeMethods.SWP.DRAWFRAME;

		/// <summary>
		/// When true, coercion gives WindowStyle None, ResizeMode NoResize and a zero
		/// ResizeBorderThickness, the change handler maximizes the window, and DoNcHitTest reports
		/// no border or caption anywhere.
		/// </summary>
		public static readonly DependencyProperty IsFullScreenProperty = DependencyPropertyUtility.Register<bool, CustomChromeWindow>(
			"IsFullScreen", false,
			x => x.IsFullScreenChanged);

		/// <summary>
		/// Defaults to true; when false, WndProc returns at once and every message gets default
		/// handling.
		/// </summary>
		public static readonly DependencyProperty IsCustomChromeEnabledProperty = DependencyPropertyUtility.Register<bool, CustomChromeWindow>(
			"IsCustomChromeEnabled", true,
			x => x.IsCustomChromeEnabledChanged);

		/// <summary>
		/// Coerced to false whenever DWM composition is off, so reading true means glass can
		/// actually be extended.
		/// </summary>
		public static readonly DependencyProperty IsGlassEnabledProperty = DependencyPropertyUtility.Register<bool, CustomChromeWindow>(
			"IsGlassEnabled", false,
			x => x.IsGlassEnabledChanged,
			x => x.CoerceIsGlassEnabled);

		/// <summary>
		/// Resize border in device-independent units. Coercion uses zero in full screen, the
		/// overhang past the monitor work area when maximized, the local value if one is set, and
		/// otherwise the system resize-frame metrics.
		/// </summary>
		public static readonly DependencyProperty ResizeBorderThicknessProperty = DependencyPropertyUtility.Register<Thickness, CustomChromeWindow>(
			"ResizeBorderThickness", new Thickness(),
			x => x.ResizeBorderThicknessChanged,
			x => x.CoerceResizeBorderThickness);

		/// <summary>
		/// Used only by the region path (no glass). The default is derived from
		/// ResizeBorderThickness and rounds only the top corners.
		/// </summary>
		public static readonly DependencyProperty ResizeBorderCornerRadiusProperty = DependencyPropertyUtility.Register<CornerRadius, CustomChromeWindow>(
			"ResizeBorderCornerRadius", new CornerRadius(),
			x => x.ResizeBorderCornerRadiusChanged,
			x => x.CoerceResizeBorderCornerRadius);

		/// <summary>
		/// Height of the draggable strip below the top resize border. It is added to the top glass
		/// margin and to the top hit-test band.
		/// </summary>
		public static readonly DependencyProperty CaptionHeightProperty = DependencyPropertyUtility.Register<double, CustomChromeWindow>(
			"CaptionHeight", 0.0,
			x => x.CaptionHeightChanged,
			x => x.CoerceCaptionHeight);

		/// <summary>
		/// Has no change or coerce callback, so setting it does not refresh the chrome.
		/// </summary>
		public static readonly DependencyProperty IconWidthProperty = DependencyPropertyUtility.Register<double, CustomChromeWindow>(
			"IconWidth", 0.0);

		/// <summary>
		/// Added to ResizeBorderThickness only when glass is extended; it does not affect hit
		/// testing or the window region.
		/// </summary>
		public static readonly DependencyProperty ExtraGlassThicknessProperty = DependencyPropertyUtility.Register<Thickness, CustomChromeWindow>(
			"ExtraGlassThickness", new Thickness(),
			x => x.ExtraGlassThicknessChanged);

		/// <summary>
		/// Attached flag for elements that lie inside a border or caption band but must get mouse
		/// input. DoNcHitTest returns NOWHERE when the hit-test walk meets such an element.
		/// </summary>
		public static readonly DependencyProperty IsNonClientControlProperty = DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(
			typeof(CustomChromeWindow), "IsNonClientControl", false);

		private static readonly Logger Log = LogManager.GetLogger("CustomChromeWindow");

		/// <summary>
		/// Null until UpdateSystemMenu first runs, so that first call always updates the menu.
		/// </summary>
		private Nullable<WindowState> m_stateWindow;
		/// <summary>
		/// Saved when entering full screen and assigned back to WindowState when leaving it.
		/// </summary>
		private WindowState m_stateBeforeFullScreen;

		/// <summary>
		/// Either 0 or 2 device pixels, recomputed on every WM_NCCALCSIZE. It is trimmed from the
		/// right or bottom of the maximized client rectangle and window region.
		/// </summary>
		private int m_nAutoHideTaskbarHackRight;
		private int m_nAutoHideTaskbarHackBottom;
		/// <summary>
		/// Last screen position seen in WM_MOVE while the window was normal. WM_WINDOWPOSCHANGING
		/// writes it back when leaving maximized, minimized or full screen.
		/// </summary>
		private int m_nNormalLeft;
		private int m_nNormalTop;

		/// <summary>
		/// Refreshed from the native window state on each WM_SIZE and read by WM_WINDOWPOSCHANGING.
		/// </summary>
		private bool m_bMaximized;
		private bool m_bMinimized;
		/// <summary>
		/// Unlike IsFullScreen, this is set before the maximize and cleared after the restore, so
		/// it covers the whole transition.
		/// </summary>
		private bool m_bFullScreen;
		/// <summary>
		/// Re-entrancy guard: the coercions and SetWindowPos inside RefreshChrome can fire change
		/// callbacks that call RefreshChrome again.
		/// </summary>
		private bool m_bRefreshingChrome;
		/// <summary>
		/// Set by WM_DISPLAYCHANGE and consumed by the next WM_SIZE, which schedules a refresh.
		/// </summary>
		private bool m_bRefreshChromeOnResize;
		/// <summary>
		/// True between WM_ENTERSIZEMOVE and WM_EXITSIZEMOVE; it suppresses the off-screen check in
		/// WM_MOVE while the user drags.
		/// </summary>
		private bool m_bInSizeMove;
		/// <summary>
		/// Consecutive failed composition probes. It is reset only on a successful probe.
		/// </summary>
		private int m_nFixWindows7IssuesAttemptCount;

		/// <summary>
		/// Points the default style key at this type and replaces the WindowStyle and ResizeMode
		/// coercion with methods that ignore the requested value and decide from IsFullScreen. It
		/// also routes Click from any button inside the window to ButtonClicked.
		/// </summary>
		static CustomChromeWindow()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomChromeWindow),
				new FrameworkPropertyMetadata(typeof(CustomChromeWindow)));

			WindowStyleProperty.OverrideMetadata(typeof(CustomChromeWindow),
				new FrameworkPropertyMetadata((PropertyChangedCallback)null,
					(d, v) => ((CustomChromeWindow)d).CoerceWindowStyle()));

			ResizeModeProperty.OverrideMetadata(typeof(CustomChromeWindow),
				new FrameworkPropertyMetadata((PropertyChangedCallback)null,
					(d, v) => ((CustomChromeWindow)d).CoerceResizeMode()));

			EventManager.RegisterClassHandler(typeof(CustomChromeWindow),
				ButtonBase.ClickEvent,
				new RoutedEventHandler((s, e) => ((CustomChromeWindow)s).ButtonClicked(e)));
		}

		public CustomChromeWindow()
		{
		}

		#region Dependency properties

		public bool IsFullScreen
		{
			get { return (bool)GetValue(IsFullScreenProperty); }
			set { SetValue(IsFullScreenProperty, value); }
		}

		public bool IsCustomChromeEnabled
		{
			get { return (bool)GetValue(IsCustomChromeEnabledProperty); }
			set { SetValue(IsCustomChromeEnabledProperty, value); }
		}

		public bool IsGlassEnabled
		{
			get { return (bool)GetValue(IsGlassEnabledProperty); }
			set { SetValue(IsGlassEnabledProperty, value); }
		}

		public Thickness ResizeBorderThickness
		{
			get { return (Thickness)GetValue(ResizeBorderThicknessProperty); }
			set { SetValue(ResizeBorderThicknessProperty, value); }
		}

		public CornerRadius ResizeBorderCornerRadius
		{
			get { return (CornerRadius)GetValue(ResizeBorderCornerRadiusProperty); }
			set { SetValue(ResizeBorderCornerRadiusProperty, value); }
		}

		public double CaptionHeight
		{
			get { return (double)GetValue(CaptionHeightProperty); }
			set { SetValue(CaptionHeightProperty, value); }
		}

		public double IconWidth
		{
			get { return (double)GetValue(IconWidthProperty); }
			set { SetValue(IconWidthProperty, value); }
		}

		public Thickness ExtraGlassThickness
		{
			get { return (Thickness)GetValue(ExtraGlassThicknessProperty); }
			set { SetValue(ExtraGlassThicknessProperty, value); }
		}

		/// <summary>
		/// Read by the hit-test filter in DoNcHitTest for each element the walk visits.
		/// </summary>
		public static bool GetIsNonClientControl(DependencyObject d)
		{
			return (bool)d.GetValue(IsNonClientControlProperty);
		}

		public static void SetIsNonClientControl(DependencyObject d, bool value)
		{
			d.SetValue(IsNonClientControlProperty, value);
		}

		#endregion

		/// <summary>
		/// This is the first point where the HWND exists. The hook is added before RefreshChrome so
		/// that the WM_NCCALCSIZE its SetWindowPos triggers already reaches WndProc.
		/// </summary>
		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);

			IntPtr hwnd = new WindowInteropHelper(this).Handle;
			HwndSource hwndSource = HwndSource.FromHwnd(hwnd);

			Log.Debug("SourceInitialized for HWND {0:x}; adding hook.", hwnd);
			hwndSource.AddHook(WndProc);

			RefreshChrome();
		}

		/// <summary>
		/// Brings the native frame in line with the current property values. It works in three
		/// modes: custom chrome with glass, custom chrome with a region, or standard chrome. It
		/// always ends with a frame-change SetWindowPos.
		/// </summary>
		private void RefreshChrome()
		{
			if (m_bRefreshingChrome)
			{
				return;
			}

			m_bRefreshingChrome = true;

			try
			{
				IntPtr hwnd = new WindowInteropHelper(this).Handle;

				// The handle is zero when a property changes before OnSourceInitialized; the
				// finally block still clears the guard, and OnSourceInitialized calls again once
				// the handle exists.
				if (hwnd == IntPtr.Zero)
				{
					return;
				}

				// Re-coerce properties.
				CoerceValue(IsGlassEnabledProperty);
				// These coercions depend on IsFullScreen, the native maximized state and
				// composition, none of which trigger re-coercion on their own, so they are forced
				// here before any value is read.
				CoerceValue(WindowStyleProperty);
				CoerceValue(ResizeModeProperty);
				// Thickness is coerced before corner radius because the default radius is computed
				// from the coerced thickness.
				CoerceValue(ResizeBorderThicknessProperty);
				CoerceValue(ResizeBorderCornerRadiusProperty);
				CoerceValue(CaptionHeightProperty);

				HwndSource hwndSource = HwndSource.FromHwnd(hwnd);

				Log.Debug("Refreshing chrome: " + GetWindowPropertiesDebugString());

				// Glass path: the region is cleared, the background made transparent, and the DWM
				// frame extended over the border and caption bands.
				if (IsCustomChromeEnabled && IsGlassEnabled)
				{
					Log.Debug("Clearing window region.");

					// Remove the window region so the window shadow will be visible.
					NativeMethods.SetWindowRgn(hwnd, IntPtr.Zero,
						NativeMethods.IsWindowVisible(hwnd));

					// Make background color transparent so the glass shows through.
					hwndSource.CompositionTarget.BackgroundColor = System.Windows.Media.Colors.Transparent;

					// Extend glass so that [ResizeBorderThickness + ExtraGlassThickness] appears as glass
					// around all edges, and [CaptionHeight + ExtraGlassThickness] appears as glass above
					// the caption.
					Matrix matrixToDevice = hwndSource.CompositionTarget.TransformToDevice;
					// Adding 0.5 before the int cast rounds to nearest for non-negative sizes. At
					// 144 DPI (M11 = M22 = 1.5), a border of 4 gives (6 + 0.5) → 6 pixels, and a
					// caption of 23 gives 34.5 + 0.5 → 35, so cyTopHeight = 6 + 35 = 41.
					Thickness thick1 = ResizeBorderThickness;
					Thickness thick2 = ExtraGlassThickness;

					int nLeft = (int)((thick1.Left + thick2.Left) * matrixToDevice.M11 + 0.5);
					int nTop = (int)((thick1.Top + thick2.Top) * matrixToDevice.M22 + 0.5);
					int nRight = (int)((thick1.Right + thick2.Right) * matrixToDevice.M11 + 0.5);
					int nBottom = (int)((thick1.Bottom + thick2.Bottom) * matrixToDevice.M22 + 0.5);
					int nCaption = (int)(CaptionHeight * matrixToDevice.M22 + 0.5);

					NativeMethods.MARGINS margins = new NativeMethods.MARGINS()
					{
						cxLeftWidth = nLeft,
						cyTopHeight = nTop + nCaption,
						cxRightWidth = nRight,
						cyBottomHeight = nBottom
					};

					Log.Debug("Extending glass: left={0}, top={1}, right={2}, bottom={3}",
						margins.cxLeftWidth, margins.cyTopHeight, margins.cxRightWidth, margins.cyBottomHeight);

					NativeMethods.DwmExtendFrameIntoClientArea(hwnd, ref margins);

					// Starts the composition probe, which may keep retrying through the dispatcher
					// after this method returns.
					FixWindows7Issues(hwnd);
				}
				else
				{
					// Update the window region in case custom chrome was just added or removed.
					if (IsCustomChromeEnabled)
					{
						// Region path: UpdateWindowRegion shapes the window from the current size
						// and corner radius.
						UpdateWindowRegion(hwnd);
					}

					// Extend glass by 0 (which effectively removes it) to get rid of the shadows left behind when
					// glass is disabled. Only do this if DWM composition effects are enabled, otherwise the window
					// will turn black instead of gray. In that case, extending glass by 0 appears to have no
					// effect on non-Aero color schemes.
					if (NativeMethods.IsCompositionEnabled)
					{
						// Without custom chrome, any region left from an earlier custom pass is
						// removed so the standard frame shows in full.
						if (!IsCustomChromeEnabled)
						{
							NativeMethods.SetWindowRgn(hwnd, IntPtr.Zero,
								NativeMethods.IsWindowVisible(hwnd));
						}

						// All-zero MARGINS means no glass is extended into the client area.
						NativeMethods.MARGINS margins = new NativeMethods.MARGINS();
						NativeMethods.DwmExtendFrameIntoClientArea(hwnd, ref margins);
					}

					// Restore background color to gray (as opposed to custom chrome, which uses transparency to make
					// a window border disappear).
					hwndSource.CompositionTarget.BackgroundColor = System.Windows.SystemColors.WindowColor;
				}

				// Send WM_NCCALCSIZE to prompt the window to resize its non-client area.
				NativeMethods.SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, c_swpFrameChanged);
			}
			finally
			{
				// Runs on the early zero-handle return and on exceptions as well, so a failure
				// never leaves RefreshChrome permanently disabled.
				m_bRefreshingChrome = false;
			}
		}

		/// <summary>
		/// Probes DWM timing info and, while it fails, re-posts itself at Loaded priority to run
		/// again later. It does nothing before Windows 7 or without composition. Success resets the
		/// counter to 0.
		/// </summary>
		private void FixWindows7Issues(IntPtr hwnd)
		{
			// Isse: glass occasionally looks like regular black window when window loses and regains focus.
			// Solution: If DwmGetCompositionTimingInfo fails, re-extend glass.

			const int c_nMaxFixNcAreaAttempts = 5;
			// The counter is tested before it is incremented, so from 0 up to six probes run
			// (counts 0–5). After that the counter stays at 6 and every later call returns here,
			// because only a successful probe resets it.
			if (m_nFixWindows7IssuesAttemptCount > c_nMaxFixNcAreaAttempts)
				return;

			if (EnvironmentUtility.IsWindows7OrLater() && NativeMethods.IsCompositionEnabled)
			{
				++m_nFixWindows7IssuesAttemptCount;

				bool bSucceeded = false;

				// An exception from the probe is swallowed and counted as a failure, just like an
				// empty result.
				try
				{
					NativeMethods.DWM_TIMING_INFO? info = NativeMethods.DwmGetCompositionTimingInfo(hwnd);
					bSucceeded = info.HasValue;
				}
				catch (Exception)
				{
				}

				if (bSucceeded)
				{
					m_nFixWindows7IssuesAttemptCount = 0;
				}
				else
				{
					DispatcherUtility.BeginInvoke(Dispatcher, DispatcherPriority.Loaded,
						() => FixWindows7Issues(hwnd));
				}
			}
		}

		/// <summary>
		/// Uses invariant formatting so logged numbers do not vary with the current culture.
		/// </summary>
		private string GetWindowPropertiesDebugString()
		{
			return StringUtility.FormatInvariant("IsCustomChromeEnabled={0}, IsGlassEnabled={1}, IsFullScreen={2}, WindowStyle={3}, ResizeBorderThickness={4}, ResizeBorderCornerRadius={5}, CaptionHeight={6}",
				IsCustomChromeEnabled, IsGlassEnabled, IsFullScreen, WindowStyle, ResizeBorderThickness, ResizeBorderCornerRadius, CaptionHeight);
		}

		/// <summary>
		/// Sets the window region in window-relative device pixels, derived from GetWindowRect
		/// rather than the client rectangle. The minimized state leaves the existing region in
		/// place.
		/// </summary>
		private void UpdateWindowRegion(IntPtr hwnd)
		{
			HwndSource hwndSource = HwndSource.FromHwnd(hwnd);
			Matrix matrixToDevice = hwndSource.CompositionTarget.TransformToDevice;
			NativeMethods.RECT rect;
			NativeMethods.GetWindowRect(hwnd, out rect);

			Log.Debug("Updating window region; window coordinates: left={0}, top={1}, right={2}, bottom={3}",
				rect.left, rect.top, rect.right, rect.bottom);

			// Re-coerce properties.
			CoerceValue(ResizeModeProperty);
			// Re-coerced here because WM_SIZE calls this directly, and the maximized thickness
			// depends on the new window rectangle.
			CoerceValue(ResizeBorderThicknessProperty);
			CoerceValue(ResizeBorderCornerRadiusProperty);

			// Example: a maximized window at (-8,-8)-(1928,1048) on a 1920×1040 work area at 96
			// DPI coerces to a thickness of 8 on each side. The region is then (8, 8, 1936-8,
			// 1056-8) = (8, 8, 1928, 1048), exactly the work area, minus 2 more on the right or
			// bottom when an auto-hide taskbar is present.
			if (NativeMethods.IsZoomed(hwnd))
			{
				Thickness thickness = ResizeBorderThickness;

				int nLeft = (int)(thickness.Left * matrixToDevice.M11 + 0.5);
				int nTop = (int)(thickness.Top * matrixToDevice.M22 + 0.5);
				int nRight = (int) (thickness.Right * matrixToDevice.M11 + 0.5);
				int nBottom = (int)(thickness.Bottom * matrixToDevice.M22 + 0.5);

				Log.Debug("Window maximized; border thickness: left={0}, top={1}, right={2}, bottom={3}",
					nLeft, nTop, nRight, nBottom);

				// If the window is maximized, exclude the minimum resizable window thickness as well, plus any
				// thickness for auto-hide docked Windows taskbars (which would block invisible portions of the
				// window).
				IntPtr hrgn = NativeMethods.CreateRectRgn(
					nLeft,
					nTop,
					rect.right - rect.left - nRight - m_nAutoHideTaskbarHackRight,
					rect.bottom - rect.top - nBottom - m_nAutoHideTaskbarHackBottom);

				NativeMethods.SetWindowRgn(hwnd, hrgn, NativeMethods.IsWindowVisible(hwnd));
			}
			else if (!NativeMethods.IsIconic(hwnd))
			{
				// Round corners manually.
				CornerRadius radius = ResizeBorderCornerRadius;
				// The largest and smallest of the four radii choose one of three shapes: a plain
				// rectangle, one rounded rectangle, or a union of the two.
				double fMax = Math.Max(Math.Max(radius.TopLeft, radius.TopRight),
					Math.Max(radius.BottomLeft, radius.BottomRight));
				double fMin = Math.Min(Math.Min(radius.TopLeft, radius.TopRight),
					Math.Min(radius.BottomLeft, radius.BottomRight));

				if (fMax <= 0)
				{
					Log.Debug("Corner radius is zero, so setting region to rectangle.");

					// Just set the region to a rectangle.
					IntPtr rgn = NativeMethods.CreateRectRgn(0, 0,
						rect.right - rect.left, rect.bottom - rect.top);

					NativeMethods.SetWindowRgn(hwnd, rgn, NativeMethods.IsWindowVisible(hwnd));
				}
				else if (fMin > 0)
				{
					// CreateRoundRectRgn takes the ellipse diameter, hence radius × 2 scaled to
					// pixels. Every corner uses the largest radius even when the four values
					// differ.
					Log.Debug("Corner radius is set in all corners, so using {0}", fMax);

					// Use a single round-rect region.
					IntPtr rgn = NativeMethods.CreateRoundRectRgn(
						0,
						0,
						rect.right - rect.left + 1,
						rect.bottom - rect.top + 1,
						(int)(fMax * 2 * matrixToDevice.M11 + 0.5),
						(int)(fMax * 2 * matrixToDevice.M22 + 0.5));

					NativeMethods.SetWindowRgn(hwnd, rgn, NativeMethods.IsWindowVisible(hwnd));
				}
				else
				{
					// Mixed radii: the rectangle starts at half the ellipse height, so the bottom
					// corners come out square and both top corners rounded. For example, fMax 6 at
					// 96 DPI gives an ellipse of 12 and a rectangle top of 6.
					Log.Debug("Corner radius is set in some corners, so using {0} on top", fMax);

					// Combine a round-rect region with a rectangle region.
					IntPtr rgnRect = NativeMethods.CreateRectRgn(
						0,
						(int)(fMax * 2 * matrixToDevice.M22 + 0.5) / 2,
						rect.right - rect.left,
						rect.bottom - rect.top);

					IntPtr rgnRoundRect = NativeMethods.CreateRoundRectRgn(
						0,
						0,
						rect.right - rect.left + 1,
						rect.bottom - rect.top + 1,
						(int)(fMax * 2 * matrixToDevice.M11 + 0.5),
						(int)(fMax * 2 * matrixToDevice.M22 + 0.5));

					// The target only needs to be a valid region; CombineRgn overwrites its
					// contents with the OR of the other two.
					IntPtr rgnTarget = NativeMethods.CreateRectRgn(0, 0,
						rect.right - rect.left, rect.bottom - rect.top);

					NativeMethods.CombineRgn(rgnTarget, rgnRect, rgnRoundRect, NativeMethods.COMBINERGN.OR);
					// The system owns a region passed to SetWindowRgn, so only the two temporary
					// inputs are deleted here.
					NativeMethods.DeleteObject(rgnRect);
					NativeMethods.DeleteObject(rgnRoundRect);

					NativeMethods.SetWindowRgn(hwnd, rgnTarget, NativeMethods.IsWindowVisible(hwnd));
				}
			}
			else
			{
				Log.Debug("Window minimized, so ignoring window region for now.");
			}
		}

		/// <summary>
		/// Lets DWM handle each message first on Vista and later, then applies the custom frame
		/// handling below. Cases that set handled replace DWM's result; NCHITTEST keeps any
		/// non-zero DWM result.
		/// </summary>
		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			NativeMethods.WM nMsg = (NativeMethods.WM)msg;
			IntPtr lResult = IntPtr.Zero;

			if (!IsCustomChromeEnabled)
			{
				return lResult;
			}

			if (EnvironmentUtility.IsWindowsVistaOrLater())
			{
				handled = NativeMethods.DwmDefWindowProc(hwnd, nMsg, wParam, lParam, out lResult);

				if (handled)
				{
					Log.Debug("Window message {0}:{1}:{2} handled by Vista, result {3}", nMsg, wParam, lParam, lResult);
				}
			}

			switch (nMsg)
			{
				case NativeMethods.WM.NCCALCSIZE:
					{
						// The first 16 bytes at lParam are the proposed window rectangle.
						// Returning 0 with handled set and the rectangle unchanged makes the
						// client area the whole window, which removes the standard frame.
						int nLeft = Marshal.ReadInt32(lParam, 0);
						int nTop = Marshal.ReadInt32(lParam, 4);
						int nRight = Marshal.ReadInt32(lParam, 8);
						int nBottom = Marshal.ReadInt32(lParam, 12);

						Log.Debug("WM_NCCALCSIZE: left={0}, top={1}, right={2}, bottom={3}",
							nLeft, nTop, nRight, nBottom);

						// Recomputed on every pass so that a taskbar switching to auto-hide takes
						// effect on the next frame change.
						UpdateAutoHideTaskbarHack();

						if (NativeMethods.IsZoomed(hwnd) && !IsFullScreen)
						{
							if (m_nAutoHideTaskbarHackRight != 0 || m_nAutoHideTaskbarHackBottom != 0)
							{
								HwndSource hwndSource = HwndSource.FromHwnd(hwnd);
								Matrix matrixToDevice = hwndSource.CompositionTarget.TransformToDevice;
								Thickness thickness = ResizeBorderThickness;
								int nThicknessRight = (int)(thickness.Right * matrixToDevice.M11 + 0.5);
								int nThicknessBottom = (int)(thickness.Bottom * matrixToDevice.M22 + 0.5);

								if (m_nAutoHideTaskbarHackRight != 0)
								{
									Log.Debug("WM_NCCALCSIZE: subtracting from right for auto-hide taskbar");
									// Example: a client right edge of 1928 with an 8-pixel right
									// border and a 2-pixel hack becomes 1928 - (8 + 2) = 1918,
									// leaving a 2-pixel gap inside a work area that ends at 1920.
									nRight -= nThicknessRight + m_nAutoHideTaskbarHackRight;
								}

								if (m_nAutoHideTaskbarHackBottom != 0)
								{
									Log.Debug("WM_NCCALCSIZE: subtracting from bottom for auto-hide taskbar");
									nBottom -= nThicknessBottom + m_nAutoHideTaskbarHackBottom;
								}

								Marshal.WriteInt32(lParam, 0, nLeft);
								Marshal.WriteInt32(lParam, 4, nTop);
								Marshal.WriteInt32(lParam, 8, nRight);
								Marshal.WriteInt32(lParam, 12, nBottom);

								Log.Debug("WM_NCCALCSIZE after: left={0}, top={1}, right={2}, bottom={3}",
									nLeft, nTop, nRight, nBottom);
							}
						}

						handled = true;
						break;
					}
				case NativeMethods.WM.SETTEXT:
					{
						// Hide the window before setting text so DWM doesn't draw it.
						Log.Debug("WM_SETTEXT: hiding window");
						// WS_VISIBLE is removed while DefWindowProc sets the text and restored
						// only if the window was visible before, so the default caption is not
						// drawn.
						bool bVisible = NativeMethods.ModifyStyle(hwnd,
							NativeMethods.WS.VISIBLE, NativeMethods.WS.OVERLAPPED);

						Log.Debug("WM_SETTEXT: processing message");
						lResult = NativeMethods.DefWindowProc(hwnd, nMsg, wParam, lParam);

						if (bVisible)
						{
							Log.Debug("WM_SETTEXT: showing window");
							NativeMethods.ModifyStyle(hwnd,
								NativeMethods.WS.OVERLAPPED, NativeMethods.WS.VISIBLE);
						}

						handled = true;
						break;
					}
				case NativeMethods.WM.SETICON:
					{
						// Hide the window before setting the icon so DWM doesn't draw it.
						Log.Debug("WM_SETICON: hiding window");
						bool bVisible = NativeMethods.ModifyStyle(hwnd,
							NativeMethods.WS.VISIBLE, NativeMethods.WS.OVERLAPPED);

						Log.Debug("WM_SETICON: processing message");
						lResult = NativeMethods.DefWindowProc(hwnd, nMsg, wParam, lParam);

						if (bVisible)
						{
							Log.Debug("WM_SETICON: showing window");
							NativeMethods.ModifyStyle(hwnd,
								NativeMethods.WS.OVERLAPPED, NativeMethods.WS.VISIBLE);
						}

						handled = true;
						break;
					}
				case NativeMethods.WM.NCACTIVATE:
					{
						// Get us the whole Monty.
						Log.Debug("WM_NCACTIVATE: processing message with -1");
						// An lParam of -1 tells DefWindowProc to update the activation state
						// without repainting the non-client area.
						lResult = NativeMethods.DefWindowProc(hwnd, nMsg, wParam, new IntPtr(-1));
						handled = true;
						break;
					}
				case NativeMethods.WM.NCRBUTTONUP:
					{
						// 2 is HTCAPTION. Leaving handled false lets default processing run after
						// the menu is shown.
						if (((IntPtr)wParam).ToInt32() == 2)
						{
							Log.Debug("WM_NCRBUTTONUP: on caption, so showing system menu");
							ShowSystemMenu(NativeMethods.GET_X_LPARAM(lParam), NativeMethods.GET_Y_LPARAM(lParam));
						}

						handled = false;
						break;
					}
				case NativeMethods.WM.NCHITTEST:
					{
						// A non-zero value here means DWM already answered. NOWHERE stays
						// unhandled so WPF's own hit testing applies.
						if (lResult == IntPtr.Zero)
						{
							NativeMethods.HT ht = DoNcHitTest(hwnd, lParam);
							lResult = new IntPtr((int)ht);
							handled = ht != NativeMethods.HT.NOWHERE;
						}

						break;
					}
				case NativeMethods.WM.DISPLAYCHANGE:
					{
						Log.Debug("WM_DISPLAYCHANGE: refreshing chrome soon");
						m_bRefreshChromeOnResize = true;
						break;
					}
				case NativeMethods.WM.WINDOWPOSCHANGING:
					{
						Log.Debug("WM_WINDOWPOSCHANGING");

						// Seems to happen when going from maximized back to normal. Keep things
						// in the right place.
						if (m_bMaximized || m_bFullScreen || m_bMinimized)
						{
							// lParam points to a WINDOWPOS whose first two fields are window
							// handles, so x sits at offset IntPtr.Size × 2 and y 4 bytes later.
							// The flags come from the previous WM_SIZE, so they still say
							// maximized or minimized as the window returns to normal.
							if (!NativeMethods.IsZoomed(hwnd) && !NativeMethods.IsIconic(hwnd) &&
								IsCustomChromeEnabled)
							{
								Marshal.WriteInt32(lParam, IntPtr.Size * 2, m_nNormalLeft);
								Marshal.WriteInt32(lParam, IntPtr.Size * 2 + 4, m_nNormalTop);
							}
						}

						handled = false;
						break;
					}
				case NativeMethods.WM.MOVE:
					{
						Log.Debug("WM_MOVE");

						// Only the normal state records a position, so maximized or full-screen
						// coordinates never overwrite the remembered one.
						if (!m_bFullScreen && !NativeMethods.IsZoomed(hwnd) &&
							!NativeMethods.IsIconic(hwnd))
						{
							NativeMethods.RECT rect;
							NativeMethods.GetWindowRect(hwnd, out rect);
							m_nNormalLeft = rect.left;
							m_nNormalTop = rect.top;

							// Don't let the whole window go off the screen.
							// TH8539: do not sit in a loop or do the same work over and over.
							if (!m_bInSizeMove)
							{
								// Reduces the rectangle to a strip two border heights tall at the
								// top of the window. If no monitor touches it, the caption is off
								// screen and MakeCaptionVisible is queued.
								rect.bottom = rect.top + NativeMethods.GetSystemMetrics(NativeMethods.SM.CYBORDER) * 2;

								if (NativeMethods.MonitorFromRect(ref rect, NativeMethods.MONITOR.DEFAULTTONULL) ==
									IntPtr.Zero)
								{
									DispatcherUtility.BeginInvoke(Dispatcher, () => MakeCaptionVisible(hwnd));
								}
							}
						}

						handled = false;
						break;
					}
				case NativeMethods.WM.SIZE:
					{
						Log.Debug("WM_SIZE");

						// With glass on, RefreshChrome has cleared the region, so only the region
						// path reshapes on resize.
						if (IsCustomChromeEnabled && !IsGlassEnabled)
						{
							UpdateWindowRegion(hwnd);
						}

						UpdateSystemMenu();

						m_bMaximized = NativeMethods.IsZoomed(hwnd);
						m_bMinimized = NativeMethods.IsIconic(hwnd);

						FixWindows7Issues(hwnd);

						// The refresh is posted through the dispatcher so it runs after this
						// message instead of inside it.
						if (m_bRefreshChromeOnResize)
						{
							m_bRefreshChromeOnResize = false;
							DispatcherUtility.BeginInvoke(Dispatcher, () => RefreshChrome());
						}

						handled = false;
						break;
					}
				case NativeMethods.WM.SYSCOMMAND:
					{
						Log.Debug("WM_SYSCOMMAND");
						// In full screen, restore, move, size, minimize and maximize commands only
						// turn full screen off and are consumed. The requested command itself is
						// not carried out.
						NativeMethods.SC sc = (NativeMethods.SC)((IntPtr)wParam).ToInt32();

						if (IsFullScreen)
						{
							if (sc == NativeMethods.SC.RESTORE || sc == NativeMethods.SC.MOVE ||
								sc == NativeMethods.SC.SIZE || sc == NativeMethods.SC.MINIMIZE ||
								sc == NativeMethods.SC.MAXIMIZE)
							{
								IsFullScreen = false;
								handled = true;
								break;
							}
						}

						handled = false;
						break;
					}
				case NativeMethods.WM.DWMCOMPOSITIONCHANGED:
					{
						Log.Debug("WM_DWMCOMPOSITIONCHANGED: refreshing chrome");
						// Runs immediately; CoerceIsGlassEnabled inside it turns glass off when
						// composition has just been disabled.
						RefreshChrome();
						break;
					}
				case NativeMethods.WM.ENTERSIZEMOVE:
					{
						m_bInSizeMove = true;
						break;
					}
				case NativeMethods.WM.EXITSIZEMOVE:
					{
						m_bInSizeMove = false;
						break;
					}
			}

			return lResult;
		}

		/// <summary>
		/// Pushes the window right or down so its top-left corner lies inside the work area of the
		/// nearest monitor, keeping its size. A window at top -300 over a work area starting at 0
		/// moves to top 0. Windows off the right or bottom edge are not moved.
		/// </summary>
		private static void MakeCaptionVisible(IntPtr hwnd)
		{
			NativeMethods.RECT rectWindow;
			NativeMethods.GetWindowRect(hwnd, out rectWindow);

			// Find the monitor the window is closest to.
			IntPtr hmonitor = NativeMethods.MonitorFromWindow(hwnd, NativeMethods.MONITOR.DEFAULTTONEAREST);

			// Find out where the working area is.
			NativeMethods.MONITORINFO info = new NativeMethods.MONITORINFO();
			info.cbSize = Marshal.SizeOf(typeof(NativeMethods.MONITORINFO));
			NativeMethods.GetMonitorInfo(hmonitor, ref info);

			if (info.rcWork.top > rectWindow.top || info.rcWork.left > rectWindow.left)
			{
				NativeMethods.SetWindowPos(hwnd, IntPtr.Zero,
					Math.Max(info.rcWork.left, rectWindow.left),
					Math.Max(info.rcWork.top, rectWindow.top),
					rectWindow.right - rectWindow.left,
					rectWindow.bottom - rectWindow.top,
					NativeMethods.SWP.NOZORDER | NativeMethods.SWP.NOACTIVATE | NativeMethods.SWP.NOOWNERZORDER);
			}
		}

		/// <summary>
		/// Resets both offsets to 0 and then sets 2 when an auto-hide taskbar sits on a left or
		/// right edge (applied to the right) or a top or bottom edge (applied to the bottom). This
		/// happens only for a maximized window that is not full screen.
		/// </summary>
		private void UpdateAutoHideTaskbarHack()
		{
			m_nAutoHideTaskbarHackRight = 0;
			m_nAutoHideTaskbarHackBottom = 0;

			IntPtr hwnd = new WindowInteropHelper(this).Handle;

			if (NativeMethods.IsZoomed(hwnd) && !IsFullScreen)
			{
				// The auto-hide taskbar hack can only be enabled if the window is
				// maximized.

				bool bAutoHideLeftOrRight = NativeMethods.EdgeHasAutoHideTaskbar(NativeMethods.ABE.LEFT, hwnd) ||
					NativeMethods.EdgeHasAutoHideTaskbar(NativeMethods.ABE.RIGHT, hwnd);

				if (bAutoHideLeftOrRight)
				{
					Log.Debug("UpdateAutoHideTaskbarHack: subtracting from right for auto-hide taskbar");
					m_nAutoHideTaskbarHackRight = 2;
				}

				bool bAutoHideTopOrBottom = NativeMethods.EdgeHasAutoHideTaskbar(NativeMethods.ABE.TOP, hwnd) ||
					NativeMethods.EdgeHasAutoHideTaskbar(NativeMethods.ABE.BOTTOM, hwnd);

				if (bAutoHideTopOrBottom)
				{
					Log.Debug("UpdateAutoHideTaskbarHack: subtracting from bottom for auto-hide taskbar");
					m_nAutoHideTaskbarHackBottom = 2;
				}
			}
		}

		/// <summary>
		/// Classifies a screen point against the window rectangle in device pixels. The side bands
		/// are checked first so corners win, then the top band plus caption, then the bottom band.
		/// For a window from y=100 with a top band of 8 and a caption of 24, y=105 is TOP and y=120
		/// is CAPTION.
		/// </summary>
		private NativeMethods.HT DoNcHitTest(IntPtr hwnd, IntPtr lParam)
		{
			NativeMethods.HT result = NativeMethods.HT.NOWHERE;

			if (IsFullScreen)
			{
				// In full-screen mode, we aren't able to resize anything because we have
				// no border, no caption, and there is no system menu.
				return result;
			}

			int nX = NativeMethods.GET_X_LPARAM(lParam);
			int nY = NativeMethods.GET_Y_LPARAM(lParam);

			HwndSource source = HwndSource.FromHwnd(hwnd);
			Matrix matrixToDevice = source.CompositionTarget.TransformToDevice;

			NativeMethods.RECT rect;
			NativeMethods.GetWindowRect(hwnd, out rect);

			Thickness thickness = ResizeBorderThickness;
			int nLeft = (int)(thickness.Left * matrixToDevice.M11 + 0.5);
			int nTop = (int)(thickness.Top * matrixToDevice.M22 + 0.5);
			int nRight = (int)(thickness.Right * matrixToDevice.M11 + 0.5);
			int nBottom = (int)(thickness.Bottom * matrixToDevice.M22 + 0.5);
			int nCaption = (int)(CaptionHeight * matrixToDevice.M22 + 0.5);

			if (nX >= rect.left && nX < rect.left + nLeft)
			{
				// Inside left border.
				if (nY >= rect.top && nY < rect.top + nTop)
				{
					result = NativeMethods.HT.TOPLEFT;
				}
				else if (nY < rect.bottom && nY >= rect.bottom - nBottom)
				{
					result = NativeMethods.HT.BOTTOMLEFT;
				}
				else
				{
					result = NativeMethods.HT.LEFT;
				}
			}
			else if (nX < rect.right && nX >= rect.right - nRight)
			{
				// Inside right border.
				if (nY >= rect.top && nY < rect.top + nTop)
				{
					result = NativeMethods.HT.TOPRIGHT;
				}
				else if (nY < rect.bottom && nY >= rect.bottom - nBottom)
				{
					result = NativeMethods.HT.BOTTOMRIGHT;
				}
				else
				{
					result = NativeMethods.HT.RIGHT;
				}
			}
			else if (nY >= rect.top && nY < rect.top + nTop + nCaption)
			{
				// Top border or caption.
				result = (nY < rect.top + nTop) ?
					NativeMethods.HT.TOP :
					NativeMethods.HT.CAPTION;
			}
			else if (nY < rect.bottom && nY >= rect.bottom - nBottom)
			{
				// Bottom border.
				result = NativeMethods.HT.BOTTOM;
			}

			// Converts to window-relative DIPs, which matches WPF client coordinates because
			// WM_NCCALCSIZE keeps the client origin at the window's top-left.
			if (result != NativeMethods.HT.NOWHERE)
			{
				// If the point is in a visible nonclient control, return HTNOWHERE instead.

				Matrix matrixFromDevice = source.CompositionTarget.TransformFromDevice;
				Point ptClient = new Point((nX - rect.left) * matrixFromDevice.M11,
					(nY - rect.top) * matrixFromDevice.M22);

				VisualTreeHelper.HitTest(
					this,
					test =>
					{
						UIElement uie = test as UIElement;

						// Don't bother searching hidden branches.
						if (uie != null)
						{
							// Hidden or non-hit-testable elements and their whole subtrees are
							// skipped, so a collapsed control marked IsNonClientControl does not
							// block resizing.
							if (!uie.IsVisible || !uie.IsHitTestVisible)
							{
								return HitTestFilterBehavior.ContinueSkipSelfAndChildren;
							}
						}

						if (GetIsNonClientControl(test))
						{
							result = NativeMethods.HT.NOWHERE;
							return HitTestFilterBehavior.Stop;
						}

						return HitTestFilterBehavior.Continue;
					},
					htr => HitTestResultBehavior.Stop,
					new PointHitTestParameters(ptClient));
			}

			return result;
		}

		/// <summary>
		/// Enables or greys system menu items to match the native state. It runs on each WM_SIZE
		/// but does work only when the state differs from the last one applied. The window is
		/// hidden during the edits, as in WM_SETTEXT.
		/// </summary>
		private void UpdateSystemMenu()
		{
			IntPtr hwnd = new WindowInteropHelper(this).Handle;
			WindowState state = GetNativeWindowState(hwnd);

			if (m_stateWindow != state)
			{
				m_stateWindow = state;

				Log.Debug("UpdateSystemMenu: hiding window");

				bool bVisible = NativeMethods.ModifyStyle(hwnd,
					NativeMethods.WS.VISIBLE, NativeMethods.WS.OVERLAPPED);

				IntPtr hmenu = NativeMethods.GetSystemMenu(hwnd, false);

				if (IntPtr.Zero != hmenu)
				{
					IntPtr styles = NativeMethods.GetWindowLongPtr(hwnd, NativeMethods.GWL.STYLE);
					int dwStyle = styles.ToInt32();

					// Bits 0x20000, 0x10000, and 0x40000 are always on for some reason. This
					// doesn't work like it should (I think WPF is setting min/max size on
					// init instead of when it is shown for the first time)...so use the normal
					// min/max attributes.
					bool bCanMinimize = ((dwStyle & 0x20000) != 0);
					bool bCanMaximize = ((dwStyle & 0x10000) != 0);
					bool bCanSize = ((dwStyle & 0x40000) != 0);

					Log.Debug("UpdateSystemMenu: canMinimize={0}, canMaximize={1}, canSize={2}",
						bCanMinimize, bCanMaximize, bCanSize);

					// Maximized enables Restore and allows Minimize by style. Minimized enables
					// Restore and allows Maximize by style. Normal greys Restore, enables Move,
					// and gates Size, Minimize and Maximize on their style bits.
					switch (state)
					{
						case WindowState.Maximized:
							Log.Debug("UpdateSystemMenu: maximized");
							NativeMethods.EnableMenuItem(hmenu, NativeMethods.SC.RESTORE, NativeMethods.MF.ENABLED);
							NativeMethods.EnableMenuItem(hmenu, NativeMethods.SC.MOVE, NativeMethods.MF.GRAYED | NativeMethods.MF.DISABLED);
							NativeMethods.EnableMenuItem(hmenu, NativeMethods.SC.SIZE, NativeMethods.MF.GRAYED | NativeMethods.MF.DISABLED);
							NativeMethods.EnableMenuItem(hmenu, NativeMethods.SC.MINIMIZE, bCanMinimize ? NativeMethods.MF.ENABLED : NativeMethods.MF.GRAYED | NativeMethods.MF.DISABLED);
							NativeMethods.EnableMenuItem(hmenu, NativeMethods.SC.MAXIMIZE, NativeMethods.MF.GRAYED | NativeMethods.MF.DISABLED);
							break;
						case WindowState.Minimized:
							Log.Debug("UpdateSystemMenu: minimized");
							NativeMethods.EnableMenuItem(hmenu, NativeMethods.SC.RESTORE, NativeMethods.MF.ENABLED);
							NativeMethods.EnableMenuItem(hmenu, NativeMethods.SC.MOVE, NativeMethods.MF.GRAYED | NativeMethods.MF.DISABLED);
							NativeMethods.EnableMenuItem(hmenu, NativeMethods.SC.SIZE, NativeMethods.MF.GRAYED | NativeMethods.MF.DISABLED);
							NativeMethods.EnableMenuItem(hmenu, NativeMethods.SC.MINIMIZE, NativeMethods.MF.GRAYED | NativeMethods.MF.DISABLED);
							NativeMethods.EnableMenuItem(hmenu, NativeMethods.SC.MAXIMIZE, bCanMaximize ? NativeMethods.MF.ENABLED : NativeMethods.MF.GRAYED | NativeMethods.MF.DISABLED);
							break;
						default:
							Log.Debug("UpdateSystemMenu: normal");
							NativeMethods.EnableMenuItem(hmenu, NativeMethods.SC.RESTORE, NativeMethods.MF.GRAYED | NativeMethods.MF.DISABLED);
							NativeMethods.EnableMenuItem(hmenu, NativeMethods.SC.MOVE, NativeMethods.MF.ENABLED);
							NativeMethods.EnableMenuItem(hmenu, NativeMethods.SC.SIZE, bCanSize ? NativeMethods.MF.ENABLED : NativeMethods.MF.GRAYED | NativeMethods.MF.DISABLED);
							NativeMethods.EnableMenuItem(hmenu, NativeMethods.SC.MINIMIZE, bCanMinimize ? NativeMethods.MF.ENABLED : NativeMethods.MF.GRAYED | NativeMethods.MF.DISABLED);
							NativeMethods.EnableMenuItem(hmenu, NativeMethods.SC.MAXIMIZE, bCanMaximize ? NativeMethods.MF.ENABLED : NativeMethods.MF.GRAYED | NativeMethods.MF.DISABLED);
							break;
					}
				}

				if (bVisible)
				{
					Log.Debug("UpdateSystemMenu: showing window");
					NativeMethods.ModifyStyle(hwnd,
						NativeMethods.WS.OVERLAPPED, NativeMethods.WS.VISIBLE);
				}
			}
		}

		/// <summary>
		/// Maximized is checked before minimized, and anything else counts as normal.
		/// </summary>
		private static WindowState GetNativeWindowState(IntPtr hwnd)
		{
			if (NativeMethods.IsZoomed(hwnd))
			{
				return WindowState.Maximized;
			}
			else if (NativeMethods.IsIconic(hwnd))
			{
				return WindowState.Minimized;
			}
			else
			{
				return WindowState.Normal;
			}
		}

		/// <summary>
		/// RETURNCMD makes TrackPopupMenuEx return the chosen id instead of posting it; 0 means the
		/// menu was dismissed. The choice is posted as WM_SYSCOMMAND so the full-screen rules in
		/// WndProc still apply.
		/// </summary>
		private void ShowSystemMenu(int x, int y)
		{
			IntPtr hwnd = new WindowInteropHelper(this).Handle;
			IntPtr hmenu = NativeMethods.GetSystemMenu(hwnd, false);

			UInt32 cmd = NativeMethods.TrackPopupMenuEx(hmenu, NativeMethods.TPM.RETURNCMD,
				x, y, hwnd, IntPtr.Zero);

			if (cmd != 0)
			{
				NativeMethods.PostMessage(hwnd, NativeMethods.WM.SYSCOMMAND, new IntPtr(cmd), IntPtr.Zero);
			}
		}

		#region Property change handlers

		/// <summary>
		/// Each change handler below simply triggers RefreshChrome; the re-entrancy guard absorbs
		/// calls made from within a refresh.
		/// </summary>
		private void ResizeBorderThicknessChanged(Thickness thicknessOld, Thickness thicknessNew)
		{
			Log.Debug("ResizeBorderThickness changed, so refreshing chrome.");
			RefreshChrome();
		}

		/// <summary>
		/// Precedence is full screen, then maximized, then a local value, then system metrics.
		/// Values from styles or bindings that are not local get replaced by the system default.
		/// </summary>
		private object CoerceResizeBorderThickness(Thickness thickness)
		{
			// In full-screen mode, don't reserve any space because everythings is hidden anyway.
			if (IsFullScreen)
			{
				Thickness thickness1 = new Thickness(0);
				Log.Debug("ResizeBorderThickness coerced for full-screen window to {0}", thickness1);
				return thickness1;
			}

			// If the window is maximized, we want the border thickness to be [resizable border size - window size].
			IntPtr hwnd = new WindowInteropHelper(this).Handle;

			if (hwnd != IntPtr.Zero && NativeMethods.IsZoomed(hwnd))
			{
				HwndSource source = HwndSource.FromHwnd(hwnd);
				Matrix matrixFromDevice = source.CompositionTarget.TransformFromDevice;

				NativeMethods.RECT rectWindow;
				NativeMethods.GetWindowRect(hwnd, out rectWindow);

				IntPtr hmonitor = NativeMethods.MonitorFromWindow(hwnd, NativeMethods.MONITOR.DEFAULTTONEAREST);

				NativeMethods.MONITORINFO info = new NativeMethods.MONITORINFO();
				info.cbSize = Marshal.SizeOf(typeof(NativeMethods.MONITORINFO));
				NativeMethods.GetMonitorInfo(hmonitor, ref info);

				NativeMethods.RECT rectArea = info.rcWork;

				// Each side is how far the window extends past the work area. At 150% scaling, a
				// 12-pixel overhang times the inverse scale (1/1.5) gives 8 DIPs.
				Thickness thickness1 = new Thickness(
					(rectArea.left - rectWindow.left) * matrixFromDevice.M11,
					(rectArea.top - rectWindow.top) * matrixFromDevice.M22,
					(rectWindow.right - rectArea.right) * matrixFromDevice.M11,
					(rectWindow.bottom - rectArea.bottom) * matrixFromDevice.M22);

				Log.Debug("ResizeBorderThickness coerced for maximized window to {0}", thickness1);
				return thickness1;
			}

			// Default to system metrics for resizable frames.
			if (ReadLocalValue(ResizeBorderThicknessProperty) != DependencyProperty.UnsetValue)
			{
				Log.Debug("ResizeBorderThickness not coerced ({0})", thickness);
				return thickness;
			}

			Thickness thickness2 = new Thickness(
				SystemParameters.ResizeFrameVerticalBorderWidth,
				SystemParameters.ResizeFrameHorizontalBorderHeight,
				SystemParameters.ResizeFrameVerticalBorderWidth,
				SystemParameters.ResizeFrameHorizontalBorderHeight);

			Log.Debug("ResizeBorderThickness coerced to default {0}", thickness2);
			return thickness2;
		}

		private void ResizeBorderCornerRadiusChanged(CornerRadius radiusOld, CornerRadius radiusNew)
		{
			Log.Debug("ResizeBorderCornerRadius changed, so refreshing chrome.");
			RefreshChrome();
		}

		/// <summary>
		/// Unless set locally, only the top corners are rounded: 0.75 of the smaller adjacent
		/// border, or zero on Windows 8 and later. A border of 4 gives a radius of 3, which sends
		/// UpdateWindowRegion into its mixed-corner branch.
		/// </summary>
		private object CoerceResizeBorderCornerRadius(CornerRadius radius)
		{
			if (ReadLocalValue(ResizeBorderCornerRadiusProperty) != DependencyProperty.UnsetValue)
			{
				return radius;
			}

			Thickness thick = ResizeBorderThickness;
			bool bWin8 = EnvironmentUtility.IsWindows8OrLater();

			CornerRadius radius1 = new CornerRadius(
				bWin8 ? 0 : Math.Min(thick.Left, thick.Top) * 0.75,
				bWin8 ? 0 : Math.Min(thick.Right, thick.Top) * 0.75,
				0, 0);

			Log.Debug("ResizeBorderCornerRadius coerced to default {0}", radius1);
			return radius1;
		}

		private void CaptionHeightChanged(double fOldHeight, double fNewHeight)
		{
			Log.Debug("CaptionHeight changed, so refreshing chrome.");
			RefreshChrome();
		}

		/// <summary>
		/// A local value is returned unchanged; otherwise the system caption height plus 1 is used.
		/// </summary>
		private object CoerceCaptionHeight(double fHeight)
		{
			if (ReadLocalValue(CaptionHeightProperty) != DependencyProperty.UnsetValue)
			{
				return fHeight;
			}

			// Must be +1, or caption won't be visible.
			double fDefaultHeight = SystemParameters.CaptionHeight + 1;
			Log.Debug("CaptionHeight coerced to default {0}", fDefaultHeight);
			return fDefaultHeight;
		}

		private void ExtraGlassThicknessChanged(Thickness thicknessOld, Thickness thicknessNew)
		{
			Log.Debug("ExtraGlassThickness changed, so refreshing chrome.");
			RefreshChrome();
		}

		/// <summary>
		/// Going to normal before RefreshChrome lets the border change without shrinking a
		/// maximized window. The maximize afterwards then fills the screen under the full-screen
		/// coercions. m_bFullScreen spans both transitions so WM_WINDOWPOSCHANGING restores the
		/// normal position.
		/// </summary>
		private void IsFullScreenChanged(bool bOld, bool bNew)
		{
			if (bNew)
			{
				// Set the flag first so when we get WM_WINDOWPOSCHANGING, it won't
				// interfere.
				m_bFullScreen = true;

				// Save the state.
				m_stateBeforeFullScreen = WindowState;

				// Restore the window to normal first, because the borders may change, causing
				// the window size to change. We don't want to have the window smaller than the
				// screen in fullscreen mode.
				WindowState = WindowState.Normal;

				RefreshChrome();

				// Maximize the window.
				WindowState = WindowState.Maximized;
			}
			else
			{
				// Restore the window to normal first, because the borders may change, causing
				// the window size to change.
				WindowState = WindowState.Normal;

				RefreshChrome();

				// Restore the state.
				WindowState = m_stateBeforeFullScreen;

				m_bFullScreen = false;
			}
		}

		private void IsCustomChromeEnabledChanged(bool bOldEnabled, bool bNewEnabled)
		{
			Log.Debug("IsCustomChromeEnabled changed, so refreshing chrome.");
			RefreshChrome();
		}

		private void IsGlassEnabledChanged(bool bOldEnabled, bool bNewEnabled)
		{
			Log.Debug("IsGlassEnabled changed, so refreshing chrome.");
			RefreshChrome();
		}

		/// <summary>
		/// Coercion keeps the requested value, so glass comes back automatically when composition
		/// is re-enabled and RefreshChrome re-coerces.
		/// </summary>
		private object CoerceIsGlassEnabled(bool bEnabled)
		{
			if (!NativeMethods.IsCompositionEnabled)
			{
				return false;
			}

			return bEnabled;
		}

		#endregion

		/// <summary>
		/// The requested style is ignored: outside full screen the result is always
		/// SingleBorderWindow, so setting WindowStyle has no effect.
		/// </summary>
		private object CoerceWindowStyle()
		{
			if (IsFullScreen)
			{
				Log.Debug("WindowStyle coerced to None for full screen.");
				return WindowStyle.None;
			}
			else
			{
				// Don't use WindowStyle.None when not full screen because the window becomes too small
				// by the size of the default system window borders.
				Log.Debug("WindowStyle coerced to SingleBorderWindow.");
				return WindowStyle.SingleBorderWindow;
			}
		}

		/// <summary>
		/// As with WindowStyle, the requested ResizeMode is ignored and replaced by CanResize
		/// outside full screen.
		/// </summary>
		private object CoerceResizeMode()
		{
			if (IsFullScreen)
			{
				Log.Debug("ResizeMode coerced to NoResize for full screen.");
				return ResizeMode.NoResize;
			}
			else
			{
				Log.Debug("ResizeMode coerced to CanResize.");
				return ResizeMode.CanResize;
			}
		}

		#region Caption button handling

		/// <summary>
		/// Matches the name that ElementUtility.GetName returns for the button that raised Click.
		/// Buttons with other names stay unhandled and keep routing. Restore leaves full screen
		/// rather than changing WindowState when full screen is on.
		/// </summary>
		private void ButtonClicked(RoutedEventArgs e)
		{
			string strName = ElementUtility.GetName(e.OriginalSource as DependencyObject);

			switch (strName)
			{
				case "PART_CaptionMinimizeButton":
					WindowState = WindowState.Minimized;
					e.Handled = true;
					break;
				case "PART_CaptionMaximizeButton":
					WindowState = WindowState.Maximized;
					e.Handled = true;
					break;
				case "PART_CaptionRestoreButton":
					if (IsFullScreen)
					{
						IsFullScreen = false;
					}
					else
					{
						WindowState = WindowState.Normal;
					}

					e.Handled = true;
					break;
				case "PART_CaptionCloseButton":
					Close();
					e.Handled = true;
					break;
				default:
					break;
			}
		}

		#endregion
	}
}
