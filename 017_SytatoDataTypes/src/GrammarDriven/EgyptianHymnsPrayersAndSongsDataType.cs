/*
 * Declares a grammar-driven data type whose start and end hierarchies each hold two fields.
 * Parsing and formatting are not overridden, so they come from GrammarDrivenDataTypeBase.
 */
using Sytato.DataTypes.GrammarDriven;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class EgyptianHymnsPrayersAndSongsDataType : GrammarDrivenDataTypeBase
	{
		#region Constructors
		public EgyptianHymnsPrayersAndSongsDataType(string strName) :
			base(strName)
		{
		} // constructor

		/// <summary>
		/// Constructs the type and calls Initialize before handing it back to the caller as a
		/// DataType.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			EgyptianHymnsPrayersAndSongsDataType newDataType = new EgyptianHymnsPrayersAndSongsDataType(strName);
			newDataType.Initialize();
			return newDataType;
		} // Create
		#endregion

		#region Overridables
		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] { "start-field1", "start-field2" };
			} // get
		} // StartHierarchy
		
		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] { "end-field1", "end-field2" };
			} // get
		} // EndHierarchy
		#endregion
	} // EgyptianHymnsPrayersAndSongsDataType
} // Sytato.DataTypes.GrammarDriven
