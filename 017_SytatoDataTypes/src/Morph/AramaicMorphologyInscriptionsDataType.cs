using System;
using Sytato.Utility;
using Sytato.DataTypes.ProtoBuf;

namespace Sytato.DataTypes.Morph
{
	/// <summary>
	/// This class implements <see cref="DataType"/> for the morphological symbols
	/// used in the Aramaic Inscriptions
	/// </summary>
	internal sealed class AramaicMorphologyInscriptionsDataType : MorphInscriptionsDataTypeBase
	{
		/// <summary>
		/// Creates an instance of the <see cref="AramaicMorphologyInscriptionsDataType"/>.
		/// </summary>
		/// <param name="dtm">The data type manager this data type will be a part of.</param>
		/// <param name="strName">The data type to create. (must be "in-morph+x-arc")</param>
		[DataTypeCreate("2425acab-90ee-4ee2-833c-aaa9f3f683f1", "in-morph+x-arc", Messages.DataType_AramaicMorph_Inscriptions, Messages.DataType_AramaicMorph_Inscriptions)]
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Only this exact name is accepted.
			if (strName != "in-morph+x-arc")
				throw new ArgumentException("strName");

			return new AramaicMorphologyInscriptionsDataType();
		}

		/// <summary>
		/// Construct an instance of the <see cref="AramaicMorphologyInscriptionsDataType"/>.
		/// </summary>
		private AramaicMorphologyInscriptionsDataType()
			: base("in-morph+x-arc", new LanguageName("arc"))
		{
			// Parts of speech and field kinds come from the shared metadata and must be set before
			// Initialize.
			MorphDataTypeInfo mdti = MorphDataTypeUtility.GetInfo("in-morph+x-arc");
			SetPartsOfSpeechAndFieldKinds(mdti.PartsOfSpeech, mdti.FieldKinds);
			Initialize();
		}
	}
}
