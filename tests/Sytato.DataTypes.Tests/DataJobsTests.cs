using System;
using System.Linq;
using Sytato.DataTypes.Bible;
using Sytato.Globalization;
using Xunit;

namespace Sytato.DataTypes.Tests
{
	/// <summary>
	/// The jobs that run on the data pack (DataTypeInfo/, packed into the assembly's resources by the build).
	/// </summary>
	public class DataJobsTests
	{
		static DataTypeReference Load(string str) => DataTypeManager.Instance.LoadReference(str);

		static DataTypeFormatInfo English(DataType dt) => dt.GetFormatInfo(Culture.EnglishUS);

		// The pack behind every job: each data type index.xml names initializes from its file, and aliases.txt
		// resolves a name whatever its case.
		[Fact]
		public void EveryDataTypeLoads()
		{
			Assert.All(DataTypeManager.Instance.DataTypes, pair => Assert.Equal(pair.Key, pair.Value.Name));
			Assert.Same(CommonDataTypes.BibleSubtype("lxx"), DataTypeManager.Instance.FindDataTypeByAlias("lxx"));
			Assert.Null(DataTypeManager.Instance.FindDataTypeByAlias("nosuch"));
		}

		// Job 2: a saved reference loads and saves back (and its sort key fits the length its type gives); an unknown data
		// type or no name is a FormatException.
		[Fact]
		public void LoadAndSaveReference()
		{
			var ymd = (Specific.YearMonthDayReference) Load("ymd.2001.3.5");
			Assert.Equal(new[] { 2001, 3, 5 }, new[] { ymd.Year, ymd.Month, ymd.Day });
			Assert.Equal("ymd.2001.3.5", ymd.SaveToString());
			Assert.True(ymd.GetSortKey(new byte[ymd.DataType.MaxSortKeyLength.Value], 0).Success);
			Assert.Equal("The string 'nosuch.1' has an invalid format.", Assert.Throws<FormatException>(() => Load("nosuch.1")).Message);
			Assert.Throws<FormatException>(() => Load(".1"));
		}

		// Job 4: the saved form holds the canonical book number; OSIS names the book.
		[Fact]
		public void BibleReferenceToOsis()
		{
			Assert.Equal("John.3.16", ((BibleReference) Load("bible.64.3.16")).GetOsisString());
			Assert.Equal("John.3", ((BibleReference) Load("bible.64.3")).GetOsisString());
			Assert.Throws<FormatException>(() => Load("bible.64.22.1"));
		}

		// Job 5: a typed reference parses in en-US, a verse range with its end given by the verse alone.
		[Fact]
		public void ParseBibleReference()
		{
			var info = English(CommonDataTypes.Bible);
			Assert.Equal("bible.64.3.16", info.ParseReference("John 3:16").SaveToString());
			Assert.Equal("bible.64.3.16-64.3.18", info.ParseReference("Jn 3:16-18").SaveToString());
			Assert.Equal("bible.83.1.9", info.ParseReference("1 John 1:9").SaveToString());
			Assert.Null(info.ParseReference("Nosuchbook 3:16"));
		}

		// A bare number after a one-chapter book is a verse of its only chapter.
		[Fact]
		public void ParseVerseOfSingleChapterBook()
		{
			Assert.Equal("bible.86.1.3", English(CommonDataTypes.Bible).ParseReference("Jude 3").SaveToString());
		}

		// Job 6: rendering in the Long and Short styles, and a range within one chapter.
		[Fact]
		public void RenderBibleReference()
		{
			var info = English(CommonDataTypes.Bible);
			Assert.Equal("John 3:16", info.RenderReference(Load("bible.64.3.16"), DataTypeRenderStyle.Long));
			Assert.Equal("Jn 3:16", info.RenderReference(Load("bible.64.3.16"), DataTypeRenderStyle.Short));
			Assert.Equal("John 3:16–18", info.RenderReference(Load("bible.64.3.16-64.3.18"), DataTypeRenderStyle.Long));
			Assert.Equal("Psalms", info.RenderReference(Load("bible.19"), DataTypeRenderStyle.Long));
			Assert.Equal("Psalm 23", info.RenderReference(Load("bible.19.23"), DataTypeRenderStyle.Long));
			Assert.Equal("Psalms 23–24", info.RenderReference(Load("bible.19.23-19.24"), DataTypeRenderStyle.Long));
		}

