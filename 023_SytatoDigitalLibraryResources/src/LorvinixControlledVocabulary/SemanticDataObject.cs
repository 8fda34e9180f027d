/*
 * Loads one semantic-data record through a connector when constructed: the Id, rank and inverse
 * pericope frequency come from the SemanticData row, then the labels come from the Labels table in
 * the culture's language or a fallback language. The loaded values sit in read-only fields, so
 * each instance reflects the record as it was at construction. Equality and hashing use the Id
 * alone, and GetEfIpf combines the stored inverse frequency with counts the caller supplies.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary {
    public abstract class SemanticDataObject : IEquatable<SemanticDataObject> {
        private const string c_strSqlGetSemanticDataInfo = "select SemanticDataKey, Rank, InversePericopeFrequency from SemanticData where Id = @RecordId limit 1;";

        private readonly string m_strId;
        private readonly double m_fRank;
        private readonly double m_fInversePericopeFrequency;
        private readonly ReadOnlyCollection<string> m_listLabels;

        protected SemanticDataObject(
            IConnector conn,
            long   nRecordId,
            LorvinixControlledVocabularyResourceMetadata metadata,
            Culture culture
        ) {
            if (conn == null) {
                throw new ArgumentNullException(nameof(conn));
            }

            if (metadata == null) {
                throw new ArgumentNullException(nameof(metadata));
            }

            // The query is limited to one row, and columns are read by position, so their order
            // must match the select list: key, rank, then inverse frequency.
            using (IDataReader reader = conn.ExecuteReader(c_strSqlGetSemanticDataInfo, "RecordId", nRecordId)) {
                Verify.IsTrue(reader.Read());
                m_strId                    = reader.GetString(0);
                m_fRank                    = reader.GetDouble(1);
                m_fInversePericopeFrequency = reader.GetDouble(2);
            }

            // The first reader is disposed before the label queries run.
            m_listLabels = GetLabelsForCulture(conn, nRecordId, metadata, culture);
        }

        public string Id {
            get { return m_strId; }
        }

        public double Rank {
            get { return m_fRank; }
        }

        public ReadOnlyCollection<string> Labels {
            get { return m_listLabels; }
        }

        public string PrimaryLabel {
            // Returns the first label in the order the query returned them, or an empty string
            // when neither language produced a label.
            get { return m_listLabels.FirstOrDefault(string.Empty); }
        }

        public BibleKnowledgebaseReference CreateReference() {
            return CommonDataTypes.BibleKnowledgebase.CreateReference(m_strId);
        }

        public override int GetHashCode() {
            return m_strId.GetHashCode();
        }

        public override bool Equals(object obj) {
            return Equals(obj as SemanticDataObject);
        }

        /// <summary>
        /// Records are equal when their Ids match, and rank and labels are ignored. This keeps
        /// Equals consistent with GetHashCode.
        /// </summary>
        public bool Equals(SemanticDataObject other) {
            return other != null && other.m_strId == m_strId;
        }

        public static bool operator ==(SemanticDataObject left, SemanticDataObject right) {
            return ObjectImpl.OperatorEquality(left, right);
        }

        public static bool operator !=(SemanticDataObject left, SemanticDataObject right) {
            return ObjectImpl.OperatorInequality(left, right);
        }

        public double GetEfIpf(int nEntityCount, int nTotalEntityCount) {
            // Both counts are cast before dividing so that integer division does not truncate. For
            // example, 3 of 10 entities with an inverse frequency of 2.0 gives 0.3 * 2.0 = 0.6,
            // whereas 3 / 10 in int would be 0. A zero total yields Infinity or NaN rather than an
            // exception.
            return (double) nEntityCount / (double) nTotalEntityCount * m_fInversePericopeFrequency;
        }

        private static ReadOnlyCollection<string> GetLabelsForCulture(
            IConnector            connector,
            long                  recordId,
            LorvinixControlledVocabularyResourceMetadata metadata,
            Culture culture
        ) {
            ReadOnlyCollection<string> ls = null;

            string userLanguage = culture.LanguageName.Language;

            // Only supported languages are queried; otherwise ls stays null and the fallback below
            // runs.
            if (metadata.SupportedUserLanguages.Contains(userLanguage)) {
                const string sql = "select Text from Labels where SemanticDataId = @RecordId and Language = @UserLanguage;";

                IDataReader r = connector.ExecuteReader(sql, "RecordId", recordId, "UserLanguage", userLanguage);
                ls = r.DisposeAfter(reader => reader.ReadToEnd(d => d.GetString(0)));
            }

            // Runs when the user language is unsupported (ls null) and also when it is supported
            // but has no labels. The same SQL is reused with the fallback language bound to
            // @UserLanguage, and that result is returned even if it is empty.
            if (ls.IsNullOrEmpty()) {
                const string sql = "select Text from Labels where SemanticDataId = @RecordId and Language = @UserLanguage;";

                IDataReader r = connector.ExecuteReader(sql, "RecordId", recordId, "UserLanguage", metadata.FallbackLanguage);
                ls = r.DisposeAfter(reader => reader.ReadToEnd(d => d.GetString(0)));
            }

            return ls;
        }
    }
}
