// Stands in for Xilium.CefGlue's plain value types and enums used by render, load and context menu handlers:
// CefRectangle, CefScreenInfo, CefPaintElementType, CefErrorCode, CefContextMenuParams and CefMenuModel.
namespace Xilium.CefGlue
{
	public struct CefRectangle
	{
		public CefRectangle(int x, int y, int width, int height) : this()
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public int X { get; set; }
		public int Y { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
	}

	public sealed class CefScreenInfo
	{
	}

	public enum CefPaintElementType
	{
		View,
		Popup,
	}

	/// <summary>
	/// Network error codes (negative, as Chromium numbers them).
	/// </summary>
	public enum CefErrorCode
	{
		None = 0,
		Failed = -2,
		Aborted = -3,
		FileNotFound = -6,
		InvalidUrl = -300,
		UnknownUrlScheme = -302,
	}

	/// <summary>
	/// What a context menu was opened on.
	/// </summary>
	public sealed class CefContextMenuParams
	{
		internal CefContextMenuParams()
		{
		}

		public string LinkUrl { get; internal set; }
		public string SelectionText { get; internal set; }
		public bool IsEditable { get; internal set; }
	}

	/// <summary>
	/// The items of a context menu; the stand-in opens no menus, so it holds none.
	/// </summary>
	public sealed class CefMenuModel
	{
		internal CefMenuModel()
		{
		}

		public bool Clear()
		{
			return true;
		}
	}
}
