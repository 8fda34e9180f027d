/*
 * Loads one person record through an IConnector and exposes it as read-only data. The constructor
 * resolves the BkId for the BkObject base and reads the kind pair. Then, for descriptors, roles,
 * named-bys and family relations, it collects ids and builds one object per id with the same
 * connector. It ends by choosing the preferred name for the current language. Nothing is queried
 * after construction, and GetReferences only combines what the four collections already hold.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.SemanticDataResources;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.People {

	[ObjectiveCVisible]
	public sealed class Person : BkObject {

		/// <summary>
		/// The base constructor receives the BkId found in People for nRecordId, so that lookup
		/// runs before any query in the body.
		/// </summary>
		public Person( IConnector conn, long nRecordId, SemanticDataResourceMetadata metadata ) :
			base( conn, conn.ExecuteScalar<long>( c_strSqlGetBkId, "RecordId", nRecordId ), metadata ) {

			using( IDataReader reader = conn.ExecuteReader( c_strSqlGetPersonInfo, "RecordId", nRecordId ) ) {
				// The record id must match a People row; with none, Read returns false and false
				// is what the check receives.
				Verify.IsTrue( reader.Read() );

				m_kind = EnumUtility.Parse<PersonKind>( reader.GetString( 0 ) );
				m_displayKind = EnumUtility.Parse<PersonDisplayKind>( reader.GetString( 1 ) );
			}

			// Reused for each child list; every reader is disposed before the objects built from
			// its ids start their own queries on the connector.
			ReadOnlyCollection<long> rgnInstanceIds;

			using( var reader = conn.ExecuteReader( c_strSqlGetDescriptors, "RecordId", nRecordId ) ) {
				rgnInstanceIds = reader.ReadToEnd( r => r.GetInt64( 0 ) );
			}

			// ToList constructs every Descriptor here, once, rather than on each enumeration of
			// the lazy Select.
			m_listDescriptors = rgnInstanceIds.Select( n => new Descriptor( conn, n, metadata ) ).ToList().AsReadOnly();

			using( var reader = conn.ExecuteReader( c_strSqlGetRoles, "RecordId", nRecordId ) ) {
				rgnInstanceIds = reader.ReadToEnd( r => r.GetInt64( 0 ) );
			}

			// The ids are RoleId values from RoleInstances, with no distinct, so a person holding
			// the same role in two instances gets two Role objects.
			m_listRoles = rgnInstanceIds.Select( n => new Role( conn, n ) ).ToList().AsReadOnly();

			using( var reader = conn.ExecuteReader( c_strSqlGetNamedBys, "RecordId", nRecordId ) ) {
				rgnInstanceIds = reader.ReadToEnd( r => r.GetInt64( 0 ) );
			}

			m_listNamedBys = rgnInstanceIds.Select( n => new NamedBy( conn, n, metadata ) ).ToList().AsReadOnly();

			// Relations where this person is PersonToId, ordered by the Rank of the PersonFromId
			// person's semantic data, highest first; the list keeps that order.
			using( var reader = conn.ExecuteReader( c_strSqlGetFamilyRelations, "RecordId", nRecordId ) ) {
				rgnInstanceIds = reader.ReadToEnd( r => r.GetInt64( 0 ) );
			}

			m_listFamilyRelations = rgnInstanceIds.Select( n => new FamilyRelation( conn, n, metadata ) ).ToList().AsReadOnly();

			using( IDbCommand command = conn.CreateCommand( c_strSqlGetPreferredName ) ) {
				IDataParameter parameter = command.AddNamedParameter( "RecordId" );
				parameter.Value = nRecordId;

				// Only rows with IsPreferred set are candidates; the helper gets the UserLanguage
				// parameter name and the metadata to pick the value for the current language.
				m_strPreferredName = command.GetBestMatchingForCurrentLanguage<string>( "UserLanguage", metadata );
			}
		}

		public PersonKind Kind { get { return m_kind; } }
		public PersonDisplayKind DisplayKind { get { return m_displayKind; } }

		public ReadOnlyCollection<Descriptor> Descriptors { get { return m_listDescriptors; } }
		public ReadOnlyCollection<Role> Roles { get { return m_listRoles; } }
		public ReadOnlyCollection<NamedBy> NamedBys { get { return m_listNamedBys; } }
		public ReadOnlyCollection<FamilyRelation> FamilyRelations { get { return m_listFamilyRelations; } }

		public override string PreferredName { get { return m_strPreferredName; } }

		/// <summary>
		/// A HashSet drops references shared by several items, so each appears once, in no
		/// guaranteed order; the list is rebuilt on every call.
		/// </summary>
		public ReadOnlyCollection<DataTypeReference> GetReferences() {
			var set = new HashSet<DataTypeReference>();

			set.AddRange( Descriptors.SelectMany( descriptor => descriptor.References ) );
			set.AddRange( FamilyRelations.SelectMany( familyRelation => familyRelation.References ) );
			set.AddRange( NamedBys.SelectMany( namedBy => namedBy.References ) );
			set.AddRange( Roles.SelectMany( role => role.References ) );

			return set.ToList().AsReadOnly();
		}

		private readonly PersonKind m_kind;
		private readonly PersonDisplayKind m_displayKind;

		private readonly ReadOnlyCollection<Descriptor> m_listDescriptors;
		private readonly ReadOnlyCollection<Role> m_listRoles;
		private readonly ReadOnlyCollection<NamedBy> m_listNamedBys;
		private readonly ReadOnlyCollection<FamilyRelation> m_listFamilyRelations;
		private readonly string m_strPreferredName;

		const string c_strSqlGetBkId = "select BkId from People where Id = @RecordId limit 1;";

		const string c_strSqlGetPersonInfo = "select Type, DisplayType from People where Id = @RecordId limit 1;";

		const string c_strSqlGetDescriptors = "select Id from Descriptors where PersonId = @Recordid;";

		const string c_strSqlGetRoles = "select RoleId from RoleInstances where PersonId = @RecordId;";

		const string c_strSqlGetNamedBys = "select Id from NamedBys where PersonId = @RecordId;";

		const string c_strSqlGetFamilyRelations =
			@"
			select FamilyRelationInstances.Id from FamilyRelationInstances
				inner join People on FamilyRelationInstances.PersonFromId = People.Id
				inner join Bk on People.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where FamilyRelationInstances.PersonToId = @RecordId
				order by SemanticData.Rank desc;";

		const string c_strSqlGetPreferredName =
			@"
			select Text from NameLabels
				inner join NamedBys on NameLabels.NameId = NamedBys.NameId
				where IsPreferred != 0 and PersonId = @RecordId and Language = @UserLanguage;";

	}
}
