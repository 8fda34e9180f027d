/*
 * Declares a grammar-driven data type with a single start and a single end hierarchy field. It
 * also overrides LinkedFields to name start-field1 and end-field1, while leaving parsing and
 * formatting to GrammarDrivenDataTypeBase.
 */
using Sytato.DataTypes.GrammarDriven;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class EncounteringNewTestamentManuscriptsDataType : GrammarDrivenDataTypeBase
	{
		#region Constructors
		public EncounteringNewTestamentManuscriptsDataType(string strName) :
			base(strName)
		{
		} // constructor

		/// <summary>
		/// Constructs the type and calls Initialize before returning it.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			EncounteringNewTestamentManuscriptsDataType newDataType = new EncounteringNewTestamentManuscriptsDataType(strName);
			newDataType.Initialize();
			return newDataType;
		} // Create
		#endregion

		#region Overridables
		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] { "start-field1" };
			} // get
		} // StartHierarchy
		
		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] { "end-field1" };
			} // get
		} // EndHierarchy

		/// <summary>
		/// Returns the start and end field of the one level together; what the linking does is
		/// decided by GrammarDrivenDataTypeBase.
		/// </summary>
		protected override string[] LinkedFields
		{
			get
			{
				return new string[] { "start-field1", "end-field1" };
			} // get
		} // LinkedFields
		#endregion
	} // EncounteringNewTestamentManuscriptsDataType
} // Sytato.DataTypes.GrammarDriven
