using System;
using System.Windows;
using System.Windows.Media;
using Sytato.RichText;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Which corner of a line of text a drawing origin names (StandardFormattedText.DrawText).
	/// </summary>
	public enum OriginLocation
	{
		TopLeft,
		BottomLeft,
	}

	/// <summary>
	/// The show state a WindowPlacement restores.
	/// </summary>
	public enum WindowPlacementState
	{
		Normal,
		Minimized,
		Maximized,

		/// <summary>
		/// Minimized, and maximized again when restored.
		/// </summary>
		MinimizedMaximized,
	}

	/// <summary>
	/// The Win32 WINDOWPLACEMENT flags (WPF_*).
	/// </summary>
	[Flags]
	public enum WindowPlacementFlags
	{
		None = 0,
		SetMinPosition = 0x1,
		RestoreToMaximized = 0x2,
		AsyncWindowPlacement = 0x4,
	}

	/// <summary>
	/// The modifier keys of a global hot key (Win32 MOD_*).
	/// </summary>
	[Flags]
	public enum GlobalHotKeyModifiers
	{
		None = 0,
		Alt = 0x1,
		Control = 0x2,
		Shift = 0x4,
		Windows = 0x8,
	}

	/// <summary>
	/// Where content sent to Proclaim went.
	/// </summary>
	public enum SentToProclaimResult
	{
		/// <summary>
		/// Pasted into the running Proclaim application.
		/// </summary>
		Application,
	}

	/// <summary>
	/// Handles the end of a drag started by DragDropSource.
	/// </summary>
	public delegate void DragFinishEventHandler(object sender, DragFinishEventArgs e);

	/// <summary>
	/// A visual with the size it lays out at (FrameworkElementPaginator).
	/// </summary>
	public interface IActualSizeVisual
	{
		double ActualWidth { get; }
		double ActualHeight { get; }
		Visual Visual { get; }
	}

	/// <summary>
	/// Lets a caller change how rich text is formatted while it is drawn.
	/// </summary>
	public interface IRichTextFormattingProvider
	{
		/// <summary>
		/// Gets the run properties a hyperlink is drawn with.
		/// </summary>
		StandardTextRunProperties GetHyperlinkProperties(RichTextData data, StandardTextRunProperties properties);
	}
}
