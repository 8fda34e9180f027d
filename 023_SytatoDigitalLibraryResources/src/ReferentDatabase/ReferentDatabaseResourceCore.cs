/*
 * Finds where people, places and other entities are mentioned in the Bible, using a SQLite
 * database stored in an encrypted volume. The constructor reads the volume's metadata XML to
 * choose one label language and the reference data types that queries will search. Each lookup
 * first collects matching mention ids and then calls GetMentions to load their full details.
 * Lookups can also start from an entity. The static EnabledSubjectAreas filter is shared by every
 * instance and is added to the id queries, so changing it affects all later lookups. When work is
 * canceled, each query method returns an empty collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.ReferentDatabase
{
	internal sealed class ReferentDatabaseResourceCore : EncryptedVolumeResourceCore
	{
		private readonly LanguageName m_preferredLanguage;
		/// <summary>
		/// Data types a Bible reference is converted into before searching, resolved by name from
		/// the metadata in the constructor.
		/// </summary>
		private readonly ReadOnlyCollection<DataType> m_supportedDataTypes;
		/// <summary>
		/// SQL fragment built by EnabledSubjectAreas and appended after the where clause of mention
		/// queries; an empty string applies no filter.
		/// </summary>
		private static string s_subjectAreaQueryFilter;

		/// <summary>
		/// Loads mention details in two passes: first the reference, entity and optional label per
		/// mention, then the word numbers. A mention with no WordNumbers rows is dropped, because
		/// results are built only from word-number groups.
		/// </summary>
		private ReadOnlyCollection<ReferentMention> GetMentions(IConnector conn, IWorkState state, IEnumerable<long> mentionIds)
		{
			var allMentionData = new Dictionary<long, MentionData>();
			// Ids are inlined into an IN list in batches of 500 to keep each statement bounded.
			foreach(var mentionBatch in mentionIds.EnumerateBatches(500).UntilCanceled(state))
			{
				var data = conn.ExecuteReader(@"
					select m.MentionId, m.Kind, br.Reference, br.DataType, e.Reference, l.Text, ml.Language from Mentions m
						inner join BibleReferences br on br.ReferenceId = m.ReferenceId
						inner join Entities e on e.EntityId = m.EntityId
						left outer join MentionLabels ml on ml.MentionId = m.MentionId and ml.Language = @Language
						left outer join Labels l on l.LabelId = ml.LabelId
					where m.MentionId in ({0})".FormatInvariant(
							string.Join(",", mentionBatch)),
					new object[] { "Language", m_preferredLanguage.Language })
					.DisposeAfter(reader => reader
						.ReadToEnd(state, x => new
							{
								MentionId = x.GetValue<long>(0),
								Kind = x.GetValue<int>(1),
								ReferenceBytes = x.GetValue<byte[]>(2),
								DataTypeName = x.GetValue<string>(3),
								EntityBytes = x.GetValue<byte[]>(4),
								Label = x.GetValue<string>(5),
								Language = x.GetValue<string>(6)
							})
						.Select(x => new KeyValuePair<long, MentionData>(
							x.MentionId, new MentionData((ReferentMentionKind)x.Kind,
								LoadBibleReference(x.ReferenceBytes, x.DataTypeName),
								CommonDataTypes.BibleKnowledgebase.LoadReference(x.EntityBytes),
								x.Label, x.Language))));

				// Replace means a duplicate id keeps the row read last.
				allMentionData.MergeWith(data.ToDictionary(), MergeWithStrategy.Replace);
			}

			if(state.Canceled)
				return ListUtility.CreateReadOnlyCollection<ReferentMention>();

			var mentionData = new List<ReferentMention>();
			// Only ids found in the first pass are queried, so each allMentionData lookup below
			// has a key.
			foreach(var mentionBatch in allMentionData.Keys.EnumerateBatches(5000).UntilCanceled(state))
			{
				var data = conn.ExecuteReader(@"
					select m.MentionId, wn.Value from Mentions m
						inner join WordNumbers wn on wn.MentionId = m.MentionId
					where m.MentionId in ({0})".FormatInvariant(string.Join(",", mentionBatch)),
					new object[0])
					.DisposeAfter(reader => reader
						.ReadToEnd(state, x => new
							{
								MentionId = x.GetValue<long>(0),
								Reference = x.GetValue<byte[]>(1)
							}))
						.GroupBy(x => x.MentionId)
						.Select(x =>
							{
								var kind = allMentionData[x.Key].Kind;
								var reference = allMentionData[x.Key].Reference;
								var entity = allMentionData[x.Key].Entity;
								// Each row of the group is one word number for this mention, so
								// refIds holds all of them.
								var refIds = x.Select(y => (WordNumberReference)CommonDataTypes.WordNumber.LoadReference(y.Reference)).ToReadOnlyCollection();
								var displayText = allMentionData[x.Key].DisplayText == null ? null : allMentionData[x.Key].DisplayText.CreateRichTextFromPlainText();
								var language = allMentionData[x.Key].Language == null ? (LanguageName?)null : new LanguageName(allMentionData[x.Key].Language);
								return new ReferentMention(kind, reference, entity, refIds, displayText, language);
							});

				mentionData.AddRange(data);
			}

			if(state.Canceled)
				return ListUtility.CreateReadOnlyCollection<ReferentMention>();

			return mentionData.ToReadOnlyCollection();
		}

		protected override Sytato.DigitalLibrary.Resource CreateShim()
		{
			return new ReferentDatabaseResource(this);
		}

		/// <summary>
		/// Setting an empty sequence clears the filter. Otherwise a mention passes if it has no
		/// subject rows at all, or if any of its subjects is named in the list. Single quotes are
		/// doubled for the SQL literal, so ["A", "B's"] becomes in ('A', 'B''s').
		/// </summary>
		internal static IEnumerable<string> EnabledSubjectAreas
		{
			set
			{
				s_subjectAreaQueryFilter = value.Any() == false ? string.Empty : @" and (m.MentionId not in (select MentionId from MentionSubjects) 
												or (m.MentionId in (
													select ms.MentionId from MentionSubjects ms
														inner join Subjects s on ms.SubjectId = s.SubjectId
													where s.Name in ('{0}')))) ".FormatInvariant(value.Select(x => x == null ? null : x.Replace("'", "''")).Join("', '"));
			}
		}

		/// <summary>
		/// Each word number is serialized to bytes and written as a literal into the IN list.
		/// Distinct ids that pass the subject filter are then passed to GetMentions on the same
		/// open connection.
		/// </summary>
		internal ReadOnlyCollection<ReferentMention> GetMentionsByWordNumbers(IEnumerable<DataTypeReference> wordNumbers, IWorkState state)
		{
			var joinedWordNumbers = wordNumbers.Select(x => x.SaveToBytes().FormatBytesForString()).Join(",");
			using(var conn = CreateConnector())
			using(conn.OpenConnection())
			{
				var mentionIds = conn
					.ExecuteReader(@"
					select distinct m.MentionId from Mentions m
						inner join WordNumbers wn on wn.MentionId = m.MentionId
					where wn.Value in ({0}) {1}".FormatInvariant(joinedWordNumbers, s_subjectAreaQueryFilter),
					new object[0])
					.DisposeAfter(reader => reader
						.ReadToEnd(state, x => x.GetValue<long>(0)))
						.ToArray();

				if(state.Canceled)
					return ListUtility.CreateReadOnlyCollection<ReferentMention>();

				return GetMentions(conn, state, mentionIds);
			}
		}

		/// <summary>
		/// Expands the reference into every supported data type and returns empty if none apply. It
		/// then pages through matching ids and loads them with GetMentions.
		/// </summary>
		internal ReadOnlyCollection<ReferentMention> GetMentionsByBibleReference(BibleReference reference, IWorkState state)
		{
			var references = GetReferencesForQuery(reference);
			if(state.Canceled || references.Count == 0)
				return ListUtility.CreateReadOnlyCollection<ReferentMention>();

			var refParts = GetQueryPartsForReferences(references);

			using(var conn = CreateConnector())
			using(conn.OpenConnection())
			{
				// Row offset of the current page, advanced by the page size of 10000.
				int i = 0;
				var allData = new List<long>();
				ReadOnlyCollection<long> data;
				do
				{
					// Ordering by MentionId keeps the pages consistent, so limit/offset neither
					// skips nor repeats ids.
					string sql = @"
							select distinct MentionId from Mentions m
								inner join BibleReferences br on br.ReferenceId = m.ReferenceId
							where ({0}) {1}
							order by m.MentionId
							limit @PageOffset,@PageSize"
							.FormatInvariant(refParts.First, s_subjectAreaQueryFilter);

					// Parameters are alternating name/value pairs: the paging values first, then
					// the per-reference values from GetQueryPartsForReferences.
					data = conn
						.ExecuteReader(sql, EnumerableUtility.Enumerate<object>("PageOffset", i, "PageSize", 10000).Concat(refParts.Second).ToArray())
						.DisposeAfter(reader => reader
							.ReadToEnd(state, x => x.GetValue<long>(0)));

					allData.AddRange(data);
					i += 10000;
				}
				while(data.Count == 10000 && !state.Canceled);

				if(state.Canceled)
					return ListUtility.CreateReadOnlyCollection<ReferentMention>();

				return GetMentions(conn, state, allData);
			}
		}

		/// <summary>
		/// Groups an entity's mentions by kind, label and label language, then counts mention rows
		/// per distinct Bible reference inside each group.
		/// </summary>
		internal ReadOnlyCollection<ReferentMentionGroup> GetMentionGroupsForEntity(BibleKnowledgebaseReference entity, IWorkState state)
		{
			ReadOnlyCollection<ReferentMentionGroup> results;
			using(var conn = CreateConnector())
			using(conn.OpenConnection())
			{
				// The entity is matched by its saved byte form against Entities.Reference.
				var reference = ((DataTypeReference)entity).SaveToBytes();
				var data = conn
					.ExecuteReader(@"
					select m.Kind, l.Text, ml.Language, br.Reference, br.DataType from Mentions m
						inner join Entities e on e.EntityId = m.EntityId
						inner join BibleReferences br on m.ReferenceId = br.ReferenceId
						left outer join MentionLabels ml on ml.MentionId = m.MentionId and ml.Language = @Language
						left outer join Labels l on l.LabelId = ml.LabelId
					where e.Reference = @Reference" + s_subjectAreaQueryFilter,
					new object[] { "Reference", reference, "Language", m_preferredLanguage.Language })
					.DisposeAfter(reader => reader
						.ReadToEnd(state, r =>
							new
							{
								Kind = (ReferentMentionKind)r.GetValue<int>(0),
								Label = r.GetValue<string>(1),
								Language = r.GetValue<string>(2),
								Reference = r.GetValue<byte[]>(3),
								DataType = r.GetValue<string>(4)
							}));

				results = data
					.GroupBy(x => new { x.Kind, x.Label, x.Language })
					.Select(x =>
						new ReferentMentionGroup(
							x.Key.Kind,
							x.Key.Label == null ? null : x.Key.Label.CreateRichTextFromPlainText(),
							x.Key.Language == null ? (LanguageName?)null : new LanguageName(x.Key.Language),
							x.GroupBy(
								y => LoadBibleReference(y.Reference, y.DataType),
								(refKey, refValues) =>
									new ReferentMentionGroupReference(refKey, refValues.Count()))
								.ToReadOnlyCollection()))
					.ToReadOnlyCollection();
			}

			if(state.Canceled)
				return ListUtility.CreateReadOnlyCollection<ReferentMentionGroup>();

			return results;
		}

		/// <summary>
		/// Returns the distinct Bible references where the entity is mentioned, with the subject
		/// filter applied.
		/// </summary>
		internal ReadOnlyCollection<BibleReference> GetReferencesForEntity(BibleKnowledgebaseReference entity, IWorkState state)
		{
			var allReferences = new List<BibleReference>();
			using(var conn = CreateConnector())
			using(conn.OpenConnection())
			{
				var results = conn
					.ExecuteReader(@"
					select distinct br.Reference, br.DataType from Mentions m
						inner join BibleReferences br on br.ReferenceId = m.ReferenceId
						inner join Entities e on e.EntityId = m.EntityId
					where e.Reference = @Reference" + s_subjectAreaQueryFilter,
					new object[] { "Reference", ((DataTypeReference)entity).SaveToBytes() })
					.DisposeAfter(reader => reader
						.ReadToEnd(state, r => new
							{
								Reference = r.GetValue<byte[]>(0),
								DataType = r.GetValue<string>(1)
							}));

				allReferences = results
					.Select(x => LoadBibleReference(x.Reference, x.DataType))
					.ToList();
			}

			if(state.Canceled)
				return ListUtility.CreateReadOnlyCollection<BibleReference>();

			return allReferences.ToReadOnlyCollection();
		}

		/// <summary>
		/// Resolves the data type by the name stored with the row, then uses it to deserialize the
		/// bytes.
		/// </summary>
		private static BibleReference LoadBibleReference(byte[] refBytes, string dataTypeName)
		{
			return (BibleReference)DataTypeManager.Instance.DataTypes[dataTypeName].LoadReference(refBytes);
		}

		/// <summary>
		/// Converts the reference into each supported data type, giving one query range per type
		/// that applies.
		/// </summary>
		private ReadOnlyCollection<DataTypeReference> GetReferencesForQuery(DataTypeReference reference)
		{
			return reference.ConvertToDataTypes(m_supportedDataTypes);
		}

		private static TupleStruct<string, object[]> GetQueryPartsForReferences(IList<DataTypeReference> seqReferences)
		{
			// A stored range matches when it overlaps the query range, treating both as
			// start-inclusive and end-exclusive.
			string refParts = seqReferences.Select((dtr, n) => @"(br.DataType = @DataType{0} and br.StartSortKey < @PastEndSortKey{0} and br.PastEndSortKey > @StartSortKey{0})".FormatInvariant(n)).Join(" or ");

			object[] indexParts = seqReferences.SelectMany((dtr, n) => new object[] { "DataType{0}".FormatInvariant(n), dtr.DataType.Name, "PastEndSortKey{0}".FormatInvariant(n), dtr.GetPastEndSortKey(), "StartSortKey{0}".FormatInvariant(n), dtr.GetStartSortKey() }).ToArray();
			return TupleStruct.Create(refParts, indexParts);
		}

		/// <summary>
		/// Opens biblicalreferents.db and reads the driver-specific metadata. Throws
		/// InvalidOperationException if the XML, its metadata element, or its supported-languages
		/// or supported-datatypes element is missing.
		/// </summary>
		internal ReferentDatabaseResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			SetDatabaseName("biblicalreferents.db");

			XElement metadataElement;

			using(XmlReader xr = GetDriverSpecificXml())
			{
				if(xr == null)
					throw new InvalidOperationException("Failed to read driver specific xml for {0}".FormatInvariant(volume.ResourceId));
				metadataElement = XDocument.Load(xr).Element("metadata");
			}

			if(metadataElement == null)
				throw new InvalidOperationException("Failed to read metadata for {0}".FormatInvariant(volume.ResourceId));

			XElement supportedLanguagesElement = metadataElement.Element("supported-languages");
			if(supportedLanguagesElement == null)
				throw new InvalidOperationException("Failed to read supported languages for {0}".FormatInvariant(volume.ResourceId));

			IEnumerable<LanguageName> supportedLanguages = supportedLanguagesElement .Elements("language")
																					.Select(x => new LanguageName(((string)x.Attribute("name"))));
			m_preferredLanguage = Culture.Current.FindBestMatch(supportedLanguages);

			XElement supportedDataTypesElement = metadataElement.Element("supported-datatypes");
			if(supportedDataTypesElement == null)
				throw new InvalidOperationException("Failed to read supported datatypes for {0}".FormatInvariant(volume.ResourceId));

			m_supportedDataTypes = supportedDataTypesElement.Elements("datatype")
															.Select(x => DataTypeManager.Instance.DataTypes[(string)x.Attribute("name")])
															.ToReadOnlyCollection();
		}
	}
}
