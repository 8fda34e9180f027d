/*
 * Declares a grammar-driven data type with three start and three end hierarchy fields. It
 * overrides neither parsing nor formatting, so both come from GrammarDrivenDataTypeBase.
 */
using Sytato.DataTypes.GrammarDriven;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class CyprianDataType : GrammarDrivenDataTypeBase
	{
		#region Constructors
		public CyprianDataType(string strName) :
			base(strName)
		{
		} // constructor

		/// <summary>
		/// Builds the type and runs Initialize before returning it, the same two steps that every
		/// Create in these types performs.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			CyprianDataType newDataType = new CyprianDataType(strName);
			newDataType.Initialize();
			return newDataType;
		} // Create
		#endregion

		#region Overridables
		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] { "start-field1", "start-field2", "start-field3" };
			} // get
		} // StartHierarchy
		
		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] { "end-field1", "end-field2", "end-field3" };
			} // get
		} // EndHierarchy
		#endregion
	} // CyprianDataType
} // Sytato.DataTypes.GrammarDriven
