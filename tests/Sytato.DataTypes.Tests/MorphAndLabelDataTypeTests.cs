using System;
using System.Linq;
using Sytato.DataTypes.Specific;
using Sytato.Globalization;
using Sytato.Utility;
using Xunit;

namespace Sytato.DataTypes.Tests
{
	public class MorphAndLabelDataTypeTests
	{
		static DataTypeReference Load(string str) => DataTypeManager.Instance.LoadReference(str);

		// A bare tag right before the closing brace keeps its last character.
		[Fact]
		public void LabelTagBeforeClosingBraceKeepsItsName()
		{
			var label = (LabelReference) CommonDataTypes.Label.GetFormatInfo(Culture.EnglishUS).ParseReference("Box {size: 1; tag}");
			Assert.Equal(new[] { "size", "tag" }, label.Properties.Select(p => p.Name));
		}

		// A corpus reference has empty word number data, which saves to no bytes.
		[Fact]
		public void CorpusReferenceSavesEmptyWordNumberData()
		{
			var corpus = ((WordNumberReference) Load("wn.abc/12")).GetCorpusReference();
			Assert.Empty(corpus.SaveWordNumberDataToBytes());
		}

		// A field holding a group of values and one holding none do not intersect, in either order.
		[Fact]
		public void MorphGroupAndNoneFieldsDoNotIntersect()
		{
			var group = Load("mr-morph+el.N[NG]SM");
			var none = Load("mr-morph+el.N-SM");
			Assert.False(group.Intersects(none));
			Assert.False(none.Intersects(group));
		}

		// A '*' covers the rest of the base kinds without reading a code for each, so the suffix codes after it are read.
		[Fact]
		public void MorphStarThenSuffixCodes()
		{
			Assert.Equal(Load("sesb-morph+x-arc.N????1MS"), Load("sesb-morph+x-arc.N*1MS"));
		}

		// A root's text is saved with its spaces as underscores, so a text holding an underscore is refused, as a middle dot is.
		[Fact]
		public void RootTextWithUnderscoreIsRefused()
		{
			var root = (RootDataType) DataTypeManager.Instance.DataTypes["root"];
			Assert.Equal("root.abc.he.a_b", root.CreateReference("abc", new LanguageName("he"), "a b", null).SaveToString());
			Assert.Throws<ArgumentException>(() => root.CreateReference("abc", new LanguageName("he"), "a_b", null));
		}

		// Leading punctuation is removed like any other.
		[Fact]
		public void ScoringTextLosesLeadingPunctuation()
		{
			Assert.Equal("Gen", TextScorer.PrepareTextForScoring("(Gen)"));
		}

		// A regex lemma with an unclosed bracket matches nothing.
		[Fact]
		public void RegexLemmaWithUnclosedBracketMatchesNothing()
		{
			Assert.False(Load("lemma.lbs.el./ab[c/").Intersects(Load("lemma.lbs.el.λόγος")));
		}
	}
}
