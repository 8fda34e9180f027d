/*
 * Builds and reads MorphFieldReference values that point into a named morph data type, either at a
 * part of speech, at a field kind, or at one value of a field kind. Factory methods turn
 * MorphPartOfSpeech, MorphFieldKind and MorphFieldValue objects into a pair of morph type name and
 * dotted field name, and CreateReference checks that both are non-empty. The same pair is loaded
 * back from text through MorphFieldReference.FromData, and from bytes as two length-prefixed
 * strings in the order MorphFieldReference.SaveToBytes writes them. Rendering looks up the
 * referenced morph type by name in the global DataTypeManager and lets its format info display the
 * field name, falling back to the raw name.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

#endregion

namespace Sytato.DataTypes.Morph
{

    /// <summary>
    /// References of this type hold only names, not the morph objects, which is why rendering has
    /// to look the morph type up again by name.
    /// </summary>
    public sealed class MorphFieldDataType : StandardDataType<MorphFieldReference>
    {

        /// <summary>
        /// The manager argument is not used; Initialize runs here on the new instance rather than
        /// in the private constructor.
        /// </summary>
        new public static DataType Create(DataTypeManager dtm, string strName)
        {
            MorphFieldDataType dt = new MorphFieldDataType(strName);
            dt.Initialize();
            return dt;
        }

        public MorphFieldReference CreatePartOfSpeechReference(MorphPartOfSpeech speech)
        {
            // A part-of-speech reference carries the bare part name, e.g. "noun", because
            // MakeDataString drops the null value name.
            return CreateReference(speech.DataType.Name, MakeDataString(speech.Name, null));
        }

        public MorphFieldReference CreateFieldKindReference(MorphFieldKind kind)
        {
            // A field-kind reference has the same shape, just the kind name, e.g. "gender".
            return CreateReference(kind.DataType.Name, MakeDataString(kind.Name, null));
        }

        public MorphFieldReference CreateFieldValueReference(MorphFieldValue value)
        {
            // A value reference joins kind and value, e.g. "gender" and "masculine" give
            // "gender.masculine", which keeps equally named values of different kinds apart.
            return CreateReference(value.FieldKind.DataType.Name, MakeDataString(value.FieldKind.Name, value.Name));
        }

        public override int? MaxSortKeyLength
        {
            // Null means no fixed upper bound, since the key holds two names of any length.
            get { return null; }
        }

        protected override MorphFieldReference LoadReferenceFromStringData(StringSegment segData)
        {
            // The text is split at its first dot into morph type name and field name; FromData
            // throws FormatException on a missing dot or an empty part.
            return MorphFieldReference.FromData(this, segData.ToString());
        }

        protected override MorphFieldReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
        {
            // nOffsetT walks forward past each string; its distance from the start offset is
            // reported as bytes read, so the caller can continue right after this reference.
            int nOffsetT = nOffset;
            int nBytesReadT;
            string strMorphDataTypeName = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffsetT, out nBytesReadT);
            nOffsetT += nBytesReadT;
            string strMorphFieldName = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffsetT, out nBytesReadT);
            nOffsetT += nBytesReadT;
            nBytesRead = nOffsetT - nOffset;
            // The constructor is called directly, so names read from bytes skip the non-empty
            // checks that CreateReference applies.
            return new MorphFieldReference(this, strMorphDataTypeName, strMorphFieldName);
        }

        protected override MorphFieldReference ParseStandardReferenceCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
        {
            // Parsing from display text is not supported here and always throws.
            throw new InvalidOperationException();
        }

        protected override string RenderStandardReferenceCore(MorphFieldReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
        {
            string strMorphFieldName = reference.MorphFieldName;
            // The lookup goes through the global DataTypeManager.Instance by the stored name; an
            // unknown name falls through to returning the raw field name.
            DataType dtMorph = DictionaryUtility.GetValueOrDefault(DataTypeManager.Instance.DataTypes, reference.MorphDataTypeName);
            if (dtMorph == null)
            {
                return strMorphFieldName;
            }
            DataTypeFormatInfo fmt = dtMorph.GetFormatInfo(infoCulture.Culture);
            {
                // First choice: a morph type whose format info renders its own fields; a null
                // result becomes an empty string instead of falling through to the later routes.
                IMorphFieldFormatInfo fmtMorphField = fmt as IMorphFieldFormatInfo;
                if (fmtMorphField != null)
                {
                    return fmtMorphField.RenderMorphField(strMorphFieldName) ?? string.Empty;
                }
            }
            {
                // Second choice: if the morph type is string-based and accepts the field name as a
                // value, that string reference is rendered in Display style, whatever style was
                // requested.
                StringDataTypeBase dtString = dtMorph as StringDataTypeBase;
                if (dtString != null)
                {
                    StringReference refString = dtString.TryCreateReference(strMorphFieldName);
                    if (refString != null)
                    {
                        return fmt.RenderReference(refString, DataTypeRenderStyle.Display);
                    }
                }
            }
            // Neither route applied, so the stored field name, such as "gender.masculine", is
            // shown as is.
            return strMorphFieldName;
        }

        protected override IEnumerable<RichTextElement> RenderRichTextStandardReferenceCore(MorphFieldReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
        {
            // Wraps the plain rendering in a single run tagged with the culture's language, so
            // rich and plain output carry the same text.
            return ListUtility.CreateReadOnlyCollection(
                new RichTextElement[] {
					new RichTextRun {
						Text = RenderStandardReferenceCore(reference, infoCulture, style, context),
						Language = infoCulture.Culture.LanguageName,
					},
				}
            );
        }

        protected override object[] GetRenderValuesForReference(MorphFieldReference reference)
        {
            throw new InvalidOperationException();
        }

        protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
        {
            throw new InvalidOperationException();
        }

        protected override MorphFieldReference BuildParsedReferenceCore(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
        {
            throw new InvalidOperationException();
        }

        internal string SaveReferenceToString(MorphFieldReference reference)
        {
            // Prefixes this type's own name, giving Name followed by e.g.
            // ".in-morph+se.gender.masculine".
            return Name + "." + reference.ToData();
        }

        internal MorphFieldReference CreateReference(string strMorphDataTypeName, string strMorphFieldName)
        {
            // Null and "" are rejected alike, each with an ArgumentException naming the offending
            // parameter.
            if (StringUtility.IsNullOrEmpty(strMorphDataTypeName))
            {
                throw new ArgumentException("Morph data type name must be non-empty.", "strMorphDataTypeName");
            }
            if (StringUtility.IsNullOrEmpty(strMorphFieldName))
            {
                throw new ArgumentException("Morph field name must be non-empty.", "strMorphFieldName");
            }
            return new MorphFieldReference(this, strMorphDataTypeName, strMorphFieldName);
        }

        private MorphFieldDataType(string strName)
            : base(strName)
        {
        }

        private static string MakeDataString(string strFieldKindName, string strFieldValueName)
        {
            // A null or empty value name yields just the kind or part name; otherwise the two are
            // joined with a dot.
            if (string.IsNullOrEmpty(strFieldValueName))
            {
                return strFieldKindName;
            }
            else
            {
                return strFieldKindName + "." + strFieldValueName;
            }
        }

    }

}
