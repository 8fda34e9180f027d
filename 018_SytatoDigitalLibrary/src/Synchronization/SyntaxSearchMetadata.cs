namespace Sytato.DigitalLibrary.Synchronization
{
	
	/// <summary>
	/// Container object representing Syntax Search metadata.
	/// </summary>
	public sealed class SyntaxSearchMetadata : SyncItemMetadata
	{
        private const int c_nSchemaVersion = 2;
        private const string c_strItemType = "SyntaxSearch";

	    /// <summary>
		/// Gets the component conflict resolution strategy.
		/// </summary>
		/// <remarks>
		/// This value should never change once the component is published.
		/// </remarks>
		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			// Conflicting syntax searches are kept as duplicates rather than overwritten.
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

		/// <summary>
		/// Only schema 1 content upgrades, straight to the current schema 2 by relabelling the same
		/// reader. Anything else returns null and ends the upgrade loop as a failure.
		/// </summary>
		public override SyncItemUpgrade GetUpgrade(System.Xml.XmlReader reader, int nContentSchemaVersion)
		{
		    switch (nContentSchemaVersion)
		    {
		        case 1:
		            return new SyncItemUpgrade(c_nSchemaVersion, reader);
		    }

		    return null;
		}
	}
}
