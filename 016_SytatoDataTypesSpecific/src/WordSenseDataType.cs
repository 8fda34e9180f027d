/*
 * Defines the word sense data type: Create builds and initializes it through the private
 * constructor. Each reference it makes is a WordSenseReference over the raw string.
 */
using Sytato.Utility;
using Sytato.Utility.Parsing;

namespace Sytato.DataTypes.Specific
{
	public sealed class WordSenseDataType : StringDataTypeBase
	{
		#region Creation
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			WordSenseDataType wsdt = new WordSenseDataType(strName);
			wsdt.Initialize();

			return wsdt;
		}
		#endregion

		#region Protected Methods
		protected override StringReference TryCreateReferenceCore(string strValue)
		{
			return new WordSenseReference(this, strValue);
		}

		/// <summary>
		/// These two flags tell the base type to use parsing, not the saved-string form, for URI
		/// conversion.
		/// </summary>
		protected override bool UseParseForUri
		{
			get { return true; }
		}

		protected override bool UseSaveToStringForUri
		{
			get { return false; }
		}
		#endregion

		#region Private members
		private WordSenseDataType(string strName)
			: base(strName)
		{
		}
		#endregion
	}
}
