/*
 * Defines the label data type, whose values are a class name plus named properties that each hold
 * one or more values. Text such as `Box { size: 3, 4; fragile }` is parsed into a LabelReference
 * in several steps. The braces are split into named values and bare tags. Each value is turned
 * into its saved form through LabelProperty.ParseAndSaveValue. The pairs are then joined into the
 * `name=value|name=value` string that LabelReference's constructor loads. Rendering goes the other
 * way, writing the class name followed by each property's rendered form between braces. Stored
 * strings and byte buffers go to LabelReference.FromData instead, which throws on data it cannot
 * read.
 */
namespace Sytato.DataTypes.Specific
{
    using Sytato.DataTypes.RichText;
    using Sytato.Globalization;
    using Sytato.RichText;
    using Sytato.Utility;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    
    public sealed class LabelDataType : StandardDataType<LabelReference>
    {
        private LabelDataType(String name)
            : base(name)
        {

        }

        /// <summary>
        /// A reference of the "label" data type with the class name and properties given.
        /// </summary>
        public static LabelReference CreateReference(String className, IEnumerable<LabelProperty> properties)
        {
            // Builds on the shared CommonGenericDataTypes.Label instance rather than on this one,
            // so no LabelDataType instance is needed to call it.
            return new LabelReference(CommonGenericDataTypes.Label, className, properties);
        }

        /// <summary>
        /// A pattern that accepts the labels of this data type satisfying every constraint.
        /// </summary>
        public LabelReferencePattern CreatePattern(IEnumerable<LabelConstraint> constraints)
        {
            return new LabelReferencePattern(this, constraints);
        }

        /// <summary>
        /// The constructor is private, so this is how an instance is made; Initialize runs before
        /// the type is handed out.
        /// </summary>
        public static new DataType Create(DataTypeManager dtm, String name)
        {
            LabelDataType dt = new LabelDataType(name);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Label data has no fixed length bound, so no maximum sort key length is given.
        /// </summary>
        public override Int32? MaxSortKeyLength => null;

        protected override LabelReference LoadReferenceFromStringData(StringSegment segData)
        {
            // FromData throws FormatException when the string is not valid label data.
            return LabelReference.FromData(this, segData.ToString());
        }

        protected override LabelReference LoadReferenceFromBytes(Byte[] aby, Int32 nOffset, out Int32 nBytesRead)
        {
            // Reads the length-prefixed string that LabelReference.SaveToBytes writes; nBytesRead
            // reports how far the read went.
            String strData = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nOffset, out nBytesRead);
            return LabelReference.FromData(this, strData);
        }

        protected override String RenderStandardReferenceCore(LabelReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, Object context)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(reference.ClassName);

            // A label without properties renders as its class name alone; otherwise as `Box { a:
            // ...; b: ... }`, in the reference's name order.
            if (reference.Properties.Count > 0)
            {
                stringBuilder.Append(" { ");
                String strProperties = reference.Properties.Select(property => property.Name + ": " + property.GetRenderedForm(infoCulture.Culture)).Join("; ");
                stringBuilder.Append(strProperties);
                stringBuilder.Append(" }");
            }

            return stringBuilder.ToString();
        }

        protected override IEnumerable<RichTextElement> RenderRichTextStandardReferenceCore(LabelReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, Object context)
        {
            List<RichTextElement> richText = new List<RichTextElement>();
            // The plain rendering is added as a single run inside the link element opened for the
            // reference, which carries the culture's language.
            using (richText.AddScopedElement(new RichTextReference() { Language = infoCulture.Culture.LanguageName, Reference = reference, IsLink = true }))
            {
                richText.Add(new RichTextRun() { Text = this.RenderStandardReferenceCore(reference, infoCulture, style, context) });
            }

            return richText;
        }

