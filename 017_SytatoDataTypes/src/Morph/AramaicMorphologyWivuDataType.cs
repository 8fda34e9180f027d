using Sytato.Utility;
using Sytato.DataTypes.ProtoBuf;
using System;

namespace Sytato.DataTypes.Morph
{
	/// <summary>
	/// This class implements <see cref="DataType"/> for the WIVU Aramaic morphological symbols.
	/// </summary>
	internal sealed class AramaicMorphologyWivuDataType : MorphWivuDataTypeBase
	{
		/// <summary>
		/// Creates an instance of the <see cref="AramaicMorphologyWivuDataType"/>.
		/// </summary>
		/// <param name="dtm">The data type manager this data type will be a part of.</param>
		/// <param name="strName">The data type to create. (must be "wivu-morph+x-arc")</param>
		[DataTypeCreate("90ea0c42-d44f-011b-96b5-ff3c38a47368", "wivu-morph+x-arc", Messages.DataType_AramaicMorph_WIVU, Messages.DataType_AramaicMorph_WIVU)]
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Only this exact name is accepted.
			if (strName != "wivu-morph+x-arc")
				throw new ArgumentException("strName");

			return new AramaicMorphologyWivuDataType();
		}

		/// <summary>
		/// Construct an instance of the <see cref="AramaicMorphologyWivuDataType"/>.
		/// </summary>
		private AramaicMorphologyWivuDataType()
			: base("wivu-morph+x-arc", new LanguageName("arc"))
		{
			// Parts of speech and field kinds come from the shared metadata and must be set before
			// Initialize.
			MorphDataTypeInfo mdti = MorphDataTypeUtility.GetInfo("wivu-morph+x-arc");
			SetPartsOfSpeechAndFieldKinds(mdti.PartsOfSpeech, mdti.FieldKinds);
			Initialize();
		}
	}
}
