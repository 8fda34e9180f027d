/*
 * Registers "lls-morph+he" (language "he") through MorphWestminsterDataTypeBase, which supplies
 * analysis "lls" and all code normalization. Parts of speech and field kinds come from
 * MorphDataTypeUtility, and Initialize runs last.
 */
namespace Sytato.DataTypes.Morph
{
    using System;
    using Utility;
    using ProtoBuf;

    internal sealed class HebrewMorphologyWestminsterDataType : MorphWestminsterDataTypeBase
    {
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            if ("lls-morph+he" != strName)
                throw new ArgumentException("strName");

            return new HebrewMorphologyWestminsterDataType();
        }

        HebrewMorphologyWestminsterDataType() : base("lls-morph+he", new LanguageName("he"))
        {
            MorphDataTypeInfo dataTypeInfo = MorphDataTypeUtility.GetInfo("lls-morph+he");
            SetPartsOfSpeechAndFieldKinds(dataTypeInfo.PartsOfSpeech, dataTypeInfo.FieldKinds);
            Initialize();
        }
    }
}
