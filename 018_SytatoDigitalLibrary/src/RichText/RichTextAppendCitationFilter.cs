/*
 * Appends a citation footnote to a rich-text sequence, inserting it just before the sequence's
 * trailing run of end elements. Citation fields start from the resource info and are then extended
 * from the references. If the first reference's data type supports citation fields, each reference
 * is converted and merged in; otherwise short renderings are joined into "pg". The renderer that
 * the provider returns for the format name renders the fields in bibliographic style for the
 * current culture.
 */
namespace Sytato.DigitalLibrary.RichText
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using Citations;
	using DataTypes;
	using Globalization;
	using Sytato.RichText;
	using Sytato.RichText.Filters;
	using Sytato.Utility;

	public sealed class RichTextAppendCitationFilter : RichTextFilter
	{
		private readonly string m_linkUri;
		private readonly ResourceInfo m_info;
		private readonly ReadOnlyCollection<DataTypeReference> m_collReferences;
		private readonly string m_citationFormatName;
		private readonly ICitationFormatProvider m_citationFormatProvider;

		public RichTextAppendCitationFilter(ResourceInfo info, IEnumerable<DataTypeReference> seqReferences,
			string citationFormatName, string linkUri, ICitationFormatProvider citationFormatProvider)
		{
			if (seqReferences == null)
				throw new ArgumentNullException("seqReferences");
			if (!info.Fields.Fields.Contains(ResourceField.CitationFields))
				throw new ArgumentException("value must contain CitationFields field.", "info");
			if (citationFormatName == null)
				throw new ArgumentNullException("citationFormatName");
			if (citationFormatProvider == null)
				throw new ArgumentNullException("citationFormatProvider");

			m_info = info;
			// Copied to a list so the sequence is enumerated once, at construction.
			m_collReferences = seqReferences.ToList().AsReadOnly();
			m_citationFormatName = citationFormatName;
			m_linkUri = linkUri;
			m_citationFormatProvider = citationFormatProvider;
		}

		protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			ICitationRenderer citationRenderer = m_citationFormatProvider.GetFormatOrDefault(m_citationFormatName);

			var dictCitationFields = CitationUtility.CitationFieldsFromResourceInfo(m_info)
				.ToDictionary(kv => kv.Key, kv => kv.Value);

			if (m_collReferences.Count > 0)
			{
				// Only the first reference's data type chooses the path for all references.
				if (m_collReferences.First().DataType.SupportsCitationFields)
				{
					var dictCitationFieldsTemp = new Dictionary<string, string>();
					foreach (var reference in m_collReferences)
					{
						var localCitationFields = reference.DataType.CurrentCultureFormatInfo
							.ConvertReferenceToCitationFields(reference);
						foreach (var kv in localCitationFields)
						{
							string strOldValue;
							// Keys repeated across references are joined, e.g. "pg" values "5" and
							// "7" become "5, 7".
							if (dictCitationFieldsTemp.TryGetValue(kv.Key, out strOldValue))
								dictCitationFieldsTemp[kv.Key] = StringUtility.FormatInvariant("{0}, {1}", strOldValue, kv.Value);
							else
								dictCitationFieldsTemp[kv.Key] = kv.Value;
						}
					}
					dictCitationFields.MergeWith(dictCitationFieldsTemp, MergeWithStrategy.AddOrOverwrite);
				}
				else
					dictCitationFields["pg"] = StringUtility.Join(m_collReferences
						.Select(reference => reference.RenderCurrentCulture(DataTypeRenderStyle.Short)), ", ");
			}

			foreach (var element in AppendInline(seqRichText, GetCitationRichText(citationRenderer, dictCitationFields, m_linkUri)))
			{
				yield return element;
			}
		}

		private static IEnumerable<RichTextElement> AppendInline(IEnumerable<RichTextElement> seqRichText,
			IEnumerable<RichTextElement> seqAppendRichText)
		{
			// The trailing end elements are held back so the citation lands inside the still-open
			// elements. They are listed last-first.
			List<RichTextElement> revEndElements = seqRichText.Reverse().TakeWhile(elem => elem is RichTextEndElement)
				.ToList();

			// The input is enumerated several times, so it must yield the same elements each time.
			int elemToTakeCount = seqRichText.Count() - revEndElements.Count;

			foreach (var asdf in seqRichText.Take(elemToTakeCount))
			{
				yield return asdf;
			}

			foreach (var asdf in seqAppendRichText)
			{
				yield return asdf;
			}

			foreach (var asdf in revEndElements)
			{
				yield return asdf;
			}
		}

		private static IEnumerable<RichTextElement> GetCitationRichText(ICitationRenderer citationRenderer,
			IDictionary<string, string> dictCitationFields, string linkUri)
		{
			ReadOnlyCollection<RichTextElement> seqCitation = citationRenderer.RenderCitation(CitationStyle.Bibliographic, dictCitationFields, Culture.Current, linkUri);

			yield return new RichTextFootnote { RichText = seqCitation, IsCitation = true};
			// The marker text is always "1", whatever the number of citations.
			yield return new RichTextRun {FontVariant = RichTextFontVariant.Superscript, Text = "1"};

			yield return new RichTextEndElement();
		}
	}
}
