/*
 * Loads read-only snapshots of name records through an IConnector, running every query inside the
 * constructors so each object is fully populated when it is created. A NamedBy reads its preferred
 * flag and name id, then builds a Name from that id. Building the Name loads its key, rank,
 * optional source lemma, labels for the user's language or a fallback language, definitions and
 * pronunciation aids. Only after the Name is complete does the NamedBy read its data type
 * references. Fields are readonly and never change after construction.
 */
#region Using Directives

using System;
using System.Data;
using System.Collections.ObjectModel;
using Wintellect.PowerCollections;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;

#endregion

namespace Sytato.DigitalLibrary.Resources.SemanticDataResources
{
    public sealed class Name: IEquatable<Name>
    {
        /// <summary>
        /// The limit of one row means only the first match for the record id is read.
        /// </summary>
        private const string c_strSqlGetNameInfo = 
            "select NameKey, Rank, SourceLemmaId from Names where Id = @RecordId limit 1;";

        /// <summary>
        /// Filtered by a single language so the constructor can try the user's language first and
        /// then the fallback language.
        /// </summary>
        private const string c_strSqlGetLabels = 
            "select IsPrimaryForm, Text, Title from NameLabels where NameId = @RecordId and Language = @UserLanguage;";

        private const string c_strSqlGetDefinitions = 
            "select Language, Text from Definitions where NameId = @RecordId;";

        private const string c_strSqlGetPronunciationAids = 
            "select Language, Text from NamePronunciationAids where NameId = @RecordId;";

        /// <summary>
        /// Holds the NameKey column, not the numeric record id, and is the only value used for
        /// equality and hashing.
        /// </summary>
        private readonly string m_strId;
        private readonly double m_fRank;
        private readonly Lemma m_lemmaSource;
        private readonly ReadOnlyCollection<NameLabel> m_listLabels;
        private readonly ReadOnlyCollection<LanguageText> m_listDefinitions;
        private readonly ReadOnlyCollection<LanguageText> m_listPronunciationAids;

        /// <summary>
        /// Precondition: a Names row with this id must exist, because Verify.IsTrue fails when the
        /// first Read finds nothing.
        /// </summary>
        internal Name(IConnector conn, long nRecordId, SemanticDataResourceMetadata metadata)
        {
            if (conn == null)
                throw new ArgumentNullException("conn");

            if (metadata == null)
                throw new ArgumentNullException("metadata");

            long? nSourceLemmaId;

            using (IDataReader dr = conn.ExecuteReader(c_strSqlGetNameInfo, "RecordId", nRecordId))
            {
                Verify.IsTrue(dr.Read());

                m_strId = dr.GetString(0);
                m_fRank = dr.GetDouble(1);
                // Read as nullable, so a missing lemma id leaves SourceLemma null instead of
                // failing.
                nSourceLemmaId = dr.GetValue<long?>(2);
            }

            // The lemma is loaded eagerly, so constructing a Name also runs the lemma's own
            // queries.
            if (nSourceLemmaId != null)
                m_lemmaSource = new Lemma(conn, nSourceLemmaId.Value, metadata);

            // Example: for "fr" that is supported but has no rows for this name, a second query
            // with FallbackLanguage runs. For unsupported "fr", only the fallback query runs. If
            // the fallback also has no rows, Labels is empty rather than null.
            string strLang = Culture.Current.LanguageName.Language;

            //Load the labels for the current language, and use the labels of the
            //fallback language if the current language is not supported or has no labels.
            if (metadata.SupportedUserLanguages.Contains(strLang))
            {
                m_listLabels =
                    conn.ExecuteReader(c_strSqlGetLabels, "RecordId", nRecordId, "UserLanguage", strLang)
                        .DisposeAfter(reader => reader.ReadToEnd(
                            r => new NameLabel(r.GetBoolean(0), r.GetString(1), r.GetValue<string>(2))));

                if (m_listLabels.Count == 0)
                {
                    m_listLabels =
                        conn.ExecuteReader(c_strSqlGetLabels, "RecordId", nRecordId, "UserLanguage", metadata.FallbackLanguage)
                            .DisposeAfter(reader => reader.ReadToEnd(
                                r => new NameLabel(r.GetBoolean(0), r.GetString(1), r.GetValue<string>(2))));
                }
            }
            else
            {
                m_listLabels =
                    conn.ExecuteReader(c_strSqlGetLabels, "RecordId", nRecordId, "UserLanguage", metadata.FallbackLanguage)
                        .DisposeAfter(reader => reader.ReadToEnd(
                            r => new NameLabel(r.GetBoolean(0), r.GetString(1), r.GetValue<string>(2))));
            }

            // Definitions and pronunciation aids are not filtered by language, so every row is
            // kept with its own language tag.
            m_listDefinitions =
                conn.ExecuteReader(c_strSqlGetDefinitions, "RecordId", nRecordId)
                    .DisposeAfter(reader => reader.ReadToEnd(
                        r => new LanguageText(r.GetString(0), r.GetString(1))));

            m_listPronunciationAids =
                conn.ExecuteReader(c_strSqlGetPronunciationAids, "RecordId", nRecordId)
                    .DisposeAfter(reader => reader.ReadToEnd(
                        r => new LanguageText(r.GetString(0), r.GetString(1))));
        }

