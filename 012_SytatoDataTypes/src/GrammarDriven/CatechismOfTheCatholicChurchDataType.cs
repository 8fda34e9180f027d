/*
 * Supplies the constructor, the factory and the field hierarchy for the grammar built in the other
 * partial, where numbers are tagged start-field1 and end-field1.
 */
using System.Xml.XPath;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed partial class CatechismOfTheCatholicChurchDataType : GrammarDrivenDataTypeBase
	{
		public CatechismOfTheCatholicChurchDataType(string strName)
			: base(strName)
		{ }

		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1" }; }
		}

		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1" }; }
		}

		/// <summary>
		/// Constructs the type and calls Initialize on it before returning it.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dt = new CatechismOfTheCatholicChurchDataType(strName);
			dt.Initialize();
			return dt;
		}
	}
}
