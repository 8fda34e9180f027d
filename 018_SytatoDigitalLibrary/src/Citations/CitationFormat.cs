using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Citations
{
	/// <summary>
	/// A named citation format (APA, SBL, ...): its titles, default file extension and style data, and the rendering of
	/// citations and bibliographies that a subclass does.
	/// </summary>
	public abstract class CitationFormat : ICitationRenderer
	{
		/// <summary>
		/// The citation field that carries the link URI handed to RenderCitation.
		/// </summary>
		public const string LinkUriCitationFieldKey = "linkUri";

		#region constructor

		protected CitationFormat(string strName, string strDefaultExtension, ReadOnlyDictionary<Culture, string> dictTitles, ReadOnlyDictionary<Culture, string> dictShortTitles, IEnumerable<CitationStyleData> styles)
		{
			if (strName == null)
				throw new ArgumentNullException("strName");
			if (styles == null)
				throw new ArgumentNullException("styles");

			m_name = strName;
			m_defaultExtension = strDefaultExtension;
			m_titles = dictTitles;
			m_shortTitles = dictShortTitles;
			m_styles = styles.ToDictionary(x => x.Style);
		}

		#endregion

		#region public properties

		public string Name
		{
			get { return m_name; }
		}

		public string DefaultExtension
		{
			get { return m_defaultExtension; }
		}

		public ReadOnlyDictionary<Culture, string> Titles
		{
			get { return m_titles; }
		}

		public ReadOnlyDictionary<Culture, string> ShortTitles
		{
			get { return m_shortTitles; }
		}

		#endregion

		#region public methods

		/// <summary>
		/// The data of a style; a style the format does not define falls back to its bibliographic style.
		/// </summary>
		public CitationStyleData GetCitationStyle(CitationStyle style)
		{
			CitationStyleData data;
			if (m_styles.TryGetValue(style, out data) || m_styles.TryGetValue(CitationStyle.Bibliographic, out data))
				return data;
			throw new ArgumentOutOfRangeException("style", "The citation format {0} has no {1} style.".FormatInvariant(m_name, style));
		}

		public ReadOnlyCollection<RichTextElement> RenderCitation(CitationStyle style, IDictionary<string, string> citationFields, Culture culture)
		{
			return RenderCitation(style, citationFields, culture, null);
		}

		public ReadOnlyCollection<RichTextElement> RenderCitation(CitationStyle style, IDictionary<string, string> citationFields, Culture culture, string linkUri)
		{
			if (citationFields == null)
				throw new ArgumentNullException("citationFields");

			string citation = RenderCitationString(style, citationFields, culture, linkUri);
			return ListUtility.CreateReadOnlyCollection<RichTextElement>(new RichTextRun { Text = citation });
		}

		/// <summary>
		/// One rendered bibliography entry for each set of citation fields, in the same order.
		/// </summary>
		public IEnumerable<string> RenderBibliography(IEnumerable<IDictionary<string, string>> citationFieldsSeq, Culture culture)
		{
			if (citationFieldsSeq == null)
				throw new ArgumentNullException("citationFieldsSeq");
			return RenderBibliographyStrings(citationFieldsSeq, culture);
		}

		/// <summary>
		/// The indices of the citations in the order the format sorts its bibliography.
		/// </summary>
		public ReadOnlyCollection<int> GetSortedIndexOrder(IEnumerable<IDictionary<string, string>> citationFieldsSeq)
		{
			if (citationFieldsSeq == null)
				throw new ArgumentNullException("citationFieldsSeq");
			return GetSortedIndexOrderCore(citationFieldsSeq.Select(x => new ReadOnlyDictionary<string, string>(x)).ToList());
		}

		#endregion

		#region protected methods

		protected abstract string RenderCitationString(CitationStyle style, IDictionary<string, string> citationFields, Culture culture, string linkUri);

		protected abstract IEnumerable<string> RenderBibliographyStrings(IEnumerable<IDictionary<string, string>> citationFieldsSeq, Culture culture);

		protected abstract ReadOnlyCollection<int> GetSortedIndexOrderCore(List<ReadOnlyDictionary<string, string>> citationFieldList);

		#endregion

		#region private fields

		private readonly string m_name;
		private readonly string m_defaultExtension;
		private readonly ReadOnlyDictionary<Culture, string> m_titles;
		private readonly ReadOnlyDictionary<Culture, string> m_shortTitles;
		private readonly Dictionary<CitationStyle, CitationStyleData> m_styles;

		#endregion
	}
}