        public string Id { get { return m_strId; } }
        public double Rank { get { return m_fRank; } }
        public Lemma SourceLemma { get { return m_lemmaSource; } }
        public ReadOnlyCollection<NameLabel> Labels { get { return m_listLabels; } }
        public ReadOnlyCollection<LanguageText> Definitions { get { return m_listDefinitions; } }
        public ReadOnlyCollection<LanguageText> PronunciationAids { get { return m_listPronunciationAids; } }

        #region IEquatable<Name> Members

        /// <summary>
        /// Rank, labels and the other loaded data play no part, so two Names with the same key are
        /// equal.
        /// </summary>
        public bool Equals(Name other)
        {
            return other != null && m_strId == other.m_strId;
        }

        #endregion

        public override bool Equals(object obj)
        {
            return Equals(obj as Name);
        }

        /// <summary>
        /// Uses the same key as Equals, so equal Names always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return m_strId.GetHashCode();
        }
    }

    /// <summary>
    /// Links a Name to a set of data type references, with a flag marking whether this naming is
    /// the preferred one.
    /// </summary>
    public sealed class NamedBy: IEquatable<NamedBy>
    {
        private const string c_strSqlGetNamedByInfo = 
            "select IsPreferred, NameId from NamedBys where Id = @RecordId limit 1;";

        private const string c_strSqlGetReferences = 
            "select DataType, Reference from DataTypeReferences where NamedById = @RecordId;";

        private readonly bool m_bIsPreferred;
        private readonly Name m_name;
        private readonly ReadOnlyCollection<DataTypeReference> m_listReferences;

        internal NamedBy(IConnector conn, long nRecordId, SemanticDataResourceMetadata metadata)
        {
            if (conn == null)
                throw new ArgumentNullException("conn");

            if (metadata == null)
                throw new ArgumentNullException("metadata");

            long nNameId;

            // Precondition: a NamedBys row with this id must exist, or Verify.IsTrue fails.
            using (IDataReader dr = conn.ExecuteReader(c_strSqlGetNamedByInfo, "RecordId", nRecordId))
            {
                Verify.IsTrue(dr.Read());

                m_bIsPreferred = dr.GetBoolean(0);
                nNameId = dr.GetInt64(1);
            }

            // Runs after the first reader is disposed, so the Name's queries do not overlap an
            // open reader.
            m_name = new Name(conn, nNameId, metadata);

            // Each row's DataType text selects a registered data type from DataTypeManager, and
            // that data type turns the raw bytes into a DataTypeReference.
            m_listReferences =
                conn.ExecuteReader(c_strSqlGetReferences, "RecordId", nRecordId)
                    .DisposeAfter(reader => reader.ReadToEnd(
                                                r => DataTypeManager.Instance.DataTypes[reader.GetString(0)].LoadReference(reader.GetValue<byte[]>(1))));

        }

        public bool IsPreferred { get { return m_bIsPreferred; } }
        public Name Name { get { return m_name; } }
        public ReadOnlyCollection<DataTypeReference> References { get { return m_listReferences; } }

        #region IEquatable<NamedBy> Members

        public bool Equals(NamedBy other)
        {
            // Name and the reference list are compared by object identity, not by value. Two
            // NamedBy objects loaded separately from the same record therefore differ.
            return other != null && m_bIsPreferred == other.m_bIsPreferred && (object) m_name == (object) other.m_name && m_listReferences == other.m_listReferences;
        }

        #endregion

        public override bool Equals(object obj)
        {
            return Equals(obj as NamedBy);
        }

        public override int GetHashCode()
        {
            // Combines the same three members that Equals compares, so identical instances give
            // identical hashes.
            return HashCodeUtility.CombineHashCodes(m_bIsPreferred.GetHashCode(), m_name.GetHashCode(), m_listReferences.GetHashCode());
        }
    }
}