		// Job 7: references found in running text, with their offsets.
		[Fact]
		public void DetectBibleReferences()
		{
			var found = DataTypeUtility.ScanForReferences(CommonDataTypes.Bible, Culture.EnglishUS, "see John 3:16 and Rom 8:28").ToList();
			Assert.Equal(new[] { 4, 18 }, found.Select(r => r.TextIndex));
			Assert.Equal(new[] { "bible.64.3.16", "bible.66.8.28" }, found.Select(r => r.Reference.SaveToString()));
		}

		// Job 8: merging adjacent verses, sorting, and comparing a verse with a range that holds it.
		[Fact]
		public void MergeSortAndCompare()
		{
			var refs = new[] { Load("bible.64.3.17"), Load("bible.64.3.16") };
			Assert.Equal(new[] { "bible.64.3.16", "bible.64.3.17" }, refs.Sort().Select(r => r.SaveToString()));
			Assert.Equal("bible.64.3.16-64.3.17", Assert.Single(refs.Sort().Merge()).SaveToString());
			var compare = Load("bible.64.3.16").CompareToRange(Load("bible.64.3.16-64.3.18"));
			Assert.True(compare.IsSubset && !compare.IsSuperset);
		}

		// Job 9: a Robinson code loads to its part of speech and field values and saves back; an unknown code is refused.
		[Fact]
		public void MorphologyCode()
		{
			var morph = (Morph.MorphReference) Load("mr-morph+el.NNSM");
			Assert.Equal("noun", morph.PartOfSpeech.Name);
			Assert.Equal(new[] { "nominative", "singular", "masculine" }, morph.FieldValues.Select(v => v.Name));
			Assert.Equal("mr-morph+el.NNSM", morph.SaveToString());
			Assert.StartsWith("Unknown part of speech code 'X'", Assert.Throws<FormatException>(() => Load("mr-morph+el.X")).Message);
		}

		// Job 10: the date save format, and a circa date BC loaded from it.
		[Fact]
		public void DateSaveFormat()
		{
			Assert.Equal("date.2001.3.5", Date.DateReferenceUtility.CreateDateReferencePoint(2001, 3, 5).SaveToString());
			var date = (Date.DateReferencePoint) Load("date.b44.3.15+c");
			Assert.Equal(new long[] { -44, 3, 15 }, new[] { date.Year, date.Month, date.Day });
			Assert.Equal(Date.DateReferenceModifier.Circa, date.Modifier);
			Assert.Equal("date.b44.3.15+c", date.SaveToString());
		}

		// Job 10: a date's sort key is measured (no buffer) and then written; later dates sort after earlier ones.
		[Fact]
		public void DateSortKeyIsMeasuredThenWritten()
		{
			Func<int, byte[]> key = nYear =>
			{
				var date = Date.DateReferenceUtility.CreateDateReferencePoint(nYear, 3, 5);
				var aby = new byte[date.GetSortKey(null, 0).Length];
				Assert.True(date.GetSortKey(aby, 0).Success);
				return aby;
			};
			Assert.True(ByteArrayCompare(key(2001), key(2024)) < 0);
		}

		static int ByteArrayCompare(byte[] a, byte[] b)
		{
			for (int i = 0; i < Math.Min(a.Length, b.Length); i++)
			{
				if (a[i] != b[i])
					return a[i].CompareTo(b[i]);
			}
			return a.Length.CompareTo(b.Length);
		}

		// Grammar-driven types build their own grammar: the Pseudepigrapha's numbered points, ranges and lists parse.
		[Theory]
		[InlineData("1.2.3", "pseud.1.2.3")]
		[InlineData("4.5-4.7", "pseud.4.5-4.7")]
		public void GrammarDrivenTypeParsesItsNumbers(string text, string expected)
		{
			Assert.Equal(expected, English(DataTypeManager.Instance.DataTypes["pseud"]).ParseReference(text)?.SaveToString());
		}

