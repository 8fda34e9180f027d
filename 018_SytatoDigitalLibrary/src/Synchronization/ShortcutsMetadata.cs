namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Container object representing Shortcuts metadata.
	/// </summary>
	public sealed class ShortcutsMetadata : SyncItemMetadata
	{
		#region Constants
		private const string c_strItemType = "Shortcuts";
		private const int c_nSchemaVersion = 3;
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
			// Overwrite means a conflicting shortcuts item replaces the other copy rather than
			// being kept alongside it.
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
		/// Only content written in schema 2 can be brought up to schema 3 here; the upgrade keeps
		/// the same reader and just relabels it with the current version. Any other version returns
		/// null, which makes TryUpgrade stop and report an upgrade failure.
		/// </summary>
		public override SyncItemUpgrade GetUpgrade(System.Xml.XmlReader reader, int nContentSchemaVersion)
		{
		    switch (nContentSchemaVersion)
		    {
		        case 2:
		            return new SyncItemUpgrade(SchemaVersion, reader);

		        default:
		            return null;
		    }
		}
		#endregion
	}
}
