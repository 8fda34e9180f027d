/*
 * A note attached to a headword in a given language. Its title is a rich-text link to that
 * headword whose visible text is the headword itself. Storage writes the headword and the
 * language's string form, and ReadDataValue parses a parameter string back into those two values,
 * failing if either is absent.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	public class HeadwordNote : Note
	{
		#region Fields

		private readonly string m_strHeadword;
		private readonly LanguageName m_language;

		#endregion

		#region Public Properties

		public string Headword
		{
			get { return m_strHeadword; }
		}

		public LanguageName HeadwordLanguage
		{
			get { return m_language; }
		}

		public override System.Collections.ObjectModel.ReadOnlyCollection<RichTextElement> Title
		{
			get
			{
				// Three elements: a resource link naming the headword and its language, a run with
				// the headword text, and an end element, so the text sits between the link and its
				// end.
				return ListUtility.CreateReadOnlyCollection<RichTextElement>(
					new RichTextResourceLink { Headword = m_strHeadword, HeadwordLanguage = m_language },
					new RichTextRun { Text = m_strHeadword },
					new RichTextEndElement()
				);
			}
		}

		#endregion

		#region Overridden Methods

		protected override Note CopyCore(long? nId, NoteProperties noteProperties)
		{
			return new HeadwordNote(nId, noteProperties, m_strHeadword, m_language);
		}

		#endregion

		#region Internal Methods

		internal HeadwordNote(long? nNoteId, NoteProperties noteProperties, string strHeadword, LanguageName language)
			: base(NoteKind.Headword, nNoteId, noteProperties)
		{
			m_strHeadword = strHeadword;
			m_language = language;
		}

		internal override NoteData GetDataValue()
		{
			return new NoteData
			{
				Headword = m_strHeadword,
				HeadwordLanguage = m_language.ToString()
			};
		}

		/// <summary>
		/// Both keys are required, and the language text is turned into a LanguageName through its
		/// constructor. Either missing key raises ArgumentException quoting the whole input; null
		/// input raises ArgumentNullException first.
		/// </summary>
		internal static void ReadDataValue(string strData, out string strHeadword, out LanguageName language)
		{
			if (strData == null)
				throw new ArgumentNullException("strData");

			var parameters = new ParametersDictionary(strData);

			if (!parameters.TryGetValue("Headword", out strHeadword))
			{
				throw new ArgumentException(StringUtility.FormatInvariant("Could not read headword from data: {0}.", strData), "strData");
			}

			if (!parameters.TryGetValueWithConversion("HeadwordLanguage", out language, l => new LanguageName(l)))
			{
				throw new ArgumentException(StringUtility.FormatInvariant("Could not read language from data: {0}.", strData), "strData");
			}
		}

		#endregion
	}
}
