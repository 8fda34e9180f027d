namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A user action on something within a resource display (see <see cref="ResourceDisplayActionEventArgs"/>).
	/// </summary>
	public enum ResourceDisplayAction
	{
		SingleClick,
		Hover,
		Leave,
		Open,
		OpenInNewTab,
		OpenInNewWindow,
		Preview,
		Information,
		ShowStatus,
		ShowHotspotTip,
		ClearDisplay,
		DisplayContextMenu,
		ExecuteAction,
		FireMacro,
		MouseHover,
		MouseMove,
		MouseOut,
		MouseRightClick,
		MouseMiddleClick,
		GraphNodeMouseHover,
		GraphNodeMouseLeave,
		GraphNodeMouseOver,
		GraphNodeRightClick,
	}

	/// <summary>
	/// How a display scrolls to a navigated position.
	/// </summary>
	public enum ResourceDisplayNavigationScrollBehavior
	{
		Default,
		ScrollToTop,
	}

	/// <summary>
	/// What a smart selection in a display region selects.
	/// </summary>
	public enum ResourceSmartSelectionType
	{
		Undefined,
		Word,
		Sentence,
		Paragraph,
		Verse,
	}

	/// <summary>
	/// A unit of text that text ranges can be extended to or moved by.
	/// </summary>
	public enum ResourceTextUnit
	{
		Character,
		Word,
		Block,
	}
}
