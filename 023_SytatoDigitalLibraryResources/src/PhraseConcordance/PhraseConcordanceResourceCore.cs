/*
 * Reads a phrase concordance database stored in an encrypted volume and turns its rows into phrase
 * details, match lists, labels, occurrence word numbers and knowledgebase references. Each
 * internal query method creates its own connector, opens it for the length of the call and
 * disposes it before returning. The lookup methods pass that open connection to QueryPhraseInfo to
 * build full phrase details. The constructor reads driver metadata to choose one preferred
 * language, which later fixes the stemming, the stem filter and the definition text. Search
 * methods that take a work state return an empty collection when it ends canceled, never partial
 * results.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.DigitalLibrary.RichText;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.PhraseConcordance
{
	internal sealed class PhraseConcordanceResourceCore : EncryptedVolumeResourceCore
	{
		/// <summary>
		/// Hands out the public resource object that wraps this core.
		/// </summary>
		protected override Resource CreateShim()
		{
			return new PhraseConcordanceResource(this);
		}

		/// <summary>
		/// Looks a phrase up by its Name column and returns null when no phrase row has that name.
		/// </summary>
		internal PhraseConcordancePhraseDetail GetPhrase(string reference)
		{
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				var phraseId = conn.ExecuteScalar<long?>("select PhraseId from Phrases where Name = @Name;", "Name", reference);
				return phraseId == null ? null : QueryPhraseInfo(conn, phraseId.Value);
			}
		}

		internal ReadOnlyCollection<PhraseConcordancePhraseMatchDetail> GetPhrasesContainingWord(string word, IWorkState state)
		{
			// An empty word returns an empty collection before any stemming or database work.
			if (word.Length == 0)
				return ListUtility.CreateReadOnlyCollection<PhraseConcordancePhraseMatchDetail>();

			// The word is stemmed with the preferred language, and the query also filters Stems by
			// that language, so only stems stored for the same language can match.
			var lang = new LanguageInfo(m_preferredLanguage);
			var stem = lang.Stem(word);

			ReadOnlyCollection<PhraseConcordancePhraseMatchDetail> details;
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				var query = conn.ExecuteReader(@"
					select distinct p.PhraseId, pv.Label from Phrases p
						inner join PhraseVariants pv on pv.PhraseId = p.PhraseId
						inner join PhraseVariantStems pvs on pvs.PhraseVariantId = pv.PhraseVariantId
						inner join Stems s on s.StemId = pvs.StemId
					where s.Stem = @Stem and s.Language = @Language",
					"Stem", stem, "Language", m_preferredLanguage.Language);

				// DisposeAfter closes the reader once all rows are read, so the reader is closed
				// before QueryPhraseInfo runs more commands on the same connection.
				var result = query.DisposeAfter(reader => reader.ReadToEnd(state, x => new { PhraseId = x.GetValue<long>(0), Label = x.GetValue<string>(1) }));

				// The distinct clause removes only repeated (PhraseId, Label) pairs, and a phrase
				// can still match through several variants. For example, rows (7, "A") and (7,
				// "B") become one group, giving one match for phrase 7 with labels A and B.
				var grouped = result.UntilCanceled(state).GroupBy(x => x.PhraseId);

				// Select is lazy, and ToReadOnlyCollection forces it here inside the using block,
				// so QueryPhraseInfo runs while the connection is still open.
				details = grouped.Select(g => new PhraseConcordancePhraseMatchDetail(
					QueryPhraseInfo(conn, g.Key),
					g.Select(x => x.Label).ToReadOnlyCollection()
				)).ToReadOnlyCollection();
			}

			// The state is checked after the work, so a cancel that arrives partway through
			// discards whatever was already built.
			return state.Canceled ? ListUtility.CreateReadOnlyCollection<PhraseConcordancePhraseMatchDetail>() : details;
		}

		/// <summary>
		/// Same grouping as the word search, but the variants are matched through the Lemmas table
		/// on the lemma's saved string, with no stemming or language filter.
		/// </summary>
		internal ReadOnlyCollection<PhraseConcordancePhraseMatchDetail> GetPhrasesWithLemma(LemmaReference lemmaReference, IWorkState state)
		{
			ReadOnlyCollection<PhraseConcordancePhraseMatchDetail> details;
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				var query = conn.ExecuteReader(@"
					select distinct p.PhraseId, pv.Label from Phrases p
						inner join PhraseVariants pv on pv.PhraseId = p.PhraseId
						inner join Lemmas lm on lm.PhraseVariantId = pv.PhraseVariantId
					where lm.Lemma = @Lemma",
					"Lemma", lemmaReference.SaveToString());

				var result = query.DisposeAfter(reader => reader.ReadToEnd(state, x => new { PhraseId = x.GetValue<long>(0), Label = x.GetValue<string>(1) }));

				var grouped = result.UntilCanceled(state).GroupBy(x => x.PhraseId);

				details = grouped.Select(g => new PhraseConcordancePhraseMatchDetail(
					QueryPhraseInfo(conn, g.Key),
					g.Select(x => x.Label).ToReadOnlyCollection()
				)).ToReadOnlyCollection();
			}

			return state.Canceled ? ListUtility.CreateReadOnlyCollection<PhraseConcordancePhraseMatchDetail>() : details;
		}

		internal ReadOnlyCollection<PhraseConcordancePhraseInfo> GetPhrasesContainingWordNumbers(IEnumerable<DataTypeReference> wordNumbers, IWorkState state)
		{
			// Builds the literal list for the SQL "in" clause. Each reference is quoted, embedded
			// quotes are doubled and a null saved string becomes an empty string. For example,
			// references a and b'c give 'a','b''c'.
			string wordNumbersString = StringUtility.Join(wordNumbers.Select(x => StringUtility.FormatInvariant("'{0}'", (x.SaveToString() ?? "").Replace("'", "''"))), ",");

			var phraseInfos = new List<PhraseConcordancePhraseInfo>();
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				// ToArray materializes the ids so this reader is closed before the per-phrase
				// queries below use the connection.
				var phraseIds = conn.ExecuteReader(StringUtility.FormatInvariant(@"
					select distinct p.PhraseId from Phrases p
						inner join PhraseVariants pv on pv.PhraseId = p.PhraseId
						inner join Occurrences o on o.PhraseVariantId = pv.PhraseVariantId
						inner join WordNumbers wn on wn.OccurrenceId = o.OccurrenceId
					where wn.Reference in ({0})", wordNumbersString)).DisposeAfter(reader => reader.ReadToEnd(state, x => x.GetValue<long>(0))).ToArray();

				// Each phrase gets only its name, importance and primary labels here. Unlike
				// QueryPhraseInfo, no definition or occurrence references are loaded.
				foreach (var id in phraseIds.UntilCanceled(state))
				{
					string name = null;
					double importance = 0d;
					using (IDataReader phraseReader = conn.ExecuteReader(@"
						select p.Name, p.Importance from Phrases p
						where p.PhraseId = @Id", "Id", id))
					{
						// The id came from the Phrases table just above, so a matching row is
						// expected to exist.
						Verify.IsTrue(phraseReader.Read());
						phraseReader.GetValues(out name, out importance);
					}

					var labels = conn.ExecuteReader(@"
						select Label, Language, IsOriginal from PhraseVariants pv
							inner join Phrases p on p.PhraseId = pv.PhraseId
						where p.PhraseId = @PhraseId and pv.IsPrimary = 1", "PhraseId", id)
						.DisposeAfter(reader => reader.ReadToEnd(state, x => new { Label = x.GetValue<string>(0), Language = x.GetValue<string>(1), Original = x.GetValue<bool>(2) })).Select(x => new PhraseConcordanceLabel(x.Label, new LanguageName(x.Language), x.Original)).ToReadOnlyCollection();

					var phraseInfo = new PhraseConcordancePhraseInfo(name, importance, labels);
					phraseInfos.Add(phraseInfo);
				}
			}

			return state.Canceled ? ListUtility.CreateReadOnlyCollection<PhraseConcordancePhraseInfo>() : phraseInfos.ToReadOnlyCollection();
		}

		/// <summary>
		/// Returns one entry per original-language variant of the named phrase. Each entry holds
		/// one collection of word numbers for each occurrence of that variant.
		/// </summary>
		internal ReadOnlyCollection<PhraseConcordancePhraseOccurrences> GetPhraseOccurrencesForOriginalLanguage(string phraseId, LanguageName originalLanguage)
		{
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				ReadOnlyCollection<PhraseVariantData> phraseVariantIds;
				using (var reader = conn.ExecuteReader("select pv.PhraseVariantId, pv.Label from PhraseVariants pv inner join Phrases p on p.PhraseId = pv.PhraseId where p.Name = @PhraseId and pv.IsOriginal = 1 and pv.Language = @Language", "PhraseId", phraseId, "Language", originalLanguage.Language))
					phraseVariantIds = reader.ReadToEnd(r => { PhraseVariantData p = new PhraseVariantData(); r.GetValues(out p.PhraseVariantId, out p.Label); return p; });

				ReadOnlyCollection<PhraseVariantOccurenceWordNumber> occurrenceWordNumbers;
				// Variant ids are longs, so they are joined into the "in" list without quoting.
				using (var reader = conn.ExecuteReader(StringUtility.FormatInvariant("select o.PhraseVariantId, o.OccurrenceId, wn.Reference from WordNumbers wn inner join Occurrences o on o.OccurrenceId = wn.OccurrenceId where o.PhraseVariantId in ({0})", string.Join(",", phraseVariantIds.Select(p => p.PhraseVariantId)))))
					occurrenceWordNumbers = reader.ReadToEnd(r => { PhraseVariantOccurenceWordNumber p = new PhraseVariantOccurenceWordNumber(); r.GetValues(out p.PhraseVariantId, out p.OccurrenceId, out p.WordNumber); return p; });

				// Rows are grouped by occurrence so each occurrence yields one collection of word
				// numbers. Every row of a group carries the variant of its single Occurrences row,
				// so the first row's variant id is used as the lookup key.
				var allPhraseWordNumbers = occurrenceWordNumbers.GroupBy(x => x.OccurrenceId).ToLookup(g => g.First().PhraseVariantId, g => g.Select(x => (WordNumberReference) CommonDataTypes.WordNumber.LoadReference(x.WordNumber)).ToReadOnlyCollection());
				// A lookup returns an empty sequence for a missing key, so a variant with no
				// occurrences gets an empty collection instead of failing.
				return phraseVariantIds.Select(x => new PhraseConcordancePhraseOccurrences(x.Label, originalLanguage, allPhraseWordNumbers[x.PhraseVariantId].ToReadOnlyCollection())).ToReadOnlyCollection();
			}
		}

		/// <summary>
		/// Unlike the primary-label queries, this returns every variant's label, whatever its
		/// language or primary flag.
		/// </summary>
		internal ReadOnlyCollection<PhraseConcordanceLabel> GetAllLabels(string phraseId)
		{
			ReadOnlyCollection<PhraseConcordanceLabel> labels;
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(@"
					select Label, Language, IsOriginal from PhraseVariants pv
						inner join Phrases p on p.PhraseId = pv.PhraseId
					where p.Name = @PhraseId", "PhraseId", phraseId))
				labels = reader.DisposeAfter(r => r.ReadToEnd(x => new { Label = x.GetValue<string>(0), Language = x.GetValue<string>(1), Original = x.GetValue<bool>(2) })).Select(x => new PhraseConcordanceLabel(x.Label, new LanguageName(x.Language), x.Original)).ToReadOnlyCollection();

			return labels;
		}

		/// <summary>
		/// Concept references are stored as strings and loaded as Bible knowledgebase references,
		/// in row order.
		/// </summary>
		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetConceptsRelatedToPhrase(string reference)
		{
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(@"
					select Reference from Concepts c
						inner join Phrases p on p.PhraseId = c.PhraseId
					where p.Name = @Name", "Name", reference))
				return reader.DisposeAfter(r => r.ReadToEnd(x => x.GetValue<string>(0))).Select(x => CommonDataTypes.BibleKnowledgebase.LoadReference(x)).ToReadOnlyCollection();
		}

		/// <summary>
		/// Same as the concept query, but reads from the Entities table.
		/// </summary>
		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetEntitiesRelatedToPhrase(string reference)
		{
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(@"
					select Reference from Entities e
						inner join Phrases p on p.PhraseId = e.PhraseId
					where p.Name = @Name", "Name", reference))
				return reader.DisposeAfter(r => r.ReadToEnd(x => x.GetValue<string>(0))).Select(x => CommonDataTypes.BibleKnowledgebase.LoadReference(x)).ToReadOnlyCollection();
		}

		/// <summary>
		/// Builds a full phrase detail on a connection the caller has already opened. It runs three
		/// separate queries: the phrase row, its primary labels and its occurrence references.
		/// </summary>
		private PhraseConcordancePhraseDetail QueryPhraseInfo(IConnector conn, long phraseId)
		{
			if (conn == null)
				throw new ArgumentNullException("conn");

			string name;
			double importance;
			string serializedDefinition;
			// The left outer join keeps the phrase row even when it has no definition in the
			// preferred language, in which case Text reads as null. "limit 1" keeps a single row
			// if several definitions match.
			using (var reader = conn.ExecuteReader(@"
				select p.Name, p.Importance, pd.Text from Phrases p
					left outer join PhraseDefinitions pd on pd.PhraseId = p.PhraseId and pd.Language = @Language
				where p.PhraseId = @Id
				limit 1;",
				"Id", phraseId, "Language", m_preferredLanguage.Language
			))
			{
				Verify.IsTrue(reader.Read());
				reader.GetValues(out name, out importance, out serializedDefinition);
			}

			var labels = conn.ExecuteReader(@"
				select Label, Language, IsOriginal from PhraseVariants pv
					inner join Phrases p on p.PhraseId = pv.PhraseId
				where p.PhraseId = @PhraseId and pv.IsPrimary = 1", "PhraseId", phraseId)
				.DisposeAfter(r => r.ReadToEnd(x => new { Label = x.GetValue<string>(0), Language = x.GetValue<string>(1), Original = x.GetValue<bool>(2) })).Select(x => new PhraseConcordanceLabel(x.Label, new LanguageName(x.Language), x.Original)).ToReadOnlyCollection();

			// References are collected across all variants of the phrase, made distinct, and cast
			// to BibleReference after loading.
			var references = conn.ExecuteReader(@"
				select distinct Reference from Occurrences o
					inner join PhraseVariants pv on pv.PhraseVariantId = o.PhraseVariantId
				where pv.PhraseId = @PhraseId", "PhraseId", phraseId)
				.DisposeAfter(r => r.ReadToEnd(x => x.GetValue<string>(0))).Select(x => (BibleReference) DataTypeManager.Instance.LoadReference(x)).ToReadOnlyCollection();

			// A missing definition becomes an empty rich-text collection rather than null.
			var definition = serializedDefinition != null ? DigitalLibraryRichText.Serializer.ReadRichTextFromXml(serializedDefinition) : ListUtility.CreateReadOnlyCollection<RichTextElement>();
			return new PhraseConcordancePhraseDetail(name, importance, labels, definition, references);
		}

		internal PhraseConcordanceResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			SetDatabaseName("phraseconcordance.db");

			XElement root;
			// The driver XML must have a root element named metadata, otherwise the constructor
			// throws.
			using (var driverStream = GetDriverSpecificXml())
				root = XDocument.Load(driverStream).Element("metadata");

			if (root == null)
				throw new InvalidOperationException("Could not load metadata for the PhraseConcordanceResource driver.");

			var supportedLanguages = new List<LanguageName>();
			var element = root.Element("supported-languages");
			if (element != null)
			{
				var attribute = element.Attribute("language");
				// The language attribute is a semicolon-separated list, so "en;de" gives two
				// language names. A missing element or attribute leaves the list empty.
				if (attribute != null)
					supportedLanguages.AddRange(attribute.Value.Split(';').Select(x => new LanguageName(x)));
			}

			m_preferredLanguage = Culture.Current.FindBestMatch(supportedLanguages);
		}

		/// <summary>
		/// These are plain fields rather than properties because GetValues fills them through out
		/// arguments.
		/// </summary>
		private sealed class PhraseVariantData
		{
			public long PhraseVariantId;
			public string Label;
		}

		private sealed class PhraseVariantOccurenceWordNumber
		{
			public long PhraseVariantId;
			public long OccurrenceId;
			public string WordNumber;
		}

		/// <summary>
		/// Set once in the constructor. It is used for stemming words, filtering stems by language
		/// and choosing the definition language.
		/// </summary>
		private readonly LanguageName m_preferredLanguage;
	}
}