        protected override LabelReference ParseStandardReferenceCore(String strText, StandardDataTypeCultureInfo infoCulture, Object context, StandardDataTypeParseSettings settings, out Int32 nScore)
        {
            // Every failure path returns null, so the score stays 0 on all of them.
            nScore = 0;

            if (strText.IsNullOrWhiteSpace())
            {
                return null;
            }

            String strParse = strText.Trim();

            // Only the first '{' opens the property block, and everything before it is the class
            // name.
            int nOpenBraceIndex = strParse.IndexOf('{');
            String strProperties = null;
            Int32 nPropertyCount = 0;
            String className;

            if (nOpenBraceIndex >= 0)
            {
                className = NormalizeName(strParse.Remove(nOpenBraceIndex));

                if (className.IsNullOrWhiteSpace())
                {
                    return null;
                }

                // The last '}' closes the block and must be the final character after trimming, so
                // `Box { a: 1 } x` fails.
                int nCloseBraceIndex = strParse.LastIndexOf('}');

                if (nCloseBraceIndex < 0)
                {
                    // no closing brace
                    return null;
                }

                if (nCloseBraceIndex + 1 < strParse.Length)
                {
                    // extra chars at end
                    return null;
                }

                // Each value becomes its own pair, so `size: 1, 2` adds two pairs named size;
                // LabelReference later merges adjacent pairs with one name into a single property.
                List<KeyValuePair<String, String>> allPropertyPairs = new List<KeyValuePair<String, String>>();

                strParse = strParse.Substring(nOpenBraceIndex + 1, nCloseBraceIndex - nOpenBraceIndex - 1).TrimStart();

                while (strParse.Length > 0)
                {
                    // A segment runs to the next ';', or for the last one to the end of the block.
                    int nSemiColon = strParse.IndexOf(';');

                    if (nSemiColon < 0)
                    {
                        nSemiColon = strParse.Length;
                    }

                    // Check for a colon before the next semi colon.
                    Int32 colonIndex = strParse.IndexOf(':', 0, nSemiColon);

                    // A colon before the first ';' marks a named property; without one the segment
                    // is a bare tag.
                    if (colonIndex >= 0)
                    {
                        // normal property with a name
                        String strName = NormalizeName(strParse.Remove(colonIndex));

                        // NormalizeName returns null for reserved characters, so such a name, like
                        // a blank one, fails the whole parse.
                        if (strName.IsNullOrWhiteSpace())
                        {
                            return null;
                        }

                        strParse = strParse.Substring(colonIndex + 1).TrimStart();

                        Boolean blnLastValue;

                        // Reads comma-separated values until one ends at ';' or at the block's
                        // end; GetNextValueOffsetToParse reports which case through blnLastValue.
                        do
                        {
                            if (!GetNextValueOffsetToParse(strParse, out Int32 offset, out blnLastValue))
                            {
                                return null;
                            }

                            String strValue;

                            // A negative offset means no separator follows, so the rest of the
                            // block is the value and nothing is left to parse.
                            if (offset < 0)
                            {
                                strValue = strParse.TrimEnd();
                                strParse = "";
                            }
                            else
                            {
                                // Trace for `1, 2; x`: the value `1` ends at ',' and leaves `2;
                                // x`; then `2` ends at ';' and leaves `x`, which the outer loop
                                // reads as a tag.
                                strValue = strParse.Remove(offset).TrimEnd();
                                strParse = strParse.Substring(offset + 1).TrimStart();
                            }

                            // Parse the value that it is one of the valid types.
                            strValue = LabelProperty.ParseAndSaveValue(strValue, infoCulture.Culture);

                            if (strValue == null)
                            {
                                // value string could not be understood.
                                return null;
                            }

                            allPropertyPairs.Add(new KeyValuePair<string, string>(strName, strValue));
                        } while (!blnLastValue);
                    }
                    else
                    {
                        // no colon before, so this is just a tag and not a property.
                        // trim it out and continue.

                        String strName = NormalizeName(strParse.Substring(0, nSemiColon));

                        // A null name means a reserved character such as '=' was in the tag.
                        if (strName == null)
                        {
                            // invalid
                            return null;
                        }

                        // Math.Min keeps the cut inside the string when the tag is the last
                        // segment and has no ';' after it.
                        strParse = strParse.Substring(Math.Min(nSemiColon + 1, strParse.Length)).TrimStart();

                        // A name that normalizes to empty, as from `;;`, adds nothing; any other
                        // tag is stored as a pair with the value "t".
                        if (strName.Length > 0)
                        {
                            allPropertyPairs.Add(new KeyValuePair<string, string>(strName, "t"));
                        }
                    }

                }

                // This counts pairs, so tags and each extra value count too; any count above zero
                // scores the same.
                nPropertyCount = allPropertyPairs.Count;

                // The pairs are joined into the form that LabelReference's string constructor
                // splits on '|' and '='.
                strProperties = allPropertyPairs.Select(x => x.Key + "=" + x.Value).Join("|");
            }
            else
            {
                // no open brace
                className = NormalizeName(strParse);
            }

            // Also covers the path without braces, where NormalizeName returns null for a name
            // holding a reserved character.
            if (className.IsNullOrWhiteSpace())
            {
                return null;
            }

            LabelReference result;

            // The constructor loads the properties and throws on pairs it cannot combine, such as
            // mixed value types under one name; any exception makes the text unparseable.
            try
            {
                result = new LabelReference(this, className, strProperties);
            }
            catch
            {
                return null;
            }

            // The class name is stored decoded, and ToData would write such a character unencoded.
            if (result.ClassName.Any(ch => ch == '{' || ch == '}' || ch == ':' || ch == ';'))
            {
                return null;
            }

            // Text with at least one pair scores 100; a bare class name or empty braces score 80.
            nScore = nPropertyCount > 0 ? 100 : 80;

            return result;
        }