		// Job 11: date phrases parse through the en-US grammar and render back.
		[Fact]
		public void ParseDatePhrase()
		{
			var info = English(CommonDataTypes.Date);
			Assert.Equal("date.2001.3.5", info.ParseReference("March 5, 2001").SaveToString());
			Assert.Equal("date.b44+c", info.ParseReference("c. 44 BC").SaveToString());
			Assert.Equal("c. March 15, 44 BC", info.RenderReference(Load("date.b44.3.15+c"), DataTypeRenderStyle.Long));
			Assert.Equal("Mar 5, 2001", info.RenderReference(info.ParseReference("March 5, 2001"), DataTypeRenderStyle.Short));
		}

		static DataTypeFormatInfo Spanish(DataType dt) => dt.GetFormatInfo(Culture.Create(new System.Globalization.CultureInfo("es-ES")));

		// Job 11 in Spanish: each kind of period, rendered in Spanish in each style, parses back to itself (days, doubles,
		// halves, seasons, decades, centuries, times, ranges, modifiers and eras); a date is detected in running text.
		[Fact]
		public void SpanishDateRoundTrip()
		{
			var info = Spanish(CommonDataTypes.Date);
			foreach (string saved in new[] { "date.2001.3.1+c", "date.b44.3.15", "date.2001.3.5+2", "date.2001.12+2", "date.1999.7+6",
				"date.1999.1+3+ss", "date.1960+10", "date.1801+200", "date.b500+100+e", "date.2001.3.5.14.30.15", "date.2001.3.5-2001.3.7",
				"date.2001.3-2001.5", "date.b44-30", "date.1990+c-1995+m", "date.b500+100+e-b300+100+l", "date.b500+100-1001+1000" })
			{
				foreach (var style in new[] { DataTypeRenderStyle.Long, DataTypeRenderStyle.Medium, DataTypeRenderStyle.Short })
					Assert.Equal(saved, info.ParseReference(info.RenderReference(Load(saved), style))?.SaveToString());
			}
			const string text = "El 5 de marzo de 2001 llovió";
			ParsedReference detected = info.DetectReferences(text, 3).Single();
			Assert.Equal("5 de marzo de 2001", text.Substring(detected.TextIndex, detected.TextLength));
		}

		// The date checks refuse in Spanish what they refuse in English: an hour past 23, a third half, a century 0.
		[Fact]
		public void SpanishBadDate()
		{
			var spanish = Spanish(CommonDataTypes.Date);
			var english = English(CommonDataTypes.Date);
			Assert.Null(spanish.ParseReference("5 de marzo de 2001 25:00"));
			Assert.Null(english.ParseReference("March 5, 2001 25:00"));
			Assert.Null(spanish.ParseReference("3.ª mitad de 1999"));
			Assert.Null(english.ParseReference("3rd half of 1999"));
			Assert.Null(spanish.ParseReference("siglo 0"));
		}

		// Job 14: a label saves its class and properties, loads back, and matches a pattern on its class only.
		[Fact]
		public void LabelReferenceAndPattern()
		{
			var label = Specific.LabelDataType.CreateReference("Person", new[] { Specific.LabelReference.CreateProperty("name", new System.Collections.Generic.HashSet<object> { "Paul" }) });
			Assert.StartsWith("label.Person|", label.SaveToString());
			Assert.Equal(label, Load(label.SaveToString()));
			Assert.True(label.IsMatch(CommonDataTypes.Label.CreatePattern(new[] { new Specific.LabelClassNameConstraint("Person") })));
			Assert.False(label.IsMatch(CommonDataTypes.Label.CreatePattern(new[] { new Specific.LabelClassNameConstraint("Place") })));
		}

		// Knowledgebase IDs and Strong's numbers render and parse in en-US.
		[Fact]
		public void RenderAndParseBkAndStrongs()
		{
			Assert.Equal("G3056a", English(CommonDataTypes.StrongsGreek).RenderReference(Load("strongs+g.3056a"), DataTypeRenderStyle.Long));
			Assert.Equal("strongs+h.430", English(CommonDataTypes.StrongsHebrew).ParseReference("H430").SaveToString());
			Assert.Equal("#Paul", English(CommonDataTypes.BibleKnowledgebase).RenderReference(English(CommonDataTypes.BibleKnowledgebase).ParseReference("#Paul"), DataTypeRenderStyle.Long));
		}

