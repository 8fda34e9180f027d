using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.ProtoBuf;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Wintellect.PowerCollections;
using Value = Sytato.DataTypes.ProtoBuf.Value;

namespace Sytato.DataTypes
{
    /// <summary>
    /// Runtime representation of the numerical hierarchy datatype.
    /// <para>Uses references defined in <see cref="NumericHierarchyReference" />, <see cref="NumericHierarchyReferencePoint" />,
    /// and <see cref="NumericHierarchyReferenceRange" />.</para>
    /// </summary>
    public abstract class NumericHierarchyDataTypeBase : StandardRangedDataType<NumericHierarchyReference, NumericHierarchyReferencePoint, NumericHierarchyReferenceRange>
    {
        /// <summary>
        /// Regular expression that defines a period.
        /// </summary>
        private static readonly Regex s_rePeriod = new Regex(@"\.", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);

        /// <summary>
        /// Value ranges.
        /// </summary>
        private NumericHierarchyValueRangeCollection m_ranges;

        /// <summary>
        /// Maximum depth of the value.
        /// </summary>
        private int m_nMaxValueDepth;

        /// <summary>
        /// Creates a reference for this <see cref="DataType"/> using the specified values.
        /// </summary>
        /// <param name="anValues">The values.</param>
        /// <returns>
        /// The created reference.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="anValues"/> is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="anValues"/> does not define a valid reference.</exception>
        public NumericHierarchyReferencePoint CreateReference(int[] anValues)
        {
            if (anValues == null)
            {
                throw new ArgumentNullException("anValues");
            }

            // The null check stays here because DoCreateReference reads anValues.Length without
            // checking for null.
            return DoCreateReference(ThrowOnError.Throw, anValues);
        }

        /// <summary>
        /// Attempts to create a reference for this <see cref="DataType" />, using the specified values.
        /// </summary>
        /// <param name="anValues">The values.</param>
        /// <param name="reference">When this method returns, contains the created reference if the creation was successful, or <c>null</c> if it failed.</param>
        /// <returns>
        /// <c>true</c> if the reference was successfully created or <c>false</c> if the creation failed.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="anValues"/> is null.</exception>
        public bool TryCreateReference(int[] anValues, out NumericHierarchyReferencePoint reference)
        {
            if (anValues == null)
            {
                throw new ArgumentNullException("anValues");
            }

            // The reference is assigned inside the expression, so it is null exactly when false is
            // returned.
            return (reference = DoCreateReference(ThrowOnError.DontThrow, anValues)) != null;
        }

        /// <summary>
        /// Provides access to the value ranges of this datatype.
        /// </summary>
        /// <value>
        /// The value ranges.
        /// </value>
        protected NumericHierarchyValueRangeCollection ValueRanges
        {
            set
            {
                m_ranges = value;
            }
        }

        /// <summary>
        /// Provides access to the maximum depth of values in this datatype.
        /// </summary>
        /// <value>
        /// The maximum depth of values.
        /// </value>
        protected int MaxValueDepth
        {
            set
            {
                m_nMaxValueDepth = value;
            }
        }

