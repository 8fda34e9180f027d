/*
 * Loads one role's display kind, labels and data-type references from the database by record id,
 * all inside the constructor, so the object is read-only once built. The three queries run one
 * after another on the same connector. Each reader sits in its own using block, so it is disposed
 * before the next query opens.
 */
using System;
using System.Collections.ObjectModel;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.People
{
	public sealed class Role
	{
		/// <summary>
		/// The stored text is parsed into RoleDisplayKind by EnumUtility.Parse, so it must match
		/// one of that enum's names.
		/// </summary>
		private const string c_strSqlGetDisplayKind =
			@"select DisplayType from Roles where Id = @RecordId limit 1;";

		private const string c_strSqlGetLabels =
			@"select Language, Text from Labels where RoleId = @RecordId;";

		/// <summary>
		/// The join goes through RoleInstances, so the result collects the references of every
		/// instance of this role, not just one.
		/// </summary>
		private const string c_strSqlGetReferences =
			@"
			select DataType, Reference from DataTypeReferences
				inner join RoleInstances on DataTypeReferences.RoleInstanceId = RoleInstances.Id
				where RoleInstances.RoleId = @RecordId;";

		private readonly RoleDisplayKind m_displayKind;
		private readonly ReadOnlyCollection<SemanticDataResources.LanguageText> m_listLabels;
		private readonly ReadOnlyCollection<DataTypeReference> m_listReferences;

		public Role(IConnector conn, long nRecordId)
		{
			if (conn == null)
				throw new ArgumentNullException("conn");

			this.m_displayKind = EnumUtility.Parse<RoleDisplayKind>(
				conn.ExecuteScalar<string>(
					c_strSqlGetDisplayKind,
					"RecordId", nRecordId
				)
			);

			using (var reader = conn.ExecuteReader(
				c_strSqlGetLabels,
				"RecordId", nRecordId
			))
			{
				// Each label row becomes one LanguageText built from column 0 (Language) and
				// column 1 (Text).
				this.m_listLabels =
					reader.ReadToEnd(r =>
						new SemanticDataResources.LanguageText(
							r.GetString(0),
							r.GetString(1)
						)
					);
			}

			using (var reader = conn.ExecuteReader(
				c_strSqlGetReferences,
				"RecordId", nRecordId
			))
			{
				// Column 0 names a data type and is the key into DataTypeManager's registry.
				// Column 1 holds the serialized reference bytes, which that data type turns back
				// into a DataTypeReference.
				this.m_listReferences =
					reader.ReadToEnd(r =>
						DataTypeManager.Instance.DataTypes[reader.GetString(0)].LoadReference(
							reader.GetValue<byte[]>(1)
						)
					);
			}
		}

		public RoleDisplayKind DisplayKind { get { return this.m_displayKind; } }
		public ReadOnlyCollection<SemanticDataResources.LanguageText> Labels { get { return this.m_listLabels; } }
		public ReadOnlyCollection<DataTypeReference> References { get { return this.m_listReferences; } }
	}
}
