/*
 * Stores word-number values as string references, creating a WordNumberReference only for strings
 * that pass its validity check.
 */
namespace Sytato.DataTypes.Specific
{
	public sealed class WordNumberDataType : StringDataTypeBase
	{
        public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dt = new WordNumberDataType(strName);
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// An invalid string gives null instead of an exception.
		/// </summary>
		protected override StringReference? TryCreateReferenceCore(string strValue) =>
			!WordNumberReference.IsValidWordNumberReference(strValue) ? null : new WordNumberReference(this, strValue);

		protected override bool UseParseForUri { get { return true; } }
		protected override bool UseSaveToStringForUri { get { return false; } }

		private WordNumberDataType(string strName)
			: base(strName)
		{
		}
	}
}
