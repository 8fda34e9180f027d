using Sytato.DataTypes;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Reference format with four levels that uses the base parsing and string form.
	/// </summary>
	public sealed class IrenaeusDataType : GrammarDrivenDataTypeBase
	{
		#region Custom Methods

		/// <summary>
		/// Initializes a new instance of the IrenaeusDataType class
		/// with the specified name.
		/// </summary>
		/// <param name="strName">The name of the data type.</param>
		public IrenaeusDataType(string strName) : base(strName) { }

		/// <summary>
		/// Creates and initializes a new instance of this data type.
		/// </summary>
		/// <returns>A new instance of this data type.</returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			IrenaeusDataType me = new IrenaeusDataType(strName);
			me.Initialize();
			return me;
		}
		#endregion

		#region Profile
		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" };
			}
		}

		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" };
			}
		}

		#endregion
	}
}
