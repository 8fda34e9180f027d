/*
 * Converts reference points of up to five integer values to dotted text and back, and picks a
 * render case for each point. PointToStringData writes the values joined by dots. It spells some
 * of them as the word "pref" or the letter "m" or "p", and drops zero placeholders.
 * PointValuesFromStringData reads text through the shared regex pattern and rebuilds the same
 * value list, inserting the zeros that formatting left out. The hierarchy properties supply five
 * start and five end field names, and Create returns an initialized instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven {
    public sealed partial class BoethiusDataType : GrammarDrivenDataTypeBase {
        /// <summary>
        /// Adds "consolation" to the base case whenever the first value is 2. Otherwise it adds
        /// "preface" when the third value is 0 and the second is 1 or 5. Unlike the "pref" text in
        /// PointToStringData, this does not check that the first value is 1, so {3,5,0} also gets
        /// "preface".
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point) {
            string renderCase = base.DeterminePointRenderCase(point);
            if (point.Values.Count > 1 && point.Values[0] == 2) {
                renderCase += "consolation";
            } else if (point.Values.Count > 2 && point.Values[2] == 0) {
                if (point.Values[1] == 1 || point.Values[1] == 5) {
                    renderCase += "preface";
                }
            }
            return renderCase;
        }

        /// <summary>
        /// Writes each value in order, and each step runs only when the list is long enough. For
        /// example, {1,1,0} gives "1.1" and then ".pref", and the zero third value is skipped, so
        /// the result is "1.1.pref". An empty list gives an empty string.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point) {
            var sb = new StringBuilder();
            NumericHierarchyReferencePointValueCollection values = point.Values;
            int valuesCount = values.Count;
            if (valuesCount > 0) {
                // The invariant culture keeps the digits the same on every machine, matching the
                // invariant parsing below.
                sb.Append(values[0].ToString(CultureInfo.InvariantCulture));
                if (valuesCount > 1) {
                    sb.Append(".");
                    sb.Append(values[1].ToString(CultureInfo.InvariantCulture));
                    if (valuesCount > 2) {
                        // w/pref, segment 2 is always 0.
                        if (values[2] == 0 && values[0] == 1) {
                            if (values[1] == 1 || values[1] == 5) {
                                sb.Append(".");
                                sb.Append("pref");
                            }
                        }
                        // A zero third value is shown only before a letter, so {1,3,0,0,7} formats as "1.3.7".
                        if (values[2] != 0 || (values[0] == 2 && valuesCount > 3)) {
                            sb.Append(".");
                            sb.Append(values[2].ToString(CultureInfo.InvariantCulture));
                        }
                        if (valuesCount > 3) {
                            if (values[0] == 2) {
                                sb.Append(".");
                                // The fourth value picks the letter. When the second value is 1, a
                                // 1 shows "m"; otherwise a 4 shows "m". Every other value shows
                                // "p". For example, {2,3,0,4,7} formats as "2.3.0.m.7".
                                if ((values[1] == 1 && values[3] == 1) || (values[1] != 1 && values[3] == 4)) {
                                    sb.Append("m");
                                } else {
                                    sb.Append("p");
                                }
                            }
                            // When the first value is not 2, the fourth value is never written.
                            // Only a zero there survives a format and parse round trip.
                            if (valuesCount > 4) {
                                sb.Append(".");
                                sb.Append(values[4].ToString(CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Rebuilds the value list group by group, and the order of the checks decides each value's
        /// position. For example, groups "1", "3" and "7" give {1,3,0,0,7}, which formats back as
        /// "1.3.7".
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData) {
            List<int> values = new List<int>();
            Match match = s_boethiusDataTypeReferencePattern.Match(segData.ToString());
            // Text that does not match the pattern throws FormatException, and the message quotes
            // the whole owning string, not just the segment.
            if (!match.Success) {
                throw new FormatException(
                    StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }
            if (match.Groups["segment1"].Success) {
                // NumberStyles.None accepts only plain digits: a sign, spaces or separators make
                // the parse fail. Digits too large for an int throw OverflowException.
                values.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            if (match.Groups["segment2"].Success) {
                values.Add(int.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            if (match.Groups["segment3"].Success) {
                // pref case
                if (match.Groups["segment3"].Value == "pref") {
                    values.Add(0);
                } else {
                    //Add in dummy sections.
                    if (values[0] == 1 && values[1] > 1 && values[1] < 5) {
                        values.Add(0);
                        values.Add(0);
                    }
                    values.Add(int.Parse(match.Groups["segment3"].Value, NumberStyles.None,
                        CultureInfo.InvariantCulture));
                }
            }
            if (match.Groups["segment4"].Success) {
                // The zero takes the position before the number, so the number ends up one slot
                // further on.
                values.Add(0); //Add a zero pad
                values.Add(
                    int.Parse(match.Groups["segment4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            if (match.Groups["segment4consolation"].Success) {
                string str = match.Groups["segment4consolation"].Value;
                // This mapping reverses the letter choice in PointToStringData. For example,
                // groups "2", "3", "0", "m" and "7" give {2,3,0,4,7}, which formats back as
                // "2.3.0.m.7".
                if (values[1] == 1) {
                    values.Add( str == "m" ? 1 : 2);
                } else {
                    values.Add( str == "p" ? 3 : 4);
                }
            }
            if (match.Groups["segment5"].Success) {
                values.Add(int.Parse(match.Groups["segment5"].Value, NumberStyles.None,
                    CultureInfo.InvariantCulture));
            }
            return values.ToArray();
        }

        public BoethiusDataType(string strName) : base(strName) {}

        protected override string[] StartHierarchy {
            get {
                // Each read builds a new five-element array, so changes a caller makes to the
                // result do not carry over.
                return new[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" };
            }
        }

        protected override string[] EndHierarchy {
            get {
                return new[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" };
            }
        }

        /// <summary>
        /// The new keyword hides the base class's static Create. Initialize runs before the
        /// instance is returned.
        /// </summary>
        public static new DataType Create(DataTypeManager dtm, string strName) {
            var newDataType = new BoethiusDataType(strName);
            newDataType.Initialize();
            return newDataType;
        }
    }
}