        /// <summary>
        /// Labels render and parse through the Core overrides above, so this hook and the two below
        /// throw.
        /// </summary>
        protected override Object[] GetRenderValuesForReference(LabelReference reference)
        {
            throw new NotSupportedException();
        }

        protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
        {
            throw new NotSupportedException();
        }

        protected override LabelReference BuildParsedReferenceCore(SortedList<String, Object> listFields, Culture culture, String strContextType, Object context, StandardDataTypeParseSettings settings, ref Int32 nScore)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Trims the name, then returns null if it holds '=', a brace, ':' or ';'. Otherwise it
        /// collapses each whitespace run to one space before NormalizeString, so `  Big \t Box `
        /// becomes `Big Box` before that last step.
        /// </summary>
        static String NormalizeName(String rawName)
        {
            String strName = rawName.Trim();
            if (strName.Any(ch => ch == '=' || ch == '{' || ch == '}' || ch == ':' || ch == ';'))
            {
                return null;
            }

            strName = System.Text.RegularExpressions.Regex.Replace(strName, @"\s+", " ");
            return strName.NormalizeString();
        }

        /// <summary>
        /// Finds where the current value ends. index gets the next ';' or ',' after any leading
        /// quoted string, or -1 when neither follows. endOfProperty is false only for ','. It
        /// returns false for an unclosed quote. For `'a;b', 'c'` it gives index 5 with
        /// endOfProperty false, and then `'c'` gives -1 with true.
        /// </summary>
        private static Boolean GetNextValueOffsetToParse(String text, out Int32 index, out Boolean endOfProperty)
        {
            index = 0;
            endOfProperty = true;

            if (text.StartsWith("\"") || text.StartsWith("'") || text.StartsWith("`"))
            {
                char quote = text[0];

                // Steps from quote to quote; a doubled quote is an escape and is stepped over, so
                // separators inside the string are ignored.
                while (index < text.Length)
                {
                    // A quote as the final character, with nothing after it, means the string
                    // never closes.
                    if (index + 1 >= text.Length)
                    {
                        // string dangles off the end
                        return false;
                    }

                    index = text.IndexOf(quote, index + 1);

                    if (index < 0)
                    {
                        // no string closing quote
                        return false;
                    }

                    if (index + 1 < text.Length && text[index + 1] == quote)
                    {
                        // skip next quote character since it is escaped
                        index++;
                    }
                    else
                    {
                        // found end of string encapsulation.
                        break;
                    }
                }
            }

            // The search starts at the closing quote, or at 0 for an unquoted value.
            index = text.IndexOfAny(new[] { ';', ',' }, index);

            if (index >= 0 && text[index] == ',')
            {
                endOfProperty = false;
            }

            return true;
        }
    }
}
