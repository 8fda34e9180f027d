/*
 * A text-alignment sync source that supplies only TextAlignmentMetadata. The entity lookup and the
 * next item to upload both return null, and the DocumentManager argument is accepted but not kept.
 */
using Sytato.RichText;
using Sytato.DigitalLibrary.Synchronization;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Documents.TextAlignment
{
	public sealed class TextAlignmentSyncItemSource : ConnectorProviderSyncItemSource<TextAlignmentManager, TextAlignmentContent>
	{
		public TextAlignmentSyncItemSource(TextAlignmentManager textAlignmentManager, IConnectorProvider database, DocumentManager documentManager)
			: base(textAlignmentManager, database)
		{
		}

		protected override SyncItemMetadata GetMetadata()
		{
			return new TextAlignmentMetadata();
		}

		protected override SyncEntityBase<TextAlignmentContent> GetSynchronizableEntity(string strSyncId)
		{
			return null;
		}

		protected override ISyncItem OnGetItemToUpload()
		{
			return null;
		}
	}
}
