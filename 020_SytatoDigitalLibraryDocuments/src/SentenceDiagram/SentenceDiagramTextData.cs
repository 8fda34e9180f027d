using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.DigitalLibrary;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram {

	/// <summary>
	/// The result of a calling a factory method on <see cref="SentenceDiagramTextData"/>.
	/// </summary>
	public sealed class SentenceDiagramTextData {

		/// <summary>
		/// Gets the primary text for the diagram block, if any.
		/// </summary>
		/// <value>The primary text for the diagram block, if any.</value>
		public string Primary { get; set; }

		/// <summary>
		/// Gets the language used for the primary text.
		/// </summary>
		/// <value>The language used for the primary text.</value>
		public LanguageName? PrimaryLanguage { get; set; }

		/// <summary>
		/// Gets the alternate text for the diagram block, if any.
		/// </summary>
		/// <value>The alternate text for the diagram block, if any.</value>
		public string Alternate { get; set; }

		/// <summary>
		/// Gets the language used for the alternate text.
		/// </summary>
		/// <value>The language used for the alternate text.</value>
		public LanguageName? AlternateLanguage { get; set; }

		/// <summary>
		/// Gets the rich text data for inclusion in documents.
		/// </summary>
		/// <value>
		/// The rich text data for inclusion in documents.
		/// </value>
		public ReadOnlyCollection<RichTextElement> RichTextData { get; set; }

		/// <summary>
		/// Creates a piece of sentence diagram text content data based upon a <see cref="ReadOnlyCollection{DataTypeReference}">collection</see>
		/// of references and a string representing an (abbreviated) resource title.
		/// </summary>
		/// <param name="listReferences">The list of references to use for generating the content. If the list of references
		/// is empty or <c>null</c>, then only the title is used to generate the content.</param>
		/// <param name="strAbbreviatedResourceTitle">The resource title associated with the references. If the title is <c>null</c>,
		/// empty, or consists only of whitespace, then a title is not used and only the references are represented. Otherwise, it
		/// must contain a relevant resource title.</param>
		/// <returns>A non-<c>null</c> instance of <see cref="SentenceDiagramTextData"/> containing all needed data.</returns>
		public static SentenceDiagramTextData CreateFromReferences(ReadOnlyCollection<DataTypeReference> listReferences, string strAbbreviatedResourceTitle)
		{
			// Create the primary/alternate for the diagram item.
			string strPrimary;
			// Both a reference list and a title are present, so the references and the title are
			// combined through the localized passage-title format.
			if (!listReferences.IsNullOrEmpty() && !strAbbreviatedResourceTitle.IsNullOrEmpty())
			{
				// No need to do any formatting since OurResources is loaded for the current UI language.
				strPrimary = Culture.Current.Format(OurResources.SentenceDiagramPassageTitleFormat, listReferences.RenderCurrentCulture(DataTypeRenderStyle.Normal), strAbbreviatedResourceTitle);
			}
			else if (!listReferences.IsNullOrEmpty())
			{
				// With no usable title, the rendered references alone become the primary text.
				strPrimary = listReferences.RenderCurrentCulture(DataTypeRenderStyle.Normal);
			}
			else
			{
				// With no references, the title is used as given, which may itself be null or
				// empty.
				strPrimary = strAbbreviatedResourceTitle;
			}

			ReadOnlyCollection<RichTextElement> collRichTextData = null;
			// A null list yields no rich text at all, but an empty list still yields a paragraph
			// that holds only the primary run.
			if (listReferences != null)
			{
				var seqRichTextData = new List<RichTextElement> { new RichTextParagraph() };
				foreach (DataTypeReference reference in listReferences)
				{
					seqRichTextData.Add(new RichTextReference { Reference = reference });
				}
				seqRichTextData.Add(new RichTextRun { Text = strPrimary });
				// Every element except the closing run opens a nesting level, so Count - 1 end
				// elements close them in reverse order. With two references the list holds a
				// paragraph, two references and a run (4 items), and 3 end elements follow.
				seqRichTextData.AddRange(Enumerable.Repeat<RichTextElement>(RichTextEndElement.Instance, seqRichTextData.Count - 1));
				collRichTextData = seqRichTextData.AsReadOnly();
			}

			// PrimaryLanguage and AlternateLanguage are left unset, and Alternate is always empty
			// here.
			return new SentenceDiagramTextData
			{
				Primary = strPrimary,
				Alternate = string.Empty,
				RichTextData = collRichTextData
			};
		}
	}
}
