/*
 * Reads a word-sense SQLite database named wordsenses.db from an encrypted volume and turns its
 * rows into WordSense objects, sense references, occurrences, relation trees and autocomplete
 * matches. The constructor picks one preferred language, either from the driver metadata or from
 * the languages found in Expressions. Most queries then use that language to choose or filter
 * labels and definitions. Each query method opens its own connector and connection, reads rows
 * into memory with ReadToEnd, and converts stored names or byte blobs into references through the
 * CommonDataTypes loaders. GetOccurrenceWordNumbers instead runs on the caller's open connection.
 * Methods that take an IWorkState return an empty collection, not partial results, once it is
 * canceled.
 */
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Data;
using Sytato.DataTypes;
using Sytato.Utility.SQLite;
using Sytato.Globalization;
using Sytato.SearchEngine;
using Sytato.DataTypes.Specific;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Resources.Core;
using System.Data.SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Versioning;
using System.Xml.Linq;

namespace Sytato.DigitalLibrary.Resources.WordSenses
{
	internal sealed class WordSensesResourceCore : EncryptedVolumeResourceCore
	{
		/// <summary>
		/// Set once in the constructor. Queries compare it with Expressions.Language to pick which
		/// label and definition to return, and FindSensesByLabel and the autocomplete queries also
		/// filter rows by it.
		/// </summary>
		private readonly LanguageName m_preferredLanguage;

		protected override Resource CreateShim() { return new WordSensesResource(this); }

