/*
 * Turns a source's rich text into a flat, ordered sequence of content units (words, non-word text,
 * links and inline objects), each carrying the chain of rich-text elements that enclose it.
 * ExtractUnits passes the text through a filter that splits runs into word and separator segments.
 * A Visitor then walks each element while keeping an ancestry stack, and queues units that
 * YieldUnits hands out lazily. When enabled, the Visitor also attaches extra references to each
 * word: reverse-interlinear alignment data, word senses, and people/places/things entities.
 * ExtractUnitsOld uses a separate recursive VisitorOld that keeps only words inside "bible" fields
 * and attaches the preceding "bible" references to them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.RichText;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources.ReferentDatabase;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.DigitalLibrary.Resources.WordSenses;
using Sytato.DigitalLibrary.RichText;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.RichText
{
	/// <summary>
	/// One instance holds the managers it was built with and lazily opens the referent database and
	/// word-senses resource on first use, then reuses them for later extractions.
	/// </summary>
	public class RichTextContentExtractor
	{
		public RichTextContentExtractor(ResourceManager resourceManager, LibraryCatalog libraryCatalog, ReverseInterlinearManager reverseInterlinearManager, ResourceLists resourceLists, TransliterationManager transliterationManager)
		{
			m_resourceManager = resourceManager;
			m_libraryCatalog = libraryCatalog;
			m_reverseInterlinearManager = reverseInterlinearManager;
			m_resourceLists = resourceLists;
			m_transliterationManager = transliterationManager;
		}

		/// <summary>
		/// Same as the three-argument overload with null settings, which selects
		/// RichTextContentExtractorSettings.Default.
		/// </summary>
		public IEnumerable<RichTextContentUnit> ExtractUnits(RichTextContentSource source, IWorkState state)
		{
			return ExtractUnits(source, state, null);
		}

		/// <summary>
		/// Arguments are checked here, not in YieldUnits, because an iterator method would defer
		/// the ArgumentNullException until the first MoveNext.
		/// </summary>
		public IEnumerable<RichTextContentUnit> ExtractUnits(RichTextContentSource source, IWorkState state, RichTextContentExtractorSettings settings)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (state == null)
				throw new ArgumentNullException("state");
			return YieldUnits(source, state, settings ?? RichTextContentExtractorSettings.Default);
		}

		/// <summary>
		/// Each call gets a new Visitor, so its ancestry, unit queue and interlinear state never
		/// leak between extractions. Elements come from the Visitor's own filter, which reads
		/// Visitor.Ancestry while splitting runs, so the filter and the visitor must advance
		/// together.
		/// </summary>
		private IEnumerable<RichTextContentUnit> YieldUnits(RichTextContentSource source, IWorkState state, RichTextContentExtractorSettings settings)
		{
			var visitor = new Visitor(this, source, state, settings, m_transliterationManager);
			foreach (var element in visitor.Filter.Execute(source.GetRichText(state)))
			{
				if (state.Canceled)
					yield break;
				// End elements are never pushed; their matching start is still on top while they
				// are visited, so Visit(RichTextEndElement) can peek at it.
				if (!element.IsEnd)
					visitor.Ancestry.Add(element);
				if (!element.Accept(visitor))
					yield break;
				// Pops the leaf just pushed, or the container start that this end element closes.
				// A container start that is not also an end stays on the stack as an ancestor of
				// what follows.
				if (!element.IsStart || element.IsEnd)
					visitor.Ancestry.Pop();
				// After an end element or an inline, the newest unit is held back so a following
				// run can still merge into it. For example, "Hel" and "lo" split across a
				// formatting span become the single word "Hello". Other elements flush the whole
				// queue.
				var look_ahead = (element.IsEnd || element is RichTextInline) ? 1 : 0;
				while (visitor.Units.Count > look_ahead)
				{
					yield return visitor.Units.First.Value;
					visitor.Units.RemoveFirst();
				}
			}
			// Drains units still buffered by the look-ahead once the input is exhausted or
			// cancellation stopped the loop early.
			while (visitor.Units.Count != 0)
			{
				yield return visitor.Units.First.Value;
				visitor.Units.RemoveFirst();
			}
		}

		#region old implementation

		/// <summary>
		/// Returns an empty list when the resource cannot be opened. The rich text for every range
		/// of the reference is read in full before the walk starts, because VisitorOld needs an
		/// enumerator it can advance itself. Range creation stops early when the current async work
		/// item is canceled.
		/// </summary>
		public IEnumerable<RichTextContentUnitOld> ExtractUnitsOld(IWorkState state, string strResourceId, DataTypeReference reference)
		{
			var resource = m_resourceManager.OpenResource(strResourceId);
			if (resource == null)
				return new List<RichTextContentUnitOld>();

			var richText = (from tr in ResourceUtility.CreateTextRangesFromReference(resource, reference).UntilCanceled(AsyncWorkItem.Current)
											from content in tr.GetRichTextContent(s_richTextSettings, state)
											select content
											).ToList();
			var listUnits = new List<RichTextContentUnitOld>();
			using (var enumerator = richText.GetEnumerator())
			{
				// VisitorOld assumes Current is valid on entry, so an empty rich-text list yields
				// no units.
				if (enumerator.MoveNext())
				{
					var visitor = new VisitorOld(enumerator, listUnits, c_strSkipTag);
					visitor.ConvertSubtree();
				}
			}
			return listUnits;
		}

		/// <summary>
		/// Marks the empty runs that stand in for line breaks; AddWord drops any run carrying this
		/// tag, so line breaks never become units.
		/// </summary>
		private const string c_strSkipTag = "RichTextContentExtractor:SkipTag";


		/// <summary>
		/// Excludes alternate text, links and milestones, and includes tags so runs and references
		/// can be paired by tag. Each line break becomes a single empty run carrying the skip tag.
		/// </summary>
		private static readonly ResourceRichTextSettings s_richTextSettings = new ResourceRichTextSettings
		{
			ExcludeAlternateText = true,
			ExcludeLinks = true,
			ExcludeMilestones = true,
			IncludeTags = true,
			LineBreak = new List<RichTextElement>()
			{
				new RichTextRun { Text = string.Empty, Tag = c_strSkipTag},
			}.AsReadOnly(),
		};

		/// <summary>
		/// Recursive-descent reader over a shared enumerator. Each container Visit steps past its
		/// start, converts children until an end element, then steps past that end. Each Visit
		/// returns whether the enumerator still has elements. References seen inside "bible" data
		/// collect per tag until the next word consumes them.
		/// </summary>
		private sealed class VisitorOld : IRichTextVisitor
		{
			public VisitorOld(IEnumerator<RichTextElement> reader, List<RichTextContentUnitOld> listContentUnits, string strSkipTag)
			{
				m_reader = reader;
				m_setNewTags = new HashSet<string>();
				m_dictReferencesForTag = new Dictionary<string, List<DataTypeReference>>();
				m_nBibleFlagDepth = 0;
				m_bIsInterlinearLineVisible = true;
				m_listContentUnits = listContentUnits;
				m_strSkipTag = strSkipTag;
				m_nTabsSinceLastText = 0;
			}

			/// <summary>
			/// Stops at the enclosing end element without consuming it, leaving that to the
			/// caller's Visit.
			/// </summary>
			public void ConvertSubtree()
			{
				while (!m_reader.Current.IsEnd)
				{
					if (!m_reader.Current.Accept(this))
						break;
				}
			}

			public void IgnoreSubtree()
			{
				if (!m_reader.Current.IsEnd)
				{
					MoveNext();
					IgnoreSubtree();
				}
				else
					MoveNext();
			}

			public bool Visit(RichTextParagraph para)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				// A paragraph or section boundary discards pending tabs, so they never insert a
				// space before the next block's first word.
				m_nTabsSinceLastText = 0;
				return MoveNext();
			}

			public bool Visit(RichTextSection section)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				m_nTabsSinceLastText = 0;
				return MoveNext();
			}

			public bool Visit(RichTextTable table)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				return MoveNext();
			}

			public bool Visit(RichTextTableRow row)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				return MoveNext();
			}

			public bool Visit(RichTextTableCell cell)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				return MoveNext();
			}

			public bool Visit(RichTextList list)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				return MoveNext();
			}

			public bool Visit(RichTextListItem item)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				return MoveNext();
			}

			/// <summary>
			/// Runs outside any "bible" field are skipped. Inside an interlinear run, only the
			/// first run of a visible line is kept, and it is emitted when the interlinear run
			/// closes.
			/// </summary>
			public bool Visit(RichTextRun run)
			{
				if (BibleFlag)
				{
					if (m_strInterlinearTag == null)
						AddWord(run);
					else if (m_bIsInterlinearLineVisible && m_runInterlinear == null)
						m_runInterlinear = run;
				}
				return MoveNext();
			}

			private bool BibleFlag
			{
				get { return (m_nBibleFlagDepth > 0); }
			}

			/// <summary>
			/// The interlinear run's tag replaces per-run tags for the whole run, so all its
			/// references and its emitted word share one key.
			/// </summary>
			public bool Visit(RichTextInterlinearRun run)
			{
				Verify.IsTrue(MoveNext());
				m_strInterlinearTag = run.Tag;
				// Requires that no captured run is left over from a previous interlinear run.
				Verify.IsTrue(m_runInterlinear == null);
				ConvertSubtree();
				if (BibleFlag && m_runInterlinear != null)
				{
					AddWord(m_runInterlinear);
					m_runInterlinear = null;
				}
				m_strInterlinearTag = null;
				return MoveNext();
			}

			public bool Visit(RichTextInterlinearLine line)
			{
				Verify.IsTrue(MoveNext());
				if (BibleFlag)
				{
					// A line with no IsVisible value counts as visible.
					m_bIsInterlinearLineVisible = !line.IsVisible.HasValue || line.IsVisible.Value;
					ConvertSubtree();
				}
				else
				{
					// Outside "bible" fields the line's content is stepped over up to the next end
					// element without being visited.
					while (!m_reader.Current.IsEnd)
						MoveNext();
				}
				return MoveNext();
			}

			public bool Visit(RichTextInterlinearColumnSeparator separator)
			{
				return MoveNext();
			}

			public bool Visit(RichTextInlineStart inlineStart)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				return MoveNext();
			}

			public bool Visit(RichTextInlineEnd inlineEnd)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				return MoveNext();
			}

			/// <summary>
			/// Tabs only count up here; AddWord turns any number of pending tabs into one space
			/// unit.
			/// </summary>
			public bool Visit(RichTextTab tab)
			{
				m_nTabsSinceLastText++;
				return MoveNext();
			}

			public bool Visit(RichTextSpan span)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				return MoveNext();
			}

			/// <summary>
			/// The depth counter allows nested "bible" fields; it is decremented only by the call
			/// that incremented it, after the children are converted.
			/// </summary>
			public bool Visit(RichTextData data)
			{
				bool fBibleFlag = false;

				if (data is RichTextField)
				{
					fBibleFlag = ((RichTextField) data).Fields.Contains("bible");
					if (fBibleFlag)
						m_nBibleFlagDepth++;
				}
				else if (data is RichTextReference)
				{
					var dataReference = (RichTextReference) data;
					if (dataReference.ReferenceFields != null && dataReference.ReferenceFields.Contains("bible"))
					{
						// Inside an interlinear run the run's tag wins over the reference's own
						// tag, so references pair with the run emitted at its close.
						string strTag = string.IsNullOrEmpty(m_strInterlinearTag) ? dataReference.Tag : m_strInterlinearTag;
						Verify.IsFalse(string.IsNullOrEmpty(strTag));
						AddReferenceForTag(strTag, dataReference.Reference);
						m_setNewTags.Add(strTag);
					}
				}

				Verify.IsTrue(MoveNext());
				ConvertSubtree();

				if (fBibleFlag)
					m_nBibleFlagDepth--;

				return MoveNext();
			}

			public bool Visit(RichTextInlineObject obj)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				return MoveNext();
			}

			public bool Visit(RichTextEndElement end)
			{
				Verify.IsTrue(MoveNext());
				return MoveNext();
			}


			private bool MoveNext()
			{
				return m_reader.MoveNext();
			}

			/// <summary>
			/// References collect per tag in arrival order; several references with the same tag
			/// end up in one list.
			/// </summary>
			private void AddReferenceForTag(string strTag, DataTypeReference dataTypeReference)
			{
				var listReferences = m_dictReferencesForTag.GetOrAddValue(strTag, () => new List<DataTypeReference>());
				listReferences.Add(dataTypeReference);
			}

			/// <summary>
			/// Every tag gathered since the last word is attached to this word and removed from the
			/// dictionary. Later references therefore start new lists, and each reference is used
			/// for at most one word.
			/// </summary>
			private void AddWord(RichTextRun run)
			{
				if (run.Tag == m_strSkipTag)
					return;

				var listWordData = new List<RichTextContentWordData>();
				foreach (string strTag in m_setNewTags)
				{
					listWordData.Add(new RichTextContentWordData(strTag, m_dictReferencesForTag[strTag]));
					m_dictReferencesForTag.Remove(strTag);
				}
				// The unit's culture comes from the first word data that has a lemma; it stays
				// null when none does.
				var culture = listWordData.Select(data => data.Lemma).WhereNotNull()
					.Select(lemma => Culture.Create(lemma.Language)).FirstOrDefault();
				if (!string.IsNullOrEmpty(m_strInterlinearTag))
					run.Tag = m_strInterlinearTag;

				// One or more tabs before a word produce a single " " unit with no word data. For
				// example, three tabs then "logos" give two units, " " and "logos".
				if (m_nTabsSinceLastText > 0)
				{
					m_nTabsSinceLastText = 0;
					m_listContentUnits.Add(new RichTextContentUnitOld(new RichTextRun { Text = " " }, ListUtility.CreateReadOnlyCollection<RichTextContentWordData>(), culture));
				}

				m_listContentUnits.Add(new RichTextContentUnitOld(run, listWordData.AsReadOnly(), culture));
				m_setNewTags.Clear();
			}

			private readonly IEnumerator<RichTextElement> m_reader;
			private readonly HashSet<string> m_setNewTags;
			private readonly Dictionary<string, List<DataTypeReference>> m_dictReferencesForTag;
			private readonly List<RichTextContentUnitOld> m_listContentUnits;
			private readonly string m_strSkipTag;
			private string m_strInterlinearTag;
			private RichTextRun m_runInterlinear;
			private int m_nBibleFlagDepth;
			private int m_nTabsSinceLastText;
			private bool m_bIsInterlinearLineVisible;
		}

		#endregion

		/// <summary>
		/// The flag, not a null check, marks the open as done, so a null result is also remembered
		/// and not retried.
		/// </summary>
		private ReferentDatabaseResource OpenReferentDatabase()
		{
			if (!m_openedReferentDatabase)
			{
				m_referentDatabaseResource = m_resourceLists.OpenReferentDatabase();
				m_openedReferentDatabase = true;
			}
			return m_referentDatabaseResource;
		}

		private WordSensesResource OpenWordSensesResource()
		{
			if (!m_openedWordSensesResource)
			{
				m_wordSensesResource = m_resourceLists.OpenWordSense();
				m_openedWordSensesResource = true;
			}
			return m_wordSensesResource;
		}

		/// <summary>
		/// A split segment that carries its own text range. GetAncestryForUnit can then find
		/// alignment data without looking up a tag.
		/// </summary>
		private class RichTextRunWithTextRange : RichTextRun
		{
			public ResourceTextRange TextRange { get; set; }
		}

		/// <summary>
		/// Implements the visitor used by YieldUnits. Every Visit returns true, so it never stops
		/// the walk; cancellation is checked by the caller. Units are appended to the Units queue,
		/// and Ancestry is maintained by YieldUnits, not here.
		/// </summary>
		private sealed class Visitor : IRichTextVisitor
		{
			public Visitor(RichTextContentExtractor extractor, RichTextContentSource source, IWorkState state, RichTextContentExtractorSettings settings,
				TransliterationManager transliterationManager)
			{
				m_extractor = extractor;
				m_transliterationManager = transliterationManager;
				m_source = source;
				m_state = state;
				m_settings = settings;
				m_filterSplitLongRuns = new SplitLongRunFilter(this);
				// Reverse-interlinear alignment is looked up only when the settings allow it and
				// the source's resource has at least one associated reverse interlinear. The
				// answer is computed once per extraction.
				if (!settings.ExcludeReverseInterlinears && m_source.ResourceId != null)
					m_bHasReverseInterlinearResources = extractor.m_reverseInterlinearManager.GetAssociatedReverseInterlinearResources(m_source.ResourceId).Count > 0;
				m_listInterlinearAncestry = new List<RichTextElement>();
			}

			public RichTextFilter Filter
			{
				get { return m_filterSplitLongRuns; }
			}

			public bool Visit(RichTextParagraph para)
			{
				return true;
			}

			public bool Visit(RichTextSection section)
			{
				return true;
			}

			public bool Visit(RichTextTable table)
			{
				return true;
			}

			public bool Visit(RichTextTableRow row)
			{
				return true;
			}

			public bool Visit(RichTextTableCell cell)
			{
				return true;
			}

			public bool Visit(RichTextList list)
			{
				return true;
			}

			public bool Visit(RichTextListItem item)
			{
				return true;
			}

			/// <summary>
			/// Inside an interlinear run, runs are not turned into units here; they build up
			/// m_listInterlinearAncestry, which becomes one unit when the run closes.
			/// </summary>
			public bool Visit(RichTextRun run)
			{
				if (m_bInInterlinearRun)
				{
					if (m_nInterlinearLine == 0 && m_nInterlinearLine != null)
					{
						if (m_listInterlinearAncestry.Count == 0)
						{
							m_listInterlinearAncestry.AddRange(Ancestry);
							if (!m_settings.ExcludeAutomaticPeoplePlacesThings)
							{
								var listReferences = GetExtraPeoplePlacesThingsReferencesForWordNumber(Ancestry, m_state);
								// Entity references are inserted just before the captured run, so
								// the run stays the last element.
								if (listReferences != null)
									m_listInterlinearAncestry.InsertRange(Ancestry.Count - 1, listReferences.Select(x => (RichTextElement) new RichTextReference { Reference = x }));
							}
						}
					}
					else if (!Ancestry.OfType<RichTextReference>().Any() && m_listInterlinearAncestry.Count != 0)
					{
						// Later lines' runs not under a reference become alternate text. The first
						// such run in a line builds a field, run, end sequence and inserts it,
						// wrapped in a RichTextAlternate, before the captured run. The wrapper is
						// a live read-only view, so runs added later in the same line show through
						// it.
						if (m_listAlternateRichText == null)
						{
							m_listAlternateRichText = new List<RichTextElement>
							{
								new RichTextField
								{
									Fields = RichTextContentUnit.GetFieldsFromElements(Ancestry),
									Language = RichTextContentUnit.GetLanguageFromElements(Ancestry),
								},
								run.Clone(),
								new RichTextEndElement(),
							};
							m_listInterlinearAncestry.Insert(m_listInterlinearAncestry.Count - 1, new RichTextAlternate { RichText = m_listAlternateRichText.AsReadOnly() });
						}
						else
							m_listAlternateRichText.Insert(m_listAlternateRichText.Count - 1, run.Clone());
					}
					return true;
				}

				// Computed before the link check, so link units also carry any alignment data.
				var ancestry = GetAncestryForUnit();
				if (m_state.Canceled)
					return true;

				// A run inside a link becomes one Link unit even when its text is empty; the
				// filter also leaves link runs unsplit.
				if (Ancestry.OfType<RichTextData>().Any(x => RichTextUtility.IsLink(x)))
				{
					// It's a link, so treat it as a unit
					Units.AddLast(RichTextContentUnit.Create(RichTextContentUnitKind.Link, ancestry.AsReadOnly(), null));
				}
				else if (!string.IsNullOrEmpty(run.Text))
				{
					var language = RichTextContentUnit.GetLanguageFromElements(Ancestry);
					bool bBrokeIntoUnits = false;
					// A run of only whitespace or punctuation yields no word segments and falls
					// through to the NonWord path below.
					var rgsegWords = Sytato.Globalization.WordBreaker.GetWords(run.Text, language).ToList();
					int cwordSegments = rgsegWords.Count;
					for (int iws = 0; iws < cwordSegments; iws++)
					{
						if (m_state.Canceled)
							return true;
						bBrokeIntoUnits = true;
						var segWord = rgsegWords[iws];
						string strWord = segWord.ToString();
						List<RichTextElement> listExtraRTE = new List<RichTextElement>();
						if (!m_settings.ExcludeAutomaticSenses)
						{
							listExtraRTE.AddRange(
									GetExtraSenseReferencesForWordNumber(ancestry, m_state).Select(x => (RichTextElement) new RichTextReference {Reference = x})
								);
						}
						if (m_state.Canceled)
							return true;
						if (!m_settings.ExcludeAutomaticPeoplePlacesThings)
						{
							// Name-based lookup is tried only when the word-number lookup returns
							// null (no referent database, or no word numbers in the ancestry). An
							// empty result does not fall back.
							var listBkbReferences =
								GetExtraPeoplePlacesThingsReferencesForWordNumber(ancestry, m_state) ??
								GetExtraPeoplePlacesThingsReferencesForWord(strWord, language, m_state);
							listExtraRTE.AddRange(listBkbReferences.Select(x => (RichTextElement) new RichTextReference {Reference = x}));
						}
						if (m_state.Canceled)
							return true;

						string strUnitText;
						// Text between words stays with the preceding word, and text before the
						// first word goes with the first. For "in the" with words at offsets 0 and
						// 3, the units are "in " and "the".
						if (cwordSegments == 1)
							strUnitText = run.Text;
						else if (iws == cwordSegments - 1)
							strUnitText = run.Text.Substring(segWord.Offset);
						else if (iws == 0)
							strUnitText = run.Text.Substring(0, rgsegWords[1].Offset);
						else
							strUnitText = run.Text.Substring(segWord.Offset, rgsegWords[iws + 1].Offset - segWord.Offset);
						
						var unit = RichTextContentUnit.Create(RichTextContentUnitKind.Word, ancestry.Concat(listExtraRTE).ToReadOnlyCollection(), strWord, strUnitText);
						// If the previous unit's text plus this text still breaks into exactly one
						// word, the two are merged. Merge may decline with null, in which case
						// both units are kept.
						if (Units.Count != 0)
						{
							var unitPrev = Units.Last.Value;
							if (unitPrev.Kind == RichTextContentUnitKind.Word)
							{
								var str = unitPrev.FullText;
								if (str.Length != 0)
								{
									string strNew = str + strUnitText;
									if (Sytato.Utility.EnumerableUtility.CountIsExactly(Sytato.Globalization.WordBreaker.GetWords(strNew, language), 1))
									{
										var unitMerged = unitPrev.Merge(unit);
										if (unitMerged != null)
										{
											Units.RemoveLast();
											Units.AddLast(unitMerged);
											// Since we merged without adding the new unit, we need to set it to null
											unit = null;
										}
									}
								}
							}
						}
						if (unit != null)
							Units.AddLast(unit);
					}
					// The only text without word segments that is merged is an English right
					// single quotation mark after a word ending in a letter or digit. For example,
					// "dogs" and "’" merge when "dogs’" breaks as one word; anything else becomes
					// a NonWord unit.
					if (!bBrokeIntoUnits)
					{
						bool fDone = false;
						if (Units.Count != 0 && run.Text == "’" && language.Language == "en")
						{
							var unitPrev = Units.Last.Value;
							if (unitPrev.Kind == RichTextContentUnitKind.Word)
							{
								var strPrevText = unitPrev.FullText;
								if (strPrevText.Length != 0 && char.IsLetterOrDigit(strPrevText.Last()))
								{
									string strNew = strPrevText + run.Text;
									if (Sytato.Utility.EnumerableUtility.CountIsExactly(Sytato.Globalization.WordBreaker.GetWords(strNew, language), 1))
									{
										var unitNew = unitPrev.Merge(RichTextContentUnit.Create(RichTextContentUnitKind.Word, ancestry.AsReadOnly(), run.Text, run.Text));
										if (unitNew != null)
										{
											Units.RemoveLast();
											Units.AddLast(unitNew);
											fDone = true;
										}
									}
								}
							}
						}
						if (!fDone)
							Units.AddLast(RichTextContentUnit.Create(RichTextContentUnitKind.NonWord, ancestry.AsReadOnly(), run.Text));
					}
				}

				return true;
			}

			/// <summary>
			/// Returns a copy of Ancestry whose last element is the element being visited. When
			/// reverse interlinears exist, the aligned original-language elements are spliced in
			/// just before that element.
			/// </summary>
			private List<RichTextElement> GetAncestryForUnit()
			{
				var ancestry = Ancestry.ToList();

				if (!m_bHasReverseInterlinearResources)
					return ancestry;

				// Get the alignment data
				var elementLast = ancestry.Last();
				ReadOnlyCollection<TextAlignmentColumnBase> listTextAlignment = null;

				// Placeholders carry their own alignment column. Other runs need a text range,
				// taken either from a split segment or from the resource by tag.
				var richPlaceholder = elementLast as RichTextReverseInterlinearPlaceholder;
				if (richPlaceholder != null)
					listTextAlignment = GetReverseInterlinarDataForPlaceholder(richPlaceholder);
				else
				{
					ResourceTextRange textRange = null;
					var runWithTextRange = elementLast as RichTextRunWithTextRange;
					var tagElement = elementLast as RichTextTaggedElement;
					// First try getting the TextRange from the RichTextRunWithTextRange
					if (runWithTextRange != null)
						textRange = runWithTextRange.TextRange;
					// Otherwise we need to retrieve it from the resource
					else if (tagElement != null && !StringUtility.IsNullOrEmpty(tagElement.Tag))
						textRange = GetTextRangeForTag(tagElement.Tag);
					if (textRange != null)
						listTextAlignment = GetReverseInterlinarDataFromTextRange(textRange);
				}

				if (listTextAlignment != null)
					ExtractAlignmentData(ancestry, listTextAlignment);

				return ancestry;
			}

			/// <summary>
			/// Returns null when the placeholder has no column id or its resource does not open.
			/// </summary>
			private ReadOnlyCollection<TextAlignmentColumnBase> GetReverseInterlinarDataForPlaceholder(RichTextReverseInterlinearPlaceholder richTextPlaceholder)
			{
				// If we have an alignment/column ID, get the data and populate the Ancestry with the information
				var idAlignment = richTextPlaceholder.ColumnId;
				if (idAlignment != null)
				{
					// We need to open it so that we can get the alignment data from it
					var resourceRevInterlinear = (ReverseInterlinearResource) m_extractor.m_resourceManager.OpenResource(richTextPlaceholder.ResourceId);
					if (resourceRevInterlinear != null)
						return resourceRevInterlinear.GetTextAlignmentForWord(m_state, idAlignment.Value);
				}
				return null;
			}

			private ReadOnlyCollection<TextAlignmentColumnBase> GetReverseInterlinarDataFromTextRange(ResourceTextRange textRange)
			{
				var resource = textRange.Resource;
				var resourceId = resource.ResourceId;
				var info = m_extractor.m_libraryCatalog.GetResourceInfo(resourceId, new ResourceFieldSet(ResourceField.Type));
				// The resource type chooses which field filter counts word occurrences: "bible"
				// for Bible monographs, "content" otherwise.
				string strFlag = info != null && info.Value.Type == "text.monograph.bible" ? "bible" : "content";
				var dataType = m_extractor.m_reverseInterlinearManager.GetAssociatedReverseInterlinearResourceDataType(resourceId);
				if (dataType != null)
				{
					var indices = resource.MilestoneIndexes;
					// The milestone index whose data type best matches the reverse interlinear's
					// data type locates the reference containing the range's position.
					var index = Sytato.DataTypes.DataTypeUtility.FindBestMatch(dataType, indices, mi => mi.DataType);

					var milestone = index.GetMilestoneAtPosition(textRange.Position);
					if (milestone != null)
					{
						// Only the milestone's first reference selects which reverse-interlinear
						// resource to open.
						var reference = milestone.References.First();
						var resourceReverseInterlinearId =
							m_extractor.m_reverseInterlinearManager.GetAssociatedReverseInterlinearResource(resourceId, reference);
						var resourceReverseInterlinar = (ReverseInterlinearResource) m_extractor.m_resourceManager.OpenResource(resourceReverseInterlinearId);
						if (resourceReverseInterlinar != null)
						{
							string strTextAlignmentId;
							int iWord = ReverseInterlinearUtility.GetWordOccurrence(textRange, resourceReverseInterlinar.TranslationLanguage, milestone,
								new RichTextIncludeFieldsFilter { Fields = { strFlag } }, m_state,
								out strTextAlignmentId);
							// A negative occurrence index means the word was not located, and no
							// alignment is returned.
							if (iWord >= 0)
								return resourceReverseInterlinar.GetTextAlignmentForWord(m_state, reference, strTextAlignmentId, iWord);
						}
					}
				}
				return null;
			}

			/// <summary>
			/// Only containers in the selected group contribute. Each gives either one original
			/// word or every word of a series.
			/// </summary>
			private void ExtractAlignmentData(List<RichTextElement> listAncestry, IEnumerable<TextAlignmentColumnBase> listTextAlignment)
			{
				if (listTextAlignment == null)
					throw new ArgumentNullException("listTextAlignment");

				var listElements = new List<RichTextElement>();
				var listOriginalWords = new List<TextAlignmentOriginalWord>();
				foreach (var alignmentCol in listTextAlignment.OfType<TextAlignmentContainer>())
				{
					if (!alignmentCol.IsInSelectedGroup)
						continue;
					var originalWord = alignmentCol.OriginalLine as TextAlignmentOriginalWord;
					if (originalWord != null)
						listOriginalWords.Add(originalWord);
					var originalWordSeries = alignmentCol.OriginalLine as TextAlignmentOriginalWordSeries;
					if (originalWordSeries != null)
						listOriginalWords.AddRange(originalWordSeries.Words);
				}
				// Only start elements of the generated text are kept, because they become
				// ancestors of the unit and need no matching ends.
				var listRichText = ReverseInterlinearUtility.GenerateRichText(listOriginalWords, Enumerable.Empty<RichTextElement>(), m_transliterationManager)
					.Where(x => x.IsStart);

				listElements.AddRange(listRichText);
				if (listElements.Count != 0)
				{
					// Strong's Greek, Strong's Hebrew and Louw-Nida references already in the
					// ancestry are dropped, so the aligned original words' elements stand in for
					// them. This happens only when alignment produced elements.
					var listTypes = listAncestry.OfType<RichTextReference>().Select(x => x.Reference).WhereNotNull().Select(x => x.DataType).ToList();
					if (listTypes.Contains(CommonDataTypes.StrongsGreek))
						listAncestry.RemoveWhere(x => RichTextElementMatchesDataType(x, CommonDataTypes.StrongsGreek));
					if (listTypes.Contains(CommonDataTypes.StrongsHebrew))
						listAncestry.RemoveWhere(x => RichTextElementMatchesDataType(x, CommonDataTypes.StrongsHebrew));
					if (listTypes.Contains(CommonDataTypes.LouwNida))
						listAncestry.RemoveWhere(x => RichTextElementMatchesDataType(x, CommonDataTypes.LouwNida));

					listAncestry.InsertRange(listAncestry.Count - 1, listElements);
				}
			}

			private static bool RichTextElementMatchesDataType(RichTextElement element, DataType dataType)
			{
				var r = element as RichTextReference;
				return (r != null && r.Reference != null && r.Reference.DataType == dataType);
			}

			/// <summary>
			/// Opens the source resource on first call and caches it in m_resource; returns null
			/// when the resource cannot be opened.
			/// </summary>
			private ResourceTextRange GetTextRangeForTag(string strTag)
			{
				var resource = GetResource();
				if (resource != null)
					return resource.CreateTextRangeFromTag(strTag);
				return null;
			}

			/// <summary>
			/// The flag stays set until the matching end element resets it in
			/// Visit(RichTextEndElement).
			/// </summary>
			public bool Visit(RichTextInterlinearRun run)
			{
				m_bInInterlinearRun = true;
				return true;
			}

			public bool Visit(RichTextInterlinearLine line)
			{
				// A null counter plus one stays null, so the first line becomes 0 and each later
				// line adds one. Each new line also starts a new alternate list.
				m_nInterlinearLine = m_nInterlinearLine + 1 ?? 0;
				m_listAlternateRichText = null;
				return true;
			}

			public bool Visit(RichTextInterlinearColumnSeparator separator)
			{
				return true;
			}

			public bool Visit(RichTextInlineStart inlineStart)
			{
				return true;
			}

			public bool Visit(RichTextInlineEnd inlineEnd)
			{
				return true;
			}

			public bool Visit(RichTextTab tab)
			{
				return true;
			}

			public bool Visit(RichTextSpan span)
			{
				return true;
			}

			public bool Visit(RichTextData data)
			{
				var reference = data as RichTextReference;
				// References met anywhere in the interlinear run after the ancestry is captured
				// are inserted before the captured run. Each keeps the fields of its current
				// ancestry.
				if (reference != null && m_bInInterlinearRun && m_listInterlinearAncestry.Count != 0)
				{
					m_listInterlinearAncestry.Insert(m_listInterlinearAncestry.Count - 1, new RichTextReference { Reference = reference.Reference, ReferenceFields = RichTextContentUnit.GetFieldsFromElements(Ancestry) });
				}
				return true;
			}

			public bool Visit(RichTextInlineObject obj)
			{
				// A reverse-interlinear placeholder counts as a word with bullet text so it can
				// carry alignment data. Other inline objects become InlineObject units without
				// that lookup.
				if (obj is RichTextReverseInterlinearPlaceholder)
				{
					var ancestry = GetAncestryForUnit();
					Units.AddLast(RichTextContentUnit.Create(RichTextContentUnitKind.Word, ancestry.AsReadOnly(), "•"));
				}
				else
					Units.AddLast(RichTextContentUnit.Create(RichTextContentUnitKind.InlineObject, Ancestry.ToList().AsReadOnly(), null));
				return true;
			}

			public bool Visit(RichTextEndElement end)
			{
				// Closing an interlinear run emits a single NonWord unit from the gathered
				// ancestry, if any, then resets all interlinear state for the next run.
				if (Ancestry.Peek() is RichTextInterlinearRun)
				{
					if (m_listInterlinearAncestry.Count != 0)
					{
						// The captured first-line run is always the list's last element, since
						// references and alternates are inserted before it. Its text, or an empty
						// string, becomes the unit text.
						var runLast = m_listInterlinearAncestry.Last() as RichTextRun;
						Units.AddLast(RichTextContentUnit.Create(RichTextContentUnitKind.NonWord, m_listInterlinearAncestry.ToList().AsReadOnly(), runLast == null ? String.Empty : (runLast.Text ?? String.Empty)));
					}

					m_bInInterlinearRun = false;
					m_listInterlinearAncestry.Clear();
					m_nInterlinearLine = null;
				}
				return true;
			}

			/// <summary>
			/// The null-coalescing assignment opens the resource once; a null result is not stored,
			/// so the open is repeated on a later call.
			/// </summary>
			private Resource GetResource()
			{
				return m_resource ?? (m_resource = m_extractor.m_resourceManager.OpenResource(m_source.ResourceId));
			}

			/// <summary>
			/// The ResourceInfo is cached after the first non-null lookup; the type is null when
			/// there is no info.
			/// </summary>
			private string GetResourceType()
			{
				var info = m_infoResource ?? (m_infoResource = m_extractor.m_libraryCatalog.GetResourceInfo(m_source.ResourceId, new ResourceFieldSet(ResourceField.Type)));
				return info.IfNotNull(x => x.Type);
			}

			/// <summary>
			/// Name-based entity lookup is done only for Bible monographs whose source milestones
			/// include a verse-level Bible reference; the first such reference is used. Otherwise
			/// the result is empty.
			/// </summary>
			private IEnumerable<DataTypeReference> GetExtraPeoplePlacesThingsReferencesForWord(string word, LanguageName language, IWorkState state)
			{
				var bibleReference = m_source.Milestones.EmptyIfNull().Where(m => m.Kind == ResourceMilestoneKind.Verse).SelectMany(m => m.References).OfType<BibleReference>().FirstOrDefault();
				ReadOnlyCollection<BiblicalEntity> listEntities = null;
				if (bibleReference != null && bibleReference.StartPoint.HasVerse && GetResourceType() == "text.monograph.bible")
				{
					listEntities = BibleKnowledgebaseResourceUtility.FindEntitiesByNameAndReference(word, bibleReference, m_extractor.m_resourceLists, state);
					// When the exact name finds nothing, a stemmed form is tried, but only if
					// stemming changes the word beyond letter case.
					if (listEntities.Count == 0 && language != LanguageName.Neutral)
					{
						var languageInfo = new LanguageInfo(language);
						if (languageInfo.CanStem)
						{
							var strStemmed = languageInfo.Stem(word);
							if (!StringUtility.IsNullOrEmpty(strStemmed) && StringUtility.FoldCase(strStemmed) != StringUtility.FoldCase(word))
								listEntities = BibleKnowledgebaseResourceUtility.FindEntitiesByNameAndReference(strStemmed, bibleReference, m_extractor.m_resourceLists, state);
						}
					}
				}
				return listEntities.EmptyIfNull().Select(x => x.Id);
			}

			/// <summary>
			/// Null, not empty, signals that no lookup was possible, which lets Visit(RichTextRun)
			/// fall back to name lookup. Entities mentioned by several word numbers appear once.
			/// </summary>
			private ReadOnlyCollection<DataTypeReference> GetExtraPeoplePlacesThingsReferencesForWordNumber(IEnumerable<RichTextElement> ancestry, IWorkState state)
			{
				var resource = m_extractor.OpenReferentDatabase();
				if (resource == null)
					return null;

				var listWordNumbers = ancestry.OfType<RichTextReference>().Select(x => x.Reference).OfType<WordNumberReference>().ToList();
				if (listWordNumbers.Count == 0)
					return null;

				return resource.GetMentionsByWordNumbers(listWordNumbers, state).DistinctBy(x => x.Entity).Select(x => x.Entity).Cast<DataTypeReference>().ToReadOnlyCollection();
			}

			/// <summary>
			/// Returns a lazy sequence evaluated when the caller adds it. Senses are looked up one
			/// word number at a time and are not deduplicated.
			/// </summary>
			private IEnumerable<DataTypeReference> GetExtraSenseReferencesForWordNumber(IEnumerable<RichTextElement> ancestry, IWorkState state)
			{
				var sensesResource = m_extractor.OpenWordSensesResource();
				if (sensesResource == null)
					return Enumerable.Empty<DataTypeReference>();

				var listWordNumbers = ancestry.OfType<RichTextReference>().Select(x => x.Reference).OfType<WordNumberReference>().ToList();
				if (listWordNumbers.Count == 0)
					return Enumerable.Empty<DataTypeReference>();

				return
					listWordNumbers.SelectMany(
						wordNumber => sensesResource.FindSenseOccurrences(new[] { wordNumber }, state).Select(x => (DataTypeReference) x.SenseId));
			}

			/// <summary>
			/// Runs ahead of the Visitor inside the same enumeration, so when it reads
			/// m_visitor.Ancestry and m_bInInterlinearRun, they describe the ancestors of the
			/// element being filtered.
			/// </summary>
			private sealed class SplitLongRunFilter : RichTextFilter
			{
				public SplitLongRunFilter(Visitor visitor)
				{
					m_visitor = visitor;
				}

				protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
				{
					RichTextElement elementPrevious = null;
					foreach (var element in seqRichText)
					{
						// An inline start closed straight away gets an empty run between them.
						// Under a link this still yields a Link unit, because Visit(RichTextRun)
						// checks for links before checking for empty text.
						if (element is RichTextEndElement && elementPrevious != null && elementPrevious.IsInline && elementPrevious.IsStart)
							yield return new RichTextRun();
						var run = element as RichTextRun;
						// Interlinear runs, link runs and empty runs pass through unsplit.
						if (run != null && !m_visitor.m_bInInterlinearRun && (!m_visitor.Ancestry.OfType<RichTextData>().Where(x => RichTextUtility.IsLink(x)).Any() && !string.IsNullOrEmpty(run.Text)))
						{
							var language = RichTextContentUnit.GetLanguageFromElements(m_visitor.Ancestry);
							int? oInternationalTextRangeOffset = null;
							var first = true;
							foreach (StringSegment segWord in Sytato.Globalization.WordBreaker.GetWords(run.Text, language, WordBreakerOptions.IncludeWhitespace | WordBreakerOptions.IncludePunctuation))
							{
								// A run that is a single segment is passed on unchanged, keeping
								// its tag.
								if (segWord.Length == run.Text.Length)
								{
									yield return run;
									continue;
								}
								// The tagged range is looked up once per run. Its offset is used
								// only when the range's indexed length equals the run's text
								// length, so segment offsets map one-to-one onto indexed
								// positions.
								if (first)
								{
									var textRange = !StringUtility.IsNullOrEmpty(run.Tag) ? m_visitor.GetTextRangeForTag(run.Tag) : null;
									if (textRange != null)
									{
										if (textRange.IndexedLength == run.Text.Length)
											oInternationalTextRangeOffset = textRange.IndexedOffset;
									}
									first = false;
								}
								var tempRun = new RichTextRunWithTextRange();
								tempRun.InheritFrom(run);
								tempRun.Text = segWord.ToString();
								// The tag names the whole run's range, not a segment's, so it is
								// cleared on each piece.
								tempRun.Tag = null;
								// A non-null offset implies GetTextRangeForTag found a range,
								// which needed GetResource to have set m_resource. For a range at
								// indexed offset 100, the segment "the" at offset 3 gets range
								// (103, 3).
								if (oInternationalTextRangeOffset != null)
									tempRun.TextRange = m_visitor.m_resource.CreateTextRangeFromIndexedOffset(oInternationalTextRangeOffset.Value + segWord.Offset, segWord.Length);
								yield return tempRun;
							}
						}
						else
							yield return element;
						elementPrevious = element;
					}
				}

				private readonly Visitor m_visitor;
			}

			private readonly SplitLongRunFilter m_filterSplitLongRuns;
			/// <summary>
			/// Queue of units not yet handed out; YieldUnits drains it from the front, and merging
			/// replaces the last entry.
			/// </summary>
			public readonly LinkedList<RichTextContentUnit> Units = new LinkedList<RichTextContentUnit>();
			/// <summary>
			/// Stack of open container starts plus the current leaf, pushed and popped by
			/// YieldUnits around each Visit call.
			/// </summary>
			public readonly List<RichTextElement> Ancestry = new List<RichTextElement>();
			private readonly RichTextContentExtractor m_extractor;
			private readonly RichTextContentSource m_source;
			private readonly IWorkState m_state;
			private readonly RichTextContentExtractorSettings m_settings;
			private readonly bool m_bHasReverseInterlinearResources;
			/// <summary>
			/// Empty outside an interlinear run and until its first-line run is captured; cleared
			/// when the run closes.
			/// </summary>
			private readonly List<RichTextElement> m_listInterlinearAncestry;
			private readonly TransliterationManager m_transliterationManager;
			private Resource m_resource;
			private ResourceInfo? m_infoResource;
			private bool m_bInInterlinearRun;
			/// <summary>
			/// Null outside an interlinear run; otherwise the zero-based index of the current
			/// interlinear line.
			/// </summary>
			private int? m_nInterlinearLine;
			/// <summary>
			/// Alternate-text list for the current line, shared with the RichTextAlternate inserted
			/// for it; reset at each new line.
			/// </summary>
			private List<RichTextElement> m_listAlternateRichText;
		}

		private readonly ResourceManager m_resourceManager;
		private readonly LibraryCatalog m_libraryCatalog;
		private readonly ReverseInterlinearManager m_reverseInterlinearManager;
		private readonly ResourceLists m_resourceLists;
		private readonly TransliterationManager m_transliterationManager;
		/// <summary>
		/// Open-once flags for the lazily opened resources below, set even when the open returned
		/// null.
		/// </summary>
		private bool m_openedReferentDatabase;
		private ReferentDatabaseResource m_referentDatabaseResource;
		private bool m_openedWordSensesResource;
		private WordSensesResource m_wordSensesResource;
	}
}
