/*
 * Loads one family relation instance from the database at construction and exposes it as immutable
 * data. The constructor runs three queries in order. The first reads the relation row, which gives
 * the key of the person the relation starts from, the gender, the display kind and the id of the
 * shared relation definition. The second reads that definition's labels in the user's language or
 * a fallback language. The third reads the data type references attached to the instance. All
 * fields are readonly and set only there, and the properties only read them.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.SemanticDataResources;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.People
{
	public sealed class FamilyRelation
	{
		/// <summary>
		/// Holds the SemanticDataKey of the person on the from side of the relation, reached
		/// through People, Bk and SemanticData, not a key of the relation row itself.
		/// </summary>
		private readonly string m_strRelationId;
		private readonly FamilyRelationGender m_gender;
		private readonly FamilyRelationDisplayKind m_displayKind;
		private readonly ReadOnlyCollection<string> m_listLabels;
		private readonly ReadOnlyCollection<DataTypeReference> m_listReferences;

		private const string c_strSqlGetFamilyRelationData = @"
			select SemanticData.SemanticDataKey, FamilyRelations.Gender, FamilyRelations.DisplayType, FamilyRelations.Id from FamilyRelationInstances
				inner join FamilyRelations on FamilyRelationInstances.FamilyRelationId = FamilyRelations.Id
				inner join People on FamilyRelationInstances.PersonFromId = People.Id
				inner join Bk on People.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where FamilyRelationInstances.Id = @RecordId;";
		private const string c_strSqlGetLabelsForLanguage = @"
			select Text from Labels where FamilyRelationId = @RecordId and Language = @UserLanguage;";
		private const string c_strSqlGetReferences = @"
			select DataType, Reference from DataTypeReferences where FamilyRelationInstanceId = @RecordId;";

		public FamilyRelation(IConnector conn, long nRecordId, SemanticDataResourceMetadata metadata)
		{
			if (conn == null)
				throw new ArgumentNullException("conn");
			if (metadata == null)
				throw new ArgumentNullException("metadata");

			long nFamilyRelationId;
		    using (IDataReader reader = conn.ExecuteReader(c_strSqlGetFamilyRelationData, "RecordId", nRecordId))
		    {
                // The constructor needs a row for this instance id; the result of Read goes to
                // Verify.IsTrue before any column is read.
                Sytato.Utility.Verify.IsTrue(reader.Read());
		        m_strRelationId = reader.GetString(0);
                m_gender = Sytato.Utility.EnumUtility.Parse<FamilyRelationGender>(reader.GetString(1));
                m_displayKind = Sytato.Utility.EnumUtility.Parse<FamilyRelationDisplayKind>(reader.GetString(2));
                // Labels belong to the relation definition, so the label queries use this id,
                // while the reference query later keeps using the instance id nRecordId.
                nFamilyRelationId = reader.GetInt64(3);
		    }

			string strLanguage = Sytato.Globalization.Culture.Current.LanguageName.Language;
            if (metadata.SupportedUserLanguages.Contains(strLanguage))
            {
				IDataReader reader = conn.ExecuteReader(c_strSqlGetLabelsForLanguage, "RecordId", nFamilyRelationId, "UserLanguage", strLanguage);
                m_listLabels = reader.DisposeAfter(r => r.ReadToEnd(rd => rd.GetString(0)));
				// A supported language with no labels for this relation gets a second query. For
				// example, a supported user language with zero label rows retries with
				// metadata.FallbackLanguage.
				if (m_listLabels.Count == 0)
				{
					reader = conn.ExecuteReader(c_strSqlGetLabelsForLanguage, "RecordId", nFamilyRelationId, "UserLanguage", metadata.FallbackLanguage);
					m_listLabels = reader.DisposeAfter(r => r.ReadToEnd(rd => rd.GetString(0)));
				}
            }
            else 
            {
				IDataReader reader = conn.ExecuteReader(c_strSqlGetLabelsForLanguage, "RecordId", nFamilyRelationId, "UserLanguage", metadata.FallbackLanguage);
                m_listLabels = reader.DisposeAfter(r => r.ReadToEnd(rd => rd.GetString(0)));
            }

			IDataReader dr = conn.ExecuteReader(c_strSqlGetReferences, "RecordId", nRecordId);
			// Each row names a data type by string and stores the reference as bytes; the type
			// registered under that name in DataTypeManager turns the bytes into a
			// DataTypeReference.
			m_listReferences = dr.DisposeAfter(r => r.ReadToEnd(rd => DataTypeManager.Instance.DataTypes[r.GetString(0)].LoadReference(r.GetValue<byte[]>(1))));
		}

		public string RelationId
		{
			get { return m_strRelationId; }
		}
		public FamilyRelationGender Gender
		{
			get { return m_gender; }
		}
		public FamilyRelationDisplayKind DisplayKind
		{
			get { return m_displayKind; }
		}
		public ReadOnlyCollection<string> Labels
		{
			get { return m_listLabels; }
		}
        public string PrimaryLabel
        {
            // Gives an empty string, not null, when neither language produced a label.
            get { return m_listLabels.FirstOrDefault(string.Empty); }
        }
		public ReadOnlyCollection<DataTypeReference> References
		{
			get { return m_listReferences; }
		}
	}
}
