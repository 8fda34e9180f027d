using System.Text;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class JeromeDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Points whose first two values are 1 and 0 get "pref" added to the base render case.
		/// Count &gt; 1 guards the read of Values[1].
		/// </summary>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder(base.DeterminePointRenderCase(point));
			if ((point.Values.Count > 1) && (point.Values[0] == 1 && point.Values[1] == 0))
			{
				sb.Append("pref");	//prefatory section of the epistle is separated with a comma
			}
			return sb.ToString();
		}

		#region Custom Methods

		/// <summary>
		/// Initializes a new instance of the JeromeDataType class
		/// with the specified name.
		/// </summary>
		/// <param name="strName">The name of the data type.</param>
		public JeromeDataType(string strName) : base(strName) { }

		/// <summary>
		/// Creates and initializes a new instance of this data type.
		/// </summary>
		/// <returns>A new instance of this data type.</returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			JeromeDataType me = new JeromeDataType(strName);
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
