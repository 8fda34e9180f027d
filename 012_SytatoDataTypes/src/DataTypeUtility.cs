using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Morph;
using Sytato.RichText;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    /// <summary>
    /// Defines helper methods for working data types
    /// </summary>
    [ObjectiveCVisibleAttribute]
    public static class DataTypeUtility
    {
        /// <summary>
        /// Measured in characters with a surrogate pair counted as one, as in GetCharacterLength.
        /// </summary>
        public static readonly int DefaultTargetLength = 24;
        
        // Renders the specified reference to the desired target length
        public static string RenderToDefaultTargetLength (this DataTypeReference dtr)
        {
            return RenderToTargetLength(dtr, DefaultTargetLength, null);
        }        
        
        public static string RenderToDefaultTargetLength (this DataTypeReference dtr, object context)
        {
            return RenderToTargetLength(dtr, DefaultTargetLength, context);
        }

        public static string RenderToTargetLength (this DataTypeReference dtr, int nTargetLength)
        {
            return RenderToTargetLength(dtr, nTargetLength, null);
        }

        /// <summary>
        /// Tries the Long, Medium and Short styles in turn and keeps the first one that fits. The
        /// Short rendering is returned even when it is still longer than nTargetLength, so callers
        /// always get some text back.
        /// </summary>
        public static string RenderToTargetLength (this DataTypeReference dtr, int nTargetLength, object context)
        {
            if (dtr == null)
            {
                throw new ArgumentNullException("dtr");
            }

            string strReference = dtr.RenderCurrentCulture(DataTypeRenderStyle.Long, context);

            if (GetCharacterLength(strReference) > nTargetLength)
            {
                strReference = dtr.RenderCurrentCulture(DataTypeRenderStyle.Medium, context);

                if (GetCharacterLength(strReference) > nTargetLength)
                {
                    strReference = dtr.RenderCurrentCulture(DataTypeRenderStyle.Short, context);
                }
            }

            return strReference;
        }

        public static IEnumerable<RichTextElement> RenderRichTextToDefaultTargetLength (this DataTypeReference dtr)
        {
            return RenderRichTextToTargetLength(dtr, DefaultTargetLength);
        }        
        
        public static IEnumerable<RichTextElement> RenderRichTextToDefaultTargetLength (this DataTypeReference dtr, object context)
        {
            return RenderRichTextToTargetLength(dtr, DefaultTargetLength, context);
        }

        public static IEnumerable<RichTextElement> RenderRichTextToTargetLength (this DataTypeReference dtr, int nTargetLength)
        {
            return RenderRichTextToTargetLength(dtr, nTargetLength, null);
        }

        /// <summary>
        /// Uses the same Long, Medium, Short fallback as the string version, measured over the text
        /// runs only. The Short result is returned even if it still does not fit.
        /// </summary>
        public static IEnumerable<RichTextElement> RenderRichTextToTargetLength (this DataTypeReference dtr, int nTargetLength, object context)
        {
            if (dtr == null)
            {
                throw new ArgumentNullException("dtr");
            }

            IEnumerable<RichTextElement> siRefRt = dtr.RenderRichTextCurrentCulture(DataTypeRenderStyle.Long, context);

            if (GetCharacterLength(siRefRt) > nTargetLength)
            {
                siRefRt = dtr.RenderRichTextCurrentCulture(DataTypeRenderStyle.Medium, context);

                if (GetCharacterLength(siRefRt) > nTargetLength)
                {
                    siRefRt = dtr.RenderRichTextCurrentCulture(DataTypeRenderStyle.Short, context);
                }
            }

            return siRefRt;
        }

        /// <summary>
        /// Renders the DataTypeReference to a format that can be used in a URI.
        /// </summary>
        public static string RenderForUri(this DataTypeReference dtr)
        {
            if (dtr == null)
            {
                throw new ArgumentNullException("dtr");
            }

            return dtr.DataType.RenderReferenceForUri(dtr);
        }

        /// <summary>
        /// Renders the collection of references to a format that can be used in a URI.
        /// </summary>
        public static string RenderForUri(this IEnumerable<DataTypeReference> seqReferences)
        {
            // An empty sequence renders as an empty string; otherwise the first element's data
            // type renders them all.
            DataTypeReference dtr = seqReferences.FirstOrDefault();
            return dtr != null
                ? dtr.DataType.RenderReferencesForUri(seqReferences)
                : string.Empty;
        }

        // Tests to see if two references overlap using a narrowing test
        // Warning: This test only works with references in the local data type 
        // namespace and does not convert data types. This means that bible 
        // references cannot be used with this comparison, but bible+niv can.
        public static bool NarrowlyIntersects(this DataTypeReference refA, DataTypeReference refB)
        {
            if (refA == null || refB == null)
            {
                return false;
            }

            // can only compare references of like types
            if (refA.DataType != refB.DataType)
            {
                return false;
            }

            // this will only work if the reference is in the local or decendant namespace
            DataTypeReference dtrOpen = refB.GetNarrowSuperset();
            if (dtrOpen != null)
            {
                RangeCompare rngdtrA = refA.CompareToRange(dtrOpen);
                if (rngdtrA.IsSubset)
                {
                    RangeCompare rngdtrB = refA.CompareToRange(refB);
                    return rngdtrB.Intersects;
                }
                else
                {
                    return false;
                }

            }

            // if this was a direct reference, do a normal narrow compare
            return refA.CompareToRange(refB).IsSubset;
        }

        /// <summary>
        /// Same as Intersects, but if the DataTypes are different, it converts them
        /// to the appropriate type first.
        /// </summary>
        /// <param name="refA"></param>
        /// <param name="refB"></param>
        /// <returns></returns>
        public static bool IntersectsWithConversion(this DataTypeReference refA, DataTypeReference refB)
        {
            if (refA == null || refB == null)
            {
                return false;
            }

            // intersect natively if like types
            if (refA.DataType == refB.DataType)
            {
                return refA.Intersects(refB);
            }

            // attempt to convert one or more refA into the type of refB
            return refA.CanConvertTo(refB.DataType) && refA.ConvertTo(refB.DataType).Any(dtr => dtr.Intersects(refB));
        }

        /// <summary>
        /// Same as Equal, but converts the DataType of one of the references if needed.
        /// </summary>
        /// <param name="refA"></param>
        /// <param name="refB"></param>
        /// <returns></returns>
        public static bool EqualWithConversion(this DataTypeReference refA, DataTypeReference refB)
        {
            // do null compares
            if (refA == null)
            {
                return (refB == null);
            }
            else if (refB == null)
            {
                return false;
            }

            // do native compare for same types
            if (refA.DataType == refB.DataType)
            {
                return refA.Equals(refB);
            }

            // convert refA to the types of refB and compare
            return refA.CanConvertTo(refB.DataType) && refB.Equals(refA.ConvertToSingle(refB.DataType));
        }

        /// <summary>
        /// Renders a single reference to the specified style in the current culture.
        /// </summary>
        public static string RenderCurrentCulture (this DataTypeReference reference, DataTypeRenderStyle style)
        {
            return reference.DataType.CurrentCultureFormatInfo.RenderReference(reference, style);
        }

        /// <summary>
        /// Renders a single reference in the long style in the current culture.
        /// </summary>
        public static string RenderCurrentCulture(this DataTypeReference reference)
        {
            return reference.RenderCurrentCulture(DataTypeRenderStyle.Long);
        }

        /// <summary>
        /// Renders a single reference to the specified style in the current culture with context
        /// </summary>
        public static string RenderCurrentCulture (this DataTypeReference reference, DataTypeRenderStyle style, object context)
        {
            return reference.DataType.CurrentCultureFormatInfo.RenderReference(reference, style, context);
        }

        /// <summary>
        /// Renders a series of references to the specified style in the current culture.
        /// </summary>
        public static string RenderCurrentCulture (this IEnumerable<DataTypeReference> seqReferences, DataTypeRenderStyle style)
        {
            // Returns an empty string for an empty sequence; the first element's data type renders
            // every reference.
            DataTypeReference reference = seqReferences.FirstOrDefault();
            return reference != null
                ? reference.DataType.CurrentCultureFormatInfo.RenderReferences(seqReferences, style).ToString()
                : string.Empty;
        }

        /// <summary>
        /// Renders a series of references in the long style in the current culture.
        /// </summary>
        public static string RenderCurrentCulture(this IEnumerable<DataTypeReference> seqReferences)
        {
            return seqReferences.RenderCurrentCulture(DataTypeRenderStyle.Long);
        }

        /// <summary>
        /// Renders a series of references to the specified style in the current culture.
        /// </summary>
        public static string RenderCurrentCulture(this IEnumerable<DataTypeReference> seqReferences, DataTypeRenderStyle style, object context)
        {
            DataTypeReference reference = seqReferences.FirstOrDefault();
            return reference != null
                ? reference.DataType.CurrentCultureFormatInfo.RenderReferences(seqReferences, style, context).ToString()
                : string.Empty;
        }

        /// <summary>
        /// Extension method for DataTypeReference.  Renders the reference as RichText in the current culture.
        /// The references will render according to the CultureInfo's list separator.
        /// </summary>
        public static IEnumerable<RichTextElement> RenderRichTextCurrentCulture (this DataTypeReference reference, DataTypeRenderStyle style)
        {
            return reference.DataType.CurrentCultureFormatInfo.RenderRichTextReference(reference, style);
        }

        /// <summary>
        /// Extension method for DataTypeReference.  Renders the reference as RichText in the current culture.
        /// The references will render according to the CultureInfo's list separator.
        /// </summary>
        public static IEnumerable<RichTextElement> RenderRichTextCurrentCulture(this DataTypeReference reference, DataTypeRenderStyle style, object context)
        {
            return reference.DataType.CurrentCultureFormatInfo.RenderRichTextReference(reference, style, context);
        }

        /// <summary>
        /// Extension method for DataTypeReference.  Renders the reference as RichText in the current culture.
        /// The references will render according to the CultureInfo's list separator.
        /// </summary>
        public static IEnumerable<RichTextElement> RenderRichTextCurrentCulture (this IEnumerable<DataTypeReference> seqReferences, DataTypeRenderStyle style)
        {
            DataTypeReference reference = seqReferences.FirstOrDefault();
            return reference != null
                ? reference.DataType.CurrentCultureFormatInfo.RenderRichTextReferences(seqReferences, style)
                : Enumerable.Empty<RichTextElement>();
        }

        /// <summary>
        /// Extension method for DataTypeReference.  Renders the reference as RichText in the current culture.
        /// The references will render according to the CultureInfo's list separator.
        /// </summary>
        public static IEnumerable<RichTextElement> RenderRichTextCurrentCulture(this IEnumerable<DataTypeReference> seqReferences, DataTypeRenderStyle style, object context)
        {
            // Materialized once so that the first element and the references handed to the
            // renderer come from the same single enumeration.
            ReadOnlyCollection<DataTypeReference> seqReferencesLocal = seqReferences.ToReadOnlyCollection();
            DataTypeReference reference = seqReferencesLocal.FirstOrDefault();
            return reference != null
                ? reference.DataType.CurrentCultureFormatInfo.RenderRichTextReferences(seqReferencesLocal, style, context)
                : Enumerable.Empty<RichTextElement>();
        }

        /// <summary>
        /// Merges the specified references using the Merge method of the specified data type.
        /// </summary>
        public static ReadOnlyCollection<DataTypeReference> Merge (this IEnumerable<DataTypeReference> seqReferences)
        {
            // The whole collection is merged by the first element's data type; elements of other
            // types are passed along unchanged.
            ReadOnlyCollection<DataTypeReference> seqReferencesLocal = seqReferences.ToReadOnlyCollection();
            DataTypeReference reference = seqReferencesLocal.FirstOrDefault();
            return reference != null
                ? reference.DataType.MergeReferences(seqReferencesLocal)
                : ListUtility.CreateReadOnlyCollection<DataTypeReference>();
        }

        /// <summary>
        /// Sorts the specified references using the Sort method of the specified data type.
        /// </summary>
        public static ReadOnlyCollection<DataTypeReference> Sort(this IEnumerable<DataTypeReference> seqReferences)
        {
            ReadOnlyCollection<DataTypeReference> seqReferencesLocal = seqReferences.ToReadOnlyCollection();
            if (seqReferencesLocal.Count == 0)
            {
                return ListUtility.CreateReadOnlyCollection<DataTypeReference>();
            }

            // The first element's data type sorts the whole collection, whatever the types of the
            // other elements.
            DataTypeReference reference = seqReferencesLocal.First();
            return reference.DataType.SortReferences(seqReferencesLocal);
         }

        public static ReadOnlyCollection<DataTypeReference> SortAndMergeMixed(this IEnumerable<DataTypeReference> seqReferences)
        {
            ReadOnlyCollection<DataTypeReference> seqReferencesLocal = seqReferences.ToReadOnlyCollection();
            if (seqReferencesLocal.Count == 0)
            {
                return ListUtility.CreateReadOnlyCollection<DataTypeReference>();
            }

            DataTypeReference refFirst = seqReferencesLocal.First();
            // Sort and Merge dispatch on the first element's data type, so a mixed list is split
            // by data type first. Each group is sorted and merged on its own, and groups are
            // emitted in order of data type Name.
            if (seqReferencesLocal.All(x => x.DataType == refFirst.DataType))
            {
                return refFirst.DataType.MergeReferences(seqReferencesLocal.Sort());
            }
            else
            {
                return seqReferencesLocal
                    .GroupBy(x => x.DataType)
                    .OrderBy(g => g.Key.Name)
                    .Select(g => g.Key.MergeReferences(g.Sort()))
                    .SelectMany(x => x)
                    .ToList()
                    .AsReadOnly();
            }
        }

        /// <summary>
        /// Convert a DataTypeReference to the specified datatype.
        /// </summary>
        /// <param name="dt">The DataType to convert to</param>
        public static ReadOnlyCollection<DataTypeReference> ConvertTo (this DataTypeReference reference, DataType dt)
        {
            return reference.DataType.ConvertReferencesTo(dt, new DataTypeReference[] { reference });
        }

        public static IEnumerable<DataTypeReference> ConvertIfNeeded(this DataType convertTo, params DataTypeReference[] references)
        {
            return ConvertIfNeeded(convertTo, references.AsEnumerable());
        }

        public static IEnumerable<DataTypeReference> ConvertIfNeeded(this DataType convertTo, IEnumerable<DataTypeReference> references)
        {
            foreach(DataTypeReference dtr in references)
            {
                // References already of the target type pass through unchanged, and ones that
                // cannot convert are silently dropped. One reference may yield several converted
                // references. Conversion happens lazily during enumeration.
                if (dtr.DataType == convertTo)
                {
                    yield return dtr;
                    continue;
                }
                else if (dtr.CanConvertTo(convertTo) == false)
                {
                    continue;
                }
                
                foreach (DataTypeReference dtrConvert in dtr.ConvertTo(convertTo))
                {
                    yield return dtrConvert;
                }
            }
        }

        /// <summary>
        /// Whether the pattern accepts the reference.
        /// </summary>
        public static bool IsMatch(this DataTypeReference reference, DataTypeReferencePattern pattern)
        {
            return pattern.IsMatch(reference);
        }

        /// <summary>
        /// The references converted to the data type where needed, as ConvertIfNeeded(convertTo, references).
        /// </summary>
        public static IEnumerable<DataTypeReference> ConvertIfNeeded(this IEnumerable<DataTypeReference> references, DataType convertTo)
        {
            return ConvertIfNeeded(convertTo, references);
        }

        public static IEnumerable<BibleReference> ConvertIfNeeded(this BibleDataType convertTo, params BibleReference[] references)
        {
            return ConvertIfNeeded(convertTo, references.AsEnumerable());
        }

        public static IEnumerable<BibleReference> ConvertIfNeeded(this BibleDataType convertTo, IEnumerable<BibleReference> references)
        {
            foreach(BibleReference dtr in references)
            {
                // Same rules as the DataTypeReference overload, typed to Bible references.
                if (dtr.DataType ==  convertTo)
                {
                    yield return dtr;
                    continue;
                }
                else if(dtr.CanConvertTo(convertTo) == false)
                {
                    continue;
                }
                
                foreach (BibleReference dtrConvert in dtr.ConvertTo(convertTo))
                {
                    yield return dtrConvert;
                }
            }
        }

        /// <summary>
        /// Convert a DataTypeReference to the specified data type returning the first item.
        /// </summary>
        /// <param name="dt">The DataType to convert to</param>
        public static DataTypeReference ConvertToSingle (this DataTypeReference reference, DataType dt)
        {
            ReadOnlyCollection<DataTypeReference> seqReferences = reference.ConvertTo(dt);
            // Returns null when the conversion produces no reference or more than one; a single
            // reference is never chosen from several.
            return seqReferences.Count == 1 ? seqReferences[0] : null;
        }

        /// <summary>
        /// Converts the provided IEnumerable of references to the specified DataType, returning a ReadOnlyCollection of the converted references.
        /// </summary>
        public static ReadOnlyCollection<DataTypeReference> ConvertTo (this IEnumerable<DataTypeReference> seqReferences, DataType dt)
        {
            DataTypeReference reference = seqReferences.FirstOrDefault();
            return reference != null
                ? reference.DataType.ConvertReferencesTo(dt, seqReferences)
                : ListUtility.CreateReadOnlyCollection<DataTypeReference>();
        }

        /// <summary>
        /// Converts or omits a sequence of references.  Combines references that can be converted to a single data type and omits any references that cannot be converted.
        /// </summary>
        public static IEnumerable<DataTypeReference> ConvertToOrOmit (this IEnumerable<DataTypeReference> seqReferences, DataType dtConvertTo)
        {
            // References are grouped so that each source type converts in one call. Types that
            // cannot convert are dropped. Because every survivor is then of dtConvertTo, Sort and
            // Merge can dispatch on the first element. An empty result stays empty.
            return seqReferences
                .GroupBy(x => x.DataType)
                .SelectMany(
                    group =>
                    (
                        group.Key == dtConvertTo
                        ? ( group )
                        : ( group.Key.CanConvertReferencesTo(dtConvertTo)
                                ? (group.Key.ConvertReferencesTo(dtConvertTo, group))
                                : (Enumerable.Empty<DataTypeReference>()) )
                    )
                )
                .Distinct()
                .Sort()
                .Merge();
        }

        public static bool CanConvertTo(this DataTypeReference reference, DataType dt)
        {
            return reference.DataType.CanConvertReferencesTo(dt);
        }

        public static bool CanConvertTo(this IEnumerable<DataTypeReference> seqReferences, DataType dt)
        {
            DataTypeReference reference = seqReferences.FirstOrDefault();
            return reference != null && reference.DataType.CanConvertReferencesTo(dt);
        }

        /// <summary>
        /// Sorts a sequence of datatypes into compatible groups.  For example, if given a sequence of scales like
        /// "levels of the brain stem", "levels of the spinal cord", this method would result in a single sequence
        /// whose sole item is the "levels of the central nervous system" scale. If given a mixed sequence of 
        /// datatypes, it would group the data types, and return multiple sequences.  The number of resulting 
        /// sequences will never be larger than the number of items in the seqReferences.
        /// </summary>
        /// <returns>A sequence of sequences.  Each sub-sequence contains related references.</returns>
        public static ReadOnlyCollection<ReadOnlyCollection<DataType>> GetDataTypeGroups (IEnumerable<DataType> seqDataTypes)
        {
            return seqDataTypes
                .GroupBy(dt => seqDataTypes.FirstOrDefault(dt2 => (dt == dt2) || dt.CanConvertReferencesTo(dt2)))
                .Select(dt => dt.ToList().AsReadOnly())
                .ToList()
                .AsReadOnly();
        }

        /// <summary>
        /// Converts this reference to all DataTypes specified in the dataTypes IEnumerable.
        /// </summary>
        public static ReadOnlyCollection<DataTypeReference> ConvertToDataTypes (this DataTypeReference reference, IEnumerable<DataType> dataTypes)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            return dataTypes.SelectMany
            (
                dt =>
                {
                    // Types are matched by Name, not by instance. A matching type returns the
                    // reference itself, and other types contribute their converted references or
                    // nothing.
                    if (reference.DataType.Name == dt.Name)
                    {
                        return reference.Enumerate();
                    }
                    else if (reference.CanConvertTo(dt))
                    {
                        return reference.ConvertTo(dt);
                    }

                    return Enumerable.Empty<DataTypeReference>();
                }
            )
            .Distinct()
            .ToReadOnlyCollection();
        }

        /// <summary>
        /// Converts this reference to all applicable DataTypes specified in the dataTypes IEnumerable. This also includes
        /// the original reference in all of the returned references.
        /// </summary>
        public static ReadOnlyCollection<DataTypeReference> ConvertToDataTypesAndSelf (this DataTypeReference reference, IEnumerable<DataType> seqDataTypes)
        {
            return 
            (
                seqDataTypes.SelectMany
                (
                    dt =>
                    {
                        if (reference.DataType.Name == dt.Name)
                        {
                            return reference.Enumerate();
                        }
                        else if (reference.CanConvertTo(dt))
                        {
                            return reference.ConvertTo(dt);
                        }

                        return Enumerable.Empty<DataTypeReference>();
                    }
                )
                .Prepend(reference)
                .Distinct()
                .ToList().AsReadOnly()
            );
        }

        /// <summary>
        /// Converts this reference to all applicable DataTypes. This also includes the original reference in all of the returned references.
        /// </summary>
        public static ReadOnlyCollection<DataTypeReference> ConvertToAllDataTypes (DataTypeReference reference)
        {
            return reference.ConvertToDataTypesAndSelf(reference.DataType.GetConvertibleDataTypes());
        }

        public static string ConvertToRenderedAttribute (DataTypeReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            if (reference.DataType is BibleDataType)
            {

                // Bible references are written as "alias:short rendering" in US English, using
                // PrimaryAlias or falling back to the data type Name.
                // TryLoadReferenceOrRenderedAttribute parses this shape back through its colon
                // branch. All other data types use SaveToString.
                return StringUtility.FormatInvariant("{0}:{1}",
                                                     reference.DataType.GetFormatInfo(Culture.EnglishUS).PrimaryAlias ??
                                                     reference.DataType.Name,
                                                     reference.DataType.GetFormatInfo(Culture.EnglishUS).RenderReference(
                                                         reference, DataTypeRenderStyle.Short));
            }
            else
            {
                return reference.SaveToString();
            }

        }



        /// <summary>
        /// Try to load a DataTypeReference to see if it is valid.  Return a null if it fails
        /// to load.
        /// </summary>
        /// <param name="strReference">Text representation of the datatype reference.</param>
        public static DataTypeReference TryLoadReferenceOrRenderedAttribute(string strReference)
        {
            return TryLoadReferenceOrRenderedAttribute(strReference, Culture.Current);
        }

        public static DataTypeReference TryLoadReferenceOrRenderedAttribute (string strReference, Culture culture)
        {
            string strTemp1, strTemp2;
            return TryLoadReferenceOrRenderedAttribute(strReference, culture, out strTemp1, out strTemp2);
        }

        public static DataTypeReference TryLoadReferenceOrRenderedAttribute (string strReference, Culture culture, out string strReferenceText, out string strParsedText)
        {
            strReferenceText = null;
            strParsedText = null;
            DataTypeReference reference;
            // Look for an alias followed by a :
            //ref="bible:Rev20:1"
            int colonIndex = strReference.IndexOf(':');
            int periodIndex = strReference.IndexOf('.');
            // The alias form is chosen only when a colon comes before any period. "bible:Rev20:1"
            // has its first colon at index 5 and no period, so it takes this branch. A string with
            // a period before its first colon is treated as a saved reference instead.
            // strReference must not be null, since IndexOf is called on it directly.
            if (colonIndex != -1 && (periodIndex == -1 || colonIndex < periodIndex))
            {
                string strAlias = strReference.Substring(0, colonIndex);
                DataType dataType;
                // An exact data type name is tried first, and the alias lookup runs only when the
                // name is not registered.
                DataTypeManager.Instance.DataTypes.TryGetValue(strAlias, out dataType);
                if (dataType == null)
                {
                    dataType = DataTypeManager.Instance.FindDataTypeByAlias(strAlias);
                }

                if (dataType != null && dataType.CanParse)
                {
                    int score;
                    string textReference = strReference.Substring(colonIndex + 1);
                    reference = dataType.GetFormatInfo(culture).ParseReference(textReference, out score);
                    // A parse scoring below 60 is treated as a failure and yields null rather than
                    // a weak match.
                    if (score < 60)
                    {
                        reference = null;
                    }
                    else
                    {
                        // Only the alias branch sets strParsedText, to the text after the colon.
                        // Only the saved-reference branch sets strReferenceText, to the whole
                        // input. On failure both stay null.
                        strParsedText = textReference;
                    }

                    
                }
                else
                {
                    reference = null;
                }
            }
            else if (periodIndex != -1)
            {
                reference = TryLoadReference(strReference);
                if (reference != null)
                {
                    strReferenceText = strReference;
                }
            }
            else
            {
                reference = null;
            }
            
            
            return reference;
        }

        /// <summary>
        /// Saves the Data Type Reference to format suitable for a URI
        /// </summary>
        /// <param name="reference">The reference to save</param>
        public static string SaveForUri (this DataTypeReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            DataType dataType = reference.DataType;
            // Parsable types are saved as "UriAlias.rendering". TryLoadReferenceFromUri splits at
            // the first period to read this back. Other types fall back to SaveToString, which the
            // fallback path in that loader accepts.
            return dataType.CanParse
                ? dataType.UriAlias + "." + RenderForUri(reference)
                : reference.SaveToString();
        }

        /// <summary>
        /// Saves the Data Type References to format suitable for a URI
        /// </summary>
        /// <param name="seqReferences">The references to save.</param>
        public static string SaveForUri (this IEnumerable<DataTypeReference> seqReferences)
        {
            if (seqReferences == null)
            {
                throw new ArgumentNullException("seqReferences");
            }

            DataTypeReference reference = seqReferences.FirstOrDefault();
            if (reference == null)
            {
                return string.Empty;
            }

            DataType dataType = reference.DataType;
            // A single alias prefix covers the whole string, so mixed data types cannot be saved
            // together.
            if (seqReferences.Skip(1).Any(x => x.DataType != dataType))
            {
                throw new WrongDataTypeException("All references must use the same data type.", "seqReferences");
            }

            return dataType.CanParse
                ? dataType.UriAlias + "." + RenderForUri(seqReferences)
                : StringUtility.Join(seqReferences.Select(x => x.SaveToString()), " ");
        }

        /// <summary>
        /// Try to load a DataTypeReference to see if it is valid.  Return a null if it fails
        /// to load.
        /// </summary>
        /// <param name="text">Text representation of the datatype reference.</param>
        public static DataTypeReference TryLoadReference(string text)
        {
            try
            {
                // Only FormatException is turned into null; any other exception from loading
                // propagates.
                return DataTypeManager.Instance.LoadReference(text);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Try to load a DataTypeReference to see if it is valid.  Return a null if it fails
        /// to load.
        /// </summary>
        /// <param name="text">Text representation of the datatype reference.</param>
        public static DataTypeReference TryLoadReference(this DataType dataType, string text)
        {
            try
            { 
                return dataType.LoadReference(text);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Try to load a DataTypeReference to see if it is valid.  Return a null if it fails
        /// to load.
        /// </summary>
        /// <param name="aby">Binary representation of the datatype reference.</param>
        public static DataTypeReference TryLoadReference(this DataType dataType, byte[] aby)
        {
            try
            {
                return dataType.LoadReference(aby);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Tries to load a reference from the format that would be saved from a URI. Returns null if the
        /// reference could not be loaded.
        /// </summary>
        /// <param name="strReference">The string to load a reference from.</param>
        public static DataTypeReference TryLoadReferenceFromUri (string strReference)
        {
            // see if the reference is in the form <alias>.<reference>
            DataTypeReference reference = null;
            // The split is at the first period, so an alias containing a period is never found
            // here and falls through to the whole-string load. Parsing always uses US English, so
            // links read the same whatever the current culture.
            int index = strReference.IndexOf(".");
            if (index != -1)
            {
                // we'll always use US English as our culture, to prevent issues that may arise
                // due to defualt culture. For readability, it doesn't really matter what language bible links are
                // in anyway.
                string strAlias = strReference.Substring(0, index);
                DataType dataType = DataTypeManager.Instance.FindDataTypeByAlias(strAlias);
                if (dataType != null && dataType.CanParse)
                {
                    reference = dataType.GetFormatInfo(Culture.EnglishUS).ParseReference(strReference.Substring(index + 1));
                }
            }

            // if that fails, try loading it from the complete alias name
            return reference ?? TryLoadReference(strReference);
        }

        /// <summary>
        /// Like TryLoadReferenceFromUri, but supports loading multiple references, and defaults to a readonly collection.
        /// </summary>
        /// <param name="strReferences">The string to load the references from (or null).</param>
        public static ReadOnlyCollection<DataTypeReference> TryLoadReferencesFromUri(string strReferences)
        {
            ReadOnlyCollection<DataTypeReference> references = null;

            // see if the reference is in the form <alias>.<reference>
            int index = strReferences.IndexOf(".");
            if (index != -1)
            {
                // we'll always use US English as our culture, to prevent issues that may arise
                // due to defualt culture. For readability, it doesn't really matter what language bible links are
                // in anyway.
                string strAlias = strReferences.Substring(0, index);
                DataType dataType = DataTypeManager.Instance.FindDataTypeByAlias(strAlias);
                if (dataType != null && dataType.CanParse)
                {
                    references = dataType.GetFormatInfo(Culture.EnglishUS).ParseReferences(strReferences.Substring(index + 1)).Select(x => x.Reference).ToList().AsReadOnly();
                }
            }

            // if that fails, try loading it from the complete alias name
            if (references == null || references.Count == 0)
            {
                try
                {
                    // If any one token throws FormatException, no partial list is kept. references
                    // stays as it was and becomes an empty collection below.
                    references = StringUtility.SplitOnWhitespace(strReferences).Select(x => DataTypeManager.Instance.LoadReference(x)).ToList().AsReadOnly();
                }
                catch (FormatException)
                { 
                }
            }
            
            // Never returns null; failure gives an empty collection.
            return references ?? ListUtility.CreateReadOnlyCollection<DataTypeReference>();
        }

        public static IEnumerable<T> FindMatches<T> (DataType dt, IEnumerable<T> seq, Func<T, DataType> fnConvert)
        {
            if (dt == null)
            {
                throw new ArgumentNullException("dt");
            }
            else if (seq == null)
            {
                throw new ArgumentNullException("seq");
            }
            else if (fnConvert == null)
            {
                throw new ArgumentNullException("fnConvert");
            }

            List<T> results = new List<T>();

            foreach (T t in seq)
            {
                DataType dtItem = fnConvert(t);
                if (dtItem != null)
                {
                    if (dtItem.Name == dt.Name)
                    {
                        // Exact name matches are inserted at the front, so they precede
                        // convertible matches. Among several exact matches the later one comes
                        // first.
                        results.Insert(0, t);
                    }

                    if (dtItem.CanConvertReferencesTo(dt))
                    {
                        results.Add(t);
                    }
                }
            }

            return results.AsReadOnly();
        }

        public static DataType FindBestMatch (DataType dt, IEnumerable<DataType> seq)
        {
            return FindBestMatch<DataType>(dt, seq, d => d);
        }

        public static T FindBestMatch<T>(this DataType dt, IEnumerable<T> seq, Func<T, DataType> fnConvert) 
        {
            if (dt == null)
            {
                throw new ArgumentNullException("dt");
            }
            else if (seq == null)
            {
                throw new ArgumentNullException("seq");
            }
            else if (fnConvert == null)
            {
                throw new ArgumentNullException("fnConvert");
            }

            T tBest = default(T);
            DataType dtBest = null;
            foreach (T t in seq)
            {
                DataType dtItem = fnConvert(t);
                if (dtItem != null)
                {
                    if (dtItem.Name == dt.Name)
                    {
                        // An exact name match wins at once. Otherwise the first convertible item
                        // in sequence order is kept, and default(T) is returned when nothing
                        // matches.
                        return t;
                    }

                    if (dtBest == null && dtItem.CanConvertReferencesTo(dt))
                    {
                        dtBest = dtItem;
                        tBest = t;
                    }
                }
            }

            return tBest ;

        }

        public static bool TryCreateReferenceRange 
        (
            DataTypeReference refStart, 
            DataTypeReference refEnd, 
            out DataTypeReference refRange
        )
        {
            if (refStart == null)
            {
                throw new ArgumentNullException("refStart");
            }
            if (refEnd == null)
            {
                throw new ArgumentNullException("refEnd");
            }
            if (refStart.DataType != refEnd.DataType)
            {
                throw new ArgumentException("References must belong to the same data type");
            }

            // Only data types implementing IRangedDataType can form ranges. Any other type returns
            // false with a null range.
            IRangedDataType dt = refStart.DataType as IRangedDataType;
            if (dt != null)
            {
                return dt.TryCreateReferenceRange(refStart, refEnd, out refRange);
            }
            else
            {
                refRange = null;
                return false;
            }
        }

        public static IEnumerable<ParsedReference> ScanForReferences 
        (
            DataType dataType, 
            Culture culture, 
            string text
        )
        {
            if (dataType == null)
            {
                throw new ArgumentNullException("dataType");
            }
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            return ScanForReferencesCore(dataType, culture, text, 0);
        }

        public static IEnumerable<ParsedReference> ScanForReferences 
        (
            DataType dataType, 
            Culture culture, 
            string text,
            int minimumScore
        )
        {
            if (dataType == null)
            {
                throw new ArgumentNullException("dataType");
            }
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            // The score range is 0 to 100 inclusive.
            if (minimumScore < 0 || minimumScore > 100)
            {
                throw new ArgumentOutOfRangeException("minimumScore", minimumScore, "The minimum score must be between 0-100.");
            }

            return ScanForReferencesCore(dataType, culture, text, minimumScore);
        }

        /// <summary>
        /// This is an iterator, so it runs only when enumerated. The argument checks live in the
        /// public wrappers so that they throw at call time rather than on first enumeration.
        /// </summary>
        private static IEnumerable<ParsedReference> ScanForReferencesCore
        (
            DataType dataType, 
            Culture culture, 
            string text,
            int minimumScore
        )
        {
            DataTypeFormatInfo formatInfo = dataType.GetFormatInfo(culture);
            HashSet<string> startTokens = new HashSet<string>(formatInfo.GetValidStartTokens());

            // keep track of the current position to ensure that we do not get duplicate references.
            int lastFoundIndex = 0;

            // iterate through every word
            foreach (StringSegment word in WordBreaker.GetWords(text, culture, WordBreakerOptions.OmitWhitespace))
            {
                // skip words until we reach the new text
                if (word.Offset < lastFoundIndex)
                {
                    continue;
                }

                // only detect full references starting with the valid start tokens
                if (!startTokens.Contains(word.ToString().ToLowerInvariant()))
                {
                    continue;
                }

                // detect the references
                ParsedReferenceCollection references = formatInfo.DetectReferences(text, word.Offset);
                // Every reference in the collection is dropped together when the collection's
                // single score is below the threshold. With minimumScore 0 nothing is filtered by
                // score.
                if (references.Score < minimumScore)
                {
                    continue;
                }

                // return results
                foreach (ParsedReference reference in references)
                {
                    // DetectReferences gives TextIndex relative to the word, so the word offset is
                    // added to make it absolute. For example, a word at offset 10 with TextIndex 0
                    // and TextLength 7 yields index 10, and scanning resumes at words starting at
                    // 17 or later.
                    yield return new ParsedReference(
                        reference.Reference, word.Offset + reference.TextIndex, reference.TextLength
                    );

                    // fast forward the index
                    lastFoundIndex = word.Offset + reference.TextIndex + reference.TextLength;
                }
            }
        }

        public static ReadOnlyCollection<Sytato.DataTypes.Bible.BibleDataType> GetBibleDataTypesForParsing()
        {
            // Every name must be registered and must be a BibleDataType, or the lookup or the cast
            // throws. The data pack ships no second BHS, LXX or Vulgate versification, so only
            // the four that ship are listed.
            string[] astr = { "bible", "bible+bhs", "bible+lxx", "bible+vul" };
            return astr.Select(d => (BibleDataType)DataTypeManager.Instance.DataTypes[d]).ToList().AsReadOnly();
        }

        private static readonly string[] s_astrMorphDataTypes = { "af-morph+he", "af-morph+x-arc", "cal-morph+x-arc", "fr-morph+el", 
                                                    "in-morph+x-arc", "in-morph+se", "js-morph+el", "lbs-morph+el", "lbs-morph+he", 
                                                    "lbs-morph+arc", "lbs-morph+la", "lls-morph+el", "lls-morph+he", "lls-morph+x-arc", "lpi-morph+syr",
                                                    "mr-morph+el", "s3morph", "sesb-morph+x-arc", "sesb-morph+he", "wivu-morph", 
                                                    "wivu-morph+x-arc", "wivu-morph+he"}; 


        public static ReadOnlyCollection<Sytato.DataTypes.Morph.MorphDataType> GetMorphDataTypes()
        {
            // Every listed name must be registered as a MorphDataType, or the lookup or the cast
            // throws.
            ReadOnlyCollection<Sytato.DataTypes.Morph.MorphDataType> collmorphdt =
                s_astrMorphDataTypes.Select(str => (Sytato.DataTypes.Morph.MorphDataType) DataTypeManager.Instance.DataTypes[str]).ToList().AsReadOnly();

            return collmorphdt;
        }

        /// <summary>
        /// Only the "dayofyear" and "ymd" data types are reported as resource dependent.
        /// </summary>
        public static bool IsResourceDependent(this DataType dt)
        {
            // we'll just do these for now, but it will depend on whether the datatype
            // describes things that explicitly rely on the reference dt
            return dt.Name == "dayofyear" || dt.Name == "ymd";
        }

        private static int GetCharacterLength (string strText)
        {
            // Counts a surrogate pair as one character by subtracting the high surrogates, so
            // target lengths are measured in visible code points rather than UTF-16 units. For
            // example, a letter followed by one character outside the Basic Multilingual Plane is
            // 3 chars with 1 high surrogate, so the length is 2.
            return strText.Length - strText.Count(ch => char.IsHighSurrogate(ch));
        }

        private static int GetCharacterLength (IEnumerable<RichTextElement> seqRichText)
        {
            // Only RichTextRun elements contribute text length; every other element type counts as
            // zero.
            return seqRichText
                .OfType<RichTextRun>()
                .Sum(run => GetCharacterLength(run.Text));
        }
    }
}
