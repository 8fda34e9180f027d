using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    /// <summary>
    /// An offline data type that can specify a range between two reference points (in addition to the point references that are supported by <see cref="StandardDataType{StandardReference}" />).
    /// </summary>
    /// <typeparam name="StandardRangedReference">
    ///   The type that represents a reference to an element of this data type.
    /// </typeparam>
    /// <typeparam name="StandardRangedReferencePoint">
    ///   The type that represents a reference to a single marker within this data type (which is also the data type for the endpoints of ranges).
    /// </typeparam>
    /// <typeparam name="StandardRangedReferenceRange">
    ///   The type that represents a range between two point references in this data type.
    /// </typeparam>
    public abstract class StandardRangedDataType<StandardRangedReference, StandardRangedReferencePoint, StandardRangedReferenceRange> :
        StandardDataType<StandardRangedReference>, IRangedDataType
        where StandardRangedReference : DataTypeReference, IStandardRangedReferenceDefinition<StandardRangedReferencePoint>
        where StandardRangedReferencePoint : StandardRangedReference, IComparable<StandardRangedReferencePoint>
        where StandardRangedReferenceRange : StandardRangedReference
    {
        /// <summary>
        /// Create a range containing the two supplied points.
        /// </summary>
        protected abstract StandardRangedReferenceRange CreateMergedReferenceRange(StandardRangedReferencePoint ptOne, StandardRangedReferencePoint ptTwo);

        /// <summary>
        /// Determine whether the two provided points are consecutive, and could therefore be used to merge references.
        /// </summary>
        /// <param name="ptOne">The end point of the first reference.</param>
        /// <param name="ptTwo">The start point of the second reference.</param>
        protected abstract bool AreConsecutive(StandardRangedReferencePoint ptOne, StandardRangedReferencePoint ptTwo);

        /// <summary>
        /// Create a reference range with the specified beginning and ending DataTypeReferences.
        /// </summary>
        /// <param name="throws">Determine whether to return null if the range cannot be created, or throw an exception.</param>
        /// <param name="refStart">The reference for the beginning of the range.</param>
        /// <param name="refEnd">The reference for the ending of the range.</param>
        protected abstract StandardRangedReferenceRange CreateReferenceRangeCore(ThrowOnError throws, StandardRangedReferencePoint refStart, StandardRangedReferencePoint refEnd);

        /// <summary>
        /// Save to the string data the specified point.
        /// </summary>
        protected abstract string PointToStringData(StandardRangedReferencePoint point);

        /// <summary>
        /// Build data based upon the specified string data.
        /// </summary>
        protected abstract StandardRangedReferencePoint PointFromStringData(StringSegment segData);

        /// <summary>
        /// Build an object of the current StandardRangedReference type that corresponds to this data type and matches the parameters given.
        /// </summary>
        /// <param name="listFields">
        ///   A SortedList of string {field, value} pairs containing data for this data type. The sort order is by field name (specifically, StringComparer.CurrentCultureIgnoreCase).
        /// </param>
        /// <param name="culture">
        ///   An object specifying culture-specific information about the text supplied in the data fields.
        /// </param>
        /// <param name="strContextType">
        ///   The type of reference to build according to the context. When rendering ranges, possible values are none|data-type|reference.
        /// </param>
        /// <param name="context">
        ///   Context data that affects the qualities of the reference to be built. If <paramref name="strContextType"/> is "data-type", then the context is a DataType object. If <paramref name="strContextType"/> 
        ///   is "reference", then the context is a StandardRangedReference object. If <paramref name="strContextType"/> is "none", then the context should be ignored.
        /// </param>
        /// <param name="settings">
        ///   The settings that determine the behavior of the parsing operation.
        /// </param>
        protected abstract StandardRangedReferencePoint BuildParsedReference(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore);

        /// <summary>
        /// Provide values that are used by templates for rendering text to represent the instance of a StandardRangedReference that corresponds to this StandardRangedDataType.
        /// </summary>
        protected abstract object[] GetPointRenderValues(StandardRangedReferencePoint point);

        /// <summary>
        /// Create a reference to a range of items from this datatype, from the specified start to the specified end.
        /// </summary>
        public StandardRangedReferenceRange CreateReferenceRange(StandardRangedReferencePoint refStart, StandardRangedReferencePoint refEnd)
        {
            return this.CreateReferenceRangeCore(ThrowOnError.Error, refStart, refEnd);
        }

        /// <summary>
        /// Create a reference to a range of items from this datatype, from the specified start to the specified end.
        /// </summary>
        /// <param name="refStart">The point at the start of the range.</param>
        /// <param name="refEnd">The point at the end of the range, which must not precede the start.</param>
        /// <param name="reference">An OUT parameter to be set to the resulting range, or null if it cannot be created.</param>
        public bool TryCreateReferenceRange(StandardRangedReferencePoint refStart, StandardRangedReferencePoint refEnd, out StandardRangedReferenceRange reference)
        {
            // The out value is set to null when creation fails, and the result is true only when a
            // range was made.
            return (reference = this.CreateReferenceRangeCore(ThrowOnError.DontError, refStart, refEnd)) != null;
        }

        DataTypeReference IRangedDataType.CreateReferenceRange(DataTypeReference refStart, DataTypeReference refEnd)
        {
            DataTypeReference refRange;

            this.DoCreateReferenceRange(refStart, refEnd, ThrowOnError.Error, out refRange);

            return refRange;
        }

        bool IRangedDataType.TryCreateReferenceRange(DataTypeReference refStart, DataTypeReference refEnd, out DataTypeReference refRange)
        {
            return this.DoCreateReferenceRange(refStart, refEnd, ThrowOnError.DontError, out refRange);
        }

        protected StandardRangedDataType(string strName) : base(strName) { }

        protected override ReadOnlyCollection<DataTypeReference> MergeReferencesCore(IEnumerable<DataTypeReference> seqReferences)
        {
            // Convert to list to be safe, and to have a count.
            ReadOnlyCollection<DataTypeReference> lstRefs = seqReferences.ToReadOnlyCollection();

            List<DataTypeReference> lstResults =
                new List<DataTypeReference>(lstRefs.Count);

            // This is null for a reference type, which marks that the first reference has not yet
            // been seen.
            StandardRangedReference refCur = default(StandardRangedReference);

            foreach (StandardRangedReference refNext in lstRefs)
            {
                if (refCur == null)
                {
                    refCur = refNext;

                    continue;
                }

                // References are merged only with the one built up so far, in the order given, and
                // never with results already added. Callers must supply them in order to get full
                // merging. The adjacency check comes before the overlap tests so that touching
                // references are joined even though they do not overlap.
                if (this.AreConsecutive(refCur.EndPoint, refNext.StartPoint))
                {
                    // The merged range keeps the earlier start and takes the next reference's end,
                    // which relies on the next reference coming after the current one.
                    refCur = this.CreateMergedReferenceRange(refCur.StartPoint, refNext.EndPoint);
                    continue;
                }

                RangeCompare rc = refCur.CompareToRange(refNext);

                // { abcd } >= { a---c }
                if (rc.IsSuperset)
                {
                    // The next reference lies wholly inside the current one and is dropped.
                    continue;
                }
                // { a---c } < { abcd }
                if (rc.IsSubset)
                {
                    // The current reference lies wholly inside the next one, so the next replaces
                    // it.
                    refCur = refNext;
                    continue;
                }
                // { abc } ~ { b--d } -> { a---d }
                if (rc.Intersects)
                {
                    // The start is the earlier of the two starts. The end is the later of the two
                    // ends, compared by their past-the-end positions so that ends of different
                    // extents compare correctly.
                    refCur = this.CreateMergedReferenceRange(
                      refCur.StartPoint < refNext.StartPoint ? refCur.StartPoint : refNext.StartPoint,
                      refCur.EndPoint.ComparePastEndToPastEnd(refNext.EndPoint) <= 0 ? refNext.EndPoint : refCur.EndPoint);

                    continue;
                }

                // The two references are disjoint and not adjacent, so the current one is final
                // and the next one starts a new run.
                lstResults.Add(refCur);
                refCur = refNext;
            }
            // We'll always have one left over after the loop, and we can only stop adding it if the list is empty
            if (refCur != null)
            {
                lstResults.Add(refCur);
            }

            return lstResults.AsReadOnly();
        }

        /// <summary>
        /// Create a StandardRangedReference that corresponds to the supplied data.
        /// </summary>
        /// <param name="segData">A StringSegment that relatively describes this range. For this, it is safe to assume that "ssss" is point "A" and "eeee" is point "B" in the following examples: 
        /// "Product.ssss-eeee", "Landscape.ssss-PortraitB.eeee", "Collection.ssss-BookC.eeee".</param>
        protected override StandardRangedReference LoadReferenceFromStringData(StringSegment segData)
        {
            // By default the split is at the first '-', so point data must not contain that
            // character unless this method is overridden.
            int nSplit = this.FindRangeSplitFromStringData(segData);
            if (nSplit < 0)
            {
                return (StandardRangedReference)(DataTypeReference)PointFromStringData(segData);
            }


            StandardRangedReferencePoint startPoint = this.PointFromStringData(segData.Substring(0, nSplit));
            StandardRangedReferencePoint endPoint = this.PointFromStringData(segData.Substring(nSplit + 1));

            StandardRangedReferenceRange refRange = this.CreateReferenceRangeCore(ThrowOnError.DontError, startPoint, endPoint);

            // The error message quotes the whole owning string, not just the segment.
            if(refRange == null)
            {
                throw new System.FormatException(
                  StringUtility.FormatInvariant(
                    "The string '{0}' has an invalid format.",
                    segData.Owner));
            }

            return refRange;
        }

        /// <summary>
        /// Figures out where the split begins for a range
        /// </summary>
        /// <param name="segData">A StringSegment that relatively describes this range.
        /// "Product.ssss-eeee", "Landscape.ssss-PortraitB.eeee", "Collection.ssss-BookC.eeee".</param>
        /// <returns>The index of the split position, -1 if there is no split</returns>
        protected virtual int FindRangeSplitFromStringData(StringSegment segData)
        {
            return segData.IndexOf('-');
        }

        protected override string RenderStandardReferenceCore(StandardRangedReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
        {
            StandardRangedReferenceRange refRange = reference as StandardRangedReferenceRange;
            if(refRange != null)
                return this.RenderRange(refRange, infoCulture, style, context);

            return base.RenderStandardReferenceCore(reference, infoCulture, style, context);
        }

        protected override IEnumerable<RichTextElement> RenderRichTextStandardReferenceCore(StandardRangedReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
        {
            StandardRangedReferenceRange refRange = reference as StandardRangedReferenceRange;
            if(refRange != null)
                return this.RenderRichTextRange(refRange, infoCulture, style, context);

            return base.RenderRichTextStandardReferenceCore(reference, infoCulture, style, context);
        }

        protected override StandardRangedReference ParseStandardReferenceCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
        {
            if (string.IsNullOrEmpty(strText))
            {
                nScore = 0;
                // Null or empty text never parses, and its score is 0.
                return null;
            }

            // Text with more than one range separator, such as "1-2-3", splits into three parts
            // and is rejected with a score of 0.
            string[] results = infoCulture.ParseRangeSplit.Split(strText);

            if (results.Length < 1 || results.Length > 2)
            {
                nScore = 0;
                return null;
            }

            //Parse startPoint
            int nScoreStart;
            StandardRangedReferencePoint startPoint =
                (StandardRangedReferencePoint) this.ParsePoint(results[0], infoCulture, context, settings, out nScoreStart);

            //Fail if startPoint can't be created
            if (startPoint == null)
            {
                nScore = 0;
                return null;
            }

            //If this was just one point, this is a point and not a range
            if (results.Length == 1)
            {
                nScore = nScoreStart;
                return startPoint;
            }

            //Check for some particular cases when we can infer the locations in ranges
            if (infoCulture.UsesNaturalRanges)
            {
                //In this case, we should check whether the user specified a natural range.  If so, we should extend
                //the range to the length of the first.
                //For example, the user enters Genesis 13:21-5.  "Genesis 13:21-5" should become "Genesis 13:21-25".

                //First, we'll check whether the first string ends with a number of at least two digits
                Regex reFrom = new Regex(@"([0-9]{2,})\s*$");
                Match mFrom = reFrom.Match(results[0]);

                if (mFrom.Success)
                {
                    // The short end may have at most one digit fewer than the number the start
                    // ends with. After "123" it may have one or two digits, and after "21" only
                    // one, so an end that is as long as the start is parsed unchanged.
                    string strLengthRegex =
                        (mFrom.Groups[1].Length - 1).ToString(System.Globalization.CultureInfo.InvariantCulture);

                    //Then we'll check that the second is of the form "13" or other shorter number.  This is a strong indication of a range.
                    Regex reToShort =
                        new Regex(@"^\s*([0-9]{1," + strLengthRegex + @"})\s*$");
                    Match mToShort = reToShort.Match(results[1]);

                    if (mToShort.Success)
                    {
                        //Convert to numbers
                        int nToShort = int.Parse(mToShort.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
                        int nFrom = int.Parse(mFrom.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);

                        // A typed end of 0 is left as written, because Log10 of zero is negative
                        // infinity and no power could be worked out from it.
                        if (nToShort != 0)
                        {
                            // The end digits keep their own place values and take the higher
                            // places from the start. "21-5": 5 has one digit, so the power is 10,
                            // the start rounds down to 20 and the end becomes 25. "123-45": the
                            // power is 100, the start rounds to 100 and the end becomes 145. The
                            // result is never carried into the next power, so "29-3" becomes 23,
                            // not 33.
                            int nPowerMagnitude = (int) Math.Pow(10.0, 1.0 + Math.Floor(Math.Log10(nToShort)));
                            int nRounded = nFrom - (nFrom%nPowerMagnitude);
                            results[1] = (nToShort + nRounded).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }
            }

            //Parse endPoint
            int nScoreEnd;
            StandardRangedReferencePoint endPoint =
                (StandardRangedReferencePoint) this.ParsePoint(results[1], infoCulture, startPoint, settings, out nScoreEnd);
            //Fail if endPoint can't be created
            if (endPoint == null)
            {
                nScore = 0;
                return null;
            }

            StandardRangedReferenceRange range =
                this.CreateReferenceRangeCore(ThrowOnError.DontError, startPoint, endPoint);
            //Fail if ranges are misordered
            if (range == null)
            {
                nScore = 0;
                return null;
            }

            // When both halves score at least 50, the range takes the start's score. Otherwise it
            // takes the weaker of the two, so a poorly matched end pulls the whole range down. For
            // example, 80 and 60 give 80, while 80 and 30 give 30.
            nScore = (nScoreStart >= 50 && nScoreEnd >= 50) ? nScoreStart : Math.Min(nScoreStart, nScoreEnd);
            return range;
        }

        /// <summary>
        /// Save to a string the specified reference.
        /// </summary>
        /// <param name="point">The point to save.</param>
        /// <remarks>
        /// This method exists to give child StandardRangedDataType classes access to this datatype class.
        /// </remarks>
        protected virtual string PointToString(StandardRangedReferencePoint point)
        {
            return this.Name + "." + this.PointToStringData(point);
        }

        /// <summary>
        /// Save to a string the specified reference.
        /// </summary>
        /// <param name="range">The range to save.</param>
        /// <remarks>
        /// This method exists to give child StandardRangedDataType classes access to this datatype class.
        /// </remarks>
        protected virtual string RangeToString(StandardRangedReferenceRange range)
        {
            string strResult = this.Name + "." + PointToStringData(range.StartPoint);
            // A range saved without an end point has the same form as a saved point.
            if(range.EndPoint != null)
                strResult += "-" + PointToStringData(range.EndPoint);

            return strResult;
        }

        protected sealed override object[] GetRenderValuesForReference(StandardRangedReference reference)
        {
            // Ranges are diverted to RenderRange before base rendering, so only points are
            // expected here. A range would fail this cast.
            return this.GetPointRenderValues((StandardRangedReferencePoint)reference);
        }

        protected sealed override StandardRangedReference BuildParsedReferenceCore(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
        {
            return BuildParsedReference(listFields, culture, strContextType, context, settings, ref nScore);
        }

        /// <summary>
        /// Provide a context type determination for a point so that the proper reference can be built by <see cref="BuildParsedReference"/>.
        /// </summary>
        /// <param name="point">The point reference that is being decomposed into text. This point prefixed in rendering the range.</param>
        /// <param name="pointEnd">The point reference that is being decomposed into text. This point suffixed in rendering the range.</param>
        /// <param name="context">The context object supplied to the render method.  It can be null.</param>
        /// <returns>
        ///   One of [none|reference|data-type].
        /// </returns>
        protected virtual string DeterminePointRenderContextType(StandardRangedReferencePoint point, StandardRangedReferencePoint pointEnd, object context)
        {
            if (context == null)
            { return "none"; }
            if (context == this)
            { return "data-type"; }
            if (context is StandardRangedReference)
            {
                if (((StandardRangedReference)context).DataType == this)
                { return "reference"; }
            }

            // Any context other than null, this data type or a reference of this data type is
            // rejected.
            throw new ArgumentOutOfRangeException("context");
        }

        /// <summary>
        /// Provide a key for determining which additional templates are used in a reference. The names for the templates should be "reference_case_{value}_{output_type}"
        /// </summary>
        protected virtual string DeterminePointRenderCase(StandardRangedReferencePoint point)
        {
            return "";
        }

        protected sealed override string DetermineRenderCase(StandardRangedReference point)
        {
            return this.DeterminePointRenderCase((StandardRangedReferencePoint)point);
        }

        protected sealed override string DetermineRenderContextType(StandardRangedReference point, StandardRangedReference pointEnd, object context)
        {
            return DeterminePointRenderContextType((StandardRangedReferencePoint)point, (StandardRangedReferencePoint)pointEnd, context);
        }

        protected override string RenderReferenceForUriCore(DataTypeReference reference)
        {
            return RenderedTextForUri(base.RenderReferenceForUriCore(reference));
        }

        protected override string RenderReferencesForUriCore(IEnumerable<DataTypeReference> seqReferences)
        {
            return RenderedTextForUri(base.RenderReferencesForUriCore(seqReferences));
        }

        /// <summary>
        /// This matches every dash punctuation character, not only the ASCII hyphen.
        /// </summary>
        private static readonly Regex s_reDash = new Regex(@"\p{Pd}", RegexOptions.CultureInvariant);
        private static string RenderedTextForUri(string str)
        {
            // A delimiter rendered as a typographic dash is written to URIs as a plain '-'.
            return s_reDash.Replace(str, "-");
        }

        internal string SaveReferenceToString(StandardRangedReferencePoint point)
        {
            return PointToString(point);
        }

        internal string SaveReferenceToString(StandardRangedReferenceRange range)
        {
            return RangeToString(range);
        }

        internal string RenderRange(StandardRangedReferenceRange range, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
        {
            if (!DataTypeAlgorithms.IsValidRenderStyle(style))
            {
                throw new System.ArgumentOutOfRangeException("style");
            }

            string strStart, strEnd;

            // The start point is given the end point so that it can render with the range in view.
            strStart = this.RenderPoint(range.StartPoint, range.EndPoint, infoCulture, style, context);
            // The end is rendered with the start point as its context and no end of its own, so it
            // can be shaped relative to the start.
            strEnd = this.RenderPoint(range.EndPoint, null, infoCulture, style, range.StartPoint);

            return strStart + infoCulture.RenderRangeDelimiter + strEnd;
        }

        internal IEnumerable<RichTextElement> RenderRichTextRange(StandardRangedReferenceRange range, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
        {
            if (!DataTypeAlgorithms.IsValidRenderStyle(style))
            {
                throw new ArgumentOutOfRangeException("style");
            }

            List<RichTextElement> lstResult = new List<RichTextElement>();

            // The reference element opens a linked span that the RichTextEndElement at the end
            // closes. Both halves and the delimiter must stay between them.
            lstResult.Add(new RichText.RichTextReference
            {
                Language = infoCulture.Culture.LanguageName,
                Reference = range,
                IsLink = true
            });

            lstResult.AddRange(this.RenderRichTextPointCore(range.StartPoint, range.EndPoint, infoCulture, style, context));
            
            lstResult.Add(new RichTextRun
            {
                Text = infoCulture.RenderRangeDelimiter
            });
            
            lstResult.AddRange(this.RenderRichTextPointCore(range.EndPoint, null, infoCulture, style, range.StartPoint));

            lstResult.Add(new RichTextEndElement());

            return lstResult;
        }

        /// <summary>
        /// Allows internal calls to create a range reference.
        /// </summary>
        /// <param name="refStart">The reference whose start point begins the range.</param>
        /// <param name="refEnd">The reference whose end point ends the range.</param>
        /// <param name="throwOnError">Whether to throw if the range cannot be created.</param>
        /// <param name="refRange">Set to the resulting range, or null if it cannot be created.</param>
        private bool DoCreateReferenceRange(DataTypeReference refStart, DataTypeReference refEnd, ThrowOnError throwOnError, out DataTypeReference refRange)
        {
            // Null and wrong-type arguments always throw, even when the caller asked for no error.
            // The flag only affects whether CreateReferenceRangeCore throws.
            if (refStart == null)
            {
                throw new ArgumentNullException("refStart");
            }
            if (refEnd == null)
            {
                throw new ArgumentNullException("refEnd");
            }
            if (refStart.DataType != this)
            {
                throw new WrongDataTypeException(null, "refStart");
            }
            if (refEnd.DataType != this)
            {
                throw new WrongDataTypeException(null, "refEnd");
            }

            StandardRangedReferencePoint start, end;
            StandardRangedReference startStand = (StandardRangedReference)refStart;
            // The range runs from the start of the first reference to the end of the second.
            // Passing two ranges therefore spans both completely, including any gap between them.
            start = startStand.StartPoint;
            StandardRangedReference endStand = (StandardRangedReference)refEnd;
            end = endStand.EndPoint;

            return (refRange = this.CreateReferenceRangeCore(throwOnError, start, end)) != null;
        }
    }
}
