namespace Sytato.DataTypes.Specific
{
    /// <summary>
    /// Figurative-language categories as a numeric hierarchy. Only top-level values 5 and 7 have
    /// subcategories with their own render cases; 5.2 is the only branch with a third level.
    /// </summary>
    public sealed class FigurativeLanguageCategoryDataType : NumericHierarchyDataTypeBase
    {
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            FigurativeLanguageCategoryDataType dt = new FigurativeLanguageCategoryDataType(strName);
            dt.Initialize();
            return dt;
        }

        private FigurativeLanguageCategoryDataType(string strName)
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
            // The base case is "levelN", where N is the depth being rendered. This override only
            // adds a prefix for depths 2 and 3 and passes every other case through unchanged.
            string strResult = base.DeterminePointRenderCase(point);

            switch (strResult)
            {
                case "level2":
                    // At depth 2 the first value picks the family: 5 gives "metalevel2" and 7
                    // gives "simlevel2". Any other first value has no level-2 case, so it throws
                    // instead of rendering with a case that matches nothing.
                    switch (point.Values[0])
                    {
                        case 5:
                            strResult = "meta" + strResult;
                            break;

                        case 7:
                            strResult = "sim" + strResult;
                            break;

                        default:
                            throw new System.InvalidOperationException(string.Format("Invalid level 1 value: {0}", point.Values[0]));
                    }
                    break;

                case "level3":
                    // A third level exists only under 5.2, so both ancestors are checked before
                    // returning "ontmetalevel3". For example, 5.2.4 renders with "ontmetalevel3",
                    // while 5.1.4 throws.
                    if (point.Values[0] != 5)
                        throw new System.InvalidOperationException(string.Format("Invalid level 1 value: {0}", point.Values[0]));

                    if (point.Values[1] != 2)
                        throw new System.InvalidOperationException(string.Format("Invalid level 2 value: {0}", point.Values[1]));

                    strResult = "ontmeta" + strResult;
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
            // "none" and "data-type" mean there is no usable context reference, so they return
            // before the context is cast to NumericHierarchyReference below.
            string strResult = base.DeterminePointRenderContextType(point, pointEnd, context);

            switch (strResult)
            {
                case "none":
                case "data-type":
                    return strResult;
            }

            // Handles none, data-type, level0, level1, level2, level3, and level4 contexts.

            NumericHierarchyReferencePoint ptxt = ((NumericHierarchyReference)context).EndPoint;
            // The case starts as "level" plus the context depth. For example, a context of 5.2
            // gives "level2".
            strResult = "level" + ptxt.Values.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
            int i;
            // This counts the leading values that point, pointEnd and the context share. It stops
            // early enough that at least one value of point (and pointEnd) is always left beyond
            // the shared prefix. For example, point 5.2.3 with context 5.2 gives i = 2, so the
            // case is "level2same2". Point 5.3 with the same context gives i = 1, so the case is
            // "level2same1".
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
            // Unlike the render case, the parse case depends only on where the context ends, so
            // that text typed relative to it can be read.
            string strResult = base.DetermineParseContextType(context);

            switch (strResult)
            {
                case "none":
                case "data-type":
                    return strResult;
            }

            // Handles none, data-type, add1, add2, add3, level0, level1, level2, level3, and level4 contexts.

            NumericHierarchyReferencePoint pt = ((NumericHierarchyReference)context).EndPoint;
            // An empty context point carries no category, so the text is parsed as if no context
            // had been given.
            if (pt.Values.Count == 0)
                return "data-type";

            switch (pt.Values[0])
            {
                case 5:
                    if (pt.Values.Count == 1)
                        return "level1meta";

                    // Under 5, a context that is exactly 5.2 selects the "ont" parse case so a
                    // third-level value can follow it. Contexts 5.1, 5.3 and 5.4 only allow
                    // second-level values.
                    switch (pt.Values[1])
                    {
                        case 2:
                            return "level1metalevel2ont";

                        case 1:
                        case 3:
                        case 4:
                            return "level1meta";

                        default:
                            throw new System.InvalidOperationException(string.Format("Unhandled level 2 value in context: {0}", pt.Values[1]));
                    }

                case 7:
                    return "level1sim";

                // These top-level categories have no subcategory-specific parse case. Any value
                // not listed here throws.
                case 1:
                case 2:
                case 3:
                case 4:
                case 6:
                case 8:
                    return "level1";

                default:
                    throw new System.InvalidOperationException(string.Format("Unhandled level 1 value in context: {0}", pt.Values[0]));
            }
        }
    }
}
