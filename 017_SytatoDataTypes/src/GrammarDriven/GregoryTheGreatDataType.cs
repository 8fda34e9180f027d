/*
 * Defines a grammar-driven reference type with four-level start and end field hierarchies, leaving
 * parsing and formatting to the base class and changing only the render case.
 */
using System.Diagnostics.CodeAnalysis;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class GregoryTheGreatDataType : GrammarDrivenDataTypeBase
	{
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			string renderCase = base.DeterminePointRenderCase(point);

			// The count check keeps an empty point from being indexed; when the first value is 3,
			// the suffix is added to whatever case the base chose rather than replacing it.
			if (point.Values.Count > 0 && point.Values[0] == 3)
				renderCase += "moralia";

			return renderCase;
		}

		public GregoryTheGreatDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			GregoryTheGreatDataType dataType = new GregoryTheGreatDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
		}

		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
		}
	}
}
