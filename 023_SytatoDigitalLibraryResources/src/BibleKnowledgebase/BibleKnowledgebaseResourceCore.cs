/*
 * Reads a biblical knowledgebase of people, places or things from a SQLite database held in an
 * encrypted volume, and turns its rows into entities, names, relatives, roles, lemmas, regions,
 * relationships and measure data. The constructor picks the database file from the volume's driver
 * name, and CreateShim wraps this core in the matching resource object. That object calls the
 * internal query methods here. The query methods get a connector through OpenConnection and most
 * pick the row language through GetBestMatchingSupportedLanguage. Many of them append the static
 * subject-area SQL fragments built by the EnabledSubjectAreas setter, which every instance shares.
 * Large ID or reference sets are split into batches that fit SQLite's parameter limit, and a
 * canceled IWorkState makes the searches return empty collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.DigitalLibrary.RichText;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
	/// <summary>
	/// Core data access for one knowledgebase volume, with all SQL and row-to-object mapping kept
	/// in this class.
	/// </summary>
	internal sealed class BibleKnowledgebaseResourceCore : EncryptedVolumeResourceCore
	{
		/// <summary>
		/// Write-only and static, so one assignment changes the filtering for every instance at
		/// once. An empty sequence sets both fragments to the empty string, which leaves queries
		/// unfiltered. Otherwise a row passes if it has no subject rows at all, or if one of its
		/// subjects has a name in the list. Single quotes are doubled so each name fits inside a
		/// SQL string literal: the names {"Law", "Kings' Court"} become in ('Law', 'Kings''
		/// Court').
		/// </summary>
		internal static IEnumerable<string> EnabledSubjectAreas
		{
			set
			{
				// The fragment starts with " and" and refers to alias e, so it can only follow a
				// where clause over a query that aliases Entities as e.
				s_entitySubjectAreaQueryFilter = value.Any()
					? StringUtility.FormatInvariant(
						@" and (e.EntityId not in (select EntityId from EntitySubjects) 
												or (e.EntityId in (
													select es.EntityId from EntitySubjects es
														inner join Subjects s on es.SubjectId = s.SubjectId
													where s.Name in ('{0}')))) ", StringUtility.Join(value.Select(x => x == null ? null : x.Replace("'", "''")), "', '"))
					: string.Empty;

				// Refers to alias elpm, so only queries that join EntityLemmaPhraseMentions as
				// elpm can append this fragment.
				s_mentionsSubjectAreaQueryFilter = value.Any()
					? StringUtility.FormatInvariant(
						@" and (elpm.MentionId not in (select MentionId from MentionSubjects) 
												or (elpm.MentionId in (
													select ms.MentionId from MentionSubjects ms
														inner join Subjects s on ms.SubjectId = s.SubjectId
													where s.Name in ('{0}')))) ", StringUtility.Join(value.Select(x => x == null ? null : x.Replace("'", "''")), "', '"))
					: string.Empty;
			}			
		}

		/// <summary>
		/// Maps the three known driver names to their database files. Any other name throws
		/// ArgumentException before SetDatabaseName runs, so no core is built for it.
		/// </summary>
		internal BibleKnowledgebaseResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			string databaseName;
			switch (volume.ResourceDriverName)
			{
				case "People":
					databaseName = "biblicalpeople.db"; break;
				case "Places":
					databaseName = "biblicalplaces.db"; break;
				case "Things":
					databaseName = "biblicalthings.db"; break;
				default:
					throw new ArgumentException(StringUtility.FormatInvariant("Invalid volume.ResourceDriverName: {0}", volume.ResourceDriverName), "volume");
			}

			SetDatabaseName(databaseName);

			// Both lists are wrapped in LazyObject, so constructing the core reads no XML and
			// opens no database. The first query that needs a language or a data type triggers the
			// load.
			m_supportedLanguages = new LazyObject<ReadOnlyCollection<LanguageName>>(GetSupportedLanguages);
			m_supportedDataTypes = new LazyObject<ReadOnlyCollection<DataType>>(GetSupportedDataTypes);
		}

		/// <summary>
		/// Uses the same three driver names as the constructor and gives each resource wrapper this
		/// core, so that the wrapper's calls reach the query methods below.
		/// </summary>
		protected override Resource CreateShim()
		{
			switch (Volume.ResourceDriverName)
			{
				case "People":
					return new People.PeopleResource(this);

				case "Places":
					return new Places.PlacesResource(this);

				case "Things":
					return new Things.ThingsResource(this);

				default:
					throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid volume.ResourceDriverName: {0}", Volume.ResourceDriverName));
			}
		}

		internal ReadOnlyCollection<BiblicalEntity> GetEntities(ISet<BibleKnowledgebaseReference> ids, Culture culture, IWorkState workState)
		{
			var entities = ids.EnumerateBatches(SQLiteUtility.DefaultMaxParameters - 1)
				.SelectMany(batch => GetEntitiesBatch(batch, culture, workState))
				.OrderByDescending(x => x.Rank)
				.ThenBy(x => x.Title, CreateStringComparer(culture))
				.ToReadOnlyCollection();

			// Cancellation is checked only after all batches finish. Partial results gathered
			// before the cancel are thrown away rather than returned.
			if (workState.Canceled)
				return ListUtility.CreateReadOnlyCollection<BiblicalEntity>();
			else
				return entities;
		}

		/// <summary>
		/// Inner joins to EntityTitles and Languages drop entities that have no title in the chosen
		/// language. The left joins keep entities without a subkind, and for those the subkind
		/// title is null.
		/// </summary>
		private ReadOnlyCollection<BiblicalEntity> GetEntitiesBatch(ICollection<BibleKnowledgebaseReference> ids, Culture culture, IWorkState workState)
		{			
			LanguageName languageName = GetBestMatchingSupportedLanguage(culture);

			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					// The in-list is built as @Id0,@Id1,… with one placeholder for each reference
					// in batch order. The subject filter goes last because it starts with " and".
					string sql = StringUtility.FormatInvariant(
						@"select e.EntityReference, e.Kind, e.Rank, e.InversePericopeFrequency, e.Icon, el.Title, el.Description, st.Title
						from Entities e
						join EntityTitles el using (EntityId)
						join Languages l using (LanguageId)
						left join EntitySubkinds es using (EntityId)
						left join SubkindTitles st on st.SubkindId = es.SubkindId and st.LanguageId = l.LanguageId
						where e.EntityReference in ({0})
						and l.Language = @Language",
						StringUtility.Join(ids.Select((reference, index) => StringUtility.FormatInvariant("@Id{0}", index)), ","))
						+ s_entitySubjectAreaQueryFilter;

					// The connector takes a flat list of alternating parameter names (without '@')
					// and values. Here that is "Language" and its full name, followed by "Id0",
					// value0, "Id1", value1 and so on.
					object[] parameters = new object[] { "Language", languageName.FullName }
						.Concat(ids.SelectMany((reference, index) => new object[] { StringUtility.FormatInvariant("Id{0}", index), reference.Value }))
						.ToArray();
					return connector.ExecuteReader(sql, parameters)
						.DisposeAfter(reader => reader.ReadToEnd(workState, record =>
						{
							var id = default(string);
							var kind = default(string);
							var title = default(string);
							var rank = default(double);
							var inversePericopeFrequency = default(double);
							var iconName = default(string);
							var description = default(string);
							var subkindTitle = default(string);

							// The out arguments follow the select column order, in which Rank and
							// InversePericopeFrequency come before Icon and Title. So this order
							// is not the order in which the variables are declared.
							record.GetValues(out id, out kind, out rank, out inversePericopeFrequency, out iconName, out title, out description, out subkindTitle);

							// The kind and icon texts go through helpers that log unknown values
							// and substitute defaults. A null description becomes an empty
							// rich-text list.
							return new BiblicalEntity(CreateReference(id), GetKind(kind), title, CreateDescription(description), rank, inversePericopeFrequency, GetIcon(iconName), subkindTitle);
						}));
				}
			}
		}

		/// <summary>
		/// Returns only primary name labels in the chosen language. They are sorted by name rank,
		/// descending, before DistinctBy, so when the same label appears twice the higher-ranked
		/// copy is kept. For example, "Saul" at rank 2 and "Saul" at rank 5 produce one "Saul" in
		/// rank-5 position.
		/// </summary>
		internal ReadOnlyCollection<string> GetEntityNames(BibleKnowledgebaseReference id, Culture culture)
		{
			LanguageName languageName = GetBestMatchingSupportedLanguage(culture);

			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					return connector.ExecuteReader(@"select nl.Label, n.Rank
									from Entities e
									join EntityNames en using (EntityId)
									join Names n using (NameId)
									join NameLabels nl using (NameId)
									join Languages l using (LanguageId)
									where e.EntityReference = @EntityId
									and nl.IsPrimary
									and l.Language = @Language" + s_entitySubjectAreaQueryFilter,
						"EntityId", id.Value,
						"Language", languageName.FullName)
						.DisposeAfter(reader => reader.ReadToEnd(record =>
						{
							return new { Name = record.GetString(0), Rank = record.GetDouble(1) };
						}))
						.OrderByDescending(x => x.Rank)
						.DistinctBy(x => x.Name)
						.Select(x => x.Name)
						.ToReadOnlyCollection();
				}
			}
		}

		/// <summary>
		/// PreferredNameLabel may be null, in which case the entity title is used. SingleOrDefault
		/// returns null when the entity has no title row in the language and throws if more than
		/// one row matches.
		/// </summary>
		internal string GetPreferredName(BibleKnowledgebaseReference id, Culture culture)
		{
			LanguageName languageName = GetBestMatchingSupportedLanguage(culture);

			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					return connector.ExecuteReader(
						@"select el.PreferredNameLabel, el.Title
							from Entities e
							join EntityTitles el using (EntityId)
							join Languages l using (LanguageId)
							where e.EntityReference = @EntityId
							and l.Language = @Language" + s_entitySubjectAreaQueryFilter,
						"EntityId", id.Value,
						"Language", languageName.FullName)
						.DisposeAfter(reader => reader.ReadToEnd(record =>
						{
							return new
							{
								PreferredName = DataReaderUtility.GetValue<string>(record, 0),
								Title = record.GetString(1),
							};
						}))
						.Select(x => x.PreferredName ?? x.Title)
						.SingleOrDefault();
				}
			}
		}

		/// <summary>
		/// Each Uri is built from the stored text, and the Uri constructor throws on text that is
		/// not a valid absolute URI, which ends the whole read.
		/// </summary>
		internal ReadOnlyCollection<SeeAlsoLink> GetSeeAlsoLinks(BibleKnowledgebaseReference id, Culture culture)
		{
			LanguageName languageName = GetBestMatchingSupportedLanguage(culture);

			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					return connector.ExecuteReader(
						@"select sal.Uri, sal.PageTitle, sal.WebsiteTitle
							from Entities e
							join SeeAlsoLinks sal using (EntityId)
							join Languages l using (LanguageId)
							where e.EntityReference = @EntityId
							and l.Language = @Language" + s_entitySubjectAreaQueryFilter,
						"EntityId", id.Value,
						"Language", languageName.FullName)
						.DisposeAfter(reader => reader.ReadToEnd(record =>
						{
							return new SeeAlsoLink(new Uri(record.GetString(0)), record.GetString(1), record.GetString(2));
						}));
				}
			}
		}

		/// <summary>
		/// Reads no titles, so it takes no culture. The concept references are sorted with their
		/// own ordering before being returned.
		/// </summary>
		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetRelatedConcepts(BibleKnowledgebaseReference id)
		{
			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					return connector.ExecuteReader(
						@"select c.ConceptReference
							from Entities e
							join Concepts c using (EntityId)
							where e.EntityReference = @EntityId" + s_entitySubjectAreaQueryFilter,
						"EntityId", id.Value)
						.DisposeAfter(reader => reader.ReadToEnd(record =>
						{
							return CreateReference(record.GetString(0));
						}))
						.Order()
						.ToReadOnlyCollection();
				}
			}
		}

		/// <summary>
		/// Reads each relative's own kind, rank, title and description through a second alias of
		/// Entities (re). The relation title comes in the same language. Results are sorted by the
		/// relative's rank, descending, then by its preferred name or title, then by the relation
		/// title, all with the culture's case-insensitive comparer.
		/// </summary>
		internal ReadOnlyCollection<BiblicalEntityRelative> GetRelatives(BibleKnowledgebaseReference id, Culture culture)
		{
			LanguageName languageName = GetBestMatchingSupportedLanguage(culture);

			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					StringComparer comparer = CreateStringComparer(culture);
					return connector.ExecuteReader(
						@"select re.EntityReference, re.Kind, re.Rank, re.InversePericopeFrequency, re.Icon, rel.Title, rel.Description, rel.PreferredNameLabel, rr.RelativeRelation, rrl.Title, st.Title
							from Entities e
							join Relatives r using (EntityId)
							join Entities re on re.EntityId = r.RelativeId
							join EntityTitles rel on rel.EntityId = re.EntityId
							join Languages l using (LanguageId)
							join RelativeRelations rr using (RelativeRelationId)
							join RelativeRelationTitles rrl using (LanguageId, RelativeRelationId)
							left join EntitySubkinds es using (EntityId)
							left join SubkindTitles st on st.SubkindId = es.SubkindId and st.LanguageId = l.LanguageId
							where e.EntityReference = @EntityId
							and l.Language = @Language" + s_entitySubjectAreaQueryFilter,
						"EntityId", id.Value,
						"Language", languageName.FullName)
						.DisposeAfter(reader => reader.ReadToEnd(record =>
						{
							string entityId, entityKind, entityTitle, preferredName, description, icon, relationValue, relationTitle, subkindTitle;
							double entityRank, entityInversePericopeFrequency;
							// The out order matches the eleven selected columns, with Rank and
							// InversePericopeFrequency placed between Kind and Icon.
							record.GetValues(out entityId, out entityKind, out entityRank, out entityInversePericopeFrequency, out icon, out entityTitle, out description, out preferredName, out relationValue, out relationTitle, out subkindTitle);

							var entity = new BiblicalEntity(
								CreateReference(entityId),
								GetKind(entityKind),
								entityTitle,
								CreateDescription(description),
								entityRank,
								entityInversePericopeFrequency,
								GetIcon(icon),
								subkindTitle);

							// The relative entity is paired with its preferred name, its localized
							// relation title and the parsed relation, which falls back to Relative
							// when the text does not parse.
							return new BiblicalEntityRelative(
								entity,
								preferredName,
								relationTitle,
								GetRelativeRelation(relationValue));
						}))
						.OrderByDescending(x => x.Relative.Rank)
						.ThenBy(x => x.RelativePreferredName ?? x.Relative.Title, comparer)
						.ThenBy(x => x.RelationTitle, comparer)
						.ToReadOnlyCollection();
				}
			}
		}

		/// <summary>
		/// The left joins give one row per role and Bible reference, or one row with null reference
		/// columns when a role has none. Grouping by role ID, title, description and concept folds
		/// these rows back into one role. Null reference bytes are filtered out, so a role without
		/// references gets an empty reference list. Roles are sorted by title with the culture
		/// comparer.
		/// </summary>
		internal ReadOnlyCollection<BiblicalEntityRole> GetRoles(BibleKnowledgebaseReference id, Culture culture)
		{
			LanguageName languageName = GetBestMatchingSupportedLanguage(culture);

			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					return connector.ExecuteReader(
						@"select er.RoleId, rl.Title, rl.Description, r.ConceptReference, br.Reference, br.DataType
							from Entities e
							join EntityRoles er using (EntityId)
							join RoleTitles rl using (RoleId)
							join Roles r using (RoleId)
							join Languages l using (LanguageId)
							left join EntityRoleBibleReferences erbr on erbr.EntityId = e.EntityId and erbr.RoleId = rl.RoleId
							left join BibleReferences br using (BibleReferenceId)
							where e.EntityReference = @EntityId
							and l.Language = @Language" + s_entitySubjectAreaQueryFilter,
						"EntityId", id.Value,
						"Language", languageName)
						.DisposeAfter(reader => reader.ReadToEnd(record =>
						{
							// SQLite integers are read as 64-bit and then narrowed to int for the
							// role ID.
							var roleId = (int)DataReaderUtility.GetValue<long>(record, 0);
							var title = record.GetString(1);
							var description = record.GetString(2);
							var conceptId = CreateReference(record.GetString(3));
							var bibleReferenceBytes = DataReaderUtility.GetValue<byte[]>(record, 4);
							var dataType = DataReaderUtility.GetValue<string>(record, 5);

							return new { RoleId = roleId, Title = title, Description = description, ConceptReference = conceptId, BibleReferenceBytes = bibleReferenceBytes, DataType = dataType };
						}))
						.GroupBy(x => new { x.RoleId, x.Title, x.Description, x.ConceptReference })
						.Select(key => new BiblicalEntityRole(key.Key.RoleId, key.Key.Title, key.Key.Description, key.Key.ConceptReference,
							key.Where(x => x.BibleReferenceBytes != null).Select(x => LoadBibleReference(x.BibleReferenceBytes, x.DataType))))
						.OrderBy(x => x.Title, CreateStringComparer(culture))
						.ToReadOnlyCollection();
				}
			}
		}

		/// <summary>
		/// Looks up by role alone: no language is involved and no subject filter is appended.
		/// Results are sorted references.
		/// </summary>
		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetEntitiesByRoleId(int roleId)
		{
			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					return connector.ExecuteReader(
						@"select EntityReference
							from Entities
							join EntityRoles er using (EntityId)
							where er.RoleId = @RoleId",
						"RoleId", roleId)
						.DisposeAfter(reader => reader.ReadToEnd(record =>
						{
							return CreateReference(record.GetString(0));
						}))
						.Order()
						.ToReadOnlyCollection();
				}
			}
		}

		/// <summary>
		/// The left joins let either date be missing while the lifespan row still exists.
		/// SingleOrDefault gives null when the entity has no EntityLifespans row.
		/// </summary>
		internal BiblicalEntityLifespan GetLifespan(BibleKnowledgebaseReference id)
		{
			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					return connector.ExecuteReader(@"select drb.Reference as BirthDate, drd.Reference as DeathDate from Entities e
						inner join EntityLifespans el on el.EntityId = e.EntityId
						left join DateReferences drb on el.BirthDateReferenceId = drb.DateReferenceId
						left join DateReferences drd on el.DeathDateReferenceId = drd.DateReferenceId
						where e.EntityReference = @EntityId" + s_entitySubjectAreaQueryFilter,
						"EntityId", id.Value)
						.DisposeAfter(reader => reader.ReadToEnd(record =>
						{
							return new
							{
								BirthDate = CommonDataTypes.Date.LoadReference(DataReaderUtility.GetValue<byte[]>(record, 0)),
								DeathDate = CommonDataTypes.Date.LoadReference(DataReaderUtility.GetValue<byte[]>(record, 1)),
							};
						}))
						.Select(x => new BiblicalEntityLifespan(x.BirthDate, x.DeathDate))
						.SingleOrDefault();
				}
			}
		}

		/// <summary>
		/// Uses two queries on one connection. The first reads every lemma of the entity's lemma
		/// phrases and groups them by phrase ID into lists ordered by OrderIndex. The second counts
		/// mentions per phrase and Bible reference for those phrase IDs. The two are joined in
		/// memory: phrases are ordered by total mention count, descending, and ties are broken by
		/// comparing their lemma lists.
		/// </summary>
		internal ReadOnlyCollection<BiblicalEntityLemmaInfo> GetLemmas(BibleKnowledgebaseReference id)
		{
			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					var lemmaPhraseIdToLemmas = connector.ExecuteReader(
						@"select l.LemmaPhraseId, l.OrderIndex, l.LemmaReference, l.DisplayText, l.Suffix
							from Entities e
							join EntityLemmaPhrases elp using (EntityId)
							join Lemmas l using (LemmaPhraseId)
							where e.EntityReference = @EntityId" + s_entitySubjectAreaQueryFilter,
						"EntityId", id.Value)
						.DisposeAfter(reader => reader.ReadToEnd(record =>
						{
							return new
							{
								LemmaPhraseId = record.GetInt64(0),
								OrderIndex = record.GetInt64(1),
								LemmaReference = CommonDataTypes.Lemma.LoadReference(DataReaderUtility.GetValue<byte[]>(record, 2)),
								DisplayText = DataReaderUtility.GetValue<string>(record, 3),
								Suffix = DataReaderUtility.GetValue<string>(record, 4),
							};
						}))
						.GroupBy(x => x.LemmaPhraseId)
						.ToDictionary(
							group => group.Key,
							group => group.OrderBy(item => item.OrderIndex).Select(item => (item.DisplayText != null && item.Suffix != null) ? new BiblicalEntityLemma(item.LemmaReference, item.DisplayText, item.Suffix) : new BiblicalEntityLemma(item.LemmaReference)).ToReadOnlyCollection());

					// The keys are copied once so that the @Id placeholders in the SQL and the
					// parameter pairs below are built from the same order with the same indexes.
					var lemmaPhraseIds = lemmaPhraseIdToLemmas.Keys.ToReadOnlyCollection();
					// Selects, for each lemma phrase, every Bible reference with a count of
					// mentions greater than zero. The mention subject filter is placed before the
					// group by and the entity subject filter after the having clause.
					string sql = StringUtility.FormatInvariant(
						@"select elpr.LemmaPhraseId, br.Reference, br.DataType, count(elpm.MentionId)
						from Entities e
						join EntityLemmaPhraseMentions elpm on elpr.EntityLemmaPhraseReferenceId = elpm.EntityLemmaPhraseReferenceId 
						join EntityLemmaPhraseReferences elpr using (EntityId)
						join BibleReferences br using (BibleReferenceId)
						where e.EntityReference = @EntityId
						and elpr.LemmaPhraseId in ({0})",
						StringUtility.Join(lemmaPhraseIds.Select((key, index) => StringUtility.FormatInvariant("@Id{0}", index)), ",")) + s_mentionsSubjectAreaQueryFilter
						+ @"group by elpr.LemmaPhraseId, elpr.BibleReferenceId
						having count(elpm.MentionId) > 0"
						+ s_entitySubjectAreaQueryFilter;

					// The parameters are Id0, key0, Id1, key1 and so on for each phrase, followed
					// by the name "EntityId" and the entity's value, appended as two separate
					// items.
					var parameters = lemmaPhraseIds.SelectMany((key, index) => new object[] { StringUtility.FormatInvariant("Id{0}", index), key })
						.Append("EntityId")
						.Append(id.Value)
						.ToArray();

					// Each row becomes a phrase ID with one occurrence, meaning a Bible reference
					// loaded through its data type name together with its mention count narrowed
					// to int. The rows are grouped into a map from phrase ID to its occurrences.
					var lemmaPhraseIdOccurrences = connector.ExecuteReader(sql, parameters)
						.DisposeAfter(reader => reader.ReadToEnd(record =>
						{
							return new
							{
								LemmaPhraseId = record.GetInt64(0),
								Occurrence = new BiblicalEntityLemmaOccurrence(LoadBibleReference(DataReaderUtility.GetValue<byte[]>(record, 1), DataReaderUtility.GetValue<string>(record, 2)), (int)record.GetInt64(3)),
							};
						}))
						.GroupBy(x => x.LemmaPhraseId)
						.ToDictionary(
							group => group.Key,
							group => group.Select(x => x.Occurrence).AsEnumerable());

					// A phrase with no counted mentions gets an empty occurrence list, so it still
					// appears and sorts after phrases that have mentions. Each phrase's
					// occurrences are ordered by Bible reference.
					return lemmaPhraseIdToLemmas
						.Select(pair => new BiblicalEntityLemmaInfo(pair.Value, lemmaPhraseIdOccurrences.GetValueOrDefault(pair.Key, Enumerable.Empty<BiblicalEntityLemmaOccurrence>()).OrderBy(x => x.Reference)))
						.OrderByDescending(x => x.Occurrences.Sum(y => y.Count))
						.ThenBy(x => x.Lemmas, s_lemmaListComparer)
						.ToReadOnlyCollection();
				}
			}
		}

		/// <summary>
		/// The relation filter is applied in memory after the query. A null filter returns every
		/// see-also entity, and the result is sorted by reference.
		/// </summary>
		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetSeeAlsoEntities(BibleKnowledgebaseReference id, BiblicalEntitySeeAlsoRelation? relationFilter)
		{
			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					var query = connector.ExecuteReader(
						@"select sae.SeeAlsoEntityReference, sae.Relation
							from Entities e
							join SeeAlsoEntities sae using (EntityId)
							where e.EntityReference = @EntityId" + s_entitySubjectAreaQueryFilter,
						"EntityId", id.Value)
						.DisposeAfter(reader => reader.ReadToEnd(record =>
						{
							// Relation text that does not parse is logged and becomes Undefined,
							// so a filter of Undefined also matches those rows.
							return new { Entity = CreateReference(record.GetString(0)), Relation = GetSeeAlsoRelation(record.GetString(1)) };
						}))
						.Where(x => !relationFilter.HasValue || x.Relation == relationFilter.Value)
						.Select(x => x.Entity)
						.Order();

					return query.ToReadOnlyCollection();
				}
			}
		}

		/// <summary>
		/// An entity may have several regions. Each row is an IsPoint flag, an IsProbable flag and
		/// a bounding box.
		/// </summary>
		internal ReadOnlyCollection<BiblicalRegion> GetRegions(BibleKnowledgebaseReference id)
		{
			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					return connector.ExecuteReader(
						@"select r.IsPoint, r.IsProbable, r.WestLongitude, r.NorthLatitude, r.EastLongitude, r.SouthLatitude
							from Entities e
							join Regions r using (EntityId)
							where e.EntityReference = @EntityId" + s_entitySubjectAreaQueryFilter,
						"EntityId", id.Value)
						.DisposeAfter(reader => reader.ReadToEnd(record =>
						{
							bool isPoint, isProbable;
							double westLongitude, northLatitude, eastLongitude, southLatitude;

							record.GetValues(out isPoint, out isProbable, out westLongitude, out northLatitude, out eastLongitude, out southLatitude);

							// The box is built from its west/north corner and its east/south
							// corner, in that order.
							return new BiblicalRegion(
								new Geocoordinate(westLongitude, northLatitude),
								new Geocoordinate(eastLongitude, southLatitude),
								isPoint,
								isProbable);
						}));
				}
			}
		}

		/// <summary>
		/// Returns the stored nearby-location references in database row order, with no sorting.
		/// </summary>
		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetNearbyLocations(BibleKnowledgebaseReference id)
		{
			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					return connector.ExecuteReader(@"select nl.NearbyEntityReference
					from Entities e
					join NearbyLocations nl using (EntityId)
					where e.EntityReference = @EntityId" + s_entitySubjectAreaQueryFilter,
						 "EntityId", id.Value)
						.DisposeAfter(reader => reader.ReadToEnd(record => CreateReference(record.GetValue<string>(0))))
						.ToReadOnlyCollection();
				}
			}
		}

		/// <summary>
		/// Searches entity titles by words. Each query word matches folded title words that begin
		/// with it, and the matches are put back together in title-word order. The best-ranked
		/// matching title of each entity wins, and a second query fetches the display data for the
		/// winners in ranked order. limit caps the number of results.
		/// </summary>
		internal ReadOnlyCollection<BiblicalEntityTextSearchResult> FindEntitiesByText(string text, Culture culture, IWorkState workState, int? limit = null)
		{
			var languageName = GetBestMatchingSupportedLanguage(culture);

			// Find matching title words and group by entity title, line them up in word order			
			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					// Splitting the text into words depends on the culture, and stops producing
					// words once workState is canceled.
					var words = text.GetWords(culture).ToStrings().UntilCanceled(workState);
					var matchesPerWord = words.Select(
						word =>
						{
							// Runs one query per word. The word is folded by StringFolder.Index
							// and followed by "*", so the glob does a prefix match against the
							// folded words stored in the index. For example, a query word "abr"
							// matches any folded title word that starts with the folded form of
							// "abr".
							return connector.ExecuteReader(
								@"select eft.EntityFoldedTitleId, eftw.OrderIndex, eft.EntityId, e.Rank, eft.FoldedTitleRank
								from FoldedWords fw
								join EntityFoldedTitleWords eftw using (FoldedWordId)
								join EntityFoldedTitles eft using (EntityFoldedTitleId)
								join Languages l using (LanguageId)
								join Entities e using (EntityId)
								where fw.FoldedWord glob @Text
								and l.Language = @Language" + s_entitySubjectAreaQueryFilter, "Language", languageName,
								"Text", StringFolder.Index.Fold(word) + "*")
								.DisposeAfter(reader => reader.ReadToEnd(workState, record =>
								{
									var id = default(long);
									var orderIndex = default(long);
									var entityId = default(long);
									var entityRank = default(double);
									var entityFoldedTitleRank = default(double);

									// The out order follows the five selected columns. OrderIndex
									// is the word's position within the folded title, which is
									// later used to check word order.
									record.GetValues(out id, out orderIndex, out entityId, out entityRank, out entityFoldedTitleRank);

									return new EntityTitleMatch
									{
										EntityFoldedTitleId = id,
										WordIndex = (int)orderIndex,
										EntityId = entityId,
										TitleRank = entityFoldedTitleRank,
										EntityRank = entityRank,
									};
								}));
						});

					if (workState.Canceled)
						return ListUtility.CreateReadOnlyCollection<BiblicalEntityTextSearchResult>();

					// Word matches are keyed by folded title ID and word position and handed to
					// GetValidWordMatchResults. Its results expose a FirstMatch, and the ranking
					// below relies on that.
					var wordMatches = matchesPerWord
						.GetValidWordMatchResults(x => x.EntityFoldedTitleId, x => x.WordIndex);

					// Choose the highest ranking EntityFolderTitle per Entity
					var results = wordMatches
						.GroupBy(match => match.FirstMatch.EntityId)
						.Select(entityMatch => entityMatch.OrderByDescending(match => match.FirstMatch.TitleRank).First())
						.OrderByDescending(match => match.FirstMatch.TitleRank)
						.ThenByDescending(match => match.FirstMatch.EntityRank)
						.AsEnumerable();

					// The caller's limit is applied before the parameter cap below, so the smaller
					// of the two wins.
					if (limit != null)
						results = results.Take(limit.Value);

					// Limit the number we ask for to prevent exceeding SQLite parameter count and still handle the case where limit is MaxValue
					results = results.Take(SQLiteUtility.DefaultMaxParameters);

					// Maps each chosen folded title ID to its rank position. The second query
					// returns rows in database order, and this map lets them be put back in
					// ranking order.
					var entityFoldedTitleIdToOrderIndex = results
						.Select((match, index) => new KeyValuePair<long, int>(match.FirstMatch.EntityFoldedTitleId, index))
						.ToDictionary();

					// Fetches display data for each chosen title. The left join to NameLabels
					// supplies the matched name, and when it is null the entity title is used
					// instead.
					string sql = StringUtility.FormatInvariant(
						@"select eft.EntityFoldedTitleId, e.EntityReference, e.Kind, e.Rank, e.InversePericopeFrequency, e.Icon, et.Title, et.Description, nl.Label, st.Title
						from EntityFoldedTitles eft
						join Entities e using (EntityId)
						join EntityTitles et on et.EntityId = e.EntityId and et.LanguageId = eft.LanguageId
						left join NameLabels nl using (NameLabelId)
						left join EntitySubkinds es using (EntityId)
						left join SubkindTitles st on st.SubkindId = es.SubkindId and st.LanguageId = eft.LanguageId
						where eft.EntityFoldedTitleId in ({0})",
						StringUtility.Join(entityFoldedTitleIdToOrderIndex.Keys.Select((key, index) => StringUtility.FormatInvariant("@Id{0}", index)), ","));

					// One parameter for each chosen title, named Id0, Id1 and so on in the same
					// order as the placeholders in the SQL.
					var parameters = entityFoldedTitleIdToOrderIndex.Keys.SelectMany((key, index) => new object[] { StringUtility.FormatInvariant("Id{0}", index), key }).ToArray();

					var entitiesWithOrder = connector.ExecuteReader(sql, parameters)
						.DisposeAfter(reader => reader.ReadToEnd(record =>
						{
							var entityFoldedTitleId = default(long);
							var entityId = default(string);
							var entityKind = default(string);
							var entityTitle = default(string);
							var entityRank = default(double);
							var entityInversePericopeFrequency = default(double);
							var icon = default(string);
							var description = default(string);
							var preferredName = default(string);
							var subkindTitle = default(string);

							// The out order matches the ten selected columns. The folded title ID
							// comes first so that its rank position can be looked up.
							record.GetValues(out entityFoldedTitleId, out entityId, out entityKind, out entityRank, out entityInversePericopeFrequency, out icon, out entityTitle, out description, out preferredName, out subkindTitle);
							return new
							{
								OrderIndex = entityFoldedTitleIdToOrderIndex[entityFoldedTitleId],
								SearchResult = new BiblicalEntityTextSearchResult(
									new BiblicalEntity(
										CreateReference(entityId),
										GetKind(entityKind),
										entityTitle,
										CreateDescription(description),
										entityRank,
										entityInversePericopeFrequency,
										GetIcon(icon),
										subkindTitle),
									preferredName ?? entityTitle),
							};
						}));

					// Cancellation is checked again after the second query, which ignores
					// workState while it reads.
					if (workState.Canceled)
						return ListUtility.CreateReadOnlyCollection<BiblicalEntityTextSearchResult>();

					// Order the results
					return entitiesWithOrder
						.OrderBy(x => x.OrderIndex)
						.Select(x => x.SearchResult)
						.ToReadOnlyCollection();
				}
			}
		}

		/// <summary>
		/// Converts the reference into the volume's supported data types, then counts the entity
		/// mentions that overlap those references, batch by batch. Counts for the same entity from
		/// different batches are summed. The final list is sorted by total count, then by rank,
		/// then by ID. limit is applied inside each batch's SQL rather than to the merged list.
		/// </summary>
		internal ReadOnlyCollection<BiblicalEntityReferenceSearchResult> FindEntitiesByReference(BibleReference reference, Culture culture, IWorkState workState, int? limit)
		{
			var references = GetReferencesForQuery(reference).Cast<BibleReference>();
			const int referenceParameterCount = 3;
			const int additionalParameterCount = 1;
			// Each reference uses three parameters (DataType, StartSortKey, PastEndSortKey), and
			// one more slot is held back. With a limit of 999 this gives 999 / 3 - 1 = 332
			// references per batch, or 996 parameters.
			int batchSize = (int)(SQLiteUtility.DefaultMaxParameters / referenceParameterCount) - additionalParameterCount;

			// First we get a list of entity IDs, the rank of entity and the occurrence count
			// We do this so that we can sum the occurrence count of all references, so that we can order by it
			var idResults = references.EnumerateBatches(batchSize)
				.SelectMany(batch => FindEntitiesByReferencesBatch(batch, workState, limit))
				.GroupBy(result => new { result.EntityId, result.EntityRank }, result => result)
				.Select(key => new EntityIdReferenceSearchResult
				{
					EntityId = key.Key.EntityId,
					EntityRank = key.Key.EntityRank,
					OccurrenceCount = key.Sum(x => x.OccurrenceCount)
				})
				.ToReadOnlyCollection();

			// The detail lookup below is skipped once canceled. Entities that GetEntities does not
			// return, for example because they lack a title in the chosen language, are then
			// dropped from the results.
			if (workState.Canceled)
				return ListUtility.CreateReadOnlyCollection<BiblicalEntityReferenceSearchResult>();

			// Next we use the entity IDs to grab all the other necessary information about the entity
			var entityIdToEntity = GetEntities(idResults.Select(x => x.EntityId).ToSet(), culture, workState).ToDictionary(x => x.Id);

			// Finally we create a combined result that holds each of the parts together
			var results = idResults
				.Where(x => entityIdToEntity.ContainsKey(x.EntityId))
				.Select(x => new BiblicalEntityReferenceSearchResult(entityIdToEntity[x.EntityId], x.OccurrenceCount))
				.OrderByDescending(result => result.OccurrenceCount)
				.ThenByDescending(result => result.Entity.Rank)
				.ThenBy(result => result.Entity.Id)
				.UntilCanceled(workState)
				.ToReadOnlyCollection();

			// UntilCanceled can cut the sorted list short. This check turns such a partial list
			// into an empty one.
			if (workState.Canceled)
				return ListUtility.CreateReadOnlyCollection<BiblicalEntityReferenceSearchResult>();

			return results;
		}

		/// <summary>
		/// Returns the entity reference, rank and mention count for the entities mentioned within
		/// any reference in this batch. The caller handles merging across batches.
		/// </summary>
		private ReadOnlyCollection<EntityIdReferenceSearchResult> FindEntitiesByReferencesBatch(ICollection<BibleReference> references, IWorkState workState, int? limit)
		{
			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					var whereClauseWithParameters = GetSqlWhereClauseForReferences(references, "br");

					// Return an empty enumerable to save time, since we can't count anything anyway
					if (whereClauseWithParameters == null)
						return ListUtility.CreateReadOnlyCollection<EntityIdReferenceSearchResult>();

					// The where clause ORs together one overlap test for each reference. Both
					// subject filters are appended inside it before the group by. Rows are ordered
					// by count and then rank so that the optional limit keeps the top entities of
					// this batch.
					string sql = StringUtility.FormatInvariant(
						@"select e.EntityReference, e.Rank, count(elpm.MentionId)
							from BibleReferences br
							join EntityLemmaPhraseReferences elpr using (BibleReferenceId)
							join Entities e using (EntityId)
							join EntityLemmaPhraseMentions elpm on elpr.EntityLemmaPhraseReferenceId = elpm.EntityLemmaPhraseReferenceId
							where ({0})" + s_entitySubjectAreaQueryFilter + s_mentionsSubjectAreaQueryFilter +
							@"
							group by elpr.EntityId, e.Rank
							having count(elpm.MentionId) > 0
							order by count(elpm.MentionId) desc, Rank desc
							{1}", whereClauseWithParameters.WhereClause, GetLimitSql(limit));

					return connector.ExecuteReader(sql, whereClauseWithParameters.Parameters)
						.DisposeAfter(reader => reader.ReadToEnd(workState, record =>
						{
							var id = default(string);
							var rank = default(double);
							var occurrenceCount = default(long);

							record.GetValues(out id, out rank, out occurrenceCount);

							// The mention count comes back as a 64-bit integer and is narrowed to
							// int.
							return new EntityIdReferenceSearchResult { EntityId = CreateReference(id), EntityRank = rank, OccurrenceCount = (int)occurrenceCount };
						}));
				}
			}
		}

		/// <summary>
		/// Finds the entities whose title words start with the query words and which are mentioned
		/// within the given reference. The per-batch ID lists are merged into a set, which removes
		/// duplicates, and the final order comes from GetEntities, by rank and then title.
		/// </summary>
		internal ReadOnlyCollection<BiblicalEntity> FindEntitiesByNameAndReference(string nameQueryText, BibleReference reference, Culture culture, IWorkState workState, int? limit)
		{
			var referenceResults = GetReferencesForQuery(reference).Cast<BibleReference>();
			var languageName = GetBestMatchingSupportedLanguage(culture);

			const int referenceParameterCount = 3;
			const int additionalParameterCount = 2; // Language and Word
			// The per-batch reference count is DefaultMaxParameters / 3 minus the two fixed slots.
			// With a limit of 999 that gives 333 - 2 = 331 references.
			int batchSize = (int)(SQLiteUtility.DefaultMaxParameters / referenceParameterCount) - additionalParameterCount;

			var idResults = referenceResults.EnumerateBatches(batchSize)
				.SelectMany(batch => FindEntitiesByNameAndReferencesBatch(nameQueryText, batch, culture, languageName, workState, limit))
				.ToReadOnlyCollection();

			if (workState.Canceled)
				return ListUtility.CreateReadOnlyCollection<BiblicalEntity>();
			else
				return GetEntities(idResults.ToSet(), culture, workState);
		}

		/// <summary>
		/// An empty batch produces no where clause and returns an empty list without opening a
		/// connection.
		/// </summary>
		private ReadOnlyCollection<BibleKnowledgebaseReference> FindEntitiesByNameAndReferencesBatch(string nameQueryText, ICollection<BibleReference> references, Culture culture, LanguageName languageName, IWorkState workState, int? limit)
		{
			var whereClauseWithParameters = GetSqlWhereClauseForReferences(references, "br");

			// Find entities that match the literal reference and the language.
			if (whereClauseWithParameters == null)
				return ListUtility.CreateReadOnlyCollection<BibleKnowledgebaseReference>();

			// Shared by every per-word query, with each query adding its own Word pair at the end.
			IEnumerable<object> baseParameters = whereClauseWithParameters.Parameters.Concat(new object[] { "Language", languageName });

			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					var words = nameQueryText.GetWords(culture).ToStrings().UntilCanceled(workState);
					var matchesPerWord = words.Select(
						word =>
						{
							// Joins from the overlapping Bible references, through the entity's
							// name lemma phrases and name labels, to the folded title words. Each
							// row is therefore an entity named in the referenced passage whose
							// title contains a word that starts with the query word.
							string sql = StringUtility.FormatInvariant(
								@"select e.EntityReference, eft.EntityFoldedTitleId, eftw.OrderIndex
									from BibleReferences br
									join EntityLemmaPhraseReferences elpr using (BibleReferenceId)
									join Entities e using (EntityId)
									join Names n using (LemmaPhraseId)
									join NameLabels nl using (NameId)
									join EntityFoldedTitles eft using (NameLabelId)
									join EntityFoldedTitleWords eftw using (EntityFoldedTitleId)
									join FoldedWords fw using (FoldedWordId)
									where ({0})
									and fw.FoldedWord glob @Word", whereClauseWithParameters.WhereClause)  + s_entitySubjectAreaQueryFilter;

							return connector.ExecuteReader(sql, baseParameters.Concat(new object[] { "Word", StringFolder.Index.Fold(word) + "*" }).ToArray())
								.DisposeAfter(reader => reader.ReadToEnd(record => new EntityIdWordMatch
								{
									EntityId = CreateReference(record.GetString(0)),
									EntityFoldedTitleId = record.GetInt64(1),
									WordIndex = (int)record.GetInt64(2),
								}));
						});

					// Cancellation yields an empty list. Otherwise the word matches are combined
					// by title and word position, just as in FindEntitiesByText, and the entity of
					// each valid match is kept.
					return workState.Canceled
						? ListUtility.CreateReadOnlyCollection<BibleKnowledgebaseReference>()
						: matchesPerWord.GetValidWordMatchResults(x => x.EntityFoldedTitleId, x => x.WordIndex)
							.Select(x => x.FirstMatch.EntityId)
							.ToReadOnlyCollection();
				}
			}
		}

		/// <summary>
		/// Loads every point-type region with its entity's preferred name or title. No subject
		/// filter is applied. Both corners of each region are set to the same coordinate and
		/// isPoint is true.
		/// </summary>
		internal ReadOnlyCollection<BiblicalPlacePoint> GetPlacePoints(Culture culture)
		{
			LanguageName languageName = GetBestMatchingSupportedLanguage(culture);

			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					return connector.ExecuteReader(@"select e.EntityReference, e.Rank, r.WestLongitude, r.NorthLatitude, r.IsProbable, coalesce(el.PreferredNameLabel, el.Title)
							from Regions r
							join Entities e using (EntityId)
							join EntityTitles el using (EntityId)
							join Languages l using (LanguageId)
							where r.IsPoint != 0
							and l.Language = @Language",
							"Language", languageName.FullName)
						.DisposeAfter(reader => reader.ReadToEnd(record =>
						{
							string id, preferredName;
							bool isProbable;
							double rank, westLongitude, northLatitude;

							record.GetValues(out id, out rank, out westLongitude, out northLatitude, out isProbable, out preferredName);

							return new BiblicalPlacePoint(
								CreateReference(id),
								rank,
								preferredName,
								new BiblicalRegion(new Geocoordinate(westLongitude, northLatitude), new Geocoordinate(westLongitude, northLatitude), true, isProbable));
						}));
				}
			}
		}

		/// <summary>
		/// Each row is a relationship kind, a related entity and an optional supporting reference.
		/// Rows are grouped first by kind and title, and then by related entity. Within a kind,
		/// entities are sorted by number of supporting references, descending, and then by ID.
		/// Kinds are sorted by how many relationships they hold, descending, and then by title.
		/// </summary>
		internal ReadOnlyCollection<BiblicalEntityRelationshipGroup> GetEntityRelationships(BibleKnowledgebaseReference id, Culture culture)
		{
			LanguageName languageName = GetBestMatchingSupportedLanguage(culture);

			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					StringComparer comparer = CreateStringComparer(culture);

					return connector.ExecuteReader(
						@"select erkt.EntityRelationshipKindId, erkt.Title, er.RelatedEntityReference, br.Reference, br.DataType
							from EntityRelationships er
							join Entities e using (EntityId)
							join EntityRelationshipKindTitles erkt using (EntityRelationshipKindId)
							join Languages l using (LanguageId)
							left join EntityRelationshipBibleReferences erbr using (EntityRelationshipId)
							left join BibleReferences br using (BibleReferenceId)
							where e.EntityReference = @EntityId
							and l.Language = @Language",
						"EntityId", id.Value,
						"Language", languageName.FullName)
						.DisposeAfter(reader => reader.ReadToEnd(record =>
						{
							var relationshipKindId = default(long);
							var title = default(string);
							var entityReference = default(string);
							var bibleReferenceBytes = default(byte[]);
							var dataTypeName = default(string);

							record.GetValues(out relationshipKindId, out title, out entityReference, out bibleReferenceBytes, out dataTypeName);

							return new
							{
								RelationshipKindId = relationshipKindId,
								Title = title,
								RelatedEntityReference = CreateReference(entityReference),
								BibleReference = bibleReferenceBytes != null ? LoadBibleReference(bibleReferenceBytes, dataTypeName) : null
							};
						}))
						.GroupBy(x => new { x.RelationshipKindId, x.Title })
						.Select(relationship => new BiblicalEntityRelationshipGroup(relationship.Key.Title,
							relationship.GroupBy(x => x.RelatedEntityReference)
							.Select(entityReferences => new BiblicalEntityRelationship(entityReferences.Key,
									entityReferences.Select(x => x.BibleReference).WhereNotNull().Order()))
							.OrderByDescending(x => x.SupportingReferences.Count)
							.ThenBy(x => x.RelatedEntityId)))
						.OrderByDescending(x => x.Relationships.Count)
						.ThenBy(x => x.Title, comparer)
						.ToReadOnlyCollection();
				}
			}
		}

		/// <summary>
		/// Returns null when the measure has no title in the chosen language, without running the
		/// other queries. Otherwise the four equivalence helpers share this one open connector, and
		/// their results are combined into a single BiblicalMeasureInfo.
		/// </summary>
		internal BiblicalMeasureInfo GetMeasureInfo(BibleKnowledgebaseReference id, Culture culture, RegionInfo region)
		{
			LanguageName languageName = GetBestMatchingSupportedLanguage(culture);

			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					// Get the title
					var titles = connector.ExecuteReader(
						@"select mt.Singular, mt.Plural
						from Entities e
						join MeasureTitles mt on mt.EntityId = e.EntityId and mt.LanguageId = l.LanguageId
						join Languages l using (LanguageId)
						where e.EntityReference = @EntityId
						and l.Language = @Language" + s_entitySubjectAreaQueryFilter,
						"EntityId", id.Value,
						"Language", languageName.FullName)
						.DisposeAfter(reader => reader.ReadToEnd(record => new { Singular = record.GetString(0), Plural = record.GetString(1) }));

					// If we didn't find anything, there's no more needed data for the object
					if (titles.Count == 0)
						return null;

					// Single throws if more than one title row matched.
					var measureTitle = titles.Single();

					// Get the unit equivalences
					var measureUnitEquivalence = GetMeasureUnitEquivalence(id, region, connector);

					// Get the currency equivalences
					var measureCurrencyEquivalence = GetMeasureCurrencyEquivalence(id, region, connector);

					// Get the material-currency equivalences
					var materialEquivalences = GetMeasureMaterialCurrencyEquivalences(id, languageName, culture, region, connector);

					// Get the relative equivalences
					var relativeEquivalences = GetMeasureRelativeEquivalences(id, languageName, connector);

					var measureInfo = new BiblicalMeasureInfo(measureTitle.Singular, measureTitle.Plural, measureUnitEquivalence, measureCurrencyEquivalence, materialEquivalences, relativeEquivalences);

					// Get the measure info object
					return measureInfo;
				}
			}
		}

		/// <summary>
		/// Holds one row of unit equivalence data while the display units are chosen.
		/// </summary>
		private class MeasureUnitEquivalence
		{
			public double Minimum { get; set; }
			public double Maximum { get; set; }
			public string Abbreviation { get; set; }
			public bool IsMetric { get; set; }
		}

		/// <summary>
		/// Returns null when there are no unit rows. For a metric region the metric row is returned
		/// alone. Otherwise the non-metric row is the main value and the metric row is nested as
		/// its secondary equivalence. Each Single call throws unless exactly one row of the
		/// requested kind exists.
		/// </summary>
		private static BiblicalMeasureUnitEquivalence GetMeasureUnitEquivalence(BibleKnowledgebaseReference id, RegionInfo region, IConnector connector)
		{
			var unitEquivalences = connector.ExecuteReader(
				@"select mue.Minimum, mue.Maximum, mu.Abbreviation, mu.IsMetric
						from MeasureUnitEquivalences mue
						join Entities e using (EntityId)
						join MeasureUnits mu using (MeasureUnitId)
						where e.EntityReference = @EntityId",
					"EntityId", id.Value)
					.DisposeAfter(reader => reader.ReadToEnd(record =>
					{
						return new MeasureUnitEquivalence
						{
							Minimum = reader.GetDouble(0),
							Maximum = reader.GetDouble(1),
							Abbreviation = reader.GetString(2),
							IsMetric = reader.GetBoolean(3),
						};
					}));

			if (unitEquivalences.Count == 0)
				return null;

			// Figure out what units to show
			if (region.IsMetric)
			{
				var firstMeasureUnitEquivalence = unitEquivalences.Single(x => x.IsMetric);
				return new BiblicalMeasureUnitEquivalence(firstMeasureUnitEquivalence.Abbreviation, firstMeasureUnitEquivalence.Minimum, firstMeasureUnitEquivalence.Maximum, null);
			}
			else
			{
				var firstMeasureUnitEquivalence = unitEquivalences.Single(x => x.IsMetric);
				var secondMeasureUnitEquivalence = unitEquivalences.Single(x => !x.IsMetric);
				return new BiblicalMeasureUnitEquivalence(
					secondMeasureUnitEquivalence.Abbreviation,
					secondMeasureUnitEquivalence.Minimum,
					secondMeasureUnitEquivalence.Maximum,
					new BiblicalMeasureUnitEquivalence(firstMeasureUnitEquivalence.Abbreviation, firstMeasureUnitEquivalence.Minimum, firstMeasureUnitEquivalence.Maximum, null));
			}
		}

		/// <summary>
		/// Prefers the row whose ISO code matches the region's currency, then the USD row, and
		/// returns null when neither exists. For example, a region using EUR, with rows for USD and
		/// GBP, gets the USD row.
		/// </summary>
		private static BiblicalMeasureCurrencyEquivalence GetMeasureCurrencyEquivalence(BibleKnowledgebaseReference id, RegionInfo region, IConnector connector)
		{
			// Select the currency equivalence
			var currencyEquivalences = connector.ExecuteReader(
				@"select c.Symbol, c.IsoCode, mce.Value
						from MeasureCurrencyEquivalences mce
						join Entities e using (EntityId)
						join Currencies c using (CurrencyId)
						where e.EntityReference = @EntityId",
					"EntityId", id.Value)
					.DisposeAfter(reader => reader.ReadToEnd(record =>
					{
						return new BiblicalMeasureCurrencyEquivalence(reader.GetString(0), reader.GetString(1), reader.GetDouble(2));
					}));

			// Figure out what currency to show
			var measureCurrencyEquivalence = currencyEquivalences.FirstOrDefault(x => x.CurrencyIsoCode == region.ISOCurrencySymbol);
			if (measureCurrencyEquivalence == null)
				measureCurrencyEquivalence = currencyEquivalences.FirstOrDefault(x => x.CurrencyIsoCode == c_fallbackCurrencyIsoCode);
			return measureCurrencyEquivalence;
		}

		/// <summary>
		/// Returns the material equivalences priced in the region's currency if there are any.
		/// Otherwise it returns those priced in USD, which may be none. Either way they are sorted
		/// by localized material title with the culture comparer.
		/// </summary>
		private static ReadOnlyCollection<BiblicalMeasureMaterialCurrencyEquivalence> GetMeasureMaterialCurrencyEquivalences(BibleKnowledgebaseReference id, LanguageName languageName, Culture culture, RegionInfo region, IConnector connector)
		{
			var comparer = CreateStringComparer(culture);

			// Select the material-currency equivalence(s)
			var materialCurrencyEquivalences = connector.ExecuteReader(
				@"select mmt.Title, c.Symbol, c.IsoCode, mmce.Value
						from MeasureMaterialCurrencyEquivalences mmce
						join Entities e using (EntityId)
						join Currencies c using (CurrencyId)
						join MeasureMaterialTitles mmt on mmt.MeasureMaterialId = mmce.MeasureMaterialId and mmt.LanguageId = l.LanguageId
						join Languages l using (LanguageId)
						where l.Language = @Language
						and e.EntityReference = @EntityId",
					"Language", languageName.FullName,
					"EntityId", id.Value)
					.DisposeAfter(reader => reader.ReadToEnd(record =>
					{
						return new BiblicalMeasureMaterialCurrencyEquivalence(
							record.GetString(0),
							new BiblicalMeasureCurrencyEquivalence(record.GetString(1), record.GetString(2), record.GetDouble(3)));
					}));

			// Figure out which equivalences to show
			var localizedMaterialCurrencyEquivalences = materialCurrencyEquivalences.Where(x => x.CurrencyEquivalence.CurrencyIsoCode == region.ISOCurrencySymbol).ToReadOnlyCollection();
			// For example, rows in EUR and USD under a EUR region keep only the EUR rows, while a
			// region using JPY gets the USD rows.
			var results = localizedMaterialCurrencyEquivalences.Count > 0 ? localizedMaterialCurrencyEquivalences : materialCurrencyEquivalences.Where(x => x.CurrencyEquivalence.CurrencyIsoCode == c_fallbackCurrencyIsoCode);
			return results.OrderBy(x => x.MaterialTitle, comparer).ToReadOnlyCollection();
		}

		/// <summary>
		/// Ratios are sorted in SQL from largest to smallest. Multiplying by 1.0 makes the division
		/// floating-point, so 3/2 sorts as 1.5 rather than 1.
		/// </summary>
		private static ReadOnlyCollection<BiblicalMeasureRelativeEquivalence> GetMeasureRelativeEquivalences(BibleKnowledgebaseReference id, LanguageName languageName, IConnector connector)
		{
			// Select the relative equivalence(s)
			var relativeEquivalences = connector.ExecuteReader(
				@"select ee.EntityReference, mte.Singular, mte.Plural, mre.Numerator, mre.Denominator
						from MeasureRelativeEquivalences mre
						join Entities e using (EntityId)
						join Entities ee on ee.EntityId = mte.EntityId
						join MeasureTitles mte on mte.EntityId = mre.EquivalentEntityId and mte.LanguageId = l.LanguageId
						join Languages l using (LanguageId)
						where l.Language = @Language
						and e.EntityReference = @EntityId
						order by (1.0 * mre.Numerator / mre.Denominator) desc",
					"EntityId", id.Value,
					"Language", languageName.FullName)
					.DisposeAfter(reader => reader.ReadToEnd(record =>
					{
						var entityId = default(string);
						var equivalentSingularTitle = default(string);
						var equivalentPluralTitle = default(string);
						var numerator = default(long);
						var denominator = default(long);

						record.GetValues(out entityId, out equivalentSingularTitle, out equivalentPluralTitle, out numerator, out denominator);

						// Equal numerator and denominator pick the singular title and anything
						// else picks the plural. For example, 1/1 and 2/2 are singular while 1/2
						// is plural. Both values are narrowed to int.
						return new BiblicalMeasureRelativeEquivalence(
							CreateReference(entityId),
							numerator == denominator ? equivalentSingularTitle : equivalentPluralTitle,
							(int)numerator,
							(int)denominator);
					}));

			return relativeEquivalences;
		}

		/// <summary>
		/// Returns localized domain titles in database row order.
		/// </summary>
		internal ReadOnlyCollection<string> GetDomains(BibleKnowledgebaseReference id, Culture culture)
		{
			LanguageName languageName = GetBestMatchingSupportedLanguage(culture);

			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					return connector.ExecuteReader(
						@"select dt.Title
					from Entities e
					join EntityDomains ed using (EntityId)
					join DomainTitles dt using (DomainId)
					join Languages l using (LanguageId)
					where e.EntityReference = @EntityId
					and l.Language = @Language" + s_entitySubjectAreaQueryFilter,
						 "EntityId", id.Value,
						 "Language", languageName.FullName)
						.DisposeAfter(reader => reader.ReadToEnd(record => record.GetValue<string>(0)))
						.ToReadOnlyCollection();
				}
			}
		}

		/// <summary>
		/// Returns the related entity references in database row order, with no language and no
		/// sorting.
		/// </summary>
		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetRelatedTo(BibleKnowledgebaseReference id)
		{
			using (IConnector connector = CreateConnector())
			{
				using (OpenConnection(connector))
				{
					return connector.ExecuteReader(@"select ert.RelatedEntityId
					from Entities e
					join EntityRelatedTo ert using (EntityId)
					where e.EntityReference = @EntityId" + s_entitySubjectAreaQueryFilter,
						 "EntityId", id.Value)
						.DisposeAfter(reader => reader.ReadToEnd(record => CreateReference(record.GetValue<string>(0))))
						.ToReadOnlyCollection();
				}
			}
		}

		/// <summary>
		/// Produces a trailing SQL limit clause: null gives an empty string and 25 gives "limit
		/// 25". Callers append it after the order by.
		/// </summary>
		private static string GetLimitSql(int? limit)
		{
			if (limit == null)
				return string.Empty;

			return StringUtility.FormatInvariant("limit {0}", limit.Value);
		}

		private static BibleKnowledgebaseReference CreateReference(string entityId)
		{
			return CommonDataTypes.BibleKnowledgebase.CreateReference(entityId);
		}

		/// <summary>
		/// Looks the data type up by name in DataTypeManager and asks it to deserialize the stored
		/// bytes into a Bible reference.
		/// </summary>
		private static BibleReference LoadBibleReference(byte[] refBytes, string dataTypeName)
		{
			var dataType = DataTypeManager.Instance.DataTypes[dataTypeName];
			return (BibleReference)dataType.LoadReference(refBytes);
		}

		/// <summary>
		/// Reads m_supportedDataTypes, so the first call loads the supported data types from the
		/// metadata.
		/// </summary>
		private ReadOnlyCollection<DataTypeReference> GetReferencesForQuery(DataTypeReference reference)
		{
			// Since we have our specific volume and its specific CDB data, we can eliminate the BibleHash dataType and replace it using our CDB data
			return reference.ConvertToDataTypes(m_supportedDataTypes.Value);
		}

		/// <summary>
		/// The first call loads the supported languages lazily. The culture then picks its closest
		/// match among them.
		/// </summary>
		private LanguageName GetBestMatchingSupportedLanguage(Culture culture)
		{
			return culture.FindBestMatch(m_supportedLanguages.Value);
		}

		/// <summary>
		/// Uses the semicolon-separated language attribute from the driver XML metadata when
		/// present, so a value such as "en;de" gives two languages. When the metadata, the element
		/// or the attribute is missing, it lists every language in the database's Languages table.
		/// </summary>
		private ReadOnlyCollection<LanguageName> GetSupportedLanguages()
		{
			// It is possible that the metadata element doesn't exist
			{
				var metadataElement = default(XElement);

				using (var xmlReader = GetDriverSpecificXml())
				{
					// GetDriverSpecificXml can return null, and then no metadata element is used.
					metadataElement = (xmlReader != null) ? XDocument.Load(xmlReader).Element("metadata") : null;
				}

				if (metadataElement != null)
				{
					var languagesElement = metadataElement.Element("supported-languages");
					if (languagesElement != null)
					{
						var languageAttr = languagesElement.Attribute("language");
						if (languageAttr != null)
							return languageAttr.Value.Split(';').Select(x => new LanguageName(x)).ToReadOnlyCollection();
					}
				}
			}

			// Obtain all available languages from the BKB database.
			{
				using (IConnector connector = CreateConnector())
				{
					using (OpenConnection(connector))
					{
						return connector.ExecuteReader(@"select Language from Languages").DisposeAfter(reader => reader.ReadToEnd(record => new LanguageName(record.GetString(0))));
					}
				}
			}
		}

		/// <summary>
		/// Reads the data type names from the supported-datatypes element of the metadata and
		/// resolves each through DataTypeManager. Without metadata it returns an empty list, which
		/// GetReferencesForQuery then receives.
		/// </summary>
		private ReadOnlyCollection<DataType> GetSupportedDataTypes()
		{
			// It is possible that the metadata element doesn't exist
			{
				var metadataElement = default(XElement);

				using (var xmlReader = GetDriverSpecificXml())
				{
					if (xmlReader != null)
						metadataElement = XDocument.Load(xmlReader).Element("metadata");
				}

				if (metadataElement != null)
				{
					return metadataElement.Element("supported-datatypes").Elements("datatype").Select(x => DataTypeManager.Instance.DataTypes[(string)x.Attribute("name")]).ToReadOnlyCollection();
				}
			}

			return ListUtility.CreateReadOnlyCollection<DataType>();// no supported data types
		}

		/// <summary>
		/// Stored descriptions are rich text serialized as XML. A null column becomes an empty
		/// element list instead of being passed to the serializer.
		/// </summary>
		private static ReadOnlyCollection<RichTextElement> CreateDescription(string serializedDescription)
		{
			// Create the description
			if (serializedDescription == null)
				return ListUtility.CreateReadOnlyCollection<RichTextElement>();

			return DigitalLibraryRichText.Serializer.ReadRichTextFromXml(serializedDescription);
		}

		/// <summary>
		/// Uses the culture's formatting CultureInfo with ignoreCase set to true, so sorting by
		/// title does not depend on case.
		/// </summary>
		private static StringComparer CreateStringComparer(Culture culture)
		{
			return StringComparer.Create(culture.FormatCultureInfo, true);
		}

		/// <summary>
		/// Text that does not parse is logged as an error and mapped to None, so a bad row still
		/// loads.
		/// </summary>
		private static BiblicalEntityKind GetKind(string kind)
		{
			var result = EnumUtility.TryParse<BiblicalEntityKind>(kind);
			if (result == null)
			{
				Log.Error("Invalid BiblicalEntityKind:[{0}]", kind);
			}
			return result ?? BiblicalEntityKind.None;
		}

		/// <summary>
		/// Text that does not parse is logged and mapped to the Thing icon.
		/// </summary>
		private static BiblicalEntityIcon GetIcon(string icon)
		{
			var result = EnumUtility.TryParse<BiblicalEntityIcon>(icon);
			if (result == null)
			{
				Log.Error("Invalid BiblicalEntityIcon:[{0}]", icon);
			}
			return result ?? BiblicalEntityIcon.Thing;
		}

		/// <summary>
		/// Text that does not parse is logged and mapped to Undefined.
		/// </summary>
		private static BiblicalEntitySeeAlsoRelation GetSeeAlsoRelation(string relation)
		{
			var result = EnumUtility.TryParse<BiblicalEntitySeeAlsoRelation>(relation);
			if (result == null)
			{
				Log.Error("Invalid BiblicalEntitySeeAlsoRelation:[{0}]", relation);
			}
			return result ?? BiblicalEntitySeeAlsoRelation.Undefined;
		}

		/// <summary>
		/// Text that does not parse is logged and mapped to the general Relative relation.
		/// </summary>
		private static BiblicalEntityRelativeRelation GetRelativeRelation(string relationId)
		{
			var result = EnumUtility.TryParse<BiblicalEntityRelativeRelation>(relationId);
			if (result == null)
			{
				Log.Error("Invalid BiblicalEntityRelativeRelation:[{0}]", relationId);
			}
			return result ?? BiblicalEntityRelativeRelation.Relative;
		}

		/// <summary>
		/// One folded-title word hit from FindEntitiesByText, carrying the IDs and ranks needed to
		/// combine the words and rank the results.
		/// </summary>
		private class EntityTitleMatch
		{
			public long EntityFoldedTitleId { get; set; }
			public long EntityId { get; set; }
			public double EntityRank { get; set; }
			public double TitleRank { get; set; }
			public int WordIndex { get; set; }
		}

		/// <summary>
		/// One entity's mention count for one batch, or after merging, the summed count across all
		/// batches.
		/// </summary>
		private class EntityIdReferenceSearchResult
		{
			public BibleKnowledgebaseReference EntityId { get; set; }
			public double EntityRank { get; set; }
			public int OccurrenceCount { get; set; }
		}

		/// <summary>
		/// One folded-title word hit from the name-and-reference search, carrying the entity
		/// reference directly.
		/// </summary>
		private class EntityIdWordMatch
		{
			public long EntityFoldedTitleId { get; set; }
			public BibleKnowledgebaseReference EntityId { get; set; }
			public int WordIndex { get; set; }
		}

		/// <summary>
		/// A where clause together with its flat name/value parameter array. The placeholder
		/// indexes in WhereClause match the names in Parameters.
		/// </summary>
		private class SqlWhereClauseWithParameters
		{
			public string WhereClause { get; set; }
			public object[] Parameters { get; set; }
		}

		/// <summary>
		/// Returns null for a null or empty collection, and callers treat that as no results. Each
		/// reference matches rows of the same data type whose half-open sort key range overlaps its
		/// own. For a reference with keys 10 to 20, a row with 15 to 30 matches (10 &lt; 30 and 20
		/// &gt; 15), but a row with 20 to 30 does not, because 20 &gt; 20 is false.
		/// </summary>
		private static SqlWhereClauseWithParameters GetSqlWhereClauseForReferences(ICollection<BibleReference> references, string tableName)
		{
			if (references.IsNullOrEmpty())
				return null;

			var result = new SqlWhereClauseWithParameters();

			result.WhereClause = StringUtility.FormatInvariant(
				"({0})",
				StringUtility.Join(references.Select((reference, index) => StringUtility.FormatInvariant("(@DataType{0} = {1}.DataType and @StartSortKey{0} < {1}.PastEndSortKey and @PastEndSortKey{0} > {1}.StartSortKey)", index, tableName)), " or "));

			// Three name/value pairs for each reference, indexed in the same order as the
			// placeholders in the clause.
			result.Parameters = references.SelectMany((reference, index) => new object[] {
					StringUtility.FormatInvariant("DataType{0}", index), reference.DataType.Name,
					StringUtility.FormatInvariant("StartSortKey{0}", index), reference.GetStartSortKey(),
					StringUtility.FormatInvariant("PastEndSortKey{0}", index), reference.GetPastEndSortKey(),
				}).ToArray();

			return result;
		}

		private static Scope OpenConnection(IConnector connector)
		{
			var result = connector.OpenConnection();
			connector.ExecuteNonQuery("pragma temp_store = 2;");
			return result;
		}

		/// <summary>
		/// The currency used when no equivalence exists for the region's own currency.
		/// </summary>
		private const string c_fallbackCurrencyIsoCode = "USD";

		private static readonly Logger Log = LogManager.GetLogger(typeof(BibleKnowledgebaseResourceCore).Name);
		/// <summary>
		/// Orders lemmas by their lemma reference. This is the element comparison used by
		/// s_lemmaListComparer.
		/// </summary>
		private static readonly Comparer<BiblicalEntityLemma> s_lemmaComparer = ComparisonUtility.CreateComparer<BiblicalEntityLemma>((left, right) =>
		{
			return left.LemmaReference.CompareTo(right.LemmaReference);
		});
		/// <summary>
		/// Compares two lemma lists by passing s_lemmaComparer to SequenceCompare. GetLemmas uses
		/// it to break ties between phrases with the same mention count.
		/// </summary>
		private static readonly Comparer<IEnumerable<BiblicalEntityLemma>> s_lemmaListComparer = ComparisonUtility.CreateComparer<IEnumerable<BiblicalEntityLemma>>((left, right) =>
		{
			return left.SequenceCompare(right, s_lemmaComparer);
		});

		/// <summary>
		/// Static, so set once for all instances through EnabledSubjectAreas. Until it is set the
		/// field is null, and concatenating null into the SQL adds nothing, which leaves queries
		/// unfiltered.
		/// </summary>
		private static string s_entitySubjectAreaQueryFilter;
		private static string s_mentionsSubjectAreaQueryFilter;
		/// <summary>
		/// Built in the constructor and filled on first use, one per instance, because each
		/// volume's metadata can differ.
		/// </summary>
		private readonly LazyObject<ReadOnlyCollection<LanguageName>> m_supportedLanguages;
		private readonly LazyObject<ReadOnlyCollection<DataType>> m_supportedDataTypes;
	}
}
