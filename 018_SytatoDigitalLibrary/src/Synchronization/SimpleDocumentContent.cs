namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Container object representing document content items.
	/// </summary>
	public sealed class SimpleDocumentContent : SyncItemContentBase<SimpleDocumentContent>
	{
		#region Public properties
		/// <summary>
		/// Gets or sets the document XML.
		/// </summary>
		/// <value>The study document xml.</value>
		public string Xml { get; set; }

		/// <summary>
		/// Gets or sets the document's references.
		/// </summary>
		/// <value>
		/// Reference resource ids for the document.
		/// </value>
		public string[] References { get; set; }
		#endregion
	}
}
