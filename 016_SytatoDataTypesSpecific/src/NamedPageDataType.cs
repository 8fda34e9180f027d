/*
 * Stores named page references as plain strings. Any value is accepted and wrapped in a
 * NamedPageReference. Saved data is URL-style encoded with the settings below and decoded with the
 * same settings on load, so control characters survive the round trip.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	public class NamedPageDataType : StringDataTypeBase
	{
        public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dt = new NamedPageDataType(strName);
			dt.Initialize();
			return dt;
		}

        protected override string SaveReferenceToStringData(StringReference reference)
		{
			return UrlEncoding.Encode(reference.Value, s_encodeSettings);
		}

        protected override StringReference LoadReferenceFromStringData(StringSegment segData)
		{
			return CreateReference(UrlEncoding.Decode(segData.ToString(), s_encodeSettings));
		}

		protected override StringReference TryCreateReferenceCore(string strValue)
		{
			return new NamedPageReference(this, strValue);
		}

		protected override bool UseParseForUri { get { return true; } }
		protected override bool UseSaveToStringForUri { get { return false; } }

		private NamedPageDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Encoded bytes are written with a '$' prefix and spaces as '+', and the predicate selects
		/// characters 0x00 through 0x1F for encoding. Saving and loading share this one instance,
		/// so the two directions always agree.
		/// </summary>
		private static readonly UrlEncodingSettings s_encodeSettings = new UrlEncodingSettings
		{
			EncodedBytePrefixChar = '$',
			EncodedSpaceChar = '+',
			ShouldEncodeChar = ch => ch >= (char)0 && ch <= (char)0x1F
		};
	}
}
