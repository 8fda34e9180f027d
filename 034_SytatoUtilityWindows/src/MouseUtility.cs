/*
 * Reads and controls the mouse pointer: its screen position through Win32 GetCursorPos, that
 * position mapped into WPF coordinates, the screen pixel color under it, the system double-click
 * time, a cursor override handed back as a Scope, and hit tests against an element or the current
 * capture.
 */
using System.Windows.Input;
using System.Windows.Threading;
using Sytato.Utility.Windows;

namespace Sytato.Utility.Windows
{
	public static class MouseUtility
	{
		public static System.Windows.Point GetNativeCursorPosition()
		{
			Win32.POINT lpPoint;

			SafeNativeMethods.GetCursorPos(out lpPoint);

			return new System.Windows.Point(lpPoint.x, lpPoint.y);
		}

		public static System.Windows.Point GetWpfCursorPosition()
		{
			// Throws InvalidOperationException when the application has no main window, because
			// the conversion is made through it.
			System.Windows.Window wpfWindow = System.Windows.Application.Current.MainWindow;
			if (wpfWindow == null)
				throw new System.InvalidOperationException("Application.Current.MainWindow is null.");
			System.Windows.Point nativeScreenPos = MouseUtility.GetNativeCursorPosition();
			System.Windows.Point wpfPoint = wpfWindow.PointFromScreen(nativeScreenPos);
			return VisualUtility.PointToWpfScreen(wpfWindow, wpfPoint);
		}

		public static Color32 GetColorUnderCursor()
		{
			System.Windows.Point ptCursor = MouseUtility.GetNativeCursorPosition();

			System.IntPtr screenHDC = UnsafeNativeMethods.GetWindowDC(System.IntPtr.Zero);
			int iRGB = SafeNativeMethods.GetPixel(screenHDC, (int)ptCursor.X, (int)ptCursor.Y);
			UnsafeNativeMethods.ReleaseDC(System.IntPtr.Zero, screenHDC);

			// GetPixel returns a COLORREF laid out as 0x00BBGGRR, so red is the low byte:
			// 0x00FF8000 gives red 0x00, green 0x80, blue 0xFF.
			int iBlue = (iRGB >> 16) & 0xff;
			int iGreen = (iRGB >> 8) & 0xff;
			int iRed = iRGB & 0xff;

			return Color32.FromRgb(iRed, iGreen, iBlue);
		}

		public static int GetDoubleClickTime()
		{
			return SafeNativeMethods.GetDoubleClickTime();
		}

		public static Scope OverrideCursor(Cursor cursor)
		{
			return MouseUtility.OverrideCursor(cursor, Dispatcher.CurrentDispatcher);
		}

		/// <summary>
		/// The override is set through the given dispatcher at Input priority; the Scope's delegate
		/// sets Mouse.OverrideCursor to null rather than to any earlier override, so an outer
		/// override is not restored.
		/// </summary>
		public static Scope OverrideCursor(Cursor cursor, Dispatcher dispatcher)
		{
			SetOverrideCursor(cursor, dispatcher);

			return Scope.Create(
				delegate
				{
					// If cursor is changed in the UI while here, this won't work. It should work with CustomCursor, though.
					SetOverrideCursor(null, dispatcher);
				});
		}

		private static void SetOverrideCursor(Cursor cursor, Dispatcher dispatcher)
		{
			DispatcherUtility.BeginInvokeIfNecessary(dispatcher, DispatcherPriority.Input, delegate
			{
				Mouse.OverrideCursor = cursor;
			});
		}

		public static bool IsCursorOver(System.Windows.UIElement element)
		{
			// Both rectangle and cursor are in the element's own coordinates, from its origin to
			// its RenderSize.
			System.Windows.Rect renderRect = new System.Windows.Rect(new System.Windows.Point(0, 0), element.RenderSize);
			return renderRect.Contains(element.PointFromScreen(GetNativeCursorPosition()));
		}

		public static bool IsWithinCapture(System.Windows.DependencyObject element)
		{
			System.Windows.DependencyObject capturedElement = Mouse.Captured as System.Windows.DependencyObject;
			// False when nothing is captured or the captured object is not a DependencyObject.
			return capturedElement != null && VisualTreeUtility.IsWithin(element, capturedElement);
		}
	}
}
