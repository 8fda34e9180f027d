using Sytato.DigitalLibrary.Resources.SemanticDataResources;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.Places
{
	/// <summary>
	/// A biblical place, loaded in its constructor from the Places row with the given id: the Bk id is
	/// looked up first so the base class can initialise, then the preferred name is read as PlaceLabel
	/// reads it.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class Place : BkObject
	{
		public Place(IConnector conn, long nRecordId, SemanticDataResourceMetadata metadata)
			: base(conn, conn.ExecuteScalar<long>(c_strSqlGetBkId, "RecordId", nRecordId), metadata)
		{
			m_strPreferredName = SemanticDataResourcesUtility.GetPreferredName(conn, "PlaceId", nRecordId, metadata);
		}

		/// <summary>The name intended to be shown to the user.</summary>
		public override string PreferredName { get { return m_strPreferredName; } }

		private const string c_strSqlGetBkId = "select BkId from Places where Id = @RecordId limit 1;";

		private readonly string m_strPreferredName;
	}
}
