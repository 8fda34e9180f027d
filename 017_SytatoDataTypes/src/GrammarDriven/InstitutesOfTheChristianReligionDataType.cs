using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Reference format with three levels and no custom parsing or string form.
	/// </summary>
	public sealed class InstitutesOfTheChristianReligionDataType : GrammarDrivenDataTypeBase
	{
		#region Custom Methods
		
		/// <summary>
		/// Initializes a new instance of the InstitutesOfTheChristianReligionDataType class
		/// with the specified name.
		/// </summary>
		/// <param name="strName">The name of the data type.</param>
		public InstitutesOfTheChristianReligionDataType(string strName) : base(strName) { }

		/// <summary>
		/// Creates and initializes a new instance of this data type.
		/// </summary>
		/// <returns>A new instance of this data type.</returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			InstitutesOfTheChristianReligionDataType me = new InstitutesOfTheChristianReligionDataType(strName);
			me.Initialize();
			return me;
		}
		#endregion

		#region Profile
		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] { "start-field1", "start-field2", "start-field3" };
			}
		}

		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] { "end-field1", "end-field2", "end-field3" };
			}
		}
		/// <summary>
		/// Links only the first and third fields of the start and end points.
		/// </summary>
		protected override string[] LinkedFields
		{
			get
			{
				return new string[] {"start-field1", "end-field1", "start-field3", "end-field3" };
			}
		}

		#endregion
	}
}
