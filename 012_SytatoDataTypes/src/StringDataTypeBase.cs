using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;

using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DataTypes
{
	/// <summary>
	/// <para>A simple data type that only uses a single string value as its reference.</para>
	/// <para>Use <see cref="StringReference" /> as the reference type.</para>
	/// </summary>
	public abstract class StringDataTypeBase : StandardDataType<StringReference>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="StringDataTypeBase" /> class.
		/// </summary>
		/// <param name="strName">The name of the data type.</param>
		protected StringDataTypeBase(string strName)
			: base(strName)
		{
		}
		#endregion

		/// <summary>
		/// Attempts to forcefully create a new instance of a reference to this data type.
		/// </summary>
		/// <param name="strValue">The string to convert from.</param>
		/// <returns>
		/// A new instance of a reference to this data type created from an instance of the appropriate type.
		/// </returns>
		/// <exception cref="FormatException">Thrown if the value is not of a valid format.</exception>
		/// <seealso cref="TryCreateReference(string)" />
		public StringReference CreateReference(string strValue)
		{
			// This is the throwing form of TryCreateReference. The message ends with the rejected
			// value in quotes, for example Value:"abc", so the failing input shows up in logs.
			StringReference refResult = TryCreateReference(strValue);

			if (refResult == null)
			{
				throw new FormatException(Messages.InvalidLoadReferenceFormat +
					StringUtility.FormatInvariant(" Value:\"{0}\"", strValue));
			}

			return refResult;
		}

		/// <summary>
		/// Attempts to create a new instance of a reference to this data type and return null if it fails.
		/// </summary>
		/// <param name="strValue">The string to convert from.</param>
		/// <returns>
		/// A new instance of a reference to this data type created from an instance of the appropriate type.
		/// </returns>
		/// <seealso cref="CreateReference(string)" />
		public StringReference TryCreateReference(string strValue)
		{
			// Regex match takes priority
			if (null != m_regexValue && !m_regexValue.IsMatch(strValue))
			{
				// When a regex is configured, it is the only gate. A value that matches is passed
				// on even if it is empty, and the null/empty check below is skipped.
				return null;
			}

			// If there is no regex, ensure the string is not null/empty.
			if (m_regexValue == null && StringUtility.IsNullOrEmpty(strValue))
			{
				// Without a regex, null and empty values stop here, so TryCreateReferenceCore
				// never receives them.
				return null;
			}

			// The core may still return null for values it rejects, so callers must handle null
			// even after both checks pass.
			return TryCreateReferenceCore(strValue);
		}

		/// <summary>
		/// Gets the length, in bytes, of the longest key that will be created from any instance of this data type.
		/// </summary>
		/// <value>The length, in bytes, if available, otherwise null.</value>
		public override int? MaxSortKeyLength
		{
			get
			{
				// We don't know.
				return null;
			}
		}

		/// <summary>
		/// Returns a reference constructed from given string data.
		/// </summary>
		/// <param name="strValue">The string to convert from.</param>
		/// <returns>
		/// A new instance of a reference to this data type created from an instance of the appropriate type.
		/// </returns>
		/// <exception cref="FormatException">Thrown if the value is not of a valid format.</exception>
		protected abstract StringReference TryCreateReferenceCore(string strValue);

		/// <summary>
		/// Converts a reference into an equivalent string representation.
		/// </summary>
		/// <param name="reference">A valid reference to this data type.</param>
		/// <returns>
		/// The equivalent string representation of the given reference.
		/// </returns>
		protected virtual string SaveReferenceToStringData(StringReference reference)
		{
			// This is the bare value with no data type name. SaveReferenceToString adds the name
			// and the dot.
			return reference.Value;
		}

		/// <summary>
		/// Gets the format provider for rendering this data type.
		/// </summary>
		/// <param name="infoCulture">The culture to render to.</param>
		/// <param name="style">The rendering style choice.</param>
		/// <returns>The cached format provider object.</returns>
		protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
		{
			// We do our own formatting
			IFormatProvider fsp = infoCulture.Culture.FormatCultureInfo;

			// Check for a preferred 'title table' and override appropriately
			fsp = GetTitleTableFormatProvider(style, infoCulture, fsp);

			// Fallback to default
			return fsp;
		}

		/// <summary>
		/// Converts a given reference into an object array that can be formatted into a string.
		/// </summary>
		/// <param name="reference">A reference, or value list if necessary.</param>
		/// <returns>
		/// The formattable object array.
		/// </returns>
		protected override object[] GetRenderValuesForReference(StringReference reference)
		{
			// We ignore 'Style' fields, so we need to set the one that we're formatting.
			// No localization.  Format with ourselves, since data types are not to be localized.
			return new object[] { "", reference.Value };
		}

		/// <summary>
		/// Creates a reference from a string.
		/// </summary>
		/// <param name="segData">The string to convert.</param>
		/// <returns>
		/// A new reference for this data type, constructed from the given string.
		/// </returns>
		protected override StringReference LoadReferenceFromStringData(StringSegment segData)
		{
			// Parse it through the formal route as well
			return CreateReference(segData.ToString());
		}

		/// <summary>
		/// Reads data type XML-based information.
		/// </summary>
		/// <param name="seqInfo">A sequence that contains all the 'data-type' elements that were not read in already.</param>
		protected override void ReadSpecializedDataTypeInfo(IEnumerator<XmlReader> seqInfo)
		{
			// The "value-regex" element is only consumed when it is the current element. Otherwise
			// the enumerator is left where it is for other readers.
			if (seqInfo.Current.LocalName == "value-regex")
			{
				using (XmlReader xr = seqInfo.Current)
				{
					// Disposing the reader once its content is read keeps it from being reused for
					// later elements.
					string strRegex = xr.ReadElementContentAsString();

					// With IgnorePatternWhitespace, unescaped spaces and # comments in the
					// configured pattern are ignored, so a literal space must be escaped. IsMatch
					// succeeds on any substring, so the pattern needs ^ and $ to constrain the
					// whole value.
					m_regexValue = new Regex(strRegex, RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
				}

				// This moves past the consumed element, and the check expects another element to
				// follow it.
				Verify.IsTrue(seqInfo.MoveNext());
			}
		}

		/// <summary>
		/// Builds a formal reference from an array of fields.
		/// </summary>
		/// <param name="listFields">The fields.</param>
		/// <param name="culture">The culture involved.</param>
		/// <param name="strContextType">The type of the context, if there is one.</param>
		/// <param name="context">The context itself, if there is one.</param>
		/// <param name="settings">Settings that affect the behavior of parsing.</param>
		/// <param name="nScore">A score that will be set by each type based on how well it matches the fields</param>
		/// <returns>
		/// An instance of the appropriate reference.
		/// </returns>
		protected override StringReference BuildParsedReferenceCore(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
		{
			object objValue;
			// No "value" field means no reference. nScore is left unchanged on every path through
			// this method.
			if (!listFields.TryGetValue("value", out objValue))
			{
				return null;
			}

			string strValue = objValue as string;
			// A value that is not a string, or is empty, is rejected here, before any regex is
			// applied.
			if (String.IsNullOrEmpty(strValue))
			{
				return null;
			}

			// Parsed references go through the same regex and core validation as directly created
			// ones.
			return TryCreateReference(strValue);
		}

		/// <summary>
		/// Converts a <see cref="byte" /> array into an equivalent reference using the given offset in the <paramref name="aby" /> array.
		/// </summary>
		/// <param name="aby">A byte array of data.</param>
		/// <param name="nOffset">The offset in <paramref name="aby" /> to read, and updated to where the method left off.</param>
		/// <param name="nBytesRead">The amount of bytes read from the buffer.</param>
		/// <returns>
		/// A reference constructed from the given data array.
		/// </returns>
		/// <exception cref="System.FormatException"><paramref name="aby" /> did not contain a valid encoding of this data type.</exception>
		protected sealed override StringReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
		{
			try
			{
				// Any failure, whether from reading the length prefix or from validating the
				// value, surfaces as a FormatException with the original exception kept as inner.
				// Callers therefore only need to catch one type.
				return CreateReference(GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffset, out nBytesRead));
			}
			catch (Exception ex)
			{
				throw new FormatException(Messages.InvalidLoadReferenceFormat, ex);
			}
		}

		internal string SaveReferenceToString(StringReference reference)
		{
			// The result is the data type name, a dot, then the saved value. For example, a type
			// named "bk" with value "#12" gives "bk.#12".
			return this.Name + "." + SaveReferenceToStringData(reference);
		}

		/// <summary>
		/// Validates against a regex that evaluates before branching to type-specific creation.
		/// </summary>
		private Regex m_regexValue;
	}
}
