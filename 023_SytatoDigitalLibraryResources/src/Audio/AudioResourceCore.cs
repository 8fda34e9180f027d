/*
 * Backs AudioResource with data from an encrypted volume: clip rows come from the audio.db
 * database and clip files are opened from the volume itself. The constructor reads the
 * driver-specific XML once to find the milestone data type. GetAudio resolves a reference to a
 * clip row, and the stream methods open the clip's file or its asx or smi companion by file name.
 */
using System.IO;
using System.Xml.Linq;

using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.Audio
{
	internal sealed class AudioResourceCore : EncryptedVolumeResourceCore
	{
		private readonly DataType						m_dt;

		protected override Resource CreateShim()
		{
			return new AudioResource( this );
		}

		internal DataType MilestoneDataType
		{
			get { return m_dt; }
		}

		internal Audio GetAudio( DataTypeReference dtrAudio, string strResourceId )
		{
			// Finds a milestone of the same data type whose range overlaps the request, treating
			// ranges as half-open. A request of [10,20) matches a row [15,30) because 15 < 20 and
			// 30 > 10. It does not match [20,25), because 20 < 20 is false. Only the first row
			// read is used, and null is returned when none match.
			using( var connector = CreateConnector() )
			using( connector.OpenConnection() )
			using( var reader = connector.ExecuteReader(
				@"
					select Filename, StartTime, AudioLength, DataType, Reference
					from AudioMilestoneEntity
					where DataType = @DataType and ReferenceStartSortKey < @PastEndSortKey and ReferencePastEndSortKey > @StartSortKey",
				"@DataType", dtrAudio.DataType.Name, "@PastEndSortKey", dtrAudio.GetPastEndSortKey(), "@StartSortKey", dtrAudio.GetStartSortKey() ) )
			{
				if( reader.Read() )
				{
					string strFileName, strReferenceDataType;
					int nStartTime, nAudioLength;
					byte[] rgbReference;
					reader.GetValues( out strFileName, out nStartTime, out nAudioLength, out strReferenceDataType, out rgbReference );
					// The stored reference is rebuilt through the data type named in the row,
					// which can differ from the requested type.
					var dtr = DataTypeManager.Instance.DataTypes[strReferenceDataType].LoadReference( rgbReference );
					// The title is the file name without its extension, so "intro.mp3" gives
					// "intro".
					return new Audio( Path.GetFileNameWithoutExtension( strFileName ), strFileName, nStartTime, nAudioLength, dtr, strResourceId );
				}
			}
			return null;
		}

		internal Stream GetAudioStream( Audio audio )
		{
			return Volume.OpenStream( audio.FileName );
		}

		internal Stream GetAsxStream( Audio audio )
		{
			return Volume.OpenStream( Path.ChangeExtension( audio.FileName, "asx" ) );
		}

		internal Stream GetSmiStream( Audio audio )
		{
			return Volume.OpenStream( Path.ChangeExtension( audio.FileName, "smi" ) );
		}

		internal AudioResourceCore( EncryptedVolume volume )
			: base( volume )
		{
			SetDatabaseName( "audio.db" );

			// get milestone type
			using( var reader = GetDriverSpecificXml() )
			{
				XElement xmlMetadata = XDocument.Load( reader ).Element( "audio-metadata" );
				// With no audio-metadata element or no milestone-data-type attribute, m_dt stays
				// null, and TryGetAudio then accepts references of any type unconverted.
				string strMilestoneDataType = xmlMetadata != null ? (string) xmlMetadata.Attribute( "milestone-data-type" ) : null;
				m_dt = strMilestoneDataType != null ? DataTypeManager.Instance.DataTypes[strMilestoneDataType] : null;
			}
		}
	}
}
