namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Container object representing visual markup metadata.
	/// </summary>
	public sealed class VisualMarkupMetadata : SyncItemMetadata
	{
		#region Private member data
		private const int c_nSchemaVersion = 4;
        private const string c_strItemType = "VisualMarkup";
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
			// Conflicting markup items are resolved by overwriting.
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

		#region Public methods
		/// <summary>
		/// Upgrades go one step at a time, from 2 to 3 and then 3 to 4, with TryUpgrade calling
		/// this once per step. Content at schema 1 returns null and fails. A new version needs its
		/// own step case here.
		/// </summary>
		public override SyncItemUpgrade GetUpgrade(System.Xml.XmlReader reader, int nContentSchemaVersion)
		{
			switch (nContentSchemaVersion)
			{
				case 2:
					return new SyncItemUpgrade(3, reader);
				case 3:
					return new SyncItemUpgrade(4, reader);
				default:
					return null;
			}
		}
		#endregion
	}
}