		// Return null if not found
		internal WordSense GetWordSense(WordSenseReference sense)
		{
			// Declared outside the reader's using block so the values read from the first row
			// outlive that reader and can feed the WordSense built at the end.
			double importance;
			WordSensePartOfSpeechKind partOfSpeech;
			byte[] louwNidaBytes;
			string label;
			string definition;

			using (var conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					// The ORDER BY sorts on the boolean e.Language = @Language, which SQLite
					// evaluates to 1 or 0, so with descending order and LIMIT 1 a
					// preferred-language expression wins and any other language is the fallback;
					// e.g. with rows in "de" and "en" and "en" preferred, the "en" row is
					// returned.
					using (
						var reader =
							conn.ExecuteReader(
								@"
				select s.Importance, s.PartOfSpeech, s.LouwNidaReference, e.Label, e.Definition from Senses s
					join Expressions e on e.SenseId = s.SenseId
				where s.Name = @Name
				order by e.Language = @Language desc
				limit 1;",
								"Name", sense.SaveToString(), "Language", m_preferredLanguage.Language))
					{
						// No row means either the name is unknown or the sense has no Expressions
						// row, because the inner join drops such senses; both cases return null.
						if (!reader.Read()) return null;
						// Fills the five out variables in the column order of the select.
						reader.GetValues(out importance, out partOfSpeech, out louwNidaBytes, out label, out definition);
					}

					// Built after the first reader is disposed; the stored bytes pass through
					// IfNotNull before LouwNida.LoadReference.
					var louwNida = louwNidaBytes.IfNotNull(x => CommonDataTypes.LouwNida.LoadReference(louwNidaBytes));

					// ReadToEnd materializes every lemma of the sense as an id and language pair,
					// and DisposeAfter closes the reader before the per-lemma queries below run on
					// the same connection.
					var allLemmas = conn.ExecuteReader(
						"select l.LemmaId, l.Language from Lemmas l inner join Senses s on s.SenseId = l.SenseId where s.Name = @Name",
						"Name", sense.SaveToString()).DisposeAfter(reader => reader.ReadToEnd(r => new
						{
							LemmaId = r.GetValue<long>(0),
							Language = r.GetValue<string>(1)
						}));
					// Deferred: the link query for each lemma runs only when ToReadOnlyCollection
					// enumerates distinctLemmas in the return statement, which is still inside the
					// using blocks, so the connection is open then.
					var lemmas = allLemmas.Select(
						lemma =>
						{
							// Links come in LemmaIndex order; the WordSenseLemma receives both the
							// bare references and the full links with their label and suffix.
							var links = conn.ExecuteReader(
								@"
							select lr.Reference, Label, Suffix from LemmaLinks links
								inner join LemmaReferences lr on lr.LemmaReferenceId = links.LemmaReferenceId
							where links.LemmaId = @LemmaId
							order by links.LemmaIndex",
								"LemmaId", lemma.LemmaId)
								.DisposeAfter(subReader => subReader.ReadToEnd(
									subR => new
									{
										Reference = CommonDataTypes.Lemma.LoadReference(subR.GetValue<byte[]>(0)),
										Label = subR.GetValue<string>(1),
										Suffix = subR.GetValue<string>(2)
									}))
								.Select(link => new WordSenseLemmaLink(link.Reference, link.Label, link.Suffix))
								.ToReadOnlyCollection();

							return new WordSenseLemma(links.Select(x => x.Reference).ToReadOnlyCollection(), lemma.Language, links, null);
						});
					// Two lemmas count as duplicates when their reference sequences are equal
					// element by element in order; the hash combines element hashes with
					// HashCodeUtility.CombineHashCodes so equal sequences hash alike. Language is
					// not compared, so lemmas with links [A, B] in two languages collapse into
					// one.
					var distinctLemmas = lemmas.DistinctBy(x => x.Lemmas,
						new GenericEqualityComparer<ReadOnlyCollection<LemmaReference>>(
							(x, y) => x.SequenceEqual(y),
							collection => collection.Select(x => x.GetHashCode()).Aggregate(HashCodeUtility.CombineHashCodes)));

					return new WordSense(
						sense,
						importance,
						partOfSpeech,
						label,
						definition,
						distinctLemmas.ToReadOnlyCollection(),
						louwNida);
				}
			}
		}
		/// <summary>
		/// Finds senses that have a lemma linked to the given reference, most important first.
		/// DISTINCT is there because one sense can reach the same reference through several lemmas.
		/// A null limit becomes -1, which SQLite treats as no limit.
		/// </summary>
		internal ReadOnlyCollection<WordSenseReference> FindSensesByLemma(LemmaReference reference, IWorkState state, int? limit = null)
		{
			ReadOnlyCollection<string> names;
			using (var conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					names = conn.ExecuteReader(@"
					select distinct s.Name from Senses s
						inner join Lemmas l on l.SenseId = s.SenseId
						inner join LemmaLinks link on link.LemmaId = l.LemmaId
						inner join LemmaReferences lr on lr.LemmaReferenceId = link.LemmaReferenceId
					where lr.Reference = @Reference
					order by s.Importance desc
					limit @Limit", "Reference", reference.SaveToBytes(), "Limit", limit ?? -1)
						.DisposeAfter(reader => reader.ReadToEnd(state, r => r.GetValue<string>(0)));
				}
			}

			// ReadToEnd receives the work state; once it is canceled, the names read so far are
			// discarded and an empty collection is returned.
			if (state.Canceled) return ListUtility.CreateReadOnlyCollection<WordSenseReference>();

			return names
				.Select(x => CommonDataTypes.WordSense.LoadReference(x))
				.ToReadOnlyCollection();
		}
		/// <summary>
		/// Same shape as FindSensesByLemma, matched through SenseConcepts on the concept's saved
		/// bytes; a null limit again becomes -1, meaning no limit.
		/// </summary>
		internal ReadOnlyCollection<WordSenseReference> FindSensesByConcept(BibleKnowledgebaseReference conceptReference, IWorkState state, int? limit)
		{
			ReadOnlyCollection<string> names;
			using (var conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					names = conn.ExecuteReader(@"
					select distinct s.Name from Senses s
						inner join SenseConcepts c on c.SenseId = s.SenseId
					where c.Reference = @Reference
					order by s.Importance desc
					limit @limit", "Reference", conceptReference.SaveToBytes(), "Limit", limit ?? -1)
						.DisposeAfter(reader => reader.ReadToEnd(state, r => r.GetValue<string>(0)));
				}
			}

			if (state.Canceled) return ListUtility.CreateReadOnlyCollection<WordSenseReference>();

			return names
				.Select(x => CommonDataTypes.WordSense.LoadReference(x))
				.ToReadOnlyCollection();
		}
		/// <summary>
		/// Same shape as FindSensesByConcept, matched through SenseEntities instead.
		/// </summary>
		internal ReadOnlyCollection<WordSenseReference> FindSensesByEntity(BibleKnowledgebaseReference entityReference, IWorkState state, int? limit)
		{
			ReadOnlyCollection<string> names;
			using (var conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					names = conn.ExecuteReader(@"
					select distinct s.Name from Senses s
						inner join SenseEntities e on e.SenseId = s.SenseId
					where e.Reference = @Reference
					order by s.Importance desc
					limit @limit", "Reference", entityReference.SaveToBytes(), "Limit", limit ?? -1)
						.DisposeAfter(reader => reader.ReadToEnd(state, r => r.GetValue<string>(0)));
				}
			}

			if (state.Canceled) return ListUtility.CreateReadOnlyCollection<WordSenseReference>();

			return names
				.Select(x => CommonDataTypes.WordSense.LoadReference(x))
				.ToReadOnlyCollection();
		}
		/// <summary>
		/// Finds occurrences covering any of the given word numbers, ordered by sense importance,
		/// and attaches to each one every word number of that occurrence.
		/// </summary>
		internal ReadOnlyCollection<WordSenseOccurrence> FindSenseOccurrences(IEnumerable<WordNumberReference> wordNumbers, IWorkState state, int? limit)
		{
			const string query =
@"
					select s.Name, br.Reference, o.OccurrenceId  from Senses s
						inner join Occurrences o on o.SenseId = s.SenseId
						inner join BibleReferences br on br.BibleReferenceId = o.BibleReferenceId
						inner join OccurrenceWordNumbers own on own.OccurrenceId = o.OccurrenceId
						inner join WordNumbers wn on wn.WordNumberId = own.WordNumberId
					where wn.Reference in ({0})
					order by s.Importance desc
					limit @Limit";

			// Word numbers are not bound as parameters. Each one's saved bytes are formatted with
			// FormatBytesForString, joined with commas, and substituted into the IN ({0}) list of
			// the query text.
			var wordNumbersString = wordNumbers.Select(x => x.SaveToBytes().FormatBytesForString()).Join(",");

			ReadOnlyCollection<WordSenseOccurrence> returnRef;
			using (var conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					// One row comes back per matched word number, so the limit counts joined rows
					// rather than distinct occurrences.
					var resultOccurrences = conn.ExecuteReader(query.FormatInvariant(wordNumbersString), "Limit", limit ?? -1)
						.DisposeAfter(reader => reader.ReadToEnd(state, r => new
						{
							Sense = r.GetValue<string>(0),
							Reference = r.GetValue<byte[]>(1),
							OccurrenceId = r.GetValue<long>(2)
						}));

					// Checked before the per-occurrence word number queries, so a canceled search
					// issues no more of them.
					if (state.Canceled) return ListUtility.CreateReadOnlyCollection<WordSenseOccurrence>();

					// GetOccurrenceWordNumbers runs on this open connection for each row, and
					// ToReadOnlyCollection forces all of those queries before the using blocks
					// close the connection.
					returnRef = resultOccurrences.UntilCanceled(state).Select(x => new WordSenseOccurrence(
						CommonDataTypes.WordSense.LoadReference(x.Sense),
						CommonDataTypes.Bible.LoadReference(x.Reference),
						GetOccurrenceWordNumbers(conn, state, x.Sense, x.OccurrenceId)
						)).ToReadOnlyCollection();
				}
			}

