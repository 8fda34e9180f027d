/*
 * Defines the data type whose values are MorphFieldReference objects, each naming a field of some
 * morph data type by two names. Loading from a string delegates to MorphFieldReference.FromData.
 * Loading from bytes reads the two length-prefixed strings that MorphFieldReference.SaveToBytes
 * writes. Rendering looks up the named morph data type in DataTypeManager.Instance to display the
 * field. The base class's generic parse, render-value, format-provider and build paths throw
 * InvalidOperationException for this type.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Sytato.Utility;
using LOC = Sytato.Globalization;
using NU = Sytato.Utility;

using ProtoBuf;

namespace Sytato.DataTypes.Morph
{
    public sealed class MorphFieldDataType : StandardDataType<MorphFieldReference>
    {
        private MorphFieldDataType(string strName)
            : base(strName)
        {
        }

        // Argument checking is done elsewhere.
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // Initialize is called on the new instance before it is handed out; the constructor is
            // private, so Create is the only way to obtain one.
            var dtNew = new MorphFieldDataType(strName);
            dtNew.Initialize();
            return dtNew;
        }

        #region overrides

        /// <summary>
        /// No fixed upper bound: the sort key carries the UTF-8 bytes of both names, so its length
        /// depends on them.
        /// </summary>
        public override int? MaxSortKeyLength
        {
            get { return null; }
        }

        protected override MorphFieldReference LoadReferenceFromStringData(StringSegment segData)
        {
            return MorphFieldReference.FromData(this, segData.ToString());
        }

        protected override MorphFieldReference LoadReferenceFromBytes(
            byte[] aby, int nOffset, out int nBytesRead)
        {
            // Reads the morph data type name first and the field name second, in the same order
            // SaveToBytes writes them; nBytesRead is the total length of both length-prefixed
            // strings.
            int nIndex = nOffset;
            int nSubBytesRead;

            string strMorphDataTypeName =
                Sytato.Utility.GetBytesUtility.GetStringFromLengthPrefixedBytes(
                    aby, nIndex, out nSubBytesRead);

            nIndex += nSubBytesRead;
            string strMorphFieldName =
                Sytato.Utility.GetBytesUtility.GetStringFromLengthPrefixedBytes(
                    aby, nIndex, out nSubBytesRead);

            nIndex += nSubBytesRead;
            nBytesRead = nIndex - nOffset;

            return new MorphFieldReference(this, strMorphDataTypeName, strMorphFieldName);
        }

        protected override MorphFieldReference ParseStandardReferenceCore(string strText,
            StandardDataTypeCultureInfo infoCulture,
            object context, StandardDataTypeParseSettings settings,
            out int nScore)
        {
            throw new InvalidOperationException();
        }

        protected override string RenderStandardReferenceCore(MorphFieldReference reference,
            StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style,
            object context)
        {
            string strMorphFieldValue = reference.MorphFieldName;

            // If no registered data type has this name, dt is null, both casts below fail, and the
            // method falls through to return the raw field name.
            DataType dt = DataTypeManager.Instance.DataTypes.GetValueOrDefault(
                reference.MorphDataTypeName);
            DataTypeFormatInfo fmt = dt == null ? null : dt.GetFormatInfo(infoCulture.Culture);

            var fmtMorph = fmt as IMorphFieldFormatInfo;
            if (fmtMorph != null)
            {
                // It's almost inconceivable that we wouldn't find it here...
                return fmtMorph.RenderMorphField(strMorphFieldValue) ?? String.Empty;
            }

            // For a string data type, the field name is wrapped as a string reference and rendered
            // in Display style whatever style was requested; if it cannot be wrapped, the raw name
            // is returned below.
            var dtString = dt as StringDataTypeBase;
            if (dtString != null)
            {
                // Assume "display" style.
                StringReference refT = dtString.TryCreateReference(strMorphFieldValue);
                if (refT != null)
                {
                    return fmt.RenderReference(refT, DataTypeRenderStyle.Display);
                }
            }

            return strMorphFieldValue;
        }

        protected override object[] GetRenderValuesForReference(MorphFieldReference reference)
        {
            throw new InvalidOperationException();
        }

        protected override IFormatProvider GetFormatProvider(
             StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
        {
            throw new InvalidOperationException();
        }

        protected override MorphFieldReference BuildParsedReferenceCore(
              SortedList<string, object> listFields,
              LOC.Culture culture,
              string strContextType, object context,
              StandardDataTypeParseSettings settings, ref int nScore)
        {
            throw new InvalidOperationException();
        }
        #endregion

        /// <summary>
        /// Prefixes this data type's Name to the ToData form, so with Name "X" and a reference to
        /// field "case" of "greek" the result is "X.greek.case".
        /// </summary>
        internal string SaveReferenceToString(MorphFieldReference reference)
        {
            return Name + "." + reference.ToData();
        }
    }
}
