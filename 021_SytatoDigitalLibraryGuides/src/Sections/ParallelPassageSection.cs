/*
 * Defines two view-model types for parallel passage results. ParallelPassageResourceResult holds
 * one resource's section results and exposes the first three through an observable list; ShowMore
 * appends the rest once. Its getters call VerifyAccess, which ties reads to the owning thread.
 * ParallelPassageResult keeps a list of references and builds two rich-text renderings of them up
 * front, grouped by data type and joined with ", ".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public sealed class ParallelPassageResourceResult : NotifyPropertyChangedThreadAffinedBase
	{
		/// <summary>
		/// Example: with 5 results, 3 are shown and CanShowMore is true; ShowMore appends the other
		/// 2.
		/// </summary>
		private const int c_nMaxInitialResults = 3;

		public static readonly string CanShowMoreProperty = ExpressionUtility.GetPropertyName((ParallelPassageResourceResult x) => x.CanShowMore);
		public static readonly string ParallelPassageSectionResultsProperty = ExpressionUtility.GetPropertyName((ParallelPassageResourceResult x) => x.ParallelPassageSectionResults);

		private readonly string m_strResourceId;
		private readonly string m_strResourceTitle;
		private readonly ReadOnlyCollection<ParallelPassageSectionResult> m_listAllParallelPassageSectionResults;
		/// <summary>
		/// Mutable list that ShowMore appends to; outside code sees it only through the read-only
		/// wrapper below.
		/// </summary>
		private readonly ObservableCollection<ParallelPassageSectionResult> m_listParallelPassageSectionResults;
		private readonly ReadOnlyObservableCollection<ParallelPassageSectionResult> m_listParallelPassageSectionResultsReadOnly;
		private bool m_bShowingAll;

		public ParallelPassageResourceResult(string strResourceId, string strResourceTitle, ReadOnlyCollection<ParallelPassageSectionResult> listResults)
		{
			m_strResourceId = strResourceId;
			m_strResourceTitle = strResourceTitle;

			m_listAllParallelPassageSectionResults = listResults;
			// m_bShowingAll is still false at this point, so the list starts with at most
			// c_nMaxInitialResults items.
			m_listParallelPassageSectionResults = ObservableCollectionUtility.Create(m_bShowingAll ? listResults : listResults.Take(c_nMaxInitialResults));
			m_listParallelPassageSectionResultsReadOnly = new ReadOnlyObservableCollection<ParallelPassageSectionResult>(m_listParallelPassageSectionResults);
		}

		public string ResourceId { get { VerifyAccess(); return m_strResourceId; } }

		public string ResourceTitle { get { VerifyAccess(); return m_strResourceTitle; } }

		/// <summary>
		/// False after ShowMore has run, or when there are three or fewer results in total.
		/// </summary>
		public bool CanShowMore { get { VerifyAccess(); return !m_bShowingAll && m_listAllParallelPassageSectionResults.Count > c_nMaxInitialResults; } }

		public void ShowMore()
		{
			if (CanShowMore)
			{
				// Skipping the first three appends the remaining items in their original order
				// after the ones already shown.
				m_listParallelPassageSectionResults.AddRange(m_listAllParallelPassageSectionResults.Skip(c_nMaxInitialResults));

				m_bShowingAll = true;

				RaisePropertyChanged(CanShowMoreProperty);
			}
		}

		public ReadOnlyCollection<ParallelPassageSectionResult> AllParallelPassageSectionResults { get { VerifyAccess(); return m_listAllParallelPassageSectionResults; } }

		public ReadOnlyObservableCollection<ParallelPassageSectionResult> ParallelPassageSectionResults { get { VerifyAccess(); return m_listParallelPassageSectionResultsReadOnly; } }
	}

	[ObjectiveCVisible]
	public class ParallelPassageResult
	{
		private readonly DataTypeReference m_dtr;

		private readonly ReadOnlyCollection<DataTypeReference> m_collReferences;
		private readonly ReadOnlyCollection<RichTextElement> m_referenceRichText;
		private readonly ReadOnlyCollection<RichTextElement> m_referenceRichTextNarrow;

		public ParallelPassageResult(IEnumerable<DataTypeReference> seqReferences)
		{
			m_collReferences = seqReferences.ToReadOnlyCollection();
			// Null when the sequence is empty, in which case both rich-text collections stay null.
			m_dtr = m_collReferences.FirstOrDefault();

			if (m_dtr != null)
			{
				m_referenceRichTextNarrow = CreateRichText(x => x.RenderRichTextCurrentCulture(DataTypeRenderStyle.Narrow));
				// Also passes the FirstBook of each group's first reference, which is cast to
				// BibleReference.
				m_referenceRichText = CreateRichText(x => x.RenderRichTextCurrentCulture(DataTypeRenderStyle.Narrow, ((BibleReference)x.First()).FirstBook));
			}
		}

		public ReadOnlyCollection<DataTypeReference> References { get { return m_collReferences; } }

		public ReadOnlyCollection<RichTextElement> ReferenceRichText { get { return m_referenceRichText; } }
		public ReadOnlyCollection<RichTextElement> ReferenceRichTextNarrow { get { return m_referenceRichTextNarrow; } }

		private ReadOnlyCollection<RichTextElement> CreateRichText(Func<IEnumerable<DataTypeReference>, IEnumerable<RichTextElement>> renderReferences)
		{
			// Each data-type group is rendered separately, and a single ", " run is placed between
			// groups; for example, two groups give group one, ", ", then group two, flattened into
			// one list.
			var passageList = m_collReferences.GroupBy(x => x.DataType).Select(x => renderReferences(x)).Intersperse(new RichTextRun[] { new RichTextRun { Text = ", " } });
			return passageList.SelectMany(x => x).ToReadOnlyCollection();
		}
	}
}