			// Cancellation during the word number queries leaves a list shortened by
			// UntilCanceled; it is discarded here in favour of an empty one.
			if (state.Canceled) return ListUtility.CreateReadOnlyCollection<WordSenseOccurrence>();

			return returnRef;
		}
		/// <summary>
		/// Exact match on Label, only among expressions in the preferred language, most important
		/// sense first; a null limit becomes -1, meaning no limit.
		/// </summary>
		internal ReadOnlyCollection<WordSenseReference> FindSensesByLabel(string label, IWorkState state, int? limit = null)
		{
			ReadOnlyCollection<string> names;
			using (var conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					names = conn.ExecuteReader(@"
					select distinct s.Name from Senses s
						inner join Expressions e on e.SenseId = s.SenseId
					where e.Label = @Label and e.Language = @Language
					order by s.Importance desc
					limit @Limit", "Label", label, "Language", m_preferredLanguage.Language, "Limit", limit ?? -1)
						.DisposeAfter(reader => reader.ReadToEnd(state, r => r.GetValue<string>(0)));
				}
			}

			if (state.Canceled) return ListUtility.CreateReadOnlyCollection<WordSenseReference>();

			return names
				.Select(x => CommonDataTypes.WordSense.LoadReference(x))
				.ToReadOnlyCollection();
		}

		/// <summary>
		/// Returns the sense's occurrences grouped by lemma, with each entry holding one occurrence
		/// list per stem.
		/// </summary>
		internal ReadOnlyCollection<WordSenseLemmaOccurrence> GetSenseOccurrences(WordSenseReference sense, IWorkState state)
		{
			// Collects the results, one WordSenseLemmaOccurrence per distinct sequence of lemma
			// references.
			var emptyList = new List<WordSenseLemmaOccurrence>();
			using (var conn = CreateConnector())
			{
				using(conn.OpenConnection())
				{
					var name = sense.SaveToString();
					// One row per lemma used by the sense's occurrences, most-used lemma first.
					// ToList fixes the rows before the loop issues further queries on the
					// connection.
					var foo = conn.ExecuteReader(@"
					select o.LemmaId, l.StemId, l.Language from Occurrences o
						inner join Senses s on o.SenseId = s.SenseId
						inner join Lemmas l on l.LemmaId = o.LemmaId
					where s.Name = @Name
					group by o.LemmaId
					order by count(o.LemmaId) desc", "Name", name)
						.DisposeAfter(reader => reader.ReadToEnd(state, r => new
						{
							LemmaId = r.GetValue<long>(0),
							StemId = r.GetValue<long>(1),
							LemmaLanguage = r.GetValue<string>(2)
						}))
						.ToList();

					foreach (var lemmaInfo in foo)
					{
						// Occurrences of this sense through this lemma, each with its Bible
						// reference blob and occurrence id.
						var resultOccurrences = conn.ExecuteReader(@"
						select br.Reference, o.OccurrenceId from Senses s
							inner join Occurrences o on o.SenseId = s.SenseId
							inner join BibleReferences br on br.BibleReferenceId = o.BibleReferenceId
						where o.LemmaId = @LemmaId and s.Name = @Name", "LemmaId", lemmaInfo.LemmaId, "Name", name
							).DisposeAfter(reader => reader.ReadToEnd(state, r => new
							{
								Reference = r.GetValue<byte[]>(0),
								OccurrenceId = r.GetValue<long>(1)
							})).ToList();

						// Cancellation inside the loop returns an empty collection at once and
						// drops the entries built so far.
						if (state.Canceled) return ListUtility.CreateReadOnlyCollection<WordSenseLemmaOccurrence>();

						// The word numbers of each occurrence are read on the open connection;
						// ToReadOnlyCollection forces those queries now.
						var returnRef = resultOccurrences.UntilCanceled(state).Select(x => new WordSenseOccurrence(
							sense, 
							CommonDataTypes.Bible.LoadReference(x.Reference),
							GetOccurrenceWordNumbers(conn, state, name, x.OccurrenceId)
							)).ToReadOnlyCollection();

						// Same link query as in GetWordSense, kept in LemmaIndex order.
						var links = conn.ExecuteReader(@"
								select lr.Reference, Label, Suffix from LemmaLinks links
									inner join LemmaReferences lr on lr.LemmaReferenceId = links.LemmaReferenceId
								where links.LemmaId = @LemmaId
								order by links.LemmaIndex", "LemmaId", lemmaInfo.LemmaId)
										.DisposeAfter(reader => reader.ReadToEnd(r => 
											new
											{
												Reference = r.GetValue<byte[]>(0), 
												Label = r.GetValue<string>(1), 
												Suffix = r.GetValue<string>(2)
											}))
										.Select(link => new WordSenseLemmaLink(CommonDataTypes.Lemma.LoadReference(link.Reference), link.Label, link.Suffix))
										.ToReadOnlyCollection();

						// Reads the Stem text for the lemma's StemId.
						var stem = conn.ExecuteScalar<string>(@"select Stem from Stems where StemId = @StemId", "StemId", lemmaInfo.StemId);

						var lemma = new WordSenseLemma(links.Select(x => x.Reference).ToReadOnlyCollection(), lemmaInfo.LemmaLanguage, links, null);

						// Lemmas with equal reference sequences merge into one entry, with this
						// stem's occurrences added to it. For example, lemma ids 7 and 9 with the
						// same links [A] but stems s1 and s2 give a single entry holding lists for
						// both stems. Find scans the list linearly.
						var otherOccurrence = emptyList.Find(x => x.Lemma.Lemmas.SequenceEqual(lemma.Lemmas));

						if (otherOccurrence != null)
							otherOccurrence.AddStemOccurrences(stem, returnRef);
						else
							emptyList.Add(new WordSenseLemmaOccurrence(lemma, stem, returnRef));
	
					}

					if (state.Canceled) return ListUtility.CreateReadOnlyCollection<WordSenseLemmaOccurrence>();

					// Sorts entries by the summed Count of every StemOccurrences value, so stem
					// lists of 3 and 2 (total 5) come before a single list of 4. OrderByDescending
					// is stable, so ties keep the most-used-lemma-first insertion order.
					return emptyList.OrderByDescending(x => x.StemOccurrences.Sum(stemOccurrenceList=>stemOccurrenceList.Value.Count)).ToReadOnlyCollection();
				}
			}
		}

		/// <summary>
		/// Opens and disposes no connection of its own, so callers must enumerate the result inside
		/// their own using blocks. Filtering by name as well as id returns word numbers only when
		/// the occurrence belongs to that sense.
		/// </summary>
		private ReadOnlyCollection<WordNumberReference> GetOccurrenceWordNumbers(IConnector conn, IWorkState state, string name, long occurrenceId)
		{
			return conn.ExecuteReader(@"
				select wn.Reference from WordNumbers wn
					inner join OccurrenceWordNumbers own on own.WordNumberId = wn.WordNumberId
					inner join Occurrences o on o.OccurrenceId = own.OccurrenceId
					inner join Senses s on s.SenseId = o.SenseId
				where s.Name = @Name and o.OccurrenceId = @OccurrenceId", "Name", name, "OccurrenceId", occurrenceId)
										.DisposeAfter(reader => reader.ReadToEnd(state, r => r.GetValue<byte[]>(0)))
										.Select(wn => (WordNumberReference)CommonDataTypes.WordNumber.LoadReference(wn))
										.ToReadOnlyCollection();
		}

		/// <summary>
		/// A Hypernyms row links a sense (SenseId) to a parent (ParentId); the result holds one
		/// ancestor chain per direct parent.
		/// </summary>
		internal ReadOnlyCollection<ReadOnlyCollection<WordSenseReference>> GetParentTypeSenses(WordSenseReference sense,
		                                                                                        IWorkState state,
		                                                                                        int? depthLimit)
		{
			return GetNymTree("Hypernyms", sense, state, depthLimit);
		}
		/// <summary>
		/// Senses whose Hypernyms row names the given sense as parent; only one level is returned.
		/// </summary>
		internal ReadOnlyCollection<WordSenseReference> GetChildTypeSenses(WordSenseReference sense, IWorkState state)
		{
			return GetNymChildren("Hypernyms", sense, state);
		}

		/// <summary>
		/// The same chain walk as GetParentTypeSenses, over the Meronyms table.
		/// </summary>
		internal ReadOnlyCollection<ReadOnlyCollection<WordSenseReference>> GetContainingSenses(WordSenseReference sense,
		                                                                                        IWorkState state,
		                                                                                        int? depthLimit)
		{
			return GetNymTree("Meronyms", sense, state, depthLimit);
		} 
		internal ReadOnlyCollection<WordSenseReference> GetContainedSenses(WordSenseReference sense, IWorkState state)
		{
			return GetNymChildren("Meronyms", sense, state);
		}

		/// <summary>
		/// Antonym rows are stored in one direction, from SenseId to ParentId. The union searches
		/// both directions so an opposite is found whichever side it was stored on, and UNION drops
		/// duplicates.
		/// </summary>
		internal ReadOnlyCollection<WordSenseReference> GetOppositeOfSenses(WordSenseReference sense, IWorkState state)
		{
			ReadOnlyCollection<string> names;
			using (var conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					names = conn.ExecuteReader(@"
					select s.Name from Senses s
						inner join Antonyms n on n.SenseId = s.SenseId
						inner join Senses parent on parent.SenseId = n.ParentId
						where parent.Name = @Sense
					union
					select s.Name from Senses s
						inner join Antonyms n on n.ParentId = s.SenseId
						inner join Senses parent on parent.SenseId = n.SenseId
						where parent.Name = @Sense", "Sense", sense.SaveToString())
						.DisposeAfter(reader => reader.ReadToEnd(state, r => r.GetValue<string>(0)));
				}
			}

			if (state.Canceled) return ListUtility.CreateReadOnlyCollection<WordSenseReference>();

			return names
				.Select(x => CommonDataTypes.WordSense.LoadReference(x))
				.ToReadOnlyCollection();
		}

		internal ReadOnlyCollection<WordSenseMatchResult> GetAutocompleteSuggestions(string enteredText, IWorkState state, int? limit = null)
		{
			// Stays null until some word yields candidates; still null at the end means nothing
			// matched, and an empty collection is returned.
			IEnumerable<WordSenseMatchResult> results = null;
			
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				var languageInfo = new LanguageInfo(m_preferredLanguage);
				// Compares match results by Id only, so the intersections treat results for the
				// same sense as equal even when their lemma references differ.
				var distinctComparer = new GenericEqualityComparer<WordSenseMatchResult>(
					(x, y) => x.Id == y.Id,
					x => x.Id.GetHashCode());

				// Each word of the entered text narrows the results: a sense survives only if it
				// is in every candidate list that gets intersected. For "ab cd", where "ab"
				// matches senses {A, B} and "cd" matches {B, C}, only B remains.
				foreach (var subString in WordBreaker.GetWords(enteredText, m_preferredLanguage).UntilCanceled(state))
				{
					var text = subString.ToString();
					var folded = StringFolder.Index.Fold(text);

					var match = false;
					
					LanguageName entryLanguage;
					// Each untransliteration candidate is matched against lemma folded text in the
					// language Untransliterate reports through entryLanguage.
					foreach (var transformation in
						UntransliterationUtility.Untransliterate(state, text, out entryLanguage).UntilCanceled(state))
					{
						// GLOB with a trailing * is a case-sensitive prefix match in SQLite, so
						// transformation "log" would match folded text "logos".
						var suggestionList = conn.ExecuteReader(@"
							select distinct s.Name, s.Importance, e.Label, e.Definition, lr.Reference from Senses s
								inner join Expressions e on e.SenseId = s.SenseId
								inner join Lemmas l on l.SenseId = s.SenseId
								inner join LemmaLinks link on link.LemmaId = l.LemmaId
								inner join LemmaReferences lr on lr.LemmaReferenceId = link.LemmaReferenceId
							where lr.FoldedText GLOB @Lemma and l.Language = @LemmaLanguage and e.Language = @Language
							order by s.Importance desc", "Lemma", "{0}*".FormatInvariant(transformation), "LemmaLanguage",
						                              entryLanguage.Language, "Language", m_preferredLanguage.Language)
								.DisposeAfter(
									reader => reader.ReadToEnd(
										state,
										r => new
										{
											SenseId = r.GetValue<string>(0),
											Importance = r.GetValue<double>(1),
											Label = r.GetValue<string>(2),
											Definition = r.GetValue<string>(3),
											LemmaRef = r.GetValue<byte[]>(4)
										}))
								.Select(
									x =>
									new WordSenseMatchResult(CommonDataTypes.WordSense.LoadReference(x.SenseId), x.Importance, x.Label,
									                         x.Definition, CommonDataTypes.Lemma.LoadReference(x.LemmaRef)))
								.ToList();

						// Empty lists are skipped, so a transformation that matches nothing leaves
						// the results as they are. Every non-empty list is intersected in,
						// including lists from other transformations of the same word.
						if (suggestionList.Count != 0)
						{
							results = results == null
								? suggestionList
								: results.Intersect(suggestionList, distinctComparer);
							match = true;
						}
					}

					// Runs when no transformation of this word matched a lemma. It searches the
					// words of preferred-language expressions instead, with the folded word as a
					// GLOB prefix.
					if (!state.Canceled && !match)
					{
						// The prefix pattern only narrows the candidates. The Where keeps rows
						// whose word passes TextMatchUtility.IsMatch with TextMatch.Exact and case
						// ignored against the unfolded word, and these results carry no lemma
						// reference.
						var resultList = conn.ExecuteReader(@"
						select distinct s.Name, s.Importance, e.Label, e.Definition, w.Text from Senses s
							inner join Expressions e on e.SenseId = s.SenseId
							inner join ExpressionWords ew on ew.ExpressionId = e.ExpressionId
							inner join Words w on w.WordId = ew.WordId
						where w.FoldedText GLOB @FoldedText and w.Language = @Language and e.Language = @Language
						order by s.Importance desc", "FoldedText", "{0}*".FormatInvariant(folded), "Language", m_preferredLanguage.Language)
							.DisposeAfter(
								reader => reader.ReadToEnd(
									state,
									r => new
									     	{
									     		SenseId = r.GetValue<string>(0),
									     		Importance = r.GetValue<double>(1),
									     		Label = r.GetValue<string>(2),
									     		Definition = r.GetValue<string>(3),
									     		MatchingWord = r.GetValue<string>(4)
									     	}))
							.Where(x => TextMatchUtility.IsMatch(x.MatchingWord, text, languageInfo, TextMatch.Exact, CaseSensitivity.CaseIgnored, languageInfo.StringFolder))
							.Select(
								x =>
								new WordSenseMatchResult(CommonDataTypes.WordSense.LoadReference(x.SenseId), x.Importance, x.Label,
														 x.Definition, null))
							.ToList();

						// Unlike the lemma path, this list is intersected even when it is empty,
						// so a word with no match at all leaves the final results empty.
						results = results == null
							? resultList
							: results.Intersect(resultList, distinctComparer);
					}
				}
			}

			// The chained Intersect calls are deferred, but every operand is already a
			// materialized list, so they can run here after the connection is closed.
			if (state.Canceled || results == null) return ListUtility.CreateReadOnlyCollection<WordSenseMatchResult>();

			// The limit is applied after all intersections; Intersect keeps the order of its first
			// sequence, which is the importance order of the first contributing list.
			if (limit != null) results = results.Take(limit.Value);

			return results.ToReadOnlyCollection();
		}

		/// <summary>
		/// The column name comes from one of two literals chosen by shortForm. The ORDER BY puts a
		/// preferred-language row first, and ExecuteScalar returns that row, or one in another
		/// language when no preferred row exists.
		/// </summary>
		internal string GetPartOfSpeechString(WordSensePartOfSpeechKind kind, bool shortForm)
		{
			using (var conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					return
						conn.ExecuteScalar<string>(
							@"select {0} from PartOfSpeechStrings where PartOfSpeech = @PartOfSpeech order by Language = @Language desc"
								.FormatInvariant(shortForm ? "ShortForm" : "LongForm"), "PartOfSpeech", kind, "Language",
							m_preferredLanguage.Language);
				}
			}
		}

		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetConceptsRelatedToSense(WordSenseReference reference)
		{
			return GetBibleKnowledgebaseReferencesFromTable(reference, "SenseConcepts");
		}
		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetInheritedConceptsRelatedToSense(WordSenseReference reference)
		{
			return GetBibleKnowledgebaseReferencesFromTable(reference, "SenseInheritedConcepts");
		}
		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetEntitiesRelatedToSense(WordSenseReference reference)
		{
			return GetBibleKnowledgebaseReferencesFromTable(reference, "SenseEntities");
		}
		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetInheritedEntitiesRelatedToSense(WordSenseReference reference)
		{
			return GetBibleKnowledgebaseReferencesFromTable(reference, "SenseInheritedEntities");
		}
		
		/// <summary>
		/// tableName is formatted into the SQL text; the callers above pass only four fixed table
		/// names.
		/// </summary>
		private ReadOnlyCollection<BibleKnowledgebaseReference> GetBibleKnowledgebaseReferencesFromTable(WordSenseReference reference, string tableName)
		{
			using (var conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					return conn.ExecuteReader(@"
					select Reference from {0} x
						inner join Senses s on s.SenseId = x.SenseId
					where s.Name = @Name".FormatInvariant(tableName), "Name", reference.SaveToString())
						.DisposeAfter(reader => reader.ReadToEnd(reader2 => reader2.GetValue<byte[]>(0)))
						.Select(x => CommonDataTypes.BibleKnowledgebase.LoadReference(x))
						.ToReadOnlyCollection();
				}
			}
		}
		/// <summary>
		/// Reads directed relationships from the given sense (SenseIdA) to other senses (SenseIdB),
		/// grouped by kind, with the stored integer cast to the enum. An unknown name matches no
		/// rows and gives an empty lookup, and a missing key yields an empty sequence.
		/// </summary>
		internal ILookup<WordSenseHasRelationshipKind, WordSenseReference> GetSenseRelationships(WordSenseReference reference)
		{
			using (var conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					return conn.ExecuteReader(@"
					select s.Name, sr.Relationship from Senses s
						inner join SenseRelationships sr on sr.SenseIdB = s.SenseId
					where sr.SenseIdA = (select SenseId from Senses where Name = @Name)", "Name", reference.SaveToString())
						.DisposeAfter(reader => reader.ReadToEnd(x => new {RelatedSenseName = x.GetValue<string>(0), Relationship = (WordSenseHasRelationshipKind)x.GetValue<long>(1)}))
						.ToLookup(x=>x.Relationship, x=>CommonDataTypes.WordSense.LoadReference(x.RelatedSenseName));
				}
			}
		}

		private ReadOnlyCollection<ReadOnlyCollection<WordSenseReference>> GetNymTree(string nymTableName, WordSenseReference sense, IWorkState state, int? depthLimit)
		{
			using (var conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					// Reads the direct parents of the sense into a list before the walk below
					// issues scalar queries on the same connection.
					var query = conn.ExecuteReader(@"
					select parent.SenseId from Senses s
						inner join {0} n on n.SenseId = s.SenseId
						inner join Senses parent on parent.SenseId = n.ParentId
					where s.Name = @Sense".FormatInvariant(nymTableName), "Sense", sense.SaveToString())
						.DisposeAfter(reader => reader.ReadToEnd(state, r => r.GetValue<long>(0)))
						.ToList();

					var rv = new List<ReadOnlyCollection<WordSenseReference>>();

					foreach (var queryItem in query.UntilCanceled(state))
					{
						var localSense = new List<WordSenseReference>();

						// depth counts entries added to the chain. With depthLimit 2, a chain
						// holds the direct parent and one grandparent. A depthLimit of 0 or less
						// leaves every chain empty, and null walks until a sense has no parent.
						var depth = 1;
						long? parentSenseId = queryItem;

						while (parentSenseId != null && (depthLimit == null || (depth <= depthLimit && depthLimit != null)))
						{
							var name = conn.ExecuteScalar<string>(
								"select s.Name from Senses s where s.SenseId = @SenseId",
								"SenseId",
								parentSenseId.Value);

							localSense.Add(CommonDataTypes.WordSense.LoadReference(name));
							// Only the first parent row (LIMIT 1) is followed past the first
							// level; the loop ends when this returns null.
							parentSenseId = conn.ExecuteScalar<long?>(
								@"
							select parent.SenseId from Senses s
								inner join {0} n on n.SenseId = s.SenseId
								inner join Senses parent on parent.SenseId = n.ParentId
							where s.SenseId = @SenseId
							limit 1".FormatInvariant(nymTableName),
								"SenseId",
								parentSenseId.Value);

							depth++;
						}

						rv.Add(localSense.ToReadOnlyCollection());
					}

					// Cancellation drops every chain built so far and returns an empty collection.
					return state.Canceled ? ListUtility.CreateReadOnlyCollection<ReadOnlyCollection<WordSenseReference>>() : rv.ToReadOnlyCollection();
				}
			}
		}
		/// <summary>
		/// Returns the direct children only, with no recursion: senses whose row in the given table
		/// names this sense as ParentId.
		/// </summary>
		private ReadOnlyCollection<WordSenseReference> GetNymChildren(string nymTableName, WordSenseReference sense, IWorkState state)
		{
			ReadOnlyCollection<string> names;
			using (var conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					names = conn.ExecuteReader(@"
					select s.Name from Senses s
						inner join {0} n on n.SenseId = s.SenseId
						inner join Senses parent on parent.SenseId = n.ParentId
					where parent.Name = @Sense".FormatInvariant(nymTableName), "Sense", sense.SaveToString())
						.DisposeAfter(reader => reader.ReadToEnd(state, r => r.GetValue<string>(0)));
				}
			}

			if (state.Canceled) return ListUtility.CreateReadOnlyCollection<WordSenseReference>();

			return names
				.Select(x => CommonDataTypes.WordSense.LoadReference(x))
				.ToReadOnlyCollection();
		}

		internal WordSensesResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			// Set before CreateConnector is used below for the fallback language query.
			SetDatabaseName("wordsenses.db");

			XElement md;
			// The driver-specific XML is optional; when it is absent, md stays null and the
			// language list falls back to the database.
			using (var reader = GetDriverSpecificXml()) md = reader == null ? null : XDocument.Load(reader).Element("metadata");

			var supportedLanguages = new List<LanguageName>();
			if (md != null)
			{
				var supportedLanguagesElement = md.Element("supported-languages");
				if (supportedLanguagesElement != null)
				{
					var supportedLanguagesAttribute = supportedLanguagesElement.Attribute("language");
					if (supportedLanguagesAttribute != null)
					{
						// The attribute value is split on semicolons into one LanguageName per
						// piece, so "a;b" gives two languages.
						supportedLanguages.AddRange(supportedLanguagesAttribute.Value.Split(';').Select(x => new LanguageName(x)));
					}
				}
			}

			// When no languages are listed, every language found in Expressions counts as
			// supported.
			if (supportedLanguages.Count == 0)
			{
				using (var connector = CreateConnector())
				{
					using (connector.OpenConnection())
					{
						var allLanguages = connector.ExecuteReader("select distinct Language from Expressions")
							.DisposeAfter(reader => reader.ReadToEnd(x => x.GetValue<string>(0))).Select(x=>new LanguageName(x)).ToReadOnlyCollection();

						supportedLanguages.AddRange(allLanguages);
					}
				}
			}

			// FindBestMatch chooses among the supported languages for the current culture, and
			// that choice fixes the language of every later query on this core.
			m_preferredLanguage = Culture.Current.FindBestMatch(supportedLanguages);
		}
	}
}
