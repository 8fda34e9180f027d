using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.SemanticDataResources {
	/// <summary>
	/// A lemma that names a semantic data object (a row of its Lemmas table), identified by its
	/// record id.
	/// </summary>
	public sealed class Lemma {
		public Lemma( IConnector conn, long nRecordId, SemanticDataResourceMetadata metadata ) {
			m_nRecordId = nRecordId;
		}

		/// <summary>The id of the Lemmas row.</summary>
		public long RecordId { get { return m_nRecordId; } }

		private readonly long m_nRecordId;
	}
}
