namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Container object representing text alignment metadata.
	/// </summary>
	public sealed class TextAlignmentMetadata : SyncItemMetadata
	{
		#region Private member data
		/// <summary>
		/// With no GetUpgrade override, only content already at schema 1 is known to load through
		/// this metadata.
		/// </summary>
		private const int c_nSchemaVersion = 1;
		private const string c_strItemType = "TextAlignment";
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
			// Conflicting text alignment items are resolved by overwriting.
			get { return ConflictResolutionStrategy.Overwrite; }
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
