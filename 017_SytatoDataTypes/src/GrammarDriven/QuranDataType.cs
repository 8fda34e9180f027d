/*
 * Defines a two-level reference type whose start and end points each take two grammar fields. It
 * overrides only the field-name lists and the factory, leaving parsing, rendering and storage to
 * GrammarDrivenDataTypeBase.
 */
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Globalization;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class QuranDataType : GrammarDrivenDataTypeBase
	{
		public QuranDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dtPseud = new QuranDataType(strName);
			dtPseud.Initialize();
			return dtPseud;
		}
	
		protected override string[] StartHierarchy
		{
			get
			{
				return new[] { "start-field1", "start-field2" };
			}
		}
	
		protected override string[] EndHierarchy
		{
			get
			{
				return new[] { "end-field1", "end-field2" };
			}
		}

		/// <summary>
		/// Names the second start and end fields as linked, and "surah-verse" as a field that must
		/// stay consistent, for use by the base class.
		/// </summary>
		protected override string[] LinkedFields
		{
			get
			{
				return new[] { "start-field2", "end-field2" };
			}
		}

		protected override string[] ConsistentFields
		{
			get
			{
				return new[] { "surah-verse" };
			}
		}
	}
}
