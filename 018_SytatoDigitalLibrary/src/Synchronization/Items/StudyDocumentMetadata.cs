namespace Sytato.DigitalLibrary.Synchronization.Items
{
	/// <summary>
	/// Container object representing StudyDocument metadata.
	/// </summary>
	public sealed class StudyDocumentMetadata : SyncItemMetadata
	{
		#region Private member data
		private const string c_strItemType = "StudyDocument";
		/// <summary>
		/// No GetUpgrade override here, so content in any schema but 1 relies on whatever the base
		/// class offers.
		/// </summary>
		private const int c_nSchemaVersion = 1;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the component conflict resolution strategy.
		/// </summary>
		/// <remarks>
		/// This value should never change once the component is published.
		/// </remarks>
		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			// Duplicate keeps both copies of a conflicting study document rather than overwriting
			// one.
			get { return ConflictResolutionStrategy.Duplicate; }
		}

		/// <summary>
		/// Gets the component item type.
		/// </summary>
		/// <remarks>
		/// This value should never change once the component is published.
		/// </remarks>
		public override string ItemType
		{
			get { return c_strItemType; }
		}

		/// <summary>
		/// Gets the component schema version.
		/// </summary>
		/// <remarks>
		/// This value should never change once the component is published.
		/// </remarks>
		public override int SchemaVersion
		{
			get { return c_nSchemaVersion; }
		}
		#endregion
	}
}
