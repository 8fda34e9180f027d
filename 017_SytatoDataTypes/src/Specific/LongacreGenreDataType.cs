namespace Sytato.DataTypes.Specific
{
    /// <summary>
    /// Discourse genres. The first value must be 1 to 4; each maps to its own render and parse
    /// case.
    /// </summary>
    public sealed class LongacreGenreDataType : NumericHierarchyDataTypeBase
    {
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            LongacreGenreDataType dt = new LongacreGenreDataType(strName);
            dt.Initialize();
            return dt;
        }

        private LongacreGenreDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Determines a string used to identify the case for rendering the specified reference point.
        /// Returning null means that no string is available.
        /// </summary>
        /// <param name="point">The reference point to determine the case for.</param>
        /// <returns>A string representing the case for the specified range window and reference point.</returns>
        /// <exception cref="System.InvalidOperationException">An invalid value exists in the reference point.</exception>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            // Only depth 2 gets a genre prefix. For example, 3.1 renders with "behlevel2".
            string strResult = base.DeterminePointRenderCase(point);

            switch (strResult)
            {
                case "level2":
                    switch (point.Values[0])
                    {
                        case 1:
                            strResult = "narr" + strResult;
                            break;

                        case 2:
                            strResult = "proc" + strResult;
                            break;

                        case 3:
                            strResult = "beh" + strResult;
                            break;

                        case 4:
                            strResult = "exp" + strResult;
                            break;

                        default:
                            throw new System.InvalidOperationException(string.Format("Unhandled value: {0}", point.Values[0]));
                    }
                    break;
            }

            return strResult;
        }

        /// <summary>
        /// Determines a string used to identify the case for rendering the specified reference consisting of a point and its
        /// point end along with optional rendering or parse context information. Returning null means that no string is available.
        /// </summary>
        /// <param name="point">The start reference point used to determine the case.</param>
        /// <param name="pointEnd">The end reference point used to determine the case or null if no end point is available.</param>
        /// <param name="context">The context used to determine the case.</param>
        /// <returns>A string representing the case for the specified reference and its context.</returns>
        /// <exception cref="System.InvalidOperationException">An invalid value exists in the reference point or context.</exception>
        protected override string DeterminePointRenderContextType(NumericHierarchyReferencePoint point, NumericHierarchyReferencePoint pointEnd, object context)
        {
            string strResult = base.DeterminePointRenderContextType(point, pointEnd, context);

            switch (strResult)
            {
                case "none":
                case "data-type":
                    return strResult;
            }

            // Handles none, data-type, level0, level1, level2, level3, and level4 contexts.

            NumericHierarchyReferencePoint ptxt = ((NumericHierarchyReference)context).EndPoint;
            strResult = "level" + ptxt.Values.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
            int i;
            for (i = 0; ; ++i)
            {
                // If the context has less than two remaining values or has a different one than point, break.
                if (point.Values.Count < (i + 2) || (null != pointEnd && pointEnd.Values.Count < (i + 2)) ||
                    ptxt.Values.Count < (i + 1) || point.Values[i] != ptxt.Values[i] || (null != pointEnd && pointEnd.Values[i] != ptxt.Values[i]))
                    break;
            }

            // The last "same" value actually returned 'N' for the number of values that match from the end of this point instead
            // of the number of values that match from the beginning, so this code now returns the number of matching values
            // matching from the beginning, which is what we want.
            if (i > 0)
                strResult += "same" + Sytato.Utility.Invariant.InvariantConvert.ToInvariantString(i);

            return strResult;
        }

        /// <summary>
        /// Determines a string used to identify the case for parsing the specified parse context.
        /// Returning null means that no string is available.
        /// </summary>
        /// <param name="context">The context to determine the case for.</param>
        /// <returns>A string representing the case for the specified parse context.</returns>
        /// <exception cref="System.InvalidOperationException">An invalid value exists in the parse context.</exception>
        protected override string DetermineParseContextType(object context)
        {
            string strResult = base.DetermineParseContextType(context);

            switch (strResult)
            {
                case "none":
                case "data-type":
                    return strResult;
            }

            // Handles none, data-type, add1, add2, add3, level0, level1, level2, level3, and level4 contexts.

            NumericHierarchyReferencePoint pt = ((NumericHierarchyReference)context).EndPoint;
            // An empty context point carries no genre, so the text is parsed as if no context had
            // been given.
            if (pt.Values.Count == 0)
                return "data-type";

            // The parse case depends only on the genre the context starts with. Any value outside
            // 1 to 4 throws.
            switch (pt.Values[0])
            {
                case 1:
                    return "level1narr";

                case 2:
                    return "level1proc";

                case 3:
                    return "level1beh";

                case 4:
                    return "level1exp";

                default:
                    throw new System.InvalidOperationException(string.Format("Unhandled value in context: {0}", pt.Values[0]));
            }
        }
    }
}
