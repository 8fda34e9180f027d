/*
 * Implements the label data type, whose references are a class name with optional named properties
 * written as text such as "Noun { case: nom, acc; plural }". Parsing turns that text into a
 * LabelReference holding URL-encoded key=value pairs joined by "|". Rendering writes the class
 * name and properties back in the same brace syntax.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Sytato.Globalization;
using Sytato.Utility;
using Sytato.DataTypes.Utility;
using System.Linq;

namespace Sytato.DataTypes.Specific
{
	public sealed class LabelDataType : StandardDataType<LabelReference>
	{
		// Public
		public static DataType Create(DataTypeManager dtm, String name)
		{
			LabelDataType labelDataType = new LabelDataType(name);
			labelDataType.Initialize();
			return labelDataType;
		}

		public override Nullable<Int32> MaxSortKeyLength
		{
			get
			{
				return null;
			}
		}

		protected override LabelReference LoadReferenceFromStringData(StringSegment segData)
		{
			return LabelReference.FromData(segData.ToString());
		}

		protected override LabelReference LoadReferenceFromBytes(Byte[] aby, Int32 nOffset,
			out Int32 nBytesRead)
		{
			return LabelReference.FromData(GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffset, out nBytesRead));
		}

		// protected
		protected override String RenderStandardReferenceCore(LabelReference reference,
			StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style,
			Object context)
		{
			StringBuilder rendering = new StringBuilder();
			rendering.Append(reference.ClassName);
			// Braces are written only when there are properties, so a bare class name renders as
			// just the name; properties are separated by "; " as the parser expects.
			if (reference.Properties.Count > 0)
			{
				rendering.Append(" { ");
				rendering.Append(StringUtility.Join(reference.Properties.Select(property => property.Name + ": " + property.GetRenderedForm(infoCulture.Culture)), "; "));
				rendering.Append(" }");
			}
			return rendering.ToString();
		}	// method: RenderStandardReferenceCore

		protected override LabelReference ParseStandardReferenceCore(String strText,
			StandardDataTypeCultureInfo infoCulture, Object context, StandardDataTypeParseSettings settings,
			out Int32 nScore)
		{
			nScore = 0;

			if (StringUtility.IsNullOrWhiteSpace(strText))
				return null;

			string className, data = null;
			var propertyCount = 0;
			string referenceText = strText.Trim();

			// Check to see if this has properties.

			var startOfPropertyValueIndex = referenceText.IndexOf('{');
			// Text before the first '{' is the class name; without a '{', the whole trimmed text
			// is the name and data stays null.
			if (startOfPropertyValueIndex >= 0)
			{
				className = NormalizeName(referenceText.Remove(startOfPropertyValueIndex));
				if (StringUtility.IsNullOrWhiteSpace(className))
					return null;

				var endOfPropertyValuesIndex = referenceText.LastIndexOf('}');
				if (endOfPropertyValuesIndex < 0 || endOfPropertyValuesIndex + 1 < referenceText.Length)
					// No closing brace or more data after the closing brace.
					return null;

				var pairs = new List<KeyValuePair<String, String>>();

				// Takes everything strictly between the first '{' and the last '}'; for "Noun {
				// case: nom, acc; plural }", rest starts as "case: nom, acc; plural ".
				var rest = referenceText.Substring(startOfPropertyValueIndex + 1, (endOfPropertyValuesIndex - startOfPropertyValueIndex) - 1).TrimStart();
				while (rest.Length > 0)
				{
					// Get key = value portion.
					var endOfValue = rest.IndexOf(';');
					if (endOfValue < 0)
						endOfValue = rest.Length;
					// A ':' counts only if it lies before the next ';', so in "plural; case: nom"
					// the first segment is a headword, not a key.
					var endOfKey = rest.IndexOf(':', 0, endOfValue);
					if (endOfKey >= 0)
					{
						var key = NormalizeName(rest.Remove(endOfKey));
						if (StringUtility.IsNullOrWhiteSpace(key))
							return null;

						rest = rest.Substring(endOfKey + 1).TrimStart();

						// Get value(s).
						bool endOfProperty;
						do
						{
							String itemData;

							int itemEndOfValue;
							// Tracing "nom, acc; plural ": the first call stops at ',', so the
							// loop repeats with "acc; plural "; the second call stops at ';' and
							// ends the property, leaving "plural " for the outer loop.
							if (!GetNextValueOffsetToParse(rest, out itemEndOfValue, out endOfProperty))
								return null;

							if (itemEndOfValue >= 0)
							{
								itemData = rest.Remove(itemEndOfValue).TrimEnd();
								rest = rest.Substring(itemEndOfValue + 1).TrimStart();
							}
							else
							{
								itemData = rest.TrimEnd();
								rest = "";
							}

							// A null result from LabelProperty rejects the whole reference; one
							// key with several values gives several pairs with the same key.
							itemData = LabelProperty.ParseAndSaveValue(itemData, infoCulture.Culture);
							if (itemData == null)
								return null;

							pairs.Add(new KeyValuePair<string, string>(key, itemData));

						} while (!endOfProperty);
					}	// if: got key = value property
					else
					{
						// A reserved character rejects the parse; a key that normalizes to empty
						// adds no pair, while a non-empty headword becomes a pair with value "t".
						var key = NormalizeName(rest.Substring(0, endOfValue));
						if (key == null)
							return null;

						rest = rest.Substring(Math.Min(endOfValue + 1, rest.Length)).TrimStart();

						// Headword only property
						if (key.Length > 0)
							pairs.Add(new KeyValuePair<string, string>(key, "t"));
					}	// else: got a headword property
				}	// while: parse properties

				propertyCount = pairs.Count;

				// Encoding keeps '=' and '|' inside keys or values from being read as separators,
				// giving data like case=...|case=...|plural=t.
				data = StringUtility.Join(pairs.Select(x => 
					{
						return UrlEncoding.Encode(x.Key, EncodingSettings) + "=" + UrlEncoding.Encode(x.Value, EncodingSettings);
					}), "|");
			}	// if: parse properties
			else
			{
				// Reference without properties.
				className = NormalizeName(referenceText);

			}	// else: reference without properties

			if (StringUtility.IsNullOrWhiteSpace(className))
				return null;

			LabelReference parsedReference;
			// Any exception from the LabelReference constructor becomes a failed parse instead of
			// propagating.
			try
			{
				parsedReference = new LabelReference(className, data);
			}
			catch
			{
				return null;
			}

			// At least one property pair scores 100; a bare name or empty braces scores 80.
			nScore = propertyCount > 0 ? 100 : 80;

			return parsedReference;
		}	// method: ParseStandardReferenceCore

		/// <summary>
		/// These field-based hooks throw NotSupportedException; this type renders and parses text
		/// through the two overrides above.
		/// </summary>
		protected override Object[] GetRenderValuesForReference(LabelReference reference)
		{
			throw new NotSupportedException();
		}	// method: GetRenderValuesForReference

		protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture,
			DataTypeRenderStyle style)
		{
			throw new NotSupportedException();
		}	// method: GetFormatProvider

		protected override LabelReference BuildParsedReferenceCore(SortedList<String, Object> listFields,
			Culture culture, String strContextType, Object context, StandardDataTypeParseSettings settings,
			ref Int32 nScore)
		{
			throw new NotSupportedException();
		}	// method: BuildParsedReferenceCore

		internal static LabelDataType Instance
		{
			get
			{
				// Looked up once by the name "label" from the shared DataTypeManager and cached;
				// the cast throws if that name maps to another type.
				return s_instance ?? (s_instance = (LabelDataType)DataTypeManager.Instance.DataTypes["label"]);
			}
		}

		// Private
		static LabelDataType s_instance;

		private LabelDataType(String name) : base(name)
		{
		}

		static String NormalizeName(String rawName)
		{
			var name = rawName.Trim();
			// Any of = { } : ; makes the name invalid; callers treat the null as a failed parse.
			if (name.ToCharArray().Any(ch =>
				ch == '=' || ch == '{' || ch == '}' || ch == ':' || ch == ';'))
			{
				// Invalid character.
				return null;
			}

			name = Regex.Replace(name, @"\s+", " ");
			name = StringUtility.NormalizeString(name);
			return name;
		}

		// index - Index of ; or , or quote or end of text.
		// endOfProperty - false if , otherwise true.
		//
		// return true if parsed, otherwise false.
        static Boolean GetNextValueOffsetToParse(String text, out int index, out Boolean endOfProperty)
        {
            index = 0;
            endOfProperty = true;

            // A value starting with a double quote, single quote or backtick is scanned to its
            // closing quote first, so ';' and ',' inside it do not split values.
            if (text.Length > 0 && (text[0] == '"' || text[0] == '\'' || text[0] == '`'))
            {
                var quoteChar = text[0];

                while (index < text.Length)         // handle quoted values with multiple quotes of the same type
                {
                    if (index + 1 >= text.Length)
                        return false;

                    index = text.IndexOf(quoteChar, index + 1);
                    if (index < 0)
                        return false;

                    // A doubled quote counts as an escaped quote and scanning goes on: for "a""b";
                    // x the quote at offset 2 is followed by another, the scan stops at offset 5,
                    // and the ';' at 6 is returned. An unterminated quote returns false.
                    if (index + 1 >= text.Length || text[index + 1] != quoteChar)
                        break;

                    index++;
                }
            }

            index = text.IndexOfAny(new[] { ';', ',' }, index);
            if (index >= 0 && text[index] == ',')
                endOfProperty = false;

            return true;
        }	// method: GetNextValueOffsetToParse


		/// <summary>
		/// Escapes '=', '|', space, '%' and control characters below space, matching the separators
		/// used in the stored pair data.
		/// </summary>
		internal static UrlEncodingSettings EncodingSettings
		{
			get;
		} = new UrlEncodingSettings { ShouldEncodeChar = (ch => ch == '=' || ch == ' ' || ch == '|' || ch == '%' || ch < ' ') };
	}
}
