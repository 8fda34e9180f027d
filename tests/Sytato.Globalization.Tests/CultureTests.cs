/*
 * Checks Culture creation and caching, formatting and comparison, best-language matching, xml:lang
 * element picking and plural text selection, using fixed cultures so the results do not depend on
 * the machine's settings.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Xml.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Xunit;

namespace Sytato.Globalization.Tests
{
	public class CultureTests
	{
		[Fact]
		public void CreateFormatAndCompare()
		{
			Culture german = Culture.Create(new LanguageName("de-DE"));
			// Building from a LanguageName and from a CultureInfo yields the same instance, so one
			// culture object is shared per name.
			Assert.Same(german, Culture.Create(CultureInfo.GetCultureInfo("de-DE")));
			Assert.Equal("1,5", german.Format("{0}", 1.5));
			// The two strings differ only in case, so only the ignore-case comparer finds them
			// equal.
			Assert.Equal(0, german.StringComparerIgnoreCase.Compare("Äpfel", "äPFEL"));
			Assert.NotEqual(0, german.StringComparer.Compare("Äpfel", "äPFEL"));
			Assert.Equal(LanguageName.Neutral, Culture.Invariant.LanguageName);
			// A language .NET doesn't know formats with the invariant culture.
			Assert.Same(CultureInfo.InvariantCulture, Culture.Create(new LanguageName("x-tl")).FormatCultureInfo);
			Assert.Equal("English", Culture.Create(new LanguageName("de")).GetLanguageTitle(new LanguageName("en")));
		}

		[Fact]
		public void FindBestMatch()
		{
			Culture german = Culture.Create(new LanguageName("de-DE"));
			LanguageName[] names(params string[] tags) => tags.Select(x => new LanguageName(x)).ToArray();
			// Order shown by these cases: exact match, then the neutral parent, then another
			// German region, then English, so "en-GB" wins over "fr".
			Assert.Equal("de-DE", german.FindBestMatch(names("de", "de-DE", "en")).FullName);
			Assert.Equal("de", german.FindBestMatch(names("en", "de-AT", "de")).FullName);
			Assert.Equal("de-AT", german.FindBestMatch(names("en", "de-AT")).FullName);
			Assert.Equal("en-GB", german.FindBestMatch(names("fr", "en-GB")).FullName);
			// With neither German nor English offered, "fr" is chosen from fr and es; no
			// candidates at all yields the neutral name.
			Assert.Equal("fr", german.FindBestMatch(names("fr", "es")).FullName);
			Assert.Equal(LanguageName.Neutral, german.FindBestMatch(names()));
		}

		[Fact]
		public void MatchXmlLanguage()
		{
			var root = XElement.Parse("<r><a xml:lang='en'>1</a><a xml:lang='de'>2</a></r>");
			Assert.Equal("2", XmlMatchLanguageUtility.MatchLanguage(Culture.Create(new LanguageName("de-DE")), root.Elements()).Value);
			Assert.Null(XmlMatchLanguageUtility.MatchLanguage(Culture.EnglishUS, Enumerable.Empty<XElement>()));
		}

		[Fact]
		public void PluralizedText()
		{
			var resources = new TestResourceManager { { "Pages_One", "{0} page" }, { "Pages_Other", "{0} pages" }, { "Books", "{0} books" } };
			Assert.Equal("1 page", resources.GetPluralizedDisplayText(Culture.EnglishUS, "Pages", 1, 1));
			Assert.Equal("2 pages", resources.GetPluralizedDisplayText(Culture.EnglishUS, "Pages", 2, 2));
			// French treats zero as singular and Korean takes the plural key even for one, so the
			// form follows the culture's rule; Books has only a base key, which is used for any
			// count.
			Assert.Equal("0 page", resources.GetPluralizedDisplayText(Culture.Create(new LanguageName("fr")), "Pages", 0, 0));
			Assert.Equal("1 pages", resources.GetPluralizedDisplayText(Culture.Create(new LanguageName("ko")), "Pages", 1, 1));
			Assert.Equal("1 books", resources.GetPluralizedDisplayText(Culture.EnglishUS, "Books", 1, 1));
		}

		sealed class TestResourceManager : ResourceManager, IEnumerable<KeyValuePair<string, string>>
		{
			public void Add(string name, string value) => m_values.Add(name, value);
			/// <summary>
			/// Returns null for a missing name and ignores the culture, which lets the tests reach
			/// the base-key fallback.
			/// </summary>
			public override string GetString(string name, CultureInfo culture) => m_values.TryGetValue(name, out var value) ? value : null;
			public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => m_values.GetEnumerator();
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
			readonly Dictionary<string, string> m_values = new Dictionary<string, string>();
		}
	}
}
