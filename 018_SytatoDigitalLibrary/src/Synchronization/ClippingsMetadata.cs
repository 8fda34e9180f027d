/*
 * Describes Clippings sync items: on conflict they are duplicated, and the current schema is
 * version 2.
 */
namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Descriptor for clippings.
	/// </summary>
	public sealed class ClippingsMetadata : SyncItemMetadata
	{
		const string c_strItemType = "Clippings";
		const int c_nSchemaVersion = 2;

		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			get { return ConflictResolutionStrategy.Duplicate; }
		}


		public override string ItemType
		{
			get { return ClippingsMetadata.c_strItemType; }
		}


		public override int SchemaVersion
		{
			get { return ClippingsMetadata.c_nSchemaVersion; }
		}


		/// <summary>
		/// Version 1 content is relabelled as version 2 using the same reader, with no change to
		/// the XML; any other version gets null.
		/// </summary>
		public override SyncItemUpgrade GetUpgrade(System.Xml.XmlReader reader, int nContentSchemaVersion)
		{
			switch (nContentSchemaVersion)
			{
				case 1:
					return new SyncItemUpgrade(2, reader);
			}

			return null;
		}
	}
}
