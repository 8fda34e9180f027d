/*
 * Base for data types whose values pair a bible point with an optional addition string. The bible
 * part is handled by a BibleDataType that is looked up by name when the type's specialized XML
 * info is read. CreateReference throws on a bad string and TryCreateReference returns null, and
 * both go through a subclass's TryCreateReferenceCore. Byte data is read as a bible reference,
 * sized from its bit header, followed by an optional length-prefixed addition string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Sytato.DataTypes.Bible;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Verify=Sytato.Utility.Verify;

namespace Sytato.DataTypes
{
	public abstract class ApparatusDataTypeBase : StandardDataType<ApparatusReference>
	{
		protected ApparatusDataTypeBase(string strName) : base(strName) {}
		
		public BibleDataType BibleDataType { get { return m_dtBible; } }
		
		/// <summary>
		/// Null or empty input also throws here, because TryCreateReference returns null for it
		/// before any subclass parsing runs.
		/// </summary>
		public ApparatusReference CreateReference(string strValue)
		{
			ApparatusReference refValue = TryCreateReference(strValue);
			if (refValue == null)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", strValue));
			return refValue;
		}
		
		public ApparatusReference TryCreateReference(string strValue)
		{
			if (StringUtility.IsNullOrEmpty(strValue))
				return null;
			return TryCreateReferenceCore(strValue);
		}
		
		protected abstract ApparatusReference TryCreateReferenceCore(string strValue);
		
		/// <summary>
		/// Sealed so that string data always goes through CreateReference, where a bad string
		/// throws FormatException instead of yielding null.
		/// </summary>
		protected sealed override ApparatusReference LoadReferenceFromStringData(StringSegment segData)
		{
			return CreateReference(segData.ToString());
		}
		
		/// <summary>
		/// The bit header is only peeked at to size the bible reference. The bytes copied
		/// afterwards still start at nOffset, so LoadReference sees the header as well.
		/// </summary>
		protected override ApparatusReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
		{
			nBytesRead = 0;
			int nReferenceLength = 0;
			using (System.IO.Stream streamObject = new MemoryStream(aby, nOffset, aby.Length - nOffset))
			{
				using (BitReader brIter = new BitReader(streamObject))
				{
					if (nOffset + 2 > aby.Length)
						throw new FormatException();
					// point key
					int nCharacterCount = brIter.ReadInt32(5);  // max of 24 characters
					if (nCharacterCount < 0 || nCharacterCount > 24)
						throw new FormatException();
					int nFullBytes = nCharacterCount/5;
					int nRemainderBits = nCharacterCount%5;
					int nMacro = brIter.ReadInt32(2);
					if (nMacro < 0 || nMacro > 2)
						throw new FormatException();

					int nScopeFlag = brIter.ReadBit();
					if (nScopeFlag != 0)
						throw new FormatException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "The bible reference must be a point."));

					// The length starts at 2 bytes. It adds 2 when there are exactly 3 full groups
					// of five characters and 1 for any other nonzero count. When there are full
					// groups and a remainder, it adds 1 more, plus remainder minus 2 for a
					// remainder above 1. Last comes the macro value. For 12 characters and macro
					// 1: 2 + 1 + 1 + 0 + 1 = 5 bytes.
					nReferenceLength += 2;
					
					if (nFullBytes != 0)
					{
						nReferenceLength += nFullBytes-1==2 ? 2 : 1;
						if (nRemainderBits != 0)
						{
							++nReferenceLength;
							if (nRemainderBits != 1)
								nReferenceLength += nRemainderBits - 2;
						}
					}
					
					nReferenceLength += nMacro;
							
					if (nOffset + nReferenceLength > aby.Length)
						throw new FormatException();
				}
			}

			// Bible reference
			byte[] abyForReference = new byte[nReferenceLength];
			Array.Copy(aby, nOffset, abyForReference, 0, nReferenceLength);
			BibleReference bibleReference = m_dtBible.LoadReference(abyForReference);
			nBytesRead += nReferenceLength;
			
			// Addition value
			string strAdditionValue = string.Empty;
			// Bytes left after the bible reference hold the addition string, and none left means
			// an empty addition.
			if (nOffset + nBytesRead < aby.Length)
			{
				int nAdditionValueBytesRead;
				strAdditionValue = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffset + nBytesRead, out nAdditionValueBytesRead);
				nBytesRead += nAdditionValueBytesRead;
			}
				
			return new ApparatusReference(this, bibleReference, strAdditionValue);
		}
		
		protected override object[] GetRenderValuesForReference(ApparatusReference reference)
		{
			int nTitleNumber;
			// Slot 2 holds the addition as an int when it parses as one, otherwise the raw string;
			// slot 0 is always empty and slot 1 is the bible reference.
			if (!int.TryParse(reference.AdditionValue, out nTitleNumber))
				return new object[] { string.Empty, reference.BibleReference, reference.AdditionValue };
			return new object[] { string.Empty, reference.BibleReference, nTitleNumber };
		}
		
		protected override string DetermineRenderCase(ApparatusReference point)
		{
			// An empty addition selects the BibleReferenceOnly render case; any other addition
			// uses the default case name, the empty string.
			return point.AdditionValue.Length == 0 ? c_strBibleReferenceOnlyCase : string.Empty;
		}
		
		protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
		{
			// Each provider wraps the one before it, so the bible reference provider ends up
			// outermost and the culture's own format info innermost.
			IFormatProvider provider = infoCulture.Culture.FormatCultureInfo;
			provider = AlphabeticNumerals.GetFormatProvider(provider);
			provider = GetTitleTableFormatProvider(style, infoCulture, provider);
			provider = GetBibleReferenceFormatProvider(style, infoCulture.Culture, provider);
			return provider;
		}
		
		protected override ApparatusReference BuildParsedReferenceCore(SortedList<string, object> listFields, Sytato.Globalization.Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
		{
			object obValue;
			if (!listFields.TryGetValue("BibleReference", out obValue))
				return null;
			string strBibleReference = obValue as string;
			if (StringUtility.IsNullOrEmpty(strBibleReference))
				return null;
			BibleReference bibleReference = (BibleReference)BibleDataType.GetFormatInfo(culture).ParseReference(strBibleReference);
			if (bibleReference == null)
				return null;
				
			if (!listFields.TryGetValue("AdditionValue", out obValue))
				return null;
			// An int addition of 0 becomes the empty string and any other int its digits. A value
			// that is neither a string nor an int makes the cast throw.
			string strAdditionValue = obValue is string ? (string)obValue : (((int)obValue) == 0 ? string.Empty : ((int)obValue).ToString());
			if (strAdditionValue == null)
				return null;
			
			return new ApparatusReference(this, bibleReference, strAdditionValue);
		}
		
		protected override void ReadSpecializedDataTypeInfo(IEnumerator<XmlReader> seqInfo)
		{
			// Must run before anything that reads m_dtBible, including deserializing an
			// ApparatusReference. The enumerator is left on the element after bible-data-type, and
			// Verify requires that one exists.
			XmlReader xr = seqInfo.Current;
			Verify.IsTrue(xr.LocalName == "bible-data-type");
			m_dtBible = (BibleDataType)DataTypeManager.Instance.DataTypes[xr.GetAttribute("name", string.Empty)];
			Verify.IsTrue(seqInfo.MoveNext());
		}
		
		public override int? MaxSortKeyLength { get { return null; } }
		
		private const string c_strBibleReferenceOnlyCase = "BibleReferenceOnly";
		
		private BibleDataType m_dtBible = null;
	}
}
