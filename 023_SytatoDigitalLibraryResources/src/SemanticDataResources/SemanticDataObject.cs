/*
 * Loads one semantic data record through an IConnector and exposes it as read-only values. The
 * constructor does all the work: it reads the key, rank and inverse pericope frequency, then the
 * labels, external links, related Bk keys and related concept keys. Labels and links are read in
 * the current culture's language when the metadata supports it, and otherwise in the metadata's
 * fallback language. Objects are compared only by their string key, and GetEfIpf combines an
 * entity frequency with the stored inverse frequency.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.SemanticDataResources
{
   public abstract class SemanticDataObject : IEquatable<SemanticDataObject>
   {
      /// <summary>
      /// Runs five queries, or six when the user language is supported but has no labels, all keyed
      /// by the numeric nRecordId; the numeric id itself is not stored.
      /// </summary>
      protected SemanticDataObject(IConnector conn, long nRecordId, SemanticDataResourceMetadata metadata)
      {
         if (conn == null)
            throw new ArgumentNullException("conn");

         if (metadata == null)
            throw new ArgumentNullException("metadata");

         using (IDataReader reader = conn.ExecuteReader(c_strSqlGetSemanticDataInfo, "RecordId", nRecordId))
         {
            // A matching row must exist; the column ordinals 0 to 2 follow the select list order
            // in c_strSqlGetSemanticDataInfo.
            Verify.IsTrue(reader.Read());
            // The key kept as Id comes from the SemanticDataKey column, not from nRecordId.
            m_strId = reader.GetString(0);
            m_fRank = reader.GetDouble(1);
            m_fInversePericopeFrequency = reader.GetDouble(2);
         }

         // Only the language part of the current culture is used, and it is tested against the
         // metadata's supported list.
         string strUserLanguage = Culture.Current.LanguageName.Language;

         if (metadata.SupportedUserLanguages.Contains(strUserLanguage))
         {
            m_listLabels = conn.ExecuteReader(c_strSqlGetLabels, "RecordId", nRecordId, "UserLanguage", strUserLanguage)
               .DisposeAfter(reader => reader.ReadToEnd(record => record.GetString(0)));

            // Only labels get a second try in the fallback language; external links stay empty if
            // the user language has none.
            if (m_listLabels.Count == 0)
            {
               m_listLabels = conn.ExecuteReader(c_strSqlGetLabels, "RecordId", nRecordId, "UserLanguage", metadata.FallbackLanguage)
                  .DisposeAfter(reader => reader.ReadToEnd(record => record.GetString(0)));
            }

            m_listExternalLinks = conn.ExecuteReader(c_strSqlGetExternalLinks, "RecordId", nRecordId, "UserLanguage", strUserLanguage)
               .DisposeAfter(reader => reader.ReadToEnd(record => new ExternalLink(record.GetString(0), record.GetString(1), record.GetString(2))));
         }
         else
         {
            m_listLabels = conn.ExecuteReader(c_strSqlGetLabels, "RecordId", nRecordId, "UserLanguage", metadata.FallbackLanguage)
               .DisposeAfter(reader => reader.ReadToEnd(record => record.GetString(0)));

            m_listExternalLinks = conn.ExecuteReader(c_strSqlGetExternalLinks, "RecordId", nRecordId, "UserLanguage", metadata.FallbackLanguage)
               .DisposeAfter(reader => reader.ReadToEnd(record => new ExternalLink(record.GetString(0), record.GetString(1), record.GetString(2))));
         }

         // Related Bk and concept keys are not filtered by language, so both branches above share
         // these two queries.
         m_listRelatedBk = conn.ExecuteReader(c_strSqlGetRelatedBks, "RecordId", nRecordId)
            .DisposeAfter(reader => reader.ReadToEnd(record => record.GetString(0)));

         m_listRelatedConcepts = conn.ExecuteReader(c_strSqlGetRelatedConcepts, "RecordId", nRecordId)
            .DisposeAfter(reader => reader.ReadToEnd(record => record.GetString(0)));
      }

      public string Id
      {
         get { return m_strId; }
      }

      public double Rank
      {
         get { return m_fRank; }
      }

      public ReadOnlyCollection<string> Labels
      {
         get { return m_listLabels; }
      }

      public string PrimaryLabel
      {
         // Yields the first label, or an empty string when no labels were found in either
         // language.
         get { return m_listLabels.FirstOrDefault(string.Empty); }
      }

      public ReadOnlyCollection<ExternalLink> ExternalLinks
      {
         get { return m_listExternalLinks; }
      }

      public ReadOnlyCollection<string> RelatedBk
      {
         get { return m_listRelatedBk; }
      }

      public ReadOnlyCollection<string> RelatedConcepts
      {
         get { return m_listRelatedConcepts; }
      }

      public BibleKnowledgebaseReference CreateReference()
      {
         return CommonDataTypes.BibleKnowledgebase.CreateReference(m_strId);
      }

      public override int GetHashCode()
      {
         // The hash uses only the key, which matches Equals, so equal objects hash alike in
         // dictionaries and sets.
         return m_strId.GetHashCode();
      }

      public override bool Equals(object obj)
      {
         // An object that is not a SemanticDataObject becomes null here and compares unequal.
         return Equals(obj as SemanticDataObject);
      }

      public bool Equals(SemanticDataObject other)
      {
         // Two instances with the same key are equal even if they are different subclasses or hold
         // different labels or ranks.
         return other != null && other.m_strId == m_strId;
      }

      public static bool operator ==(SemanticDataObject left, SemanticDataObject right)
      {
         return ObjectImpl.OperatorEquality(left, right);
      }

      public static bool operator !=(SemanticDataObject left, SemanticDataObject right)
      {
         return ObjectImpl.OperatorInequality(left, right);
      }

      /// <summary>
      /// The cast to double avoids integer division: 3 of 12 entities with an inverse frequency of
      /// 2.0 gives 0.25 × 2.0 = 0.5, where 3 / 12 in integers would be 0; a zero total yields
      /// Infinity or NaN rather than an exception.
      /// </summary>
      public double GetEfIpf(int nEntityCount, int nTotalEntityCount)
      {
         return (nEntityCount / (double)nTotalEntityCount) * m_fInversePericopeFrequency;
      }

      /// <summary>
      /// The limit 1 means only the first matching row is read.
      /// </summary>
      private const string c_strSqlGetSemanticDataInfo = "select SemanticDataKey, Rank, InversePericopeFrequency from SemanticData where Id = @RecordId limit 1;";
      private const string c_strSqlGetLabels = "select Text from Labels where SemanticDataId = @RecordId and Language = @UserLanguage;";
      private const string c_strSqlGetExternalLinks = "select Url, Title, WebsiteTitle from ExternalLinks where SemanticDataId = @RecordId and Language = @UserLanguage;";
      private const string c_strSqlGetRelatedBks = "select BkKey from RelatedBk where SemanticDataId = @RecordId;";
      private const string c_strSqlGetRelatedConcepts = "select ConceptKey from RelatedConcepts where SemanticDataId = @RecordId";

      private readonly string m_strId;
      private readonly double m_fRank;
      private readonly double m_fInversePericopeFrequency;
      private readonly ReadOnlyCollection<string> m_listLabels;
      private readonly ReadOnlyCollection<ExternalLink> m_listExternalLinks;
      private readonly ReadOnlyCollection<string> m_listRelatedBk;
      private readonly ReadOnlyCollection<string> m_listRelatedConcepts;
   }
}
