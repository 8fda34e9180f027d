using System;
using Sytato.Utility;
using Sytato.DataTypes.ProtoBuf;

namespace Sytato.DataTypes.Morph
{
	/// <summary>
	/// This class implements <see cref="DataType"/> for the SESB Aramaic morphological symbols.
	/// </summary>
	internal sealed class AramaicMorphologySesbDataType : MorphSesbDataTypeBase
	{
		/// <summary>
		/// Creates an instance of the <see cref="AramaicMorphologySesbDataType"/>.
		/// </summary>
		/// <param name="dtm">The data type manager this data type will be a part of.</param>
		/// <param name="strName">The data type to create. (must be "sesb-morph+x-arc")</param>
		[DataTypeCreate("B91DE282-C726-4679-84C6-AAFBC84F0EFC", "sesb-morph+x-arc", Messages.DataType_AramaicMorph_Sesb, Messages.DataType_AramaicMorph_Sesb)]
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Only this exact name is accepted.
			if (strName != "sesb-morph+x-arc")
				throw new ArgumentException("strName");

			return new AramaicMorphologySesbDataType();
		}

		/// <summary>
		/// Construct an instance of the <see cref="AramaicMorphologySesbDataType"/>.
		/// </summary>
		private AramaicMorphologySesbDataType()
			: base("sesb-morph+x-arc", new LanguageName("arc"))
		{
			// Parts of speech and field kinds come from the shared metadata and must be set before
			// Initialize.
			MorphDataTypeInfo mdti = MorphDataTypeUtility.GetInfo("sesb-morph+x-arc");
			SetPartsOfSpeechAndFieldKinds(mdti.PartsOfSpeech, mdti.FieldKinds);
			Initialize();
		}
	}
}
