using System;
using Sytato.DataTypes.GrammarDriven;
using Xunit;

namespace Sytato.DataTypes.Tests
{
	/// <summary>
	/// The saved form of grammar-driven types that no index.xml entry names: each is created under the pack's "pseud"
	/// information (five levels of 1-999), so only its own string data is tried.
	/// </summary>
	public class GrammarDrivenDataTypeTests
	{
		static T Create<T>(Func<DataTypeManager, string, DataType> create) where T : DataType => (T) create(DataTypeManager.Instance, "pseud");

		static string ReadBack(Func<DataTypeManager, string, DataType> create, string saved) => Create<DataType>(create).LoadReference(saved).SaveToString();

		// A saved point loads and saves back to itself: a third version letter, a sub-text letter 22 with a variant after it,
		// a letter with section and subsection, and the Behistun prefix with its side.
		[Fact]
		public void SavedPointsReadBack()
		{
			Assert.Equal("pseud.3.c.12.d", ReadBack(AncientAramaicAndHebrewLettersDataType.Create, "pseud.3.c.12.d"));
			Assert.Equal("pseud.12.3.v.b", ReadBack(AncientEgyptianPyramidTextsDataType.Create, "pseud.12.3.v.b"));
			Assert.Equal("pseud.3.b.4.5", ReadBack(HittiteMythsDataType.Create, "pseud.3.b.4.5"));
			Assert.Equal("pseud.bi.56.3.o", ReadBack(AramaicPapyriFifthCenturyDataType.Create, "pseud.bi.56.3.o"));
		}

		// A zero level the parser builds is written so that the type's pattern reads it back: the consolation's zero third
		// value before its letter, and book 7's pro at the third level.
		[Fact]
		public void ZeroLevelsAreWritten()
		{
			var boethius = Create<NumericHierarchyDataTypeBase>(BoethiusDataType.Create);
			Assert.Equal("pseud.2.3.0.m.7", new NumericHierarchyReferencePoint(boethius, new[] { 2, 3, 0, 4, 7 }).SaveToString());
			var bonaventure = Create<NumericHierarchyDataTypeBase>(BonaventureDataType.Create);
			Assert.Equal("pseud.7.pro.pro", new NumericHierarchyReferencePoint(bonaventure, new[] { 7, 0, 0 }).SaveToString());
		}

		// The whole saved text must be one citation: text before a letter-first citation is refused, not skipped.
		[Fact]
		public void TextAroundCitationIsRefused()
		{
			Assert.Throws<FormatException>(() => Create<DataType>(CTADataType.Create).LoadReference("pseud.x!b.3"));
		}
	}
}
