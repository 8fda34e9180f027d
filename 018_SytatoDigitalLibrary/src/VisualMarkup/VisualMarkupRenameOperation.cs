namespace Sytato.DigitalLibrary.VisualMarkup
{
	/// <summary>
	/// Represents a visual markup rename operation.
	/// </summary>
	public sealed class VisualMarkupRenameOperation
	{
		/// <summary>
		/// Gets or sets the markup style path before it was renamed.
		/// </summary>
		public string OldMarkupStylePath { get; set; }

		/// <summary>
		/// Gets or sets the new name of the markup style path.
		/// </summary>
		public string NewMarkupStylePath { get; set; }
	}
}
