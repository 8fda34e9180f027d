namespace Sytato.DigitalLibrary.Controls
{
    /// <summary>
    /// Specifies the various actions that can be taken when the 
    /// control goes out of focus
    /// </summary>
	public enum LostFocusAction
	{
        /// <summary>
        /// No special action is taken.
        /// </summary>
        None,
        /// <summary>
        /// Discards the edits that was made to the control
        /// </summary>
        Revert,
        /// <summary>
        /// Commits the edits that was made to the control
        /// </summary>
		Commit
	}
}
