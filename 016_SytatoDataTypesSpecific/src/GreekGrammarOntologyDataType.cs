/*
 * Defines the string data type for the "ggront" title table, turning values into StringReference
 * objects. After Initialize, Create builds two Lazy indexes per supported language over that
 * table's titles: a word graph of every normalized title word, and a map from each normalized word
 * back to the titles and references it came from. Word breaking only happens when a Lazy value is
 * first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sytato.Utility;
using Sytato.Globalization;
using Sytato.DataTypes;
using Sytato.DataTypes.Core;
using Sytato.DataTypes.Utility;

namespace Sytato.DataTypes.Specific
{
	public sealed class GreekGrammarOntologyDataType : StringDataTypeBase
	{
		/// <summary>
		/// One graph per supported language, built from the normalized words of all titles in the
		/// "ggront" table.
		/// </summary>
		private Dictionary<LanguageName, Lazy<DirectedAcyclicWordGraph>> m_titleTermsDawgsByLanguage;
		/// <summary>
		/// Per language, maps a normalized term to its (title text, reference) pairs; a title that
		/// uses a term twice contributes two identical pairs.
		/// </summary>
		private Dictionary<LanguageName, Lazy<Dictionary<string, List<Tuple<string, StringReference>>>>> m_titleTermsToReferencesByLanguage;

		public static DataType Create(DataTypeManager manager, string name)
		{
			var dataType = new GreekGrammarOntologyDataType(name);
			dataType.Initialize();

			var cultures = dataType.SupportedLanguages.Select(x => Culture.Create(x));
			dataType.m_titleTermsDawgsByLanguage = cultures.ToDictionary(culture => culture.LanguageName, culture => new Lazy<DirectedAcyclicWordGraph>(() =>
				DirectedAcyclicWordGraph.Create(
					dataType.GetTitleTables(culture)["ggront"].SelectMany(titlesEntry => titlesEntry.Titles.SelectMany(title =>
						Sytato.Globalization.WordBreaker.GetWords(title.Text, culture)?.Select(x =>
							Sytato.DataTypes.Utility.StringDataTypeUtility.NormalizeForSuggestion(x.ToString()))))
							)));

			dataType.m_titleTermsToReferencesByLanguage = cultures.ToDictionary(culture => culture.LanguageName, culture => new Lazy<Dictionary<string, List<Tuple<string, StringReference>>>>(() =>
			{
				var titleTables = dataType.GetTitleTables(culture)["ggront"];
				// Each entry's value becomes the dictionary key through CreateReference; keys that
				// compare equal make ToDictionary throw.
				var titlesToReferences = titleTables.ToDictionary(titleTableEntry => dataType.CreateReference(titleTableEntry.Value),
					titleTableEntry => titleTableEntry.Titles.SelectMany(title =>
						Sytato.Globalization.WordBreaker.GetWords(title.Text, culture)?.Select(x =>
							Tuple.Create(title.Text, Sytato.DataTypes.Utility.StringDataTypeUtility.NormalizeForSuggestion(x.ToString())))));
				var titlesAndTermsAndReferences = new Dictionary<string, List<Tuple<string, StringReference>>> { };
				foreach (var referenceAndTitlesAndTerms in titlesToReferences)
				{
					foreach (var titleAndTerm in referenceAndTitlesAndTerms.Value)
					{
						// Inverts entry-to-terms into term-to-pairs, so a term shared by titles of
						// several entries collects one pair per occurrence across all of them.
						titlesAndTermsAndReferences.GetOrAddValue(
							titleAndTerm.Item2, () => new List<Tuple<string, StringReference>>()).Add(
								Tuple.Create(titleAndTerm.Item1, referenceAndTitlesAndTerms.Key));
					}
				}
				return titlesAndTermsAndReferences;
			}));

			return dataType;
		}

		protected override StringReference TryCreateReferenceCore(string value)
		{
			return new StringReference(this, value);
		}

		protected override bool UseParseForUri
		{
			get { return false; }
		}

		protected override Boolean UseSaveToStringForUri
		{
			get { return true; }
		}

		private GreekGrammarOntologyDataType(String name)
			: base(name)
		{
		}
	}
}
