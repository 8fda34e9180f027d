using System.Reflection;
using Sytato.DataTypes.GrammarDriven;
using Sytato.Utility;
using Xunit;

namespace Sytato.DataTypes.Tests
{
	/// <summary>
	/// The citation types that write a point's values in their own string form: what a type saves, it reads back.
	/// </summary>
	public class CitationDataTypeTests
	{
		static int[] SaveAndReadBack(NumericHierarchyDataTypeBase dt, int[] values)
		{
			string strSaved = new NumericHierarchyReferencePoint(dt, values).SaveToString();
			MethodInfo read = dt.GetType().GetMethod("PointValuesFromStringData", BindingFlags.Instance | BindingFlags.NonPublic);
			return (int[]) read.Invoke(dt, new object[] { new StringSegment(strSaved, dt.Name.Length + 1) });
		}

		// A second value of 10 or more (Idioms), a sub-category letter past the seven listed (d), 4.3.0.2 under the
		// rubrics of 4.3 (Roman Missal), a fourth value of c for inscription 0x10, a section with its letter (Smyth
		// 12a), a column before a prime (Letters from Early Mesopotamia 5.12.p) and a line with no column (5.0.7), a
		// chapter and paragraph of the first toharot tractate with no sub-tractate (Tosefta 6.1, chapter 2, paragraph 4),
		// a sub-point v beside a note v under no sub-point (Diatessarica 12.v), and a variant a under no sub-text
		// (Pyramid Texts 12.3).
		[Theory]
		[InlineData("idioms", new[] { 1, 12, 3 })]
		[InlineData("prophets", new[] { 12, 4, 3 })]
		[InlineData("missal", new[] { 4, 3, 0, 2 })]
		[InlineData("semitic", new[] { 16, 0, 3, 3 })]
		[InlineData("smyth", new[] { 12, 1 })]
		[InlineData("letters", new[] { 5, 0, 12, 16 })]
		[InlineData("letters", new[] { 5, 0, 0, 0, 7 })]
		[InlineData("tosefta", new[] { 6, 1, 0, 2, 4 })]
		[InlineData("diatessarica", new[] { 12, 5 })]
		[InlineData("diatessarica", new[] { 12, 0, 22 })]
		[InlineData("pyramid", new[] { 12, 3, 0, 1 })]
		public void StoredPointReadsBack(string strType, int[] values)
		{
			NumericHierarchyDataTypeBase dt;
			switch (strType)
			{
				case "idioms": dt = new IdiomsoftheGreekNewTestamentDataType(strType); break;
				case "prophets": dt = new ProphetsAndProphecyInTheAncientNearEastDataType(strType); break;
				case "missal": dt = new RomanMissalDataType(strType); break;
				case "semitic": dt = new SemiticInscriptionsDataType(strType); break;
				case "smyth": dt = new SmythDataType(strType); break;
				case "tosefta": dt = new ToseftaDataType(strType); break;
				case "diatessarica": dt = new DiatessaricaDataType(strType); break;
				case "pyramid": dt = new AncientEgyptianPyramidTextsDataType(strType); break;
				default: dt = new LettersFromEarlyMesopotamiaDataType(strType); break;
			}
			Assert.Equal(values, SaveAndReadBack(dt, values));
		}

		// A mark then two numbers (Letters from Early Mesopotamia 5.p.12.13) keeps the first number as the column, not
		// overwritten by the line.
		[Fact]
		public void NumberBetweenMarkAndLineIsKept()
		{
			var dt = new LettersFromEarlyMesopotamiaDataType("letters");
			MethodInfo read = dt.GetType().GetMethod("PointValuesFromStringData", BindingFlags.Instance | BindingFlags.NonPublic);
			Assert.Equal(new[] { 5, 0, 12, 16, 13 }, (int[]) read.Invoke(dt, new object[] { new StringSegment("5.p.12.13") }));
		}
	}
}
