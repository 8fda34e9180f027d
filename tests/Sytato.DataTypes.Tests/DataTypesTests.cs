using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Antlr.Runtime;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Date;
using Sytato.DataTypes.Grammar;
using Sytato.DataTypes.GrammarDriven;
using Xunit;

namespace Sytato.DataTypes.Tests
{
	public class DataTypesTests
	{
		// Job 1: OSIS book abbreviations; a book the table does not list has none.
		[Fact]
		public void OsisBookNames()
		{
			Assert.Equal("John", OsisBibleBookNames.GetOsisName(CanonicalBibleBookNumber.John));
			Assert.Equal("1John", OsisBibleBookNames.GetOsisName(CanonicalBibleBookNumber.FirstJohn));
			Assert.Equal("Ps", OsisBibleBookNames.GetOsisName(CanonicalBibleBookNumber.Psalms));
			Assert.Null(OsisBibleBookNames.GetOsisName((CanonicalBibleBookNumber) 9999));
		}

		// Job 3: data-type names are lowercase ASCII, digits, '-' and '+', at most 100 characters.
		[Fact]
		public void DataTypeNameValidation()
		{
			Assert.Equal("Illegal character in data type name: A in Abc",
				Assert.Throws<InvalidOperationException>(() => new TriglottaDataType("Abc")).Message);
			string strLong = new string('a', 101);
			Assert.Equal("Maximum data type name length exceeded: " + strLong,
				Assert.Throws<InvalidOperationException>(() => new TriglottaDataType(strLong)).Message);
			Assert.Equal("abc+1", new TriglottaDataType("abc+1").Name);
		}

		// Job 12: AmbroseDataType's long-arabic rule (two digits, a comma, three digits) on the grammar engine.
		[Fact]
		public void GrammarEngineLongArabic()
		{
			var longArabic = new NonTerminal<string, GrammarParsingResult>("long-arabic");
			longArabic.AddProduction(new Production<string, GrammarParsingResult>(
				list => new GrammarParsingResult(string.Concat(list.Select(r => r.Original))) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
				new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumericValue = int.Parse(str) }, str => System.Text.RegularExpressions.Regex.IsMatch(str, "^[0-9]{1,2}$")),
				new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str), str => str == ","),
				new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumericValue = int.Parse(str) }, str => System.Text.RegularExpressions.Regex.IsMatch(str, "^[0-9]{3}$"))));

			var result = Assert.Single(longArabic.TryAccept(new[] { "12", ",", "345" }), r => r.Result != null);
			Assert.Equal(12345, result.Result.NumericValue);
			Assert.Equal("12,345", result.Result.Original);
			Assert.Equal(3, result.Accepted);

			Assert.DoesNotContain(longArabic.TryAccept(new[] { "12", ",", "34" }), r => r.Result != null);
		}

		// Job 13: a Roman-numeral title scorer sets its field and scores; text that is no numeral scores null.
		[Fact]
		public void RomanNumeralScoring()
		{
			TextScorerRomanNumeral scorer;
			using (var reader = XmlReader.Create(new StringReader("<roman-numeral field=\"chapter\"/>")))
			{
				reader.MoveToContent();
				scorer = TextScorerRomanNumeral.Load(reader);
			}

			var fields = new Dictionary<string, object>();
			Assert.Equal(100, scorer.ScoreText("xiv", null, fields, ScoreTextSettings.None));
			Assert.Equal(14, fields["chapter"]);
			Assert.Null(scorer.ScoreText("abc", null, new Dictionary<string, object>(), ScoreTextSettings.None));
		}

		// An integer scorer keeps the decimal point: "1.5" is no integer, where dropping the point would give 15.
		[Fact]
		public void IntegerScoringKeepsDecimalPoint()
		{
			TextScorerInteger scorer;
			using (var reader = XmlReader.Create(new StringReader("<integer field=\"verse\"/>")))
			{
				reader.MoveToContent();
				scorer = TextScorerInteger.Load(reader);
			}

			var fields = new Dictionary<string, object>();
			Assert.Equal(100, scorer.ScoreText("12", Sytato.Globalization.Culture.EnglishUS, fields, ScoreTextSettings.None));
			Assert.Equal(12, fields["verse"]);
			Assert.Null(scorer.ScoreText("1.5", Sytato.Globalization.Culture.EnglishUS, new Dictionary<string, object>(), ScoreTextSettings.None));
		}

		// The en-US date grammar behind job 11 (its lexer and parser predictions rebuilt): a day, a circa year BC, a
		// day range, and words that are no date.
		[Fact]
		public void DateGrammarEnUs()
		{
			Func<string, DateReferenceParseResult> parse = text =>
				new DateReferenceGrammarEnUsParser(new CommonTokenStream(new DateReferenceGrammarEnUsLexer(new ANTLRStringStream(text)))).ParseDate(null);

			DateReferencePointData day = parse("March 5, 2001").PointData;
			Assert.Equal(new[] { 2001L, 3, 5 }, new[] { day.Year, day.Month, day.Day });
			DateReferencePointData circa = parse("c. 44 BC").PointData;
			Assert.Equal(-44, circa.Year);
			Assert.Equal(DateReferenceModifier.Circa, circa.Modifier);
			DateReferenceRangeData range = parse("June 3-5, 1650").RangeData;
			Assert.Equal(new[] { 3, 5 }, new[] { range.Start.Day, range.End.Day });
			Assert.Null(parse("banana split"));
		}

		// RangeCompare, behind job 8: 64.3.16 against 64.3.16-18 is a strict subset; inconsistent comparisons are
		// refused with the message from the assembly's Messages resources.
		[Fact]
		public void RangeCompareRules()
		{
			var compare = new RangeCompare(0, -1, 0, -1);
			Assert.True(compare.IsStrictSubset && compare.Intersects && !compare.IsSuperset);
			var ex = Assert.Throws<ArgumentOutOfRangeException>(() => new RangeCompare(-1, 0, 1, 1));
			Assert.Equal("nStartToEnd", ex.ParamName);
			Assert.StartsWith("The start compared greater than end but less than start.", ex.Message);
		}
	}
}