		// The Bible types a typed reference is tried against parse in their own numbering: Psalm 51:1 (English) is 51:3 in
		// the Hebrew, where titles are verses, and Malachi 4 is the end of its chapter 3; the Vulgate adds the Greek chapters.
		[Fact]
		public void ParseAndConvertHebrewAndVulgateNumbering()
		{
			var types = DataTypeUtility.GetBibleDataTypesForParsing();
			Assert.Equal(new[] { "bible", "bible+bhs", "bible+lxx", "bible+vul" }, types.Select(dt => dt.Name));
			var bhs = types[1];
			Assert.Equal("bible+bhs.19.51.3", English(bhs).ParseReference("Ps 51:3").SaveToString());
			Assert.Equal("bible+bhs.19.51.3", Assert.Single(Load("bible.19.51.1").ConvertTo(bhs)).SaveToString());
			Assert.Equal("bible+bhs.39.3.19", Assert.Single(Load("bible.39.4.1").ConvertTo(bhs)).SaveToString());
			Assert.Equal("bible.29.2.28", Assert.Single(Load("bible+bhs.29.3.1").ConvertTo(CommonDataTypes.Bible)).SaveToString());
			Assert.Equal("bible+vul.19.50.3", Assert.Single(Load("bible.19.51.1").ConvertTo(types[3])).SaveToString());
			Assert.Single(bhs.ReferenceRanges, r => r.Name == NamedBibleReferenceRange.BibleAramaic);
		}

		// The culture files of the other shipped types: labels, lemmas and morphology (and a morphology field through its
		// type) render in their own code, the numbered and string types through their formats; all 22 morphologies load.
		[Fact]
		public void RenderAndParseOtherTypes()
		{
			var label = English(CommonDataTypes.Label);
			Assert.Equal("Person { name: \"Paul\" }", label.RenderReference(label.ParseReference("Person { name: \"Paul\" }"), DataTypeRenderStyle.Long));
			var morph = (Morph.MorphReference) Load("mr-morph+el.NNSM");
			Assert.Equal("Noun, Nominative, Singular, Masculine", English(morph.DataType).RenderReference(morph, DataTypeRenderStyle.Display));
			Assert.Equal("Nominative", English(CommonDataTypes.MorphField).RenderReference(CommonDataTypes.MorphField.CreateFieldValueReference(morph.FieldValues[0]), DataTypeRenderStyle.Long));
			Assert.Equal(22, DataTypeUtility.GetMorphDataTypes().Count);
			Assert.Equal("abc", English(CommonMiscDataTypes.Freebase).RenderReference(Load("freebase.abc"), DataTypeRenderStyle.Long));
			Assert.Equal("freebase.abc", English(CommonMiscDataTypes.Freebase).ParseReference("/m/abc").SaveToString());
			Assert.Equal("13.2.4.1.5", English(CommonDataTypes.ApostolicFathers).RenderReference(Load("af.13.2.4.1.5"), DataTypeRenderStyle.Long));
			Assert.Equal("lemma.lbs.el.λόγος", English(CommonDataTypes.Lemma).ParseReference("lbs/el/λόγος").SaveToString());
			Assert.Equal("33.98", English(CommonDataTypes.LouwNida).RenderReference(Load("louw.33.98"), DataTypeRenderStyle.Long));
			Assert.Equal("louw.33.98", English(CommonDataTypes.LouwNida).ParseReference("LN 33.98").SaveToString());
			var dayOfYear = English(DataTypeManager.Instance.DataTypes["dayofyear"]);
			Assert.Equal("dayofyear.3.5", dayOfYear.ParseReference("March 5").SaveToString());
			Assert.Equal("March 5", dayOfYear.RenderReference(Load("dayofyear.3.5"), DataTypeRenderStyle.Long));
		}

		// Job 15: Psalm 23:1 in the English numbering is Psalm 22:1 in the Greek one, and back.
		[Fact]
		public void ConvertBetweenVersifications()
		{
			var lxx = CommonDataTypes.BibleSubtype("lxx");
			var converted = Assert.Single(Load("bible.19.23.1").ConvertTo(lxx));
			Assert.Equal("bible+lxx.19.22.1", converted.SaveToString());
			Assert.Equal("bible.19.116.10", Assert.Single(Load("bible+lxx.19.115.1").ConvertTo(CommonDataTypes.Bible)).SaveToString());
		}
	}
}
