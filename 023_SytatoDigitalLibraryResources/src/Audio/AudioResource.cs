/*
 * Audio is an immutable record of one audio clip, and AudioResource is the public face of an audio
 * resource that forwards every call to its AudioResourceCore. Property reads and GetAudio run
 * inside a KeepAliveScope on this resource. Returned streams are wrapped with KeepAliveStream.Wrap
 * so they stay tied to this resource. To reach a clip, a caller passes a reference to TryGetAudio,
 * which first brings it to the milestone data type, or calls GetAudio with a reference already of
 * that type; the resulting Audio is then passed to one of the stream methods.
 */
using System;
using System.IO;
using System.Linq;

using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Audio
{
	/// <summary>
	/// Values are stored exactly as passed: nothing is validated, and StartTime and AudioLength are
	/// copied straight from the database row.
	/// </summary>
	public sealed class Audio
	{
		private readonly string								m_strTitle;
		private readonly string								m_strFileName;
		private readonly int								m_nStartTime;
		private readonly int								m_nAudioLength;
		private readonly DataTypeReference					m_dtrReference;
		private readonly string								m_strResourceId;

		public Audio( string strTitle, string strFileName, int nStartTime, int nAudioLength, DataTypeReference dtrReference
														, string strResourceId )
		{
			m_strTitle			= strTitle;
			m_strFileName		= strFileName;
			m_nStartTime		= nStartTime;
			m_nAudioLength		= nAudioLength;
			m_dtrReference		= dtrReference;
			m_strResourceId		= strResourceId;
		}

		public string					Title			{ get { return m_strTitle; } }
		public string					FileName		{ get { return m_strFileName; } }
		public int						StartTime		{ get { return m_nStartTime; } }
		public int						AudioLength		{ get { return m_nAudioLength; } }
		public DataTypeReference		Reference		{ get { return m_dtrReference; } }
		public string					ResourceId		{ get { return m_strResourceId; } }
	}

	public sealed class AudioResource : Core.StandardResource
	{
		private readonly AudioResourceCore						m_core;

		public DataType MilestoneDataType
		{
			get
			{
				using( new KeepAliveScope( this ) )
					return Core.MilestoneDataType;
			}
		}

		public bool TryGetAudio( DataTypeReference reference, out Audio audio )
		{
			audio = null;
			DataType dtMilestone = MilestoneDataType;
			// A reference is accepted as is when no milestone type is defined or it already has
			// that type; otherwise it is replaced by the first result of converting it. If the
			// conversion yields nothing, audio stays null and the method returns false.
			if( reference != null && ( dtMilestone == null || reference.DataType == dtMilestone
				|| ( DataTypeUtility.CanConvertTo( reference, dtMilestone ) && ( reference = DataTypeUtility.ConvertTo(reference, dtMilestone).FirstOrDefault() ) != null )))
			{
				audio = GetAudio( reference );
			}
			return audio != null;
		}

		/// <summary>
		/// The resource's own ResourceId is passed down so the returned Audio records which
		/// resource it came from; null comes back when no milestone matches.
		/// </summary>
		public Audio GetAudio( DataTypeReference dtrAudio )
		{
			if( dtrAudio == null )
				throw new ArgumentNullException( "dtrAudio" );

			using( new KeepAliveScope( this ) )
				return Core.GetAudio( dtrAudio, ResourceId );
		}

		public Stream GetAudioStream( Audio audio )
		{
			if( audio == null )
				throw new ArgumentNullException( "audio" );

			return KeepAliveStream.Wrap( Core.GetAudioStream( audio ), this );
		}

		/// <summary>
		/// Core opens the volume file with the clip's file name and its extension changed to asx.
		/// </summary>
		public Stream GetAsxStream( Audio audio )
		{
			if( audio == null )
				throw new ArgumentNullException( "audio" );

			return KeepAliveStream.Wrap( Core.GetAsxStream( audio ), this );
		}

		/// <summary>
		/// Same as GetAsxStream, but with the extension changed to smi.
		/// </summary>
		public Stream GetSmiStream( Audio audio )
		{
			if( audio == null )
				throw new ArgumentNullException( "audio" );

			return KeepAliveStream.Wrap( Core.GetSmiStream( audio ), this );
		}

		public override string ResourceId
		{
			get
			{
				using( new KeepAliveScope( this ) )
					return m_core.ResourceId;
			}
		}

		public override string Version
		{
			get
			{
				using( new KeepAliveScope( this ) )
					return m_core.ResourceVersion;
			}
		}

		protected override Stream OpenBaggageCore(string strPath)
		{
			return KeepAliveStream.Wrap( m_core.GetBaggageStream( strPath ), this );
		}

		protected override IResourceMetadata GetResourceMetadata()
		{
			using( new KeepAliveScope( this ) )
				return m_core.GetResourceMetadata();
		}

		/// <summary>
		/// The core's method groups are handed over as delegates, so the shared helper reads the
		/// document XML and baggage through this volume.
		/// </summary>
		protected override byte[] GetCoverImage()
		{
			using( new KeepAliveScope( this ) )
			{
				return Sytato.DigitalLibrary.Resources.Core.Ldls3XmlMetadataResource.GetCoverImage( m_core.GetResourceDocumentXml, m_core.GetBaggageStream );
			}
		}

		/// <summary>
		/// Only AudioResourceCore.CreateShim calls this, so each shim wraps exactly the core that
		/// created it.
		/// </summary>
		internal AudioResource( AudioResourceCore core )
		{
			m_core = core;
		}

		private AudioResourceCore Core
		{
			get { return m_core; }
		}
	}
}