        /// <summary>
        /// This is calculated as: (<see cref="SortKeyUtility.MaxSortKeyLengthForInt32" /> + 1) * max value depth + 1) * 2 + 1.
        /// </summary>
        /// <value>
        /// The max length.
        /// </value>
        public override int? MaxSortKeyLength
        {
            // Worked example: if MaxSortKeyLengthForInt32 were 5 and depth 3, the result is
            // ((5+1)*3+1)*2+1 = 39. The value grows with depth, so it must be read after
            // ReadSpecializedDataTypeInfo sets the depth.
            get
            {
                // Need one more char for each int value as in ['2100,2200] vs. ['2100,2220]
                // Plus one for prestring.
                // Plus one prestring again for size of range.
                return ((SortKeyUtility.MaxSortKeyLengthForInt32 + 1) * m_nMaxValueDepth + 1) * 2 + 1;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericHierarchyDataTypeBase"/> class.
        /// </summary>
        /// <param name="strName">The name of this datatype.</param>
        protected NumericHierarchyDataTypeBase(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Determines if two reference points are consecutive.
        /// </summary>
        /// <param name="ptOne">The left reference point.</param>
        /// <param name="ptTwo">The right reference point.</param>
        /// <returns>
        /// 	<c>true</c> if the specified reference points are consecutive; otherwise, <c>false</c>.
        /// </returns>
        protected override bool AreConsecutive(NumericHierarchyReferencePoint ptOne, NumericHierarchyReferencePoint ptTwo)
        {
            // Consecutive means the same depth, the same parents and a last value exactly one
            // higher, such as 1.2.3 and 1.2.4. The values 1.2.9 and 1.3.1 are not consecutive.
            int nValues = ptOne.Values.Count;
            if (ptTwo.Values.Count == nValues &&
                ptOne.Values.Take(nValues - 1).SequenceEqual(ptTwo.Values.Take(nValues - 1)) &&
                ptOne.Values[nValues - 1] + 1 == ptTwo.Values[nValues - 1])
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the merged reference range.
        /// </summary>
        /// <param name="ptOne">The start point.</param>
        /// <param name="ptTwo">The end point.</param>
        /// <returns>
        /// The merged reference range.
        /// </returns>
        protected override NumericHierarchyReferenceRange CreateMergedReferenceRange(
            NumericHierarchyReferencePoint ptOne,
            NumericHierarchyReferencePoint ptTwo)
        {
            return CreateReferenceRange(ptOne, ptTwo);
        }
                
        /// <summary>
        /// Gets the format provider.
        /// </summary>
        /// <param name="infoCulture">The culture info to use to create <see cref="IFormatProvider"/>.</param>
        /// <param name="style">The style to use for rendering.</param>
        /// <returns>
        /// The format provider.
        /// </returns>
        protected sealed override IFormatProvider GetFormatProvider(
            StandardDataTypeCultureInfo infoCulture,
            DataTypeRenderStyle style)
        {
            // Each numeral provider wraps the previous one, so the title table provider is
            // outermost and the culture's own format provider is the final fallback.
            var format = infoCulture.Culture.FormatCultureInfo as IFormatProvider;

            format = RomanNumerals.GetFormatProvider(format);
            format = AlphabeticNumerals.GetFormatProvider(format);
            format = GreekNumerals.GetFormatProvider(format);
            format = NumberLetterNumerals.GetFormatProvider(format);
            format = NumberNumberLetterNumerals.GetFormatProvider(format);
            format = AlphabeticExtendedGreekNumerals.GetFormatProvider(format);
            format = GetTitleTableFormatProvider(style, infoCulture, format);
            return format;
        }

        /// <summary>
        /// Gets the point render values.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>
        /// The render values.
        /// </returns>
        protected sealed override object[] GetPointRenderValues(NumericHierarchyReferencePoint point)
        {
            IList<int> nValues = point.Values;
            int nCount = nValues.Count;

            // The first format field is the empty string as the first format field is always empty.
            object[] aRenderValues = new object[nCount + 1];
            // Format field 0 is kept empty so that format fields 1 to n line up with levels 1 to
            // n; BuildParsedReference reads "field1" onward the same way.
            aRenderValues[0] = "";
            for (int i = 0; i < nCount; ++i)
            {
                aRenderValues[i + 1] = nValues[i];
            }

            return aRenderValues;
        }

        /// <summary>
        /// Gets the string data for a point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>
        /// The string data.
        /// </returns>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            // Uses the invariant culture with a "." separator, matching the split done by
            // PointValuesFromStringData.
            return StringUtility.Join(
                point.Values.ToArray(
                    n => n.ToString(CultureInfo.InvariantCulture)), ".");
        }

        /// <summary>
        /// Reads the value ranges and the maximum value depth from the specified data type info.
        /// </summary>
        /// <param name="dataTypeInfo">The data type info.</param>
        protected override void ReadSpecializedDataTypeInfo(DataTypeInfo dataTypeInfo)
        {
            // Ranges and depth are set together, and DoCreateReference rejects every value until
            // this has run, because depth stays 0 until then.
            ReadValueRanges(dataTypeInfo.Values, out m_ranges, out m_nMaxValueDepth);
        }

        /// <summary>
        /// Determines the render case for the specified point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>
        /// The render case.
        /// </returns>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            int nCount = point.Values.Count;
            // For example, 2.0.5 yields "level3zero2", and zero positions are numbered from 1.
            var sb = new StringBuilder("level" + nCount.ToString(CultureInfo.InvariantCulture));
            for (int i = 0; i < nCount; ++i)
            {
                if (point.Values[i] == 0)
                {
                    sb.Append("zero" + (i + 1).ToString(CultureInfo.InvariantCulture));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Creates the reference range, based on the reference points.
        /// </summary>
        /// <param name="throws">If <see cref="ThrowOnError.Throw" />, an exception is thrown if an error occurs.</param>
        /// <param name="refStart">The reference start.</param>
        /// <param name="refEnd">The reference end.</param>
        /// <returns>
        /// The reference range.
        /// </returns>
        protected sealed override NumericHierarchyReferenceRange CreateReferenceRangeCore(
            ThrowOnError throws,
            NumericHierarchyReferencePoint refStart,
            NumericHierarchyReferencePoint refEnd)
        {
            var range = OnCreateReferenceRange();
            if (!range.TryInitialize(throws, refStart, refEnd))
            {
                return null;
            }

            return range;
        }

        /// <summary>
        /// Creates the reference range.
        /// </summary>
        /// <returns>The <see cref="NumericHierarchyReferenceRange"/>.</returns>
        protected virtual NumericHierarchyReferenceRange OnCreateReferenceRange()
        {
            return new NumericHierarchyReferenceRange();
        }

        /// <summary>
        /// Determines the parse context type.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>
        /// The parse context type.
        /// </returns>
        protected override string DetermineParseContextType(object context)
        {
            string strContextType = base.DetermineParseContextType(context);
            if (strContextType != "reference")
            {
                return strContextType;
            }

            // A "reference" context is assumed to be a NumericHierarchyReference; any other type
            // throws InvalidCastException.
            NumericHierarchyReferencePoint ptReference = ((NumericHierarchyReference)context).EndPoint;
            return "level" + ptReference.Values.Count.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Determines the point render context.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="pointEnd">The point end.</param>
        /// <param name="context">The context.</param>
        /// <returns>
        /// The point render context type.
        /// </returns>
        protected override string DeterminePointRenderContextType(
            NumericHierarchyReferencePoint point,
            NumericHierarchyReferencePoint pointEnd,
            object context)
        {
            string strContextType = base.DeterminePointRenderContextType(point, pointEnd, context);
            if (strContextType == "reference")
            {
                NumericHierarchyReferencePoint ptReference = ((NumericHierarchyReference)context).EndPoint;
                strContextType = "level" + ptReference.Values.Count.ToString(CultureInfo.InvariantCulture);
                // Counts leading levels shared with the context reference, but never the last
                // level of any point, so at least one level is always rendered.
                int nMatch = 0;
                while (true)
                {
                    if ((point.Values.Count < nMatch + 2) ||
                        (pointEnd != null && pointEnd.Values.Count < nMatch + 2) ||
                        (ptReference.Values.Count < nMatch + 2) ||
                        (point.Values[nMatch] != ptReference.Values[nMatch]) ||
                        (pointEnd != null && pointEnd.Values[nMatch] != ptReference.Values[nMatch]))
                    {
                        break;
                    }
                    ++nMatch;
                }

                if (nMatch > 0)
                {
                    // For example, rendering 1.2.5 after 1.2.3 gives "level3same2".
                    strContextType += "same" + nMatch.ToString(CultureInfo.InvariantCulture);
                }
            }

            return strContextType;
        }

        /// <summary>
        /// Creates a reference point from the specified string data.
        /// </summary>
        /// <param name="segData">A segment of the string that is used to create the point.</param>
        /// <returns>
        /// The created point.
        /// </returns>
        protected sealed override NumericHierarchyReferencePoint PointFromStringData(StringSegment segData)
        {
            var anValues = PointValuesFromStringData(segData);

            // Invalid values are turned into a FormatException that names the whole owner string,
            // not just this segment.
            var point = DoCreateReference(ThrowOnError.DontThrow, anValues);
            if (point == null)
            {
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }

            return point;
        }

        /// <summary>
        /// Gets the point values from the string data.
        /// </summary>
        /// <param name="segData">A segment of the string that is used to create the point.</param>
        /// <returns>The multi-sections value</returns>
        /// <exception cref="FormatException"><paramref name="segData" /> has an invalid format.</exception>
        protected virtual int[] PointValuesFromStringData(StringSegment segData)
        {
            var listValues = new List<int>();
            var sections = segData.Split(s_rePeriod);
            foreach (StringSegment segment in sections)
            {
                int nVal;
                // NumberStyles.None rejects signs, spaces and separators, and an empty section
                // such as in "1..2" also fails here.
                if (!int.TryParse(segment.ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out nVal))
                {
                    throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
                }

                listValues.Add(nVal);
            }

            return listValues.ToArray();
        }

        /// <summary>
        /// Builds the parsed reference.
        /// </summary>
        /// <param name="listFields">The fields.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="strContextType">Type of the context.</param>
        /// <param name="context">The context.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="nScore">The score.</param>
        /// <returns>
        /// The built reference.
        /// </returns>
        protected sealed override NumericHierarchyReferencePoint BuildParsedReference(
            SortedList<string, object> listFields,
            Culture culture,
            string strContextType,
            object context,
            StandardDataTypeParseSettings settings,
            ref int nScore)
        {
            var refPrev = context as NumericHierarchyReference;
            NumericHierarchyReferencePoint ptPrev = null;
            if (refPrev != null)
            {
                ptPrev = refPrev.EndPoint;
            }

            // Each missing field is filled from the context's end point at the same level. The
            // check Count > nIndex means the context's last level is never inherited, so parsing
            // "5" after 1.2.3 gives 1.2.5.
            var listNewVales = new List<int>();
            int nIndex = 1;
            while (true)
            {
                object objField;
                if (listFields.TryGetValue("field" + nIndex.ToString(CultureInfo.InvariantCulture), out objField))
                {
                    // Assumes ObjectToInteger returns a value for every parsed field; a null
                    // result throws.
                    listNewVales.Add(DataTypeAlgorithms.ObjectToInteger(objField).Value);
                }
                else if (ptPrev != null &&
                    ptPrev.Values.Count > nIndex)
                {
                    listNewVales.Add(ptPrev.Values[nIndex - 1]);
                }
                else
                {
                    // I.e. The format field was not supported in the parse string, or it was not
                    // previously specified, and it is required to build the reference.
                    break;
                }

                ++nIndex;
            }

            NumericHierarchyReferencePoint pt;
            // Failed validation returns null so the parse attempt can be rejected without an
            // exception.
            if (!TryCreateReference(listNewVales.ToArray(), out pt))
            {
                return null;
            }

            return pt;
        }

        /// <summary>
        /// Loads the reference.
        /// </summary>
        /// <param name="aby">The byte array that the data is coming from.</param>
        /// <param name="nOffset">The offset where to start reading.</param>
        /// <param name="nBytesRead">The number of bytes read.</param>
        /// <returns>
        /// The loaded reference.
        /// </returns>
        protected override NumericHierarchyReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
        {
            // The first bool indicates if it is a range.
            // The next is start point.
            // The next is end point if it is a range.
            NumericHierarchyReference reference;
            using (var ms = new MemoryStream(aby, nOffset, aby.Length - nOffset))
            using (var reader = new BinaryReader(ms))
            {
                try
                {
                    // Layout is a flag byte (0 for a point, otherwise a range), then the start
                    // point, then the end point for a range; this must match ReferenceToBytes.
                    if (reader.ReadByte() == 0)
                    {
                        reference = ReferencePointFromBytes(reader);
                    }
                    else
                    {
                        // The start point is read before the end point because C# evaluates
                        // arguments left to right.
                        reference = CreateReferenceRange(ReferencePointFromBytes(reader), ReferencePointFromBytes(reader));
                    }
                }
                catch (Exception ex)
                {
                    // Any read or validation failure, including truncated data or values out of
                    // range, becomes a FormatException.
                    throw new FormatException(Messages.InvalidLoadReferenceFormat, ex);
                }

                // Position is relative to nOffset because the stream begins there.
                nBytesRead = (int)ms.Position;
            }

            return reference;
        }

        /// <summary>
        /// Converts a reference object to a bytes format.
        /// </summary>
        /// <param name="reference">The reference to write to bytes.</param>
        /// <param name="aby">The byte array to write the reference to.</param>
        /// <param name="nOffset">The position to start writing the reference to.</param>
        /// <returns>The new offset position and updated array.</returns>
        internal GetBytesResult ReferenceToBytes(
            NumericHierarchyReference reference,
            byte[] aby,
            int nOffset)
        {
            using (var ms = new MemoryStream())
            using (var writer = new BinaryWriter(ms))
            {
                if (!reference.IsRange)
                {
                    writer.Write((byte)0);
                }
                else
                {
                    writer.Write((byte)1);
                }

                ReferencePointToBytes(reference.StartPoint, writer);
                if (reference.IsRange)
                {
                    ReferencePointToBytes(reference.EndPoint, writer);
                }

                // The stream buffer can be longer than the data, so only ms.Length bytes are
                // copied.
                return GetBytesUtility.CopyBytes(StreamUtility.GetBufferOrArray(ms), 0, (int)ms.Length, aby, nOffset);
            }
        }

        #region Private Members

        private NumericHierarchyReferencePoint ReferencePointFromBytes(BinaryReader reader)
        {
            // A point is stored as a 7-bit encoded count followed by that many 7-bit encoded
            // values.
            int nLength = BinaryUtility.Read7BitEncodedInt32(reader);
            var nValues = new int[nLength];
            for (int i = 0; i < nLength; ++i)
            {
                nValues[i] = BinaryUtility.Read7BitEncodedInt32(reader);
            }

            // Loaded values go through full validation, so stored data that no longer fits the
            // ranges throws.
            return CreateReference(nValues);
        }

        private static void ReferencePointToBytes(NumericHierarchyReferencePoint point, BinaryWriter writer)
        {
            var nValues = point.Values;
            BinaryUtility.Write7BitEncodedInt32(writer, nValues.Count);
            foreach (int nValue in nValues)
            {
                BinaryUtility.Write7BitEncodedInt32(writer, nValue);
            }
        }

        /// <summary>
        /// Contains the actual logic to create the reference.
        /// </summary>
        /// <param name="throws">Need to determine if result should throw if result is null.</param>
        /// <param name="anValues">Array of values to create the reference with.</param>
        /// <returns>The created reference. Will return null if values are invalid.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="anValues" /> does not define a valid reference.</exception>
        private NumericHierarchyReferencePoint DoCreateReference(ThrowOnError throws, int[] anValues)
        {
            // Validate values to see if they create a valid reference
            int nValue = anValues.Length;
            // Zero levels, or more levels than the deepest configured range, are rejected before
            // any search.
            if (nValue == 0 || nValue > m_nMaxValueDepth)
            {
                if (throws == ThrowOnError.Throw)
                {
                    throw new ArgumentOutOfRangeException("anValues");
                }

                return null;
            }

            var ranges = m_ranges;
            for (int i = 0; i < nValue; ++i)
            {
                NumericHierarchyValueRangeCollection children = null;
                int nRange;
                // A nonzero result means a match: the lambda returns 0 when the value falls inside
                // the range, so the binary search depends on the sorted, non-overlapping order
                // checked in ReadValueRanges.
                if (ListUtility.BinarySearchForKey(
                    ranges,
                    anValues[i],
                    (range, value) =>
                    {
                        if (range.LastValue < value)
                        {
                            return -1;
                        }

                        if (range.FirstValue > value)
                        {
                            return 1;
                        }

                        return 0;
                    },
                    out nRange) != 0)
                {
                    NumericHierarchyValueRangeBase range = ranges[nRange];
                    // A RequiresChild range cannot hold the last value; for example, if 3 requires
                    // a child, 3 alone fails but 3.1 can pass.
                    if (((range.Flags & NumericHierarchyValueRangeFlags.RequiresChild) != NumericHierarchyValueRangeFlags.RequiresChild) || i + 1 < nValue)
                    {
                        // Children can be the empty collection; then any deeper level finds no
                        // match and fails.
                        children = range.Children;
                    }
                }

                if (children == null)
                {
                    if (throws == ThrowOnError.Throw)
                    {
                        throw new ArgumentOutOfRangeException("anValues");
                    }

                    return null;
                }

                ranges = children;
            }

            return OnCreateReferencePoint(anValues);
        }

        /// <summary>
        /// Called when a reference point is created so derived datatypes can override default point behavior.
        /// </summary>
        /// <param name="anValues">The values that define the point.</param>
        /// <returns>
        /// The created <see cref="NumericHierarchyReferencePoint" />.
        /// </returns>
        protected virtual NumericHierarchyReferencePoint OnCreateReferencePoint(int[] anValues)
        {
            return new NumericHierarchyReferencePoint(this, anValues);
        }

        private void ReadValueRanges(IEnumerable<Value> values, out NumericHierarchyValueRangeCollection ranges, out int nMaxValueDepth)
        {
            var listRanges = new List<NumericHierarchyValueRangeBase>();
            int nMaxValueDepthChild = 0;
            // Starting at Int32.MinValue lets the first range pass, but a range ending at
            // Int32.MinValue fails the strict check.
            int nLastLast = Int32.MinValue;
            foreach (Value value in values)
            {
                int nFirst;
                int nLast;
                if (value.FirstSpecified && value.LastSpecified == false)
                {
                    nFirst = value.First;
                    nLast = nFirst;
                }
                else if (value.FirstSpecified && value.LastSpecified)
                {
                    nFirst = value.First;
                    nLast = value.Last;
                }
                else
                {
                    // A value without First cannot define a range, so it throws.
                    throw new InvalidOperationException();
                }

                var enFlags = value.RequiresChild ? NumericHierarchyValueRangeFlags.RequiresChild : 0;

                // The value ranges must be in ascending order and each range must point to a
                // distinct value set for the binary search to work correctly.
                Verify.IsTrue(nLast > nLastLast);
                nLastLast = nLast;

                NumericHierarchyValueRangeCollection children;
                int nChildDepth;
                ReadValueRanges(value.Values, out children, out nChildDepth);

                // Depth is one more than the deepest child, so a leaf gives 1 and an empty list
                // gives 0.
                nMaxValueDepthChild = Math.Max(nMaxValueDepthChild, nChildDepth + 1);
                listRanges.Add(new NumericHierarchyValueRange(nFirst, nLast, children, enFlags));
            }

            ranges = listRanges.Count == 0 ? NumericHierarchyValueRangeCollection.Empty : new NumericHierarchyValueRangeCollection(listRanges);
            nMaxValueDepth = nMaxValueDepthChild;
        }

        #endregion
    }
}
