using System;
using Sytato.Utility;
using Sytato.DataTypes.ProtoBuf;

namespace Sytato.DataTypes.Morph
{
	/// <summary>
	/// This class implements <see cref="DataType"/> for the morphological symbols
	/// used in a translation between mapped from syntactical categories in the
	/// Aramaic by Andersen-Forbes in the Aramaic Old Testament
	/// </summary>
	internal sealed class AramaicMorphologyAndersenForbesDataType : MorphDataType
	{
		/// <summary>
		/// Creates an instance of the <see cref="AramaicMorphologyAndersenForbesDataType"/>.
		/// </summary>
		/// <param name="dtm">The data type manager this data type will be a part of.</param>
		/// <param name="strName">The data type to create. (must be "af-morph+x-arc")</param>
		[DataTypeCreate("68206076-88f2-4eaf-b979-e1e7f24f5c0b", "af-morph+x-arc", Messages.DataType_AramaicMorph_AF, Messages.DataType_AramaicMorph_AF)]
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// One instance serves only this exact name; any other name is rejected.
			if (strName != "af-morph+x-arc")
				throw new ArgumentException("strName");

			return new AramaicMorphologyAndersenForbesDataType();
		}

		/// <summary>
		/// Construct an instance of the <see cref="AramaicMorphologyAndersenForbesDataType"/>.
		/// </summary>
		private AramaicMorphologyAndersenForbesDataType()
			: base("af-morph+x-arc", "af", new LanguageName("arc"))
		{
			// Parts of speech and field kinds must be set from the shared metadata before
			// Initialize runs.
			MorphDataTypeInfo mdti = MorphDataTypeUtility.GetInfo("af-morph+x-arc");
			SetPartsOfSpeechAndFieldKinds(mdti.PartsOfSpeech, mdti.FieldKinds);
			Initialize();
		}
	}
}
