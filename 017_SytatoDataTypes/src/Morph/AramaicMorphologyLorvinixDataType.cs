using Sytato.Utility;
using Sytato.DataTypes.ProtoBuf;
using System;

namespace Sytato.DataTypes.Morph
{
	/// <summary>
	/// This class implements <see cref="DataType"/> for the Aramaic morphological symbols derived from the Lorvinix analysis of the Aramaic portions of the Old Testament
	/// </summary>
	internal sealed class AramaicMorphologyLorvinixDataType : MorphDataType
    {
        /// <summary>
        /// Fixes problems with loaded codes from gzipped bytes.
        /// </summary>
        /// <remarks>
        /// In this case we had two issues. First, some tags used by highlights do not fit the specification laid out
        /// by the morphology data type. As a result, we try to normalize them to something that does make sense (otherwise
        /// we'll get a stack overflow.)
        /// Second, at some point the count of the number of params for verbs was changed. We fix that here instead of
        /// changing everyone's link tags, highlight tags, and annotation tags.
        /// </remarks>
        /// <param name="strCodes">The codes to fix.</param>
        protected override void FixCodesLoadedFromBytes(ref string strCodes)
        {
            string strError = null;
            // If the short form fails to parse, the list is null and the codes are left as they
            // were.
            var pmfeList = MorphDataTypeUtility.ShortFormParse(strCodes, ref strError);
            if (pmfeList != null)
            {
                // Eight-field verb codes get a ninth "none" field appended so that older stored
                // tags match the current verb field count. This assumes strCodes is not empty.
                if (strCodes[0] == 'V' && pmfeList.Count == 8)
                    pmfeList.Insert(8, MorphDataTypeUtility.ParsedMorphFieldNone);
                // Even codes that did not change are rewritten through ConvertToCodes, which
                // normalises them.
                strCodes = MorphDataTypeUtility.ConvertToCodes(pmfeList);
            }
        }

		/// <summary>
		/// Creates an instance of the <see cref="AramaicMorphologyLorvinixDataType"/>.
		/// </summary>
		/// <param name="dtm">The data type manager this data type will be a part of.</param>
		/// <param name="strName">The data type to create. (must be "lbs-morph+arc")</param>
		[DataTypeCreate("E0C838DC-E0D7-443f-A974-D8AB7C8D2F5B", "lbs-morph+arc", Messages.DataType_AramaicMorph_LORVINIX, Messages.DataType_AramaicMorph_LORVINIX)]
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Only this exact name is accepted.
			if (strName != "lbs-morph+arc")
				throw new ArgumentException("strName");
			return new AramaicMorphologyLorvinixDataType();
		}

		/// <summary>
		/// Constructs an instance of the <see cref="AramaicMorphologyLorvinixDataType"/> class.
		/// </summary>
		private AramaicMorphologyLorvinixDataType()
			: base("lbs-morph+arc", "lbs", new LanguageName("arc"))
		{
			// Metadata must be applied before Initialize.
			MorphDataTypeInfo mdti = MorphDataTypeUtility.GetInfo("lbs-morph+arc");
			SetPartsOfSpeechAndFieldKinds(mdti.PartsOfSpeech, mdti.FieldKinds);
			Initialize();
		}
	}
}
