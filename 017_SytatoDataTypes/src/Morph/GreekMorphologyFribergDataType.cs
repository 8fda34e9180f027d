using System;
using Sytato.Utility;
using Sytato.DataTypes.ProtoBuf;
using Sytato.Utility.Invariant;

namespace Sytato.DataTypes.Morph
{
    /// <summary>
    /// This class implements <see cref="DataType"/> for the morphological symbols
    /// used in the original language texts of the Greek New Testament.
    /// </summary>
    internal sealed class GreekMorphologyFribergDataType : MorphDataType
    {
		/// <summary>
		/// Autocorrects the morphological codes for output (and errors).
		/// </summary>
		/// <param name="strData">The morphological output</param>
		/// <param name="strSecondary">The secondary output</param>
		/// <param name="strError">The error message to be displayed</param>
		protected override void FixCodes(ref string strData, ref string strSecondary, ref string strError)
		{
			// Friberg codes carry only a primary code; a secondary code fails the check.
			Verify.IsTrue(string.IsNullOrEmpty(strSecondary));
			// A single leading '-' is stripped. This assumes strData is not empty, since an empty
			// string would throw here.
			if (strData[0] == '-')
				strData = strData.Substring(1);
		}

		/// <summary>
		/// Creates an instance of the <see cref="GreekMorphologyFribergDataType"/>.
		/// </summary>
		/// <param name="dtm">The data type manager this data type will be a part of.</param>
		/// <param name="strName">The data type to create. (must be "fr-morph+el")</param>
		[DataTypeCreate("614A7FE2-03BE-4b2d-BC4F-1D50A81B6D24", "fr-morph+el", Messages.DataType_GreekMorph_Friberg, Messages.DataType_GreekMorph_Friberg)]
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Only this exact name is accepted.
			if (strName != "fr-morph+el")
				throw new ArgumentException("strName");

			return new GreekMorphologyFribergDataType();
		}

		/// <summary>
		/// Create an instance of the <see cref="GreekMorphologyFribergDataType"/> class.
		/// </summary>
		private GreekMorphologyFribergDataType()
			: base("fr-morph+el", "fr", new LanguageName("el"))
		{
			// Metadata must be applied before Initialize.
			MorphDataTypeInfo mdti = MorphDataTypeUtility.GetInfo("fr-morph+el");
			SetPartsOfSpeechAndFieldKinds(mdti.PartsOfSpeech, mdti.FieldKinds);
			Initialize();
		}
    }
}
