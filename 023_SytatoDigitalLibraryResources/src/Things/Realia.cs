/*
 * Abstract base for realia records. The constructor maps the realia row id to its BkId for
 * BkObject, then eagerly loads domain kinds and lemmas on the same connection, so the connection
 * must be open during construction.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DigitalLibrary.Resources.SemanticDataResources;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.Things
{
	[ObjectiveCVisible]
	public abstract class Realia: BkObject
	{
		private const string c_strSqlGetBkId =
@"select BkId from Realia where Id = @RecordId limit 1;";

		private const string c_strSqlGetDomains =
@"select Type from Domains where RealiaId = @RecordId;";

		private const string c_strSqlGetLemmas =
@"select Id from Lemmas where RealiaId = @RecordId;";

		protected Realia(IConnector conn, long nRecordId, SemanticDataResourceMetadata metadata)
			: base(conn, conn.ExecuteScalar<long>(c_strSqlGetBkId, "RecordId", nRecordId), metadata)
		{
			var readerDomains = conn.ExecuteReader(c_strSqlGetDomains, "RecordId", nRecordId);
			// Each Type string is parsed into a RealiaDomainKind by its enum name.
			m_listDomains = readerDomains.DisposeAfter(reader => reader.ReadToEnd<RealiaDomainKind>(r => EnumUtility.Parse<RealiaDomainKind>(r.GetString(0))));

			var readerLemmas = conn.ExecuteReader(c_strSqlGetLemmas, "RecordId", nRecordId);
			var listLemmaIds = readerLemmas.DisposeAfter(reader => reader.ReadToEnd<long>(r => r.GetInt64(0)));
			// Each lemma is built right away on the same connection and the same metadata.
			m_listLemmas = listLemmaIds.Select(n => new Lemma(conn, n, metadata)).ToList().AsReadOnly();
		}

		public ReadOnlyCollection<RealiaDomainKind> Domains { get { return m_listDomains; } }
		public ReadOnlyCollection<Lemma> Lemmas { get { return m_listLemmas; } }

		private readonly ReadOnlyCollection<RealiaDomainKind> m_listDomains;
		private readonly ReadOnlyCollection<Lemma> m_listLemmas;
	}
}
