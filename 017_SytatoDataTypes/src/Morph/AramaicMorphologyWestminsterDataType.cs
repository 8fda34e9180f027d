using System;
using Sytato.Utility;
using Sytato.DataTypes.ProtoBuf;

namespace Sytato.DataTypes.Morph
{
	/// <summary>
	/// This class implements <see cref="DataType"/> for the Westminster Aramaic morphological symbols.
	/// </summary>
	internal sealed class AramaicMorphologyWestminsterDataType : MorphWestminsterDataTypeBase
	{
		/// <summary>
		/// Creates an instance of the <see cref="AramaicMorphologyWestminsterDataType"/>.
		/// </summary>
		/// <param name="dtm">The data type manager this data type will be a part of.</param>
		/// <param name="strName">The data type to create. (must be "lls-morph+x-arc")</param>
		[DataTypeCreate("90ea0c40-d44f-011b-96b5-ff3c38a47368", "lls-morph+x-arc", Messages.DataType_AramaicMorph_Westminster, Messages.DataType_AramaicMorph_Westminster)]
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Only this exact name is accepted.
			if (strName != "lls-morph+x-arc")
				throw new ArgumentException("strName");

			return new AramaicMorphologyWestminsterDataType();
		}

		/// <summary>
		/// Construct an instance of the <see cref="AramaicMorphologyWestminsterDataType"/>.
		/// </summary>
		private AramaicMorphologyWestminsterDataType()
			: base("lls-morph+x-arc", new LanguageName("arc"))
		{
			// Parts of speech and field kinds come from the shared metadata and must be set before
			// Initialize.
			MorphDataTypeInfo mdti = MorphDataTypeUtility.GetInfo("lls-morph+x-arc");
			SetPartsOfSpeechAndFieldKinds(mdti.PartsOfSpeech, mdti.FieldKinds);
			Initialize();
		}
	}
}
