using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	/// <summary>
	/// Reads the reference data of notes imported from the old notes format.
	/// </summary>
	internal static class Ldls3ImportUtility
	{
		/// <summary>
		/// Reference data holding a saved data type reference gives that reference; any other text is the note's headword.
		/// </summary>
		public static void ParseReferenceData(string strReferenceData, out DataTypeReference reference, out string strHeadword, out LanguageName? headwordLanguage)
		{
			reference = DataTypeUtility.TryLoadReference(strReferenceData);
			strHeadword = reference == null ? strReferenceData : null;
			headwordLanguage = null;
		}
	}
}
