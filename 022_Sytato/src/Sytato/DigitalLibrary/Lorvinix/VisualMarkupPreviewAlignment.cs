namespace Sytato.DigitalLibrary.Lorvinix
{
	/// <summary>
	/// Denotes a precise way for vairous user interface elements to be position with respect to their conents.
	/// </summary>
	public enum VisualMarkupPreviewAlignment
	{
		/// <summary>
		/// The user interface element will be aligned wiht others under its controll.  Typically
		/// this will either be left or center.  
		/// </summary>
		Automatic,

		/// <summary>
		/// The user interface element will be aligned with its contents being centered in the center
		/// of the parent as its size allows.
		/// </summary>
		Centered,

		/// <summary>
		/// The user interface element takes its size from its measured contents (the highlighting-style preview).
		/// </summary>
		RichTextPreview
	}
}
