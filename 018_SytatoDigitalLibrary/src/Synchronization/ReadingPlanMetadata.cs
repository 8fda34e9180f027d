/*
 * Describes ReadingPlan sync items, which are duplicated on conflict and currently use schema
 * version 2.
 */
using System.Xml;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Descriptor for reading plans.
	/// </summary>
	public sealed class ReadingPlanMetadata : SyncItemMetadata
	{
		const int c_nSchemaVersion = 2;
		const string c_strItemType = "ReadingPlan";

		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			get { return ConflictResolutionStrategy.Duplicate; }
		}


		public override string ItemType
		{
			get { return ReadingPlanMetadata.c_strItemType; }
		}


		public override int SchemaVersion
		{
			get { return ReadingPlanMetadata.c_nSchemaVersion; }
		}

		/// <summary>
		/// Version 1 content becomes version 2 through the same, unread reader, without rewriting;
		/// every other version, including the current 2, gets null.
		/// </summary>
		public override SyncItemUpgrade GetUpgrade(XmlReader reader, int nContentSchemaVersion)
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
