using System.Xml;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Base class for the content of a legacy sync item type; the derived type is the content itself.
	/// </summary>
	/// <typeparam name="T">The derived content type.</typeparam>
	public abstract class SyncItemContentBase<T> where T : SyncItemContentBase<T>, new()
	{
		/// <summary>
		/// Loads the content of a sync item, upgrading it to the schema version of the metadata first.
		/// </summary>
		/// <returns>The content, or null if its schema is newer than the metadata's or it can't be read.</returns>
		public static T Load( ISyncItem syncItem, SyncItemMetadata metadata, ISyncDownloadContext context )
		{
			XmlReader reader;
			if( !SyncItemSerializationUtility.TryUpgrade( metadata.SchemaVersion, metadata.GetUpgrade, syncItem, context, out reader ) )
				return null;

			using( reader )
				return new T().LoadCore( reader, context );
		}

		/// <summary>
		/// Serializes the content, with its schema version, for a sync item.
		/// </summary>
		public byte[] Save( int nSchemaVersion )
		{
			return SyncItemSerializationUtility.Save( (T) this, nSchemaVersion );
		}

		/// <summary>
		/// Reads the content from the (upgraded) content XML; by default it is deserialized by the XmlSerializer.
		/// </summary>
		protected virtual T LoadCore( XmlReader contentReader, ISyncDownloadContext context )
		{
			return SyncItemSerializationUtility.Load<T>( contentReader, context );
		}
	}
}
