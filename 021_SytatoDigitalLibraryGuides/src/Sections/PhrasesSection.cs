/*
 * Guide section that, for a word key, finds phrases in the phrase concordance that contain the
 * word or its lemma, keeps those with references in the selected range, and builds PhraseResult
 * rows for display and rich-text export. DoWork is an iterator of async actions: it reads the key
 * and the parent's range on the starting context, switches to the thread pool for the concordance
 * queries, then switches back to publish Results and HasContent. Change notification for Results
 * uses a property name computed once in the static constructor. Export reads the stored results,
 * so it relies on work having finished.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.DigitalLibrary.Utility;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.DigitalLibrary.Resources.PhraseConcordance;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Diagnostics;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public sealed class PhrasesSection : GuideSection
	{
		/// <summary>
		/// Name of the Results property, passed with change notifications; set once by the static
		/// constructor.
		/// </summary>
		public static readonly string ResultsProperty;

		#region Construction and finalization

		/// <summary>
		/// Builds the expression x =&gt; x.Results by hand from the getter method and asks
		/// ExpressionUtility for its property name, so the string is taken from the real property.
		/// </summary>
		static PhrasesSection()
		{
			ParameterExpression param = Expression.Parameter(typeof(PhrasesSection), "x");
			MemberExpression bodyResults = Expression.Property(param, typeof(PhrasesSection).GetMethod("get_Results"));
			Expression<Func<PhrasesSection, ReadOnlyCollection<PhraseResult>>> lambdaResults = Expression.Lambda<Func<PhrasesSection, ReadOnlyCollection<PhraseResult>>>(bodyResults, param);
			ResultsProperty = ExpressionUtility.GetPropertyName(lambdaResults);
		}

		public PhrasesSection(ResourceLists resourceLists)
		{
			m_resourceLists = resourceLists;
		}

		#endregion

		#region Public members

		public override string Name
		{
			get { return "Phrases"; }
		}

		public override string Title
		{
			get { return OurResources.GuidePanelPhrasesSectionTitle; }
		}

		public override string Description
		{
			get { return OurResources.GuidePanelPhrasesSectionDescription; }
		}

		public override string SortTitle
		{
			get { return OurResources.GuidePanelPhrasesSectionTitle; }
		}

		public override int Version
		{
			get { return 1; }
		}

		public ReadOnlyCollection<PhraseResult> Results
		{
			get
			{
				VerifyAccess();
				return m_collResults;
			}
			// Goes through SetPropertyField with ResultsProperty so listeners are told when the
			// results change.
			set { SetPropertyField(ResultsProperty, value, ref m_collResults); }
		}

		#endregion

		#region Protected methods

		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			return kind == GuideKeyKind.Word;
		}

		protected override bool OnSupportsKey(WordGuideKey key)
		{
			// A word key qualifies when it has a surface word or a lemma; DoWork uses the lemma
			// when both are set.
			return key.Word != null || key.Lemma != null;
		}

		/// <summary>
		/// The copy shares the same ResourceLists but starts with no results.
		/// </summary>
		protected override GuideSection OnCopy()
		{
			return new PhrasesSection(m_resourceLists);
		}

		protected override void Clear()
		{
			// Setting null goes through the property setter, so listeners also see the results
			// being cleared.
			Results = null;
		}

		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		/// <summary>
		/// Each yield hands an AsyncAction to the caller, which runs the following steps on the
		/// thread pool or back on the synchronization context. The key fields and the parent's
		/// selected range are read before the first switch, while still on the starting context.
		/// </summary>
		private static IEnumerable<AsyncAction> DoWork(PhrasesSection section)
		{
			using(Scope scope = section.StartWorking())
			{
				var selectedWord = ((WordGuideKey)section.Key).Word;
				var selectedWordLemma = ((WordGuideKey)section.Key).Lemma;
				var language = ((WordGuideKey)section.Key).Language;
				DataTypeReference selectedWordNumber = ((WordGuideKey)section.Key).WordNumber;
				ResourceLists resourceLists = section.m_resourceLists;

				ReferenceRange referenceRange = section.Parent.SelectedReferenceRange;

				yield return AsyncActions.SwitchToThreadPool;

				PhraseConcordanceResource phraseConcordance = resourceLists.OpenPhraseConcordance();
				// With no phrase concordance the work ends without touching Results or HasContent.
				if(phraseConcordance == null)
					yield break;

				var phrases = new List<PhraseResult>();

				IEnumerable<PhraseConcordancePhraseMatchDetail> matches;
				// The lemma is first converted for this concordance's resource using the word
				// number, then used for the phrase query; without a lemma the surface word is
				// searched.
				if(selectedWordLemma != null)
				{
					selectedWordLemma = LemmaUtility.ConvertIfNecessary(selectedWordLemma, selectedWordNumber, phraseConcordance.ResourceId, resourceLists, AsyncWorkItem.Current, true);
					matches = phraseConcordance.GetPhrasesWithLemma(selectedWordLemma, AsyncWorkItem.Current);
				}
				else
				{
					matches = phraseConcordance.GetPhrasesContainingWord(selectedWord, AsyncWorkItem.Current);
				}

				// A match is dropped if none of its references intersect the selected range or if
				// it has no usable label.
				foreach(PhraseConcordancePhraseMatchDetail phraseMatch in matches)
				{
					// Only show phrases in the current ref range
					if(referenceRange.GetIntersectingReferences(phraseMatch.References.Cast<DataTypeReference>().ToList().AsReadOnly()).Count == 0)
						continue;

					// The best language is chosen by the current culture from the distinct label
					// languages; the shown label tries the key's language first, then that best
					// language. Example: key language German, labels in English and Spanish, and
					// the culture picks English: no German label exists, so the English one is
					// shown.
					var bestLanguage = Culture.Current.FindBestMatch(phraseMatch.Labels.Select(x => x.Language).Distinct());
					PhraseConcordanceLabel label = phraseMatch.Labels.FirstOrDefault(x => x.Language.Language == language.Language);
					// The language check avoids repeating the same search when the key's language
					// already is the best language.
					if(label == null && language.Language != bestLanguage.Language)
						label = phraseMatch.Labels.FirstOrDefault(x => x.Language.Language == bestLanguage.Language);
					// Phrases with no label in either language are skipped.
					if(label == null)
						continue;

					// Figure out what other labels is phrase has
					List<PhraseConcordanceLabel> otherLabels = phraseMatch.Labels.Where(p => p.Language.Language == bestLanguage.Language && !ReferenceEquals(p, label)).ToList();
					// Matched labels whose text differs from the shown label are joined with
					// commas; the header wraps this in parentheses only when it is not empty.
					// Example: matched labels A and B with A shown gives "(B)".
					string strOtherTermsText = StringUtility.Join(phraseMatch.MatchedLabels.Where(x => x != label.Text), ", ");

					// SearchQueryText is an OR query over all of this phrase's labels in the key's
					// language. PhraseSecondaryText lists the best-language labels other than the
					// shown label object, so when the shown label came from the key's language it
					// can list every best-language label.
					var result = new PhraseResult
					{
						Header = new PhraseResultHeader
						{
							SearchQueryText = PhraseConcordanceUtility.CreateQueryText(phraseConcordance, phraseMatch.PhraseId, language),
							PhraseText = label.Text,
							PhraseSecondaryText = StringUtility.Join(otherLabels.Select(x => x.Text), ", "),
							MatchedText = !StringUtility.IsNullOrEmpty(strOtherTermsText) ? "(" + strOtherTermsText + ")" : strOtherTermsText,
						},
						Description = phraseMatch.Definition,
					};

					// Related entities are resolved through the resource lists and reduced to
					// distinct entries.
					var seqBiblicalEntities = phraseConcordance.GetEntitiesRelatedToPhrase(phraseMatch.PhraseId).GetDistinctEntities(resourceLists, AsyncWorkItem.Current);

					ReadOnlyCollection<Concept> seqConcepts = ListUtility.CreateReadOnlyCollection<Concept>();
					// The controlled vocabulary is opened only when there are no biblical
					// entities, so concepts are the fallback; otherwise Concepts stays the empty
					// collection created above.
					LorvinixControlledVocabularyResource vocabularyResource = seqBiblicalEntities.Count == 0 ? resourceLists.OpenControlledVocabulary() : null;
					if(vocabularyResource != null)
					{
						seqConcepts = phraseConcordance.GetConceptsRelatedToPhrase(phraseMatch.PhraseId).Select(x => vocabularyResource.GetConcept(x.Value)).ToReadOnlyCollection();
					}

					result.BiblicalEntities = seqBiblicalEntities;
					result.Concepts = seqConcepts;
					phrases.Add(result);
				}

				// Switches back before changing section state, so Results and HasContent are set
				// on the synchronization context.
				yield return AsyncActions.SwitchToSyncContext;

				section.Results = phrases.AsReadOnly();
				// HasContent is true only when at least one phrase passed the filters.
				section.HasContent = phrases.Any();
			}
		}

		/// <summary>
		/// Writes the heading, then for each result a bold 14-point title paragraph, an indented
		/// description paragraph, and a footer paragraph naming the entities, or the concepts when
		/// there are no entities. It loops over m_collResults directly, so Results must already be
		/// set.
		/// </summary>
		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			var list = new List<RichTextElement>();

			list.AddRange(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

			foreach(PhraseResult section in m_collResults)
			{
				using(RichTextUtility.AddScopedElement(list, new RichTextParagraph()))
				{
					list.Add(new RichTextRun
					{
						Text = section.Header.PhraseText,
						FontSize = 14,
						FontBold = true,
					});
				}

				using(RichTextUtility.AddScopedElement(list, new RichTextParagraph()))
				{
					// An empty description still leaves an empty paragraph in the list.
					if(section.Description.Any())
					{
						list.Add(new RichTextRun
						{
							Text = "    ",
						});
						list.AddRange(section.Description);
					}
				}

				using(RichTextUtility.AddScopedElement(list, new RichTextParagraph()))
				{
					// The footer nests a second paragraph inside the outer one; entities take
					// priority over concepts, matching how DoWork fills only one of them.
					if(section.BiblicalEntities.Any())
					{
						using(RichTextUtility.AddScopedElement(list, new RichTextParagraph()))
						{
							list.Add(new RichTextRun
							{
								Text = "    ",
							});
							list.Add(new RichTextRun
							{
								Text = OurResources.GuidePanelPhrasesSectionBibleFactsFooterLabel,
							});
							list.Add(new RichTextRun
							{
								Text = " ",
							});
							list.Add(new RichTextRun
							{
								Text = string.Join(", ", section.BiblicalEntities.Select(x => x.Title)),
							});
						}
					}
					else if(section.Concepts.Any())
					{
						using(RichTextUtility.AddScopedElement(list, new RichTextParagraph()))
						{
							list.Add(new RichTextRun
							{
								Text = "    ",
							});
							list.Add(new RichTextRun
							{
								Text = OurResources.GuidePanelPhrasesSectionTopicGuideFooterLabel,
							});
							list.Add(new RichTextRun
							{
								Text = " ",
							});
							// Concepts are listed by PrimaryLabel, joined with commas.
							list.Add(new RichTextRun
							{
								Text = string.Join(", ", section.Concepts.Select(x => x.PrimaryLabel)),
							});
						}
					}
				}
			}
			return list;
		}

		#endregion

		#region Private data

		/// <summary>
		/// Shared with copies made by OnCopy; used to open the concordance and the vocabulary and
		/// to resolve entities.
		/// </summary>
		private readonly ResourceLists m_resourceLists;

		/// <summary>
		/// Null until work finishes, and again after Clear.
		/// </summary>
		private ReadOnlyCollection<PhraseResult> m_collResults;

		#endregion
	}
}
