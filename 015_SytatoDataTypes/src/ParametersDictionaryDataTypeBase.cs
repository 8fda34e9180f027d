/*
 * Serves as the base data type for references that hold a parameters dictionary. Both loaders
 * parse the dictionary from text, either a length-prefixed byte string or a string segment. They
 * pass it to DoCreateReference, which rejects sets that fail IsParameterSetValid. A saved string
 * is the type name, a dot and the dictionary text.
 */
using System;
using System.Collections.Generic;

using Sytato.Utility;

namespace Sytato.DataTypes
{
	public abstract class ParametersDictionaryDataTypeBase : StandardDataType<ParametersDictionaryReference>
	{
		protected ParametersDictionaryDataTypeBase(string strName) : base(strName)
		{
		}

        /// <summary>
        /// There is no fixed limit, since the sort key holds the dictionary text.
        /// </summary>
        public override int? MaxSortKeyLength
		{
			get
			{
				return null;
			}
		}


		protected virtual bool IsParameterSetValid(ParametersDictionary paramDict)
		{
			// By default only a non-empty set is valid, so an empty dictionary fails to load.
			return paramDict.Count > 0;
		}
		
		protected override ParametersDictionaryReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
		{
			ParametersDictionary paramDict = new ParametersDictionary(GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffset, out nBytesRead));
			return DoCreateReference(ThrowOnError.Yes, paramDict);
		}

		internal string SaveReferenceToString(ParametersDictionaryReference reference)
		{
			return Name + "." + SaveReferenceToStringData(reference);
		}
		
		protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
		{
			IFormatProvider provider = infoCulture.Culture.FormatCultureInfo;
			provider = GetTitleTableFormatProvider(style, infoCulture, provider);
			return provider;
		}
		
		protected virtual string SaveReferenceToStringData(ParametersDictionaryReference reference)
		{
            return reference.Parameters.ToString();
		}
		
		protected override ParametersDictionaryReference LoadReferenceFromStringData(StringSegment segData)
		{
			ParametersDictionary paramDict = new ParametersDictionary(segData.ToString());
			return DoCreateReference(ThrowOnError.Yes, paramDict);
		}

		protected override ParametersDictionaryReference BuildParsedReferenceCore(SortedList<string, object> listFields, Sytato.Globalization.Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
		{
			// No reference is built from parsed fields; null is returned for any input.
			return null;
        }

		private ParametersDictionaryReference DoCreateReference(Utility.ThrowOnError throws, Utility.ParametersDictionary paramDict)
		{
			// Both loaders pass ThrowOnError.Yes, so an invalid set there ends in FormatException;
			// with No the result is null.
			if (!this.IsParameterSetValid(paramDict))
			{
				if (throws == Utility.ThrowOnError.Yes)
					throw new FormatException(Messages.InvalidLoadReferenceFormat);
				else
					return null;
			}

			return new ParametersDictionaryReference(this, paramDict);
		}
	}
}
