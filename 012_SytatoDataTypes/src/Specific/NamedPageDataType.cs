/*
 * Defines a string page data type whose references carry a page name as free text. Values are
 * stored through URL-style encoding with this type's own settings and decoded with the same
 * settings on load. Creating a reference yields a NamedPageReference, and citation output puts the
 * long rendering under "pg".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.Specific
{
    public class NamedPageDataType : StringDataTypeBase
    {
        /// <summary>
        /// Flags only characters 0 through 31 for encoding, with '$' as the encoded-byte prefix and
        /// '+' for spaces. Save and load both use this object, so changing it changes how existing
        /// stored data decodes.
        /// </summary>
        private static readonly UrlEncodingSettings s_encodeSettings = new UrlEncodingSettings()
        {
            EncodedBytePrefixChar = '$',
            EncodedSpaceChar = '+',
            ShouldEncodeChar = ch => ch >= 0 && ch <= 31
        };

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            NamedPageDataType dt = new NamedPageDataType(strName);
            dt.Initialize();
            return dt;
        }

        public override bool SupportsCitationFields { get { return true; } }

        protected override ReadOnlyDictionary<string, string> ConvertStandardReferenceToCitationFieldsCore(
            StringReference reference, StandardDataTypeCultureInfo infoCulture)
        {
            return new ReadOnlyDictionary<string, string>(new Dictionary<string, string>() 
            {
                { "pg", RenderPoint(reference, null, infoCulture, DataTypeRenderStyle.Long, null) },
            });
        }

        protected override string SaveReferenceToStringData(StringReference reference)
        {
            return UrlEncoding.Encode(reference.Value, s_encodeSettings);
        }

        protected override StringReference LoadReferenceFromStringData(StringSegment segData)
        {
            // The decoded text goes through CreateReference rather than straight to the
            // constructor, so loading follows the base creation path.
            return CreateReference(UrlEncoding.Decode(segData.ToString(), s_encodeSettings));
        }

        protected override StringReference TryCreateReferenceCore(string strValue)
        {
            // Builds the reference from the string without checking the value here.
            return new NamedPageReference(this, strValue);
        }

        private NamedPageDataType(string strName)
            : base(strName)
        {
        }
    }

    [Serializable]
    public sealed class NamedPageReference : StringReference
    {
        /// <summary>
        /// Internal, so references are built by the data type rather than by outside callers.
        /// </summary>
        internal NamedPageReference(StringDataTypeBase dt, string strValues)
            : base(dt, strValues)
        {
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        private NamedPageReference(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
