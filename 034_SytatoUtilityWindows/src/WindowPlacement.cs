/*
 * Captures, stores, serializes and reapplies a window's restored rectangle and its
 * minimized/maximized state, together with the work area of the monitor that rectangle sat on.
 * FromWindow reads the live placement through Win32 and shifts the normal rectangle into screen
 * coordinates. FromScreenCoordinates and FromString build the same immutable object from plain
 * numbers or from the key/value text that ToString writes. ApplyToWindow goes the other way: it
 * restores the target window, rescales the rectangle if the monitor's work area differs from the
 * stored one, moves the window, then reinstates the maximized or minimized state. The nested
 * Converter lets the type round-trip through strings.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Interop;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Represents the placement of a window.
	/// </summary>
	[TypeConverter (typeof (Converter)), SuppressMessage ("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes")]
	public sealed class WindowPlacement : IEquatable<WindowPlacement>
	{
		/// <summary>
		/// Gets the <see cref="WindowPlacement"/> of the window with the specified handle.
		/// </summary>
		/// <param name="hwnd">The handle of the window.</param>
		/// <returns>The <see cref="WindowPlacement"/> information of the window.</returns>
		public static WindowPlacement FromWindow (IntPtr hwnd)
		{
			// Demand checks the callers for permission over all windows and throws a
			// SecurityException if it is missing, before any native window call is made.
			new UIPermission (UIPermissionWindow.AllWindows).Demand ();

			Win32.WINDOWPLACEMENT placement;
			UnsafeNativeMethods.GetWindowPlacement (hwnd, out placement);

			WindowPlacementState normalizedState;

			// The three minimize show commands all count as minimized. The restore-to-maximized
			// flag then separates a window that will come back maximized (MinimizedMaximized) from
			// one that will come back normal. Every other show command except c_nShowMaximize is
			// treated as Normal.
			if (placement.showCmd == c_nShowMinimize || placement.showCmd == c_nShowMinimized || placement.showCmd == c_nShowMinNoActive)
			{
				if ((placement.flags & c_nRestoreToMaximized) == c_nRestoreToMaximized)
				{
					normalizedState = WindowPlacementState.MinimizedMaximized;
				}
				else
				{
					normalizedState = WindowPlacementState.Minimized;
				}
			}
			else if (placement.showCmd == c_nShowMaximize)
			{
				normalizedState = WindowPlacementState.Maximized;
			}
			else
			{
				normalizedState = WindowPlacementState.Normal;
			}

			Win32.RECT pos_rect = placement.rcNormalPosition;

			// The nearest-monitor fallback yields a monitor even when the rectangle lies off every
			// screen, so GetMonitorInfo always has a target here.
			IntPtr hMonitor = SafeNativeMethods.MonitorFromRect (ref pos_rect, c_uMonitorDefaultToNearest);

			Win32.MONITORINFOEX enhanced = new Win32.MONITORINFOEX ();
			// cbSize must hold the size of the extended structure before GetMonitorInfo is called,
			// because that function reads it to learn which structure it was given.
			enhanced.cbSize = Marshal.SizeOf (typeof (Win32.MONITORINFOEX));

			SafeNativeMethods.GetMonitorInfo (hMonitor, enhanced);

			// rcNormalPosition is relative to the work area, so each edge is shifted by the work
			// area's offset from the monitor edge. Example: with a 100-pixel bar on the left,
			// rcMonitor.left is 0 and rcWork.left is 100, so a stored left of 50 becomes 150 in
			// screen coordinates.
			pos_rect.left += (enhanced.rcWork.left - enhanced.rcMonitor.left);
			pos_rect.top += (enhanced.rcWork.top - enhanced.rcMonitor.top);
			pos_rect.right += (enhanced.rcWork.left - enhanced.rcMonitor.left);
			pos_rect.bottom += (enhanced.rcWork.top - enhanced.rcMonitor.top);

			// Widths and heights come from right minus left and bottom minus top. The monitor's
			// work area is kept as well so that ApplyToWindow can rescale if the window later
			// lands on a different work area.
			return new WindowPlacement (
				pos_rect.left, pos_rect.top, pos_rect.right - pos_rect.left, pos_rect.bottom - pos_rect.top,
				enhanced.rcWork.left, enhanced.rcWork.top, enhanced.rcWork.right - enhanced.rcWork.left, enhanced.rcWork.bottom - enhanced.rcWork.top,
				normalizedState
				);
		}

		/// <include file='DOCS/WindowPlacement.xml' path='DOCS/member[@name="M:Sytato.Utility.Windows.WindowPlacement.FromWindow(System.Windows.Window)"]/*' />
		public static WindowPlacement FromWindow (Window wnd)
		{
			// WindowInteropHelper supplies the window's HWND, which is zero if the native window
			// has not been created yet.
			return WindowPlacement.FromWindow (new WindowInteropHelper (wnd).Handle);
		}

		/// <include file='DOCS/WindowPlacement.xml' path='DOCS/member[@name="M:Sytato.Utility.Windows.WindowPlacement.FromScreenCoordinates(System.Int32,System.Int32,System.Int32,System.Int32,Sytato.Utility.Windows.WindowPlacementState)"]/*'/>
		public static WindowPlacement FromScreenCoordinates (int nNormalLeft, int nNormalTop, int nNormalWidth, int nNormalHeight, WindowPlacementState state)
		{
			Win32.RECT pos_rect = new Win32.RECT ();
			pos_rect.left = nNormalLeft;
			pos_rect.top = nNormalTop;
			// Right and bottom are left plus width and top plus height, so the rectangle can be
			// matched to a monitor.
			pos_rect.right = nNormalLeft + nNormalWidth;
			pos_rect.bottom = nNormalTop + nNormalHeight;

			// Unlike FromWindow, this lookup returns a null handle when the rectangle touches no
			// monitor. GetMonitorInfo is then skipped, and the work area keeps the values the new
			// structure was created with.
			IntPtr hMonitor = SafeNativeMethods.MonitorFromRect (ref pos_rect, c_uMonitorDefaultToNull);

			Win32.MONITORINFOEX enhanced = new Win32.MONITORINFOEX ();
			enhanced.cbSize = Marshal.SizeOf (typeof (Win32.MONITORINFOEX));

			if (hMonitor != IntPtr.Zero)
			{
				SafeNativeMethods.GetMonitorInfo (hMonitor, enhanced);
			}

			return new WindowPlacement (
				nNormalLeft, nNormalTop, nNormalWidth, nNormalHeight,
				enhanced.rcWork.left, enhanced.rcWork.top, enhanced.rcWork.right - enhanced.rcWork.left, enhanced.rcWork.bottom - enhanced.rcWork.top,
				state
				);
		}

		/// <include file='DOCS/WindowPlacement.xml' path='DOCS/member[@name="M:Sytato.Utility.Windows.WindowPlacement.FromString(System.String)"]/*' />
		public static WindowPlacement FromString (string str)
		{
			// Left, Top, Width, Height and State are required, and if any is missing or fails to
			// parse the method returns null. The four Work keys are optional. A missing or
			// unparsable one leaves 0, and a zero work width or height makes ApplyToWindow skip
			// rescaling on that axis.
			ParametersDictionary parsed = new ParametersDictionary (str);
			int nNormalLeft, nNormalTop, nNormalWidth, nNormalHeight;
			WindowPlacementState state;
			if (
				TryGetParameter (parsed, "Left", out nNormalLeft) &&
				TryGetParameter (parsed, "Top", out nNormalTop) &&
				TryGetParameter (parsed, "Width", out nNormalWidth) &&
				TryGetParameter (parsed, "Height", out nNormalHeight) &&
				TryGetParameter (parsed, "State", out state)
				)
			{
				int nWorkLeft;
				TryGetParameter (parsed, "WorkLeft", out nWorkLeft);
				int nWorkTop;
				TryGetParameter (parsed, "WorkTop", out nWorkTop);
				int nWorkWidth;
				TryGetParameter (parsed, "WorkWidth", out nWorkWidth);
				int nWorkHeight;
				TryGetParameter (parsed, "WorkHeight", out nWorkHeight);

				return new WindowPlacement (
					nNormalLeft, nNormalTop, nNormalWidth, nNormalHeight,
					nWorkLeft, nWorkTop, nWorkWidth, nWorkHeight,
					state
					);
			}
			return null;
		}

		/// <include file='DOCS/WindowPlacement.xml' path='DOCS/member[@name="P:Sytato.Utility.Windows.WindowPlacement.NormalLeft"]/*' />
		public int NormalLeft
		{
			get
			{
				return m_nNormalLeft;
			}
		}

		/// <include file='DOCS/WindowPlacement.xml' path='DOCS/member[@name="P:Sytato.Utility.Windows.WindowPlacement.NormalTop"]/*' />
		public int NormalTop
		{
			get
			{
				return m_nNormalTop;
			}
		}

		/// <include file='DOCS/WindowPlacement.xml' path='DOCS/member[@name="P:Sytato.Utility.Windows.WindowPlacement.NormalWidth"]/*' />
		public int NormalWidth
		{
			get
			{
				return m_nNormalWidth;
			}
		}

		/// <include file='DOCS/WindowPlacement.xml' path='DOCS/member[@name="P:Sytato.Utility.Windows.WindowPlacement.NormalHeight"]/*' />
		public int NormalHeight
		{
			get
			{
				return m_nNormalHeight;
			}
		}

		/// <include file='DOCS/WindowPlacement.xml' path='DOCS/member[@name="P:Sytato.Utility.Windows.WindowPlacement.State"]/*' />
		public WindowPlacementState State
		{
			get
			{
				return m_state;
			}
		}

		/// <include file="DOCS/WindowPlacement.xml" path='DOCS/member[@name="M:Sytato.Utility.Windows.WindowPlacement.ApplyToWindow(System.IntPtr,Sytato.Utility.Windows.WindowPlacementFlags)"]/*'/>
		public void ApplyToWindow (IntPtr hwnd, WindowPlacementFlags flags)
		{
			// Passes no callback, so only the native placement is changed.
			ApplyToWindow (hwnd, flags, null);
		}

		/// <include file="DOCS/WindowPlacement.xml" path='DOCS/member[@name="M:Sytato.Utility.Windows.WindowPlacement.ApplyToWindow(System.Windows.Window,Sytato.Utility.Windows.WindowPlacementFlags)"]/*'/>
		public void ApplyToWindow (Window wnd, WindowPlacementFlags flags)
		{
			// The callback runs after the native move and the placement round trip, and before the
			// maximized or minimized state is reapplied.
			ApplyToWindow (new WindowInteropHelper (wnd).Handle, flags,
				delegate
				{
					// This trick causes the window to update the element regardless of what the actual size is.
					wnd.Left = wnd.Left;
				}
				);
		}

		/// <include file='DOCS/WindowPlacement.xml' path='DOCS/member[@name="M:Sytato.Utility.Windows.WindowPlacement.Equals(Sytato.Utility.Windows.WindowPlacement)"]/*'/>
		public bool Equals (WindowPlacement other)
		{
			// All nine stored fields must match, including the work area, so two placements with
			// the same rectangle but captured on different work areas are unequal. A null argument
			// gives false.
			return other != null &&
				(m_nNormalLeft) == (other.m_nNormalLeft) &&
				(m_nNormalTop) == (other.m_nNormalTop) &&
				(m_nNormalWidth) == (other.m_nNormalWidth) &&
				(m_nNormalHeight) == (other.m_nNormalHeight) &&
				(m_nWorkLeft) == (other.m_nWorkLeft) &&
				(m_nWorkTop) == (other.m_nWorkTop) &&
				(m_nWorkWidth) == (other.m_nWorkWidth) &&
				(m_nWorkHeight) == (other.m_nWorkHeight) &&
				(m_state) == (other.m_state);
		}

		/// <include file='DOCS/WindowPlacement.xml' path='DOCS/member[@name="M:Sytato.Utility.Windows.WindowPlacement.Equals(System.Object)"]/*'/>
		public override bool Equals (object obj)
		{
			// The as cast turns any argument that is not a WindowPlacement into null, which the
			// typed overload answers with false.
			return this.Equals (obj as WindowPlacement);
		}

		/// <include file='DOCS/WindowPlacement.xml' path='DOCS/member[@name="M:Sytato.Utility.Windows.WindowPlacement.GetHashCode"]/*'/>
		public override int GetHashCode ()
		{
			// Only the normal rectangle and the state feed the hash. Equals also requires those to
			// match, so equal objects still produce the same hash.
			return HashCodeUtility.CombineHashCodes (
				(m_nNormalLeft).GetHashCode (),
				(m_nNormalTop).GetHashCode (),
				(m_nNormalWidth).GetHashCode (),
				(m_nNormalHeight).GetHashCode (),
				(m_state).GetHashCode ()
				);
		}

		/// <include file='DOCS/WindowPlacement.xml' path='DOCS/member[@name="M:Sytato.Utility.Windows.WindowPlacement.op_Equality(Sytato.Utility.Windows.WindowPlacement,Sytato.Utility.Windows.WindowPlacement)"]/*'/>
		public static bool operator == (WindowPlacement left, WindowPlacement right)
		{
			return ObjectImpl.OperatorEquality (left, right);
		}

		/// <include file='DOCS/WindowPlacement.xml' path='DOCS/member[@name="M:Sytato.Utility.Windows.WindowPlacement.op_Inequality(Sytato.Utility.Windows.WindowPlacement,Sytato.Utility.Windows.WindowPlacement)"]/*'/>
		public static bool operator != (WindowPlacement left, WindowPlacement right)
		{
			return ObjectImpl.OperatorInequality (left, right);
		}

		/// <include file='DOCS/WindowPlacement.xml' path='DOCS/member[@name="M:Sytato.Utility.Windows.WindowPlacement.ToString"]/*'/>
		public override string ToString ()
		{
			// Writes all nine fields as key/value pairs, with the integers in invariant culture
			// and the state as its enum name. These are the same keys that FromString reads back.
			return new ParametersDictionary (
				"Left", Invariant.InvariantConvert.ToInvariantString (m_nNormalLeft),
				"Top", Invariant.InvariantConvert.ToInvariantString (m_nNormalTop),
				"Width", Invariant.InvariantConvert.ToInvariantString (m_nNormalWidth),
				"Height", Invariant.InvariantConvert.ToInvariantString (m_nNormalHeight),
				"WorkLeft", Invariant.InvariantConvert.ToInvariantString (m_nWorkLeft),
				"WorkTop", Invariant.InvariantConvert.ToInvariantString (m_nWorkTop),
				"WorkWidth", Invariant.InvariantConvert.ToInvariantString (m_nWorkWidth),
				"WorkHeight", Invariant.InvariantConvert.ToInvariantString (m_nWorkHeight),
				"State", m_state.ToString ()
				).ToString ();
		}

		/// <summary>
		/// Returns false both for a missing key and for text that int.TryParse rejects, and nValue
		/// is 0 in either case. With AllowLeadingSign alone, "-20" parses, but surrounding spaces
		/// or group separators do not.
		/// </summary>
		private static bool TryGetParameter (ParametersDictionary param, string strKey, out int nValue)
		{
			string strValue;
			if (param.TryGetValue (strKey, out strValue))
			{
				return int.TryParse (strValue, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out nValue);
			}
			nValue = 0;
			return false;
		}

		/// <summary>
		/// A missing key yields Normal with false. Text that is present is parsed by
		/// EnumUtility.TryParse.
		/// </summary>
		private static bool TryGetParameter (ParametersDictionary param, string strKey, out WindowPlacementState state)
		{
			string strValue;
			if (param.TryGetValue (strKey, out strValue))
			{
				return EnumUtility.TryParse (strValue, out state);
			}
			state = WindowPlacementState.Normal;
			return false;
		}

		/// <summary>
		/// Shared worker for both public overloads. The order is fixed: restore the window, rescale
		/// and move the normal rectangle, run the optional callback, and only then reapply the
		/// maximized and/or minimized state.
		/// </summary>
		private void ApplyToWindow (IntPtr hwnd, WindowPlacementFlags flags, Action fnNormalStateCallback)
		{
			new UIPermission (UIPermissionWindow.AllWindows).Demand ();

			// The window must be in restored mode in order
			// to properly perform operations against it.
			if (UnsafeNativeMethods.IsIconic (hwnd))
			{
				// A minimized window that was maximized before comes back maximized from this
				// restore, which is why the maximized check follows this one.
				UnsafeNativeMethods.ShowWindow (hwnd, c_nShowRestore);
			}

			// Maximized windows also must be restored to properly apply new values.
			if (UnsafeNativeMethods.IsZoomed (hwnd))
			{
				UnsafeNativeMethods.ShowWindow (hwnd, c_nShowRestore);
			}

			// Figure desired monitor near the window
			int nNormalLeft = m_nNormalLeft;
			int nNormalTop = m_nNormalTop;
			int nNormalWidth = m_nNormalWidth;
			int nNormalHeight = m_nNormalHeight;

			Win32.RECT pos_rect = new Win32.RECT ();
			pos_rect.left = nNormalLeft;
			pos_rect.top = nNormalTop;
			pos_rect.right = nNormalLeft + nNormalWidth;
			pos_rect.bottom = nNormalTop + nNormalHeight;

			// The target monitor is picked from the stored rectangle, falling back to the nearest
			// monitor. A placement saved on a display that is no longer attached is therefore
			// mapped onto one that exists.
			IntPtr hMonitor = SafeNativeMethods.MonitorFromRect (ref pos_rect, c_uMonitorDefaultToNearest);

			Win32.MONITORINFOEX enhanced = new Win32.MONITORINFOEX ();
			enhanced.cbSize = Marshal.SizeOf (typeof (Win32.MONITORINFOEX));

			SafeNativeMethods.GetMonitorInfo (hMonitor, enhanced);

			// Transform the window placement into the desired monitor's coordinate system.

			if (m_nWorkWidth > 0 && (enhanced.rcWork.left != m_nWorkLeft || enhanced.rcWork.right != m_nWorkLeft + m_nWorkWidth))
			{
				nNormalLeft = (enhanced.rcWork.left + (nNormalLeft - m_nWorkLeft) * (enhanced.rcWork.right - enhanced.rcWork.left) / m_nWorkWidth);
				nNormalWidth = (nNormalWidth) * (enhanced.rcWork.right - enhanced.rcWork.left) / m_nWorkWidth;
			}

			// The same mapping applies vertically. Example: top 100 in a work area from 0 to 1040,
			// moved to one from 0 to 520, becomes 0 + 100*520/1040 = 50.
			if (m_nWorkHeight > 0 && (enhanced.rcWork.top != m_nWorkTop || enhanced.rcWork.bottom != m_nWorkTop + m_nWorkHeight))
			{
				nNormalTop = (enhanced.rcWork.top + (nNormalTop - m_nWorkTop) * (enhanced.rcWork.bottom - enhanced.rcWork.top) / m_nWorkHeight);
				nNormalHeight = (nNormalHeight) * (enhanced.rcWork.bottom - enhanced.rcWork.top) / m_nWorkHeight;
			}

			// The rectangle passed here is in screen coordinates, and the final argument requests
			// a repaint.
			UnsafeNativeMethods.MoveWindow (hwnd, nNormalLeft, nNormalTop, nNormalWidth, nNormalHeight, true);

			// Gets the window placement structure.
			Win32.WINDOWPLACEMENT placement;
			UnsafeNativeMethods.GetWindowPlacement (hwnd, out placement);

			// Sets the size, position and minimized/maximized state of a window based on the window placement structure
			UnsafeNativeMethods.SetWindowPlacement (hwnd, ref placement);

			if (fnNormalStateCallback != null)
			{
				fnNormalStateCallback ();
			}

			// For MinimizedMaximized both branches run. The window is maximized first and then
			// minimized without activation, so that restoring it later brings it back maximized.
			if (m_state == WindowPlacementState.Maximized || m_state == WindowPlacementState.MinimizedMaximized)
			{
				UnsafeNativeMethods.ShowWindow (hwnd, c_nShowMaximize);
			}

			if (m_state == WindowPlacementState.Minimized || m_state == WindowPlacementState.MinimizedMaximized)
			{
				UnsafeNativeMethods.ShowWindow (hwnd, c_nShowMinNoActive);
			}
		}

		/// <summary>
		/// Instances come only from the factory methods and never change afterwards, since every
		/// field is readonly.
		/// </summary>
		private WindowPlacement (int nNormalLeft, int nNormalTop, int nNormalWidth, int nNormalHeight,
			int nWorkLeft, int nWorkTop, int nWorkWidth, int nWorkHeight,
			WindowPlacementState state)
		{
			m_nNormalLeft = nNormalLeft;
			m_nNormalTop = nNormalTop;
			m_nNormalWidth = nNormalWidth;
			m_nNormalHeight = nNormalHeight;
			m_nWorkLeft = nWorkLeft;
			m_nWorkTop = nWorkTop;
			m_nWorkWidth = nWorkWidth;
			m_nWorkHeight = nWorkHeight;
			m_state = state;
		}

		/// <summary>
		/// Type converter used to convert <see cref="WindowPlacement"/>s.
		/// </summary>
		public sealed class Converter : TypeConverter
		{
			/// <summary>
			/// see <see cref="System.ComponentModel.TypeConverter"/>
			/// </summary>
			public Converter ()
			{
			}

			/// <include file="DOCS/TypeConverter.xml" path='DOCS/member[@name="M:System.ComponentModel.TypeConverter.CanConvertFrom(System.ComponentModel.ITypeDescriptorContext,System.Type)"]/*'/>
			public override bool CanConvertFrom (ITypeDescriptorContext context, Type sourceType)
			{
				// Only strings are accepted as a source type.
				return sourceType == typeof (string);
			}

			/// <include file="DOCS/TypeConverter.xml" path='DOCS/member[@name="M:System.ComponentModel.TypeConverter.ConvertFrom(System.ComponentModel.ITypeDescriptorContext,System.Globalization.CultureInfo,System.Object)"]/*'/>
			public override object ConvertFrom (ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				// A value that is not a string, or text that FromString cannot parse, converts to
				// null instead of throwing.
				string strValue = value as string;
				if (strValue == null)
				{
					return null;
				}
				else
				{
					return FromString (strValue);
				}
			}

			/// <include file="DOCS/TypeConverter.xml" path='DOCS/member[@name="M:System.ComponentModel.TypeConverter.CanConvertTo(System.ComponentModel.ITypeDescriptorContext,System.Type)"]/*'/>
			public override bool CanConvertTo (ITypeDescriptorContext context, Type destinationType)
			{
				return destinationType == typeof (string);
			}

			/// <include file="DOCS/TypeConverter.xml" path='DOCS/member[@name="M:System.ComponentModel.TypeConverter.ConvertTo(System.ComponentModel.ITypeDescriptorContext,System.Globalization.CultureInfo,System.Object,System.Type)"]/*'/>
			public override object ConvertTo (ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				// An unsupported target type, or a value that is not a WindowPlacement, yields
				// null instead of being handed to the base class.
				if (destinationType != typeof (string))
				{
					return null;
				}
				WindowPlacement wpThis = value as WindowPlacement;
				if (wpThis == null)
				{
					return null;
				}
				return wpThis.ToString ();
			}
		}

		/// <summary>
		/// Show-command values, passed to ShowWindow and compared with WINDOWPLACEMENT.showCmd,
		/// each named for the command it selects.
		/// </summary>
		private const int c_nShowMinimized = 2;
		private const int c_nShowMaximize = 3;
		private const int c_nShowMinimize = 6;
		private const int c_nShowMinNoActive = 7;
		private const int c_nShowRestore = 9;
		/// <summary>
		/// Bit tested in WINDOWPLACEMENT.flags to tell whether a minimized window will restore to
		/// maximized.
		/// </summary>
		private const int c_nRestoreToMaximized = 2;
		/// <summary>
		/// Fallback choices for MonitorFromRect: return no monitor, or return the nearest one.
		/// </summary>
		private const uint c_uMonitorDefaultToNull = 0u;
		private const uint c_uMonitorDefaultToNearest = 2u;

		/// <summary>
		/// Restored (normal) rectangle, in screen coordinates when built by FromWindow or
		/// FromScreenCoordinates.
		/// </summary>
		private readonly int m_nNormalLeft;
		private readonly int m_nNormalTop;
		private readonly int m_nNormalWidth;
		private readonly int m_nNormalHeight;
		/// <summary>
		/// Work area of the monitor the rectangle was on when captured. ApplyToWindow compares it
		/// with the current work area to decide whether to rescale.
		/// </summary>
		private readonly int m_nWorkLeft;
		private readonly int m_nWorkTop;
		private readonly int m_nWorkWidth;
		private readonly int m_nWorkHeight;
		private readonly WindowPlacementState m_state;
	}
}
