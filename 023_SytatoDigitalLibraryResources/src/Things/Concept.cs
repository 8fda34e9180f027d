using System;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.SemanticDataResources;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.Things {
	/// <summary>
	/// Unset members place no restriction on the search.
	/// </summary>
	public sealed class RealiaQuery {
		/// <summary>
		/// String, partial matching (use * to find *bob*)
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Restrict results to single language only
		/// </summary>
		public LanguageName? Language { get; set; }

		/// <summary>
		/// Realias related to given reference (like all realia in given article)
		/// </summary>
		public DataTypeReference Reference { get; set; }

		/// <summary>
		/// Maximum number of results to bring back
		/// </summary>
		public int? MaxResults { get; set; }

		/// <summary>
		/// Return the realia with text of each matching name and alias clusters.
		/// Note: You likely don't need this, because a name or alias with matching text will be related to the realia
		/// </summary>
		public bool WantMatchingText { get; set; }
	}

	[ObjectiveCVisible]
	public sealed class Thing : Realia {
		/// <summary>
		/// The base call runs before the null checks below, so a null connector fails inside the
		/// base call instead of throwing ArgumentNullException.
		/// </summary>
		internal Thing( IConnector conn, long nRecordId, SemanticDataResourceMetadata metadata ) :
		    base( conn, conn.ExecuteScalar<long>( c_strSqlGetRealiaId, "RecordId", nRecordId ), metadata ) {
			if( conn == null )
				throw new ArgumentNullException( "conn" );

			if( metadata == null )
				throw new ArgumentNullException( "metadata" );

			// Artifacts are matched by ThingTypeId, so this lists the realia whose artifacts name
			// this thing as their type.
			using( var reader = conn.ExecuteReader( c_strSqlGetArtifacts, "RecordId", nRecordId ) ) {
				m_listArtifactInstanceIds = reader.ReadToEnd( readerLocal => readerLocal.GetString( 0 ) );
			}
		}

		/// <summary>
		/// SemanticDataKeys for thing's artifact realias
		/// </summary>
		public ReadOnlyCollection<string> ArtifactInstanceIds { get { return m_listArtifactInstanceIds; } }

		/// <summary>
		/// A thing has no separate preferred-name lookup; the primary label is used in every
		/// language.
		/// </summary>
		public override string PreferredName { get { return PrimaryLabel; } }

		private readonly ReadOnlyCollection<string> m_listArtifactInstanceIds;

		const string c_strSqlGetRealiaId = "select RealiaId from Things where Things.Id = @RecordId limit 1;";

		const string c_strSqlGetArtifacts =
			@"
			select SemanticData.SemanticDataKey from Artifacts
				inner join Realia on Artifacts.RealiaId = Realia.Id
				inner join Bk on Realia.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where Artifacts.ThingTypeId = @RecordId;";
	}
}
