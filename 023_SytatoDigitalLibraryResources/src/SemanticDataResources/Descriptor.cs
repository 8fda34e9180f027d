/*
 * Loads a descriptor row by record id in the constructor. It reads the relationship kind, the
 * descriptor text in the best-matching language, the data-type references and the related
 * knowledgebase keys, then exposes them read-only. Each query runs in turn on the given connector.
 * Every command and reader is disposed before the next one starts.
 */
using System;
using System.Collections.ObjectModel;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.SemanticDataResources
{
	public sealed class Descriptor
	{
		private const string c_strSqlGetRelationshipType =
			@"select RelationshipType from Descriptors where Id = @RecordId limit 1;";

		/// <summary>
		/// This query has no limit and may return one row per language; the helper below decides
		/// which row to use.
		/// </summary>
		private const string c_strSqlGetDescriptorForm =
			@"select Text from DescriptorForms where DescriptorId = @RecordId and Language = @UserLanguage;";

		private const string c_strSqlGetReferences =
			@"select DataType, Reference from DataTypeReferences where DescriptorId = @RecordId;";

		private const string c_strSqlGetRelatedBk =
			@"select BkKey from RelatedBk where DescriptorId = @RecordId;";

		private readonly DescriptorRelationshipKind m_relationshipKind;
		private readonly string m_strDescriptorForm;
		private readonly ReadOnlyCollection<DataTypeReference> m_listReferences;
		private readonly ReadOnlyCollection<string> m_listRelatedBk;

		public Descriptor(IConnector conn, long nRecordId, SemanticDataResourceMetadata metadata)
		{
			if (conn == null)
				throw new ArgumentNullException("conn");

			if (metadata == null)
				throw new ArgumentNullException("metadata");

			// The stored string must name a DescriptorRelationshipKind member for the parse to
			// succeed.
			this.m_relationshipKind = EnumUtility.Parse<DescriptorRelationshipKind>(
				conn.ExecuteScalar<string>(
					c_strSqlGetRelationshipType,
					"RecordId", nRecordId
				)
			);

			// The parameter name passed to the helper, "UserLanguage", has to match the
			// @UserLanguage placeholder in the query. BkObject uses "Language" for its own query.
			using (var command = conn.CreateCommand(c_strSqlGetDescriptorForm))
			{
				var parm = command.AddNamedParameter("RecordId");
				parm.Value = nRecordId;
				this.m_strDescriptorForm = command.GetBestMatchingForCurrentLanguage<string>("UserLanguage", metadata);
			}

			using (var reader = conn.ExecuteReader(
				c_strSqlGetReferences,
				"RecordId", nRecordId
			))
			{
				// Column 0 picks the data type by name from DataTypeManager, and that data type
				// deserializes the bytes in column 1 into a reference.
				this.m_listReferences =
					reader.ReadToEnd(r =>
						DataTypeManager.Instance.DataTypes[r.GetString(0)].LoadReference(
							r.GetValue<byte[]>(1)
						)
					);
			}

			using (var reader = conn.ExecuteReader(
				c_strSqlGetRelatedBk,
				"RecordId", nRecordId
			))
			{
				// The related keys are stored as raw key strings, in the order the reader returns
				// them.
				this.m_listRelatedBk =
					reader.ReadToEnd(r =>
						r.GetString(0)
					);
			}
		}

		public DescriptorRelationshipKind RelationshipKind { get { return this.m_relationshipKind; } }
		public string DescriptorForm { get { return this.m_strDescriptorForm; } }
		public ReadOnlyCollection<DataTypeReference> References { get { return this.m_listReferences; } }
		public ReadOnlyCollection<string> RelatedBk { get { return this.m_listRelatedBk; } }
	}
}
