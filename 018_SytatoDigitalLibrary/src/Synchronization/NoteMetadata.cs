/*
 * Describes Notes sync items, which are duplicated on conflict and currently use schema version 4.
 * GetUpgrade moves content up by one version per call: versions 1 and 2 are relabelled with the
 * same reader, while version 3 rewrites its XML before becoming version 4.
 */
using System.Xml;
using System.Xml.Linq;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Synchronization
{
	public sealed class NoteMetadata : SyncItemMetadata
	{
		/// <summary>
		/// The Kind value that marks a note as unattached in the version 3 to 4 upgrade.
		/// </summary>
		const long c_NoteKindUnattached = 1L;
		const int c_nSchemaVersion = 4;
		const string c_strItemType = "Notes";

		static readonly Logger Log = LogManager.GetLogger("NoteMetadata");

		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			get { return ConflictResolutionStrategy.Duplicate; }
		}


		public override string ItemType
		{
			get { return NoteMetadata.c_strItemType; }
		}


		public override int SchemaVersion
		{
			get { return NoteMetadata.c_nSchemaVersion; }
		}


		public override SyncItemUpgrade GetUpgrade(XmlReader reader, int nContentSchemaVersion)
		{
			switch (nContentSchemaVersion)
			{
				case 1:
					return new SyncItemUpgrade(2, reader);

				case 2:
					return new SyncItemUpgrade(3, reader);

				case 3:
					// Loads the subtree into memory so the XML can be edited before it is handed
					// on through a new reader.
					var document = XDocument.Load(reader.ReadSubtree());
					if (document.Root == null)
					{
						// Each missing element is logged and gives null, meaning no upgrade is
						// made.
						Log.Error("Note content missing root element: {0}", document);
						return null;
					}

					var content = document.Root.Element("Content");
					if (content == null)
					{
						Log.Error("Note content missing Content element: {0}", document);
						return null;
					}

					long? kind = (long?)content.Element("Kind");
					if (kind == null)
					{
						Log.Error("Note content missing Kind element: {0}", document);
						return null;
					}

					// For an unattached note, the Data text moves into a new UserTitle element at
					// the end of Content. For example, Kind 1 with Data "Prayer" becomes UserTitle
					// "Prayer" with no Data element; other kinds pass through unchanged.
					if (kind == NoteMetadata.c_NoteKindUnattached)
					{
						var data = content.Element("Data");
						if (data == null)
						{
							Log.Error("Note content missing Data element: {0}", document);
							return null;
						}

						content.Add(new XElement("UserTitle", (string)data));
						data.Remove();
					}

					return new SyncItemUpgrade(4, document.CreateReader());
			}

			return null;
		}
	}
}
