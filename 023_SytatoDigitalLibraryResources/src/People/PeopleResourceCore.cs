/*
 * Finds and searches people stored in a SQL database inside an encrypted volume, using SQL text
 * that shared semantic-data and Bk helpers run. Instance methods either open a connector from the
 * volume or pass the CreateConnector factory, then forward to static overloads that take the
 * connector or factory plus metadata, so the same logic also runs without an instance. FindPeople
 * picks one of four queries from the mix of Text, Reference and WantMatchingText, and turns each
 * returned id into a Person inside a PersonQueryResult. Instances come only from Create, which
 * returns null when OpenVolume gives no volume.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.DigitalLibrary.Resources.SemanticDataResources;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.People
{
	internal sealed class PeopleResourceCore : EncryptedVolumeResourceCore
	{
		/// <summary>
		/// Resolves a semantic data key to one People row id by joining People to Bk to
		/// SemanticData; limit 1 keeps a single row if several people share the key.
		/// </summary>
		private const string c_strSqlGetEntityIdByKey = @"
			select People.Id from People
				inner join Bk on People.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where SemanticData.SemanticDataKey = @SemanticDataKey
				limit 1";

		/// <summary>
		/// The {0} slot is filled by string formatting before the query runs. The or-join lets a
		/// reference row reach a person through either its NamedBys link or its Descriptors link.
		/// count(People.Id) has no distinct, so a person named in three matching reference rows
		/// adds 3, not 1.
		/// </summary>
		private const string c_strSqlCountEntitiesInReferenceFormat = @"
			select count(People.Id) from DataTypeReferences
				left join NamedBys on DataTypeReferences.NamedById = NamedBys.Id
				left join Descriptors on DataTypeReferences.DescriptorId = Descriptors.Id
				inner join People on NamedBys.PersonId = People.Id or Descriptors.PersonId = People.Id
				inner join Bk on People.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where SemanticData.SemanticDataKey = @SemanticDataKey and ({0})";

		private const string c_strSqlGetLimitedEntityIdsInReferenceFormat = @"
			select distinct People.Id from DataTypeReferences
				left join NamedBys on DataTypeReferences.NamedById = NamedBys.Id
				left join Descriptors on DataTypeReferences.DescriptorId = Descriptors.Id
				inner join People on NamedBys.PersonId = People.Id or Descriptors.PersonId = People.Id
				inner join Bk on People.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where ({0})
				order by SemanticData.Rank desc, SemanticData.SemanticDataKey
				limit @MaxResults";

		/// <summary>
		/// Returns the distinct keys of every person found in the formatted reference condition, in
		/// the same rank-then-key order as the limited id query.
		/// </summary>
		private const string c_strSqlGetKeysInReferencesFormat = @"
			select distinct SemanticData.SemanticDataKey from DataTypeReferences
				left join NamedBys on DataTypeReferences.NamedById = NamedBys.Id
				left join Descriptors on DataTypeReferences.DescriptorId = Descriptors.Id
				inner join People on NamedBys.PersonId = People.Id or Descriptors.PersonId = People.Id
				inner join Bk on People.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where ({0})
				order by SemanticData.Rank desc, SemanticData.SemanticDataKey";

		/// <summary>
		/// Each union branch yields (PersonId, Text) pairs, and union removes only identical pairs,
		/// so a person matching through a name label and a descriptor form with different texts
		/// comes back as two rows.
		/// </summary>
		private const string c_strSqlGetEntityIdsByNameInReferenceWithMatchingTextFormat = @"
			-- find all ways that a person could be named/labeled that match the specified text/language
			select * from (
			
				-- find all people named by a name that has a label that contains 'Text'
				select nb.PersonId, nl.Text
				from NamedBys nb
					inner join NameLabels nl on nb.NameId = nl.NameId
				where nl.Language = @Language and nl.Text like '%' || @Text || '%'

				union

				-- find all people described by a descriptor that has a form that contains 'Text'
				select d.PersonId, df.Text
				from Descriptors d
					inner join DescriptorForms df on d.Id = df.DescriptorId
				where df.Language = @Language and df.Text like '%' || @Text || '%'

				union

				-- find all people with a semantic data label that contains 'Text'
				select p.Id, l.Text
				from People p
					inner join Bk bk on p.BkId = bk.Id
					inner join SemanticData sd on bk.SemanticDataId = sd.Id
					inner join Labels l on sd.Id = l.SemanticDataId
				where l.Language = @Language and l.Text like '%' || @Text || '%'

			) as NamedPeople

			-- then filter those people to include only those who are named or described in the specified reference
			-- NOTE: the name used in the reference doesn't have to match the specified text; the person just has to be named in the reference
			--   and also have a name (possibly a different name) that matches the specified text.
			where
				NamedPeople.PersonId in (
					select p.Id
					from DataTypeReferences
						left join NamedBys nb on DataTypeReferences.NamedById = nb.Id
						left join Descriptors d on DataTypeReferences.DescriptorId = d.Id
						inner join People p on nb.PersonId = p.Id or d.PersonId = p.Id
					where {0}
				)

			-- order by ID so that BkResourceCoreUtility can remove duplicate names for the same person
			order by NamedPeople.PersonId";

		/// <summary>
		/// The language and text tests sit in the left-join conditions, so a text that does not
		/// match becomes null instead of dropping the person; the where clause then keeps only rows
		/// with at least one non-null match. A person can appear once per combination of matching
		/// texts.
		/// </summary>
		private const string c_strSqlGetEntityIdsByNameWithMatchingText = @"
			select distinct(People.Id), NameLabels.Text as NameText, Labels.Text as LabelText, DescriptorForms.Text as DescriptorText from People
				inner join Bk on People.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				left join Labels on SemanticData.Id = Labels.SemanticDataId and Labels.Language = @Language and Labels.Text like '%' || @Text || '%'
				left join NamedBys on People.Id = NamedBys.PersonId
				left join Names on NamedBys.NameId = Names.Id
				left join NameLabels on Names.Id = NameLabels.NameId and NameLabels.Language = @Language and NameLabels.Text like '%' || @Text || '%'
				left join Descriptors on People.Id = Descriptors.PersonId
				left join DescriptorForms on Descriptors.Id = DescriptorForms.DescriptorId and DescriptorForms.Language = @Language and DescriptorForms.Text like '%' || @Text || '%'
				where Labels.Text is not null or NameLabels.Text is not null or DescriptorForms.Text is not null
			order by SemanticData.Rank desc, SemanticData.SemanticDataKey, NameText";

		/// <summary>
		/// Counts the three text columns (NameText, LabelText, DescriptorText) that follow the id
		/// in the no-reference name query.
		/// </summary>
		private const int c_nMatchingTextColumns = 3;

		/// <summary>
		/// Built once in the constructor with the connector factory and passed to every Person and
		/// helper call.
		/// </summary>
		private readonly SemanticDataResourceMetadata m_metadata;

		internal Person GetPerson(string strId)
		{
			using (IConnector conn = this.CreateConnector())
			using (conn.OpenConnection())
			{
				// The connection stays open while the static overload builds the Person, because
				// the Person is constructed from this connector.
				return PeopleResourceCore.GetPerson(strId, conn, m_metadata);
			}
		}

		internal static Person GetPerson(string strId, IConnector conn, SemanticDataResourceMetadata metadata)
		{
			// The helper runs the key query with strId and passes the id it reads to the delegate,
			// which builds the Person on the same connector.
			return SemanticDataResourcesUtility.GetEntity<Person>(conn, c_strSqlGetEntityIdByKey, strId,
				delegate(IConnector connector, long nId)
				{
					return new Person(connector, nId, metadata);
				});
		}

		internal ReadOnlyCollection<PersonQueryResult> FindPeople(PersonQuery query, IWorkState state)
		{
			// Passes the CreateConnector method group rather than a connector so the helper opens
			// its own connections.
			return PeopleResourceCore.FindPeople(query, this.CreateConnector, m_metadata, state);
		}

		internal static ReadOnlyCollection<PersonQueryResult> FindPeople(PersonQuery query,
			Func<IConnector> fnCreateConnector, SemanticDataResourceMetadata metadata, IWorkState state)
		{
			string strLanguage;
			// A query language that cannot be resolved against the metadata yields an empty
			// collection rather than an exception.
			if (!SemanticDataResourcesUtility.TryGetQueryLanguage(query.Language, metadata, out strLanguage))
				return ListUtility.CreateReadOnlyCollection<PersonQueryResult>();

			if (!query.WantMatchingText)
			{
				// Results on this path get Person and PersonId only; MatchingText stays unset.
				Func<IConnector, long, PersonQueryResult> fnCreateResult =
					delegate(IConnector conn, long nId)
					{
						return PeopleResourceCore.CreateResultFromId(conn, nId, metadata);
					};

				// not want text
				if (!StringUtility.IsNullOrEmpty(query.Text))
				{
					// want reference
					if (query.Reference != null)
					{
						// want reference and text
						return SemanticDataResourcesUtility.GetQueryResults(fnCreateConnector,
							delegate(IConnector conn)
							{
								// The 1 is the text-column count, since the reference query
								// selects a single Text column beside PersonId.
								return BkResourceCoreUtility.GetEntityIdsByNameInReference(conn, c_strSqlGetEntityIdsByNameInReferenceWithMatchingTextFormat,
									metadata, query.Text, 1, strLanguage, query.Reference, query.MaxResults, state);
							}, fnCreateResult, state);
					}
					else
					{
						// want text, but not reference
						return SemanticDataResourcesUtility.GetQueryResults(fnCreateConnector,
							delegate(IConnector conn)
							{
								// Reuses the matching-text SQL with its three text columns, but
								// through GetEntityIdsByName, so only ids are turned into results.
								return BkResourceCoreUtility.GetEntityIdsByName(conn, c_strSqlGetEntityIdsByNameWithMatchingText,
									query.Text, c_nMatchingTextColumns, strLanguage, query.MaxResults, state);
							}, fnCreateResult, state);
					}
				}
				else
				{
					// no text
					if (query.Reference != null)
					{
						// want reference, but not text
						if (query.Language != null)
							throw new NotSupportedException("Language and Reference not supported together.");

						// The check above tests query.Language itself, not the resolved
						// strLanguage, because this reference-only query takes no language.
						return SemanticDataResourcesUtility.GetQueryResults(fnCreateConnector,
							delegate(IConnector conn)
							{
								return SemanticDataResourcesUtility.GetLimitedEntityIdsInReference(conn,
									c_strSqlGetLimitedEntityIdsInReferenceFormat, metadata, query.Reference, query.MaxResults, state);
							}, fnCreateResult, state);
					}
					else
					{
						// don't want reference nor text
						throw new NotSupportedException("Text or Reference must be specified.");
					}
				}
			}
			else
			{
				// want text
				if (StringUtility.IsNullOrEmpty(query.Text))
					throw new NotSupportedException("Text must be specified when WantMatchingText is true.");
				// The matching-text path has no reference query, so a reference here is refused
				// instead of ignored.
				if (query.Reference != null)
					throw new NotSupportedException("Reference must not be specified when WantMatchingText is true.");

				// Each tuple pairs a person id (First) with the text that matched (Second).
				Func<IConnector, TupleStruct<long, string>, PersonQueryResult> fnCreateResult =
					delegate(IConnector conn, TupleStruct<long, string> tuple)
					{
						return PeopleResourceCore.CreateResultWithMatchingTextFromId(conn, tuple, metadata);
					};

				return SemanticDataResourcesUtility.GetQueryResults(fnCreateConnector,
					delegate(IConnector conn)
					{
						return BkResourceCoreUtility.GetEntityIdsByNameWithMatchingText(conn, c_strSqlGetEntityIdsByNameWithMatchingText,
							query.Text, c_nMatchingTextColumns, strLanguage, query.MaxResults, state);
					}, fnCreateResult, state);
			}
		}

		internal int GetPersonCountInReference(string strId, DataTypeReference reference)
		{
			// Counts people for key strId in the reference; as noted on the count SQL, a person
			// linked by several reference rows counts once per row.
			return SemanticDataResourcesUtility.GetEntityCountInReference(this.CreateConnector, c_strSqlCountEntitiesInReferenceFormat,
				strId, reference, m_metadata);
		}

		internal ReadOnlyDictionary<string, int> GetPericopeCountByKey(ReadOnlyCollection<DataTypeReference> listPericopeReferences)
		{
			using (IConnector conn = this.CreateConnector())
			using (conn.OpenConnection())
			{
				// No logger is available on the instance path, so null is passed on.
				return GetPericopeCountByKey(conn, listPericopeReferences, m_metadata, null);
			}
		}

		internal static ReadOnlyDictionary<string, int> GetPericopeCountByKey(IConnector conn, ReadOnlyCollection<DataTypeReference> listPericopeReferences, SemanticDataResourceMetadata metadata, Logger logger)
		{
			// Counts per person key across the pericope references, using the distinct-keys query
			// as the formatted SQL.
			return SemanticDataResourcesUtility.GetPericopeCountByKey(conn, c_strSqlGetKeysInReferencesFormat, listPericopeReferences, metadata, logger);
		}

		private static PersonQueryResult CreateResultFromId(IConnector conn, long nId, SemanticDataResourceMetadata metadata)
		{
			Person person = new Person(conn, nId, metadata);
			// PersonId is read back from the constructed Person rather than copied from nId.
			return new PersonQueryResult { Person = person, PersonId = person.Id };
		}

		private static PersonQueryResult CreateResultWithMatchingTextFromId(IConnector conn, TupleStruct<long, string> tupleIdAndMatchingText, SemanticDataResourceMetadata metadata)
		{
			// The Person is built from the tuple's id, and the matched text is carried over
			// unchanged.
			Person person = new Person(conn, tupleIdAndMatchingText.First, metadata);
			return new PersonQueryResult { Person = person, PersonId = person.Id, MatchingText = tupleIdAndMatchingText.Second };
		}

		/// <summary>
		/// Private, so cores are built only through Create after the volume has been opened.
		/// </summary>
		private PeopleResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			// Names the database file that connectors created for this core open inside the
			// volume.
			this.SetDatabaseName("biblicalpeople.db");
			m_metadata = new SemanticDataResourceMetadata(this.CreateConnector);
		}

		internal static ResourceCore Create(PeopleResourceDriver driver, LicenseManager licenseManager, string strPath, string strResourceId, string strResourceVersion, IWorkState state)
		{
			// Instances are built only when a volume is returned; a null volume makes Create
			// return null instead of a core.
			EncryptedVolume volume = PeopleResourceCore.OpenVolume(driver, licenseManager, strPath, strResourceId, strResourceVersion);
			
			if (volume != null)
				return new PeopleResourceCore(volume);

			return null;
		}

		protected override Resource CreateShim()
		{
			// The public PeopleResource wraps this core and forwards to it.
			return new PeopleResource(this);
		}
	}
}
