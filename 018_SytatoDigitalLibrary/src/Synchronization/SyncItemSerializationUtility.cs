using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// General utilities for <see cref="ISyncItem"/>.
	/// </summary>
	public static class SyncItemSerializationUtility
	{
		/// <summary>
		/// Saves the specified sync content to a repository item.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="content">Content to save in a sync item.</param>
		/// <param name="nSchemaVersion">Version of the schema being written.</param>
		/// <returns>Byte array that may be stored as sync item content in a repository.</returns>
		[SuppressMessage( "Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "2", Justification = "WriteCore validates these arguments" )]
		public static byte[] Save< T >( T content, int nSchemaVersion ) where T : class, new()
		{

			// The content is wrapped with its schema version so that later loads can find the
			// SchemaVersion element ahead of the content.
			var syncItemContent = new SyncItemContent< T > { SchemaVersion = nSchemaVersion, Content = content };
			//Construct simple serializer
			var serializer = new XmlSerializer( typeof( SyncItemContent< T > ) );

			//Serialize one into a memory stream, and return the memory stream bytes.
			using( var stream = new MemoryStream() )
			{
				// The bytes are UTF-16 and carry a matching encoding declaration, so readers must
				// decode them as Unicode and not as UTF-8.
				var sw = new XmlTextWriter( stream, Encoding.Unicode );
				serializer.Serialize( sw, syncItemContent );
				// ToArray copies the whole buffer whatever the position, so the seek has no effect
				// on the bytes returned.
				stream.Seek( 0, SeekOrigin.Begin );
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Loads the sync content from the given XML stream.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="contentReader"></param>
		/// <param name="context"></param>
		/// <returns>New SyncItemContent from underlying byte array</returns>
		[SuppressMessage( "Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1", Justification = "WriteCore validates these arguments" ), SuppressMessage( "Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "2", Justification = "WriteCore validates these arguments" )]
		public static T Load< T >( XmlReader contentReader, ISyncDownloadContext context ) where T : class, new()
		{
			if( contentReader == null )
			{
				throw new ArgumentNullException( "contentReader" );
			}
			if( context == null )
			{
				throw new ArgumentNullException( "context" );
			}
			//Construct simple serializer
			var serializer = new XmlSerializer( typeof( SyncItemContent< T > ) );
			// A deserialization failure is logged and the default, null, is returned rather than
			// thrown, so callers must check for null.
			var result = default( T );
			try
			{
				//Deserialize back.
				result = ( ( SyncItemContent< T > )serializer.Deserialize( contentReader ) ).Content;
			}
			catch( InvalidOperationException ex )
			{
				string error = StringUtility.FormatInvariant( "Error deserializing sync item from repository content - {0}", ex );
				context.LogError( error );
			}

			return result;
		}

		/// <summary>
		/// Attempts to get the content reader pointing at the version of a sync item specified.
		/// </summary>
		/// <param name="nTargetSchemaVersion">Schema version desired.</param>
		/// <param name="fnUpgrade">A delegate that returns an upgraded <see cref="SyncItemUpgrade"/> of a provided schema version and <see cref="XmlReader"/>.</param>
		/// <param name="syncItem"><see cref="ISyncItem"/> to upgrade if necessary.</param>
		/// <param name="context">The <see cref="ISyncDownloadContext"/> that is being used for this sync session.</param>
		/// <param name="upgradedContentReader">The <see cref="XmlReader"/> for the upgraded content of the newest schema version or the current schema version of the given <see cref="ISyncItem"/>.</param>
		/// <returns>False if schema is newer than can be understood.</returns>
		internal static bool TryUpgrade( int nTargetSchemaVersion, Func< XmlReader, int, SyncItemUpgrade > fnUpgrade, ISyncItem syncItem, ISyncDownloadContext context, out XmlReader upgradedContentReader )
		{
			// GetSchemaVersion disposes the reader it is given, so a fresh reader is taken from
			// the item for every pass over the content.
			int nContentSchemaVersion = GetSchemaVersion( () => syncItem.GetReader() );
			//Is the content already in the desired schema?
			if( nContentSchemaVersion == nTargetSchemaVersion )
			{
				upgradedContentReader = syncItem.GetReader();
				return true;
			}
			//Can we even handle the content schema?
			if( nContentSchemaVersion > nTargetSchemaVersion )
			{ //No, schema is newer than we can understand, fail.
				upgradedContentReader = null;
				context.LogInfo( "\tNEW SCHEMA - {0} unable to understand schema version {1}, expecting <= {2}", syncItem, nContentSchemaVersion, nTargetSchemaVersion );
				context.NewSchema = true;
				return false;
			}


			// Each step hands the previous step's reader and version to fnUpgrade. A metadata that
			// relabels the same reader moves straight to its target, while a version-by-version
			// one needs several passes. For example, with content at 2 and a target of 4,
			// VisualMarkupMetadata goes 2 to 3 to 4.
			var upgrade = new SyncItemUpgrade( nContentSchemaVersion, syncItem.GetReader() );
			while( upgrade.Version != nTargetSchemaVersion )
			{ //loop until our desired schema version or failure to upgrade.
				// A step must return a version that makes progress. If it returned the same
				// version again and never null, this loop would not end.
				upgrade = fnUpgrade( upgrade.XmlReader, upgrade.Version );
				if( upgrade == null )
				{
					break;
				}
			}

			// A null step means no path to the target exists, so no reader is handed back.
			upgradedContentReader = upgrade != null ? upgrade.XmlReader : null;
			bool bSuccess = upgradedContentReader != null;
			if( !bSuccess )
			{
				context.LogInfo( "\tUPGRADE FAILURE - {0} unable to upgrade from version {1} - {2}", syncItem, nContentSchemaVersion, nTargetSchemaVersion );
			}
			return bSuccess;
		}

		/// <summary>
		/// Gets the schema version of the specified content reader.
		/// </summary>
		/// <param name="fnContentReader">Underlying stream of data to attempt to read the SchemaVersion from.</param>
		/// <returns></returns>
		internal static int GetSchemaVersion( Func< XmlReader > fnContentReader )
		{
			using( var reader = fnContentReader() )
			{
				// This reads the first SchemaVersion element in document order, so it depends on
				// the version being written before the content. Content with no such element makes
				// the int read throw.
				reader.ReadToFollowing( "SchemaVersion" );
				return reader.ReadElementContentAsInt();
			}
		}
	}
}
