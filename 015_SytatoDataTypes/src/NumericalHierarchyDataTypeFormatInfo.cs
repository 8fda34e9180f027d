using System;
using System.Collections.Generic;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes
{
    /// <summary>
    /// Provides datatype format information for the <see cref="NumericalHierarchyDataType" /> datatype.
    /// </summary>
    public class NumericalHierarchyDataTypeFormatInfo : StandardDataTypeFormatInfo<NumericHierarchyReference>
    {
        /// <summary>
        /// Held as the standard datatype so CastReference can convert incoming references to
        /// NumericHierarchyReference without a cast at each use.
        /// </summary>
        private readonly StandardDataType<NumericHierarchyReference> m_dataType;

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericalHierarchyDataTypeFormatInfo"/> class.
        /// </summary>
        /// <param name="dataType">The datatype that contains this format info.</param>
        /// <param name="culture">The culture of this format info.</param>
        /// <param name="cultureInfo">The culture info for <paramref name="culture" />.</param>
        public NumericalHierarchyDataTypeFormatInfo(NumericHierarchyDataTypeBase dataType, Culture culture, StandardDataTypeCultureInfo cultureInfo)
            : base(dataType, culture, cultureInfo)
        {
            m_dataType = dataType;
        }

        /// <summary>
        /// Renders the specified references.
        /// </summary>
        /// <param name="references">The references.</param>
        /// <param name="style">The style used to render the references.</param>
        /// <param name="context">Context information used for rendering.</param>
        /// <returns>
        /// A string rendering of the specified references.
        /// </returns>
        protected override RenderedReferenceCollection RenderReferencesCore(IEnumerable<DataTypeReference> references, DataTypeRenderStyle style, object context)
        {
            using (var enumRef = references.GetEnumerator())
            {
                // An empty sequence yields the shared empty collection rather than a new list.
                if (!enumRef.MoveNext())
                {
                    return RenderedReferenceCollection.Empty;
                }

                // Every element must cast to this datatype's reference; a null result throws
                // ArgumentOutOfRangeException rather than being skipped.
                NumericHierarchyReference refPrev = m_dataType.CastReference(enumRef.Current, "references");
                if (refPrev == null)
                {
                    throw new ArgumentOutOfRangeException("references");
                }

                // The first reference is rendered with the caller's context, while each later one
                // is rendered with the previous reference as its context, so repeated leading
                // levels can be shortened.
                var strRenderPrev = RenderReferenceCore(refPrev, style, context);
                // A single reference takes this early return and avoids building a list.
                if (!enumRef.MoveNext())
                {
                    return new RenderedReferenceCollection(new[] { new RenderedReference(refPrev, string.Empty, strRenderPrev, string.Empty) });
                }

                var listRenders = new List<RenderedReference> { new RenderedReference(refPrev, string.Empty, strRenderPrev, string.Empty) };
                do
                {
                    NumericHierarchyReference refCur = m_dataType.CastReference(enumRef.Current, "references");
                    if (refCur == null)
                    {
                        throw new ArgumentOutOfRangeException("references");
                    }

                    // The delimiter depends on the pair, so it is chosen before refPrev moves on
                    // to the current reference.
                    var strDelimiter = GetDelimiterForPreviousAndCurrentReference(refPrev, refCur);
                    listRenders.Add(new RenderedReference(refCur, strDelimiter, RenderReferenceCore(refCur, style, refPrev), string.Empty));
                    // The previous reference advances only after rendering, because the current
                    // render and delimiter both need the old one.
                    refPrev = refCur;
                }
                while (enumRef.MoveNext());

                return new RenderedReferenceCollection(listRenders);
            }
        }

        /// <summary>
        /// Gets the delimiter for the previous and current references.
        /// </summary>
        /// <param name="previousReference">The previous reference.</param>
        /// <param name="currentReference">The current reference.</param>
        /// <returns>
        /// The delimiter for the previous and current references.
        /// </returns>
        private string GetDelimiterForPreviousAndCurrentReference(
            NumericHierarchyReference previousReference,
            NumericHierarchyReference currentReference)
        {
            // If both the last index of both previous and current
            // references start with the same number, used a comma
            // otherwise use the semicolon
            int nLastIndex = previousReference.EndPoint.Values.Count - 2;
            // Needs at least two levels and equal depths; for example, 1.2 then 1.5 share the
            // parent 1 and get ", ", while 1.2 then 2.1 or 1.2 then 1.2.3 get the culture
            // delimiter.
            if (nLastIndex >= 0 &&
                previousReference.EndPoint.Values.Count == currentReference.StartPoint.Values.Count &&
                previousReference.EndPoint.Values[nLastIndex] == currentReference.StartPoint.Values[nLastIndex])
            {
                return ", ";
            }
            else
            {
                return CultureInfo.MultiRenderDelimiter;
            }
        }
    }
}
