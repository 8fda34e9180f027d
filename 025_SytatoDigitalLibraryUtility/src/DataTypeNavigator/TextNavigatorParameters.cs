/*
 * Holds the input text and a caller-supplied mutable result list, plus flags and a cap that decide
 * whether more results may be added. AddResult appends only while ContinueAddingResults holds.
 * StopAddingResults blocks further adds once at least one result exists. Clone copies the list, so
 * the clone's additions do not reach the original list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility.DataTypeNavigator
{
	public sealed class TextNavigatorParameters
	{
		private readonly string m_input;
		private readonly IList<TextNavigatorItem> m_results;

		private bool m_bAddResult;

		private bool m_bAddSingleVerseResults;
		private bool m_bAddFullBookResults;

		private readonly int m_nMaxResults;

		/// <summary>
		/// Strips trailing whitespace and non-word characters. For example, " (John 3:16)! "
		/// becomes " (John 3:16".
		/// </summary>
		private static readonly Regex s_reTrailingPunctuation = new Regex(@"\s*\W*\s*$");
		/// <summary>
		/// Removes only one leading non-word character with its surrounding whitespace, so " (John
		/// 3:16" becomes "John 3:16".
		/// </summary>
		private static readonly Regex s_reLeadingPunctuation = new Regex(@"^\s*\W\s*");

		/// <summary>
		/// Defaults: adding enabled, single-verse and full-book results allowed, no effective cap.
		/// </summary>
		public TextNavigatorParameters(string input, IList<TextNavigatorItem> results)
			: this(input, results, true,
				true, true,
				int.MaxValue)
		{
		}

		public string Input
		{
			get
			{
				return m_input;
			}
		}

		public string TrimmedInput
		{
			get
			{
				return TextNavigatorParameters.s_reLeadingPunctuation.Replace(TextNavigatorParameters.s_reTrailingPunctuation.Replace(m_input, ""), "");
				}
		}

		public ReadOnlyCollection<TextNavigatorItem> Results
		{
			get
			{
				return m_results.AsReadOnly();
			}
		}

		public bool AllowSingleVerseResults
		{
			get
			{
				return m_bAddSingleVerseResults;
			}
			set
			{
				m_bAddSingleVerseResults = value;
			}
		}

		public bool AllowFullBookResults
		{
			get
			{
				return m_bAddFullBookResults;
			}
			set
			{
				m_bAddFullBookResults = value;
			}
		}

		public bool ContinueAddingResults
		{
			get
			{
				// After StopAddingResults, an empty list still accepts one item. The cap always
				// applies; with cap 5 and 5 results, this is false.
				return (m_bAddResult || this.ResultCount == 0) && this.ResultCount < m_nMaxResults;
			}
		}

		public int ResultCount
		{
			get
			{
				return m_results.Count;
			}
		}

		public bool AddResult(TextNavigatorItem item)
		{
			if (this.ContinueAddingResults)
			{
				m_results.Add(item);
				return true;
			}
			else
			{
				return false;
			}
		}

		public void StopAddingResults()
		{
			m_bAddResult = false;
		}

		public TextNavigatorParameters Clone()
		{
			return new TextNavigatorParameters(this);
		}
		/// <summary>
		/// The results are copied with ToList, so the clone owns a separate writable list.
		/// </summary>
		private TextNavigatorParameters(TextNavigatorParameters other)
			: this(other.m_input, other.m_results.ToList(), other.m_bAddResult,
				other.m_bAddSingleVerseResults, other.m_bAddFullBookResults,
				other.m_nMaxResults)
		{
		}

		private TextNavigatorParameters(string input, IList<TextNavigatorItem> results,
			bool bAddResult,
			bool bAddSingleVerseResults, bool bAddFullBookResults,
			int nMaxResults)
		{
			if (results == null)
				throw new ArgumentNullException("results");
			// A read-only list is rejected because AddResult appends to it.
			if (results.IsReadOnly)
				throw new ArgumentException("results");

			m_input = input;
			m_results = results;

			m_bAddResult = bAddResult;

			m_bAddSingleVerseResults = bAddSingleVerseResults;
			m_bAddFullBookResults = bAddFullBookResults;

			m_nMaxResults = nMaxResults;
		}
	}
}
