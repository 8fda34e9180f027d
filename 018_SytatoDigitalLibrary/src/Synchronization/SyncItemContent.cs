namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Container object for what hypothetically includes a SyncItem's schema version, and the content itself.
	/// </summary>
	/// <typeparam name="T">Object providing the content</typeparam>
	public sealed class SyncItemContent<T> where T : class, new()
	{
		#region Public methods
		/// <summary>
		/// Initializes a new instance of the <see cref="SyncItemContent&lt;T&gt;"/> class.
		/// </summary>
		public SyncItemContent()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SyncItemContent&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="nSchemaVersion">Version of the schema this content is written in.</param>
		/// <param name="content">Content to adhere to this schema version.</param>
		public SyncItemContent(int nSchemaVersion, T content)
		{
			// The schema version is serialized beside the content, and GetSchemaVersion reads it
			// back to decide whether an upgrade is needed.
			SchemaVersion = nSchemaVersion;
			Content = content;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the schema version.
		/// </summary>
		/// <value>The version.</value>
		public int SchemaVersion { get; set; }

		/// <summary>
		/// Gets or sets the content.
		/// </summary>
		/// <value>The content.</value>
		public T Content { get; set; }
		#endregion
	}
}
