/*
 * Declares a three-level reference type that adds only start and end field names, one per level,
 * to the grammar-driven base. Create constructs the instance and runs Initialize before returning
 * it.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Summary description for VolumePageLineDataType.
    /// </summary>
    public sealed class VolumePageLineDataType : GrammarDrivenDataTypeBase
    {
		public VolumePageLineDataType(string strName)
			: base(strName)
		{
		}
		
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			VolumePageLineDataType dt = new VolumePageLineDataType(strName);
			dt.Initialize();
			return dt;
		}

		protected override string[] StartHierarchy
        {
          get { return new string[] { "start-field1", "start-field2", "start-field3" }; }
        }

		protected override string[] EndHierarchy
        {
          get { return new string[] { "end-field1", "end-field2", "end-field3" }; }
        }
	}
}
