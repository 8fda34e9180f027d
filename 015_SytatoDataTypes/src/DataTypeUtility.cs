/*
 * Extension and static helpers that send work on DataTypeReference values to their DataType:
 * rendering, conversion, merging, sorting, loading from text or URIs, building ranges, and
 * scanning free text for references. Most helpers hand the job to the reference's own data type.
 * For whole collections, the first element's data type handles every element. Loading tries a data
 * type name or alias prefix first and falls back to the manager's generic loader. Scanning splits
 * text into words, keeps only words that start a known token, and passes each candidate up to the
 * end of its line to the format info for detection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes.DataTypeInfo;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	[ObjectiveCVisible]
	public static class DataTypeUtility
	{
		#region rendering (public)
		public static string RenderForUri(this DataTypeReference dtr)
		{
			if (dtr == null)
				throw new ArgumentNullException("dtr");
			return dtr.DataType.RenderReferenceForUri(dtr);
		}

		public static bool IntersectsWithConversion(this DataTypeReference refA, DataTypeReference refB)
		{
			// Null on either side counts as no intersection. Otherwise refA is converted to refB's
			// type, and the test passes if any converted piece intersects refB.
			if (refA == null || refB == null)
				return false;
			if (refA.DataType == refB.DataType)
				return refA.Intersects(refB);
			return refA.CanConvertTo(refB.DataType) && refA.ConvertTo(refB.DataType).Any(dtr => dtr.Intersects(refB));
		}

		public static bool EqualWithConversion(this DataTypeReference refA, DataTypeReference refB)
		{
			// Two nulls are equal. Across types, equality holds only when refA converts to exactly
			// one reference, since ConvertToSingle gives null for zero or several results.
			if (refA == null)
				return refB == null;
			if (refB == null)
				return false;
			if (refA.DataType == refB.DataType)
				return refA.Equals(refB);
			return refA.CanConvertTo(refB.DataType) && refB.Equals(refA.ConvertToSingle(refB.DataType));
		}

        public static string Render(this DataTypeReference reference, Culture culture, DataTypeRenderStyle style)
		{
			return reference.DataType.GetFormatInfo(culture).RenderReference(reference, style);
		}

        public static string Render(this IEnumerable<DataTypeReference> references, Culture culture, DataTypeRenderStyle style, object context)
        {
            // An empty sequence, or one whose first item is null, renders as an empty string.
            // Otherwise the first reference's format info renders the whole list.
            IReadOnlyList<DataTypeReference> rglRefs = references.AsReadOnlyList();
            DataTypeReference refFirst;
            if (rglRefs.Count == 0 || (refFirst = rglRefs[0]) == null)
                return "";
            return refFirst.DataType.GetFormatInfo(culture).RenderReferences(rglRefs, style, context).ToString();
        }

        public static string RenderCurrentCulture(this DataTypeReference reference, DataTypeRenderStyle style)
        {
            return reference.DataType.CurrentCultureFormatInfo.RenderReference(reference, style);
        }

        public static ReadOnlyCollection<DataTypeReference> Merge(this IEnumerable<DataTypeReference> seqReferences)
        {
            ReadOnlyCollection<DataTypeReference> references = seqReferences.ToReadOnlyCollection();
            DataTypeReference refFirst = references.FirstOrDefault();
            // The sequence is read in full once. The first element's data type then merges the
            // whole collection, and an empty or null-first input gives an empty collection.
            return refFirst == null ? ListUtility.CreateReadOnlyCollection<DataTypeReference>() :refFirst.DataType.MergeReferences(references);
        }

        public static ReadOnlyCollection<DataTypeReference> Sort(this IEnumerable<DataTypeReference> seqReferences)
        {
            ReadOnlyCollection<DataTypeReference> references = seqReferences.ToReadOnlyCollection();
            return references.Count == 0 ? ListUtility.CreateReadOnlyCollection<DataTypeReference>() : references.First().DataType.SortReferences(references);
        }
		#endregion

        #region conversion (public)
        public static ReadOnlyCollection<DataTypeReference> ConvertTo(this DataTypeReference reference, DataType dt)
		{
			return reference.DataType.ConvertReferencesTo(dt, reference);
		}

        public static IEnumerable<DataTypeReference> ConvertIfNeeded(DataType convertTo, params DataTypeReference[] references)
        {
            return ConvertIfNeeded(convertTo, references.AsEnumerable());
        }

        /// <summary>
        /// This is a lazy iterator that keeps input order. References already of the target type
        /// pass through unchanged. A convertible reference may expand into several results.
        /// References that cannot be converted are dropped without error.
        /// </summary>
        public static IEnumerable<DataTypeReference> ConvertIfNeeded(DataType convertTo, IEnumerable<DataTypeReference> references)
        {
            foreach (DataTypeReference reference in references)
            {
                if (reference.DataType == convertTo)
                    yield return reference;
                else if (reference.CanConvertTo(convertTo))
                {
                    foreach (DataTypeReference convertedDataTypeReference in reference.ConvertTo(convertTo))
                    {
                        yield return convertedDataTypeReference; 
                    }
                }
            }
        }

		public static DataTypeReference ConvertToSingle(this DataTypeReference reference, DataType dt)
        {
            ReadOnlyCollection<DataTypeReference> refs = ConvertTo(reference, dt);
            // Zero results and more than one result both give null, so callers cannot tell the two
            // apart.
            return refs.Count == 1 ? refs[0] : null;
        }

		public static bool CanConvertTo(this DataTypeReference reference, DataType dt)
		{
			return reference.DataType.CanConvertReferencesTo(dt);
		}
		#endregion

		#region loading references (public)
		public static DataTypeReference TryLoadReferenceOrRenderedAttribute(string strReference, Culture culture)
		{
			string strDummy, strDummy2;
			return TryLoadReferenceOrRenderedAttribute(strReference, culture, out strDummy, out strDummy2);
		}
		/// <summary>
		/// A colon that comes before any dot marks a "type:text" form: the prefix is looked up as a
		/// data type name, then as an alias. The text after the colon is parsed with the culture's
		/// format info. For example, "name:abc" looks up "name" and parses "abc", while "a.b:c" has
		/// its dot first and goes to TryLoadReference. Only one of the two out strings is set, and
		/// only on success.
		/// </summary>
		public static DataTypeReference TryLoadReferenceOrRenderedAttribute(string strReference, Culture culture,
			out string strReferenceText, out string strParsedText)
		{
			strReferenceText = null;
			strParsedText = null;
			DataTypeReference refRefHyperlink;
			// try to find the DataType name from the list of available data types
			int nColon = strReference.IndexOf(':');
			int nDot = strReference.IndexOf('.');

			if (nColon != -1 && (nDot == -1 || nColon < nDot))
			{
				string strDataType = strReference.Substring(0, nColon);
				DataType dataType;
				DataTypeManager.Instance.DataTypes.TryGetValue(strDataType, out dataType);
				if (dataType == null)
					dataType = DataTypeManager.Instance.FindDataTypeByAlias(strDataType);
				if (dataType != null && dataType.CanParse)
				{
					int nScore;
					string strScripture = strReference.Substring(nColon + 1);
					refRefHyperlink = dataType.GetFormatInfo(culture).ParseReference(strScripture, out nScore);
					// Parses scoring below 60 are treated as failures, so only a strong enough
					// match is returned.
					if (nScore < 60)
						refRefHyperlink = null;
					else
						strParsedText = strScripture;
				}
				else
					refRefHyperlink = null;
			}
			else if (nDot != -1)
			{
				refRefHyperlink = TryLoadReference(strReference);
				if (refRefHyperlink != null)
					strReferenceText = strReference;
			}
			else
				refRefHyperlink = null;
			return refRefHyperlink;
		}
		#endregion

		#region loading references from Uris (public)
		public static string SaveForUri(this DataTypeReference reference)
		{
			if (reference == null)
				throw new ArgumentNullException("reference");
			DataType dt = reference.DataType;
			// The output matches what TryLoadReferenceFromUri reads. Parseable types write
			// "UriAlias.rendered text". All other types write SaveToString output, which the
			// loader's fallback handles.
			return dt.CanParse ? dt.UriAlias + "." + reference.RenderForUri() : reference.SaveToString();
		}


		/// <summary>
		/// Only a FormatException is turned into null; any other exception still propagates.
		/// </summary>
		public static DataTypeReference TryLoadReference(string text)
		{
			try
			{
				return DataTypeManager.Instance.LoadReference(text);
			}
			catch (FormatException)
			{
				return null;
			}
		}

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

		public static DataTypeReference TryLoadReferenceFromUri(string strReference)
		{
			if (strReference == null)
				return null;
			DataTypeReference referenceRange = null;

			// try to find the DataType name from the list of available data types
			int nDot = strReference.IndexOf('.');
			if (nDot != -1)
			{
				string strDataType = strReference.Substring(0, nDot);
				DataType dataType = DataTypeManager.Instance.FindDataTypeByAlias(strDataType);
				// An unknown alias, a non-parseable type, or a null parse result leaves
				// referenceRange null. In each case the fallback below retries the whole string as
				// a saved reference.
				if (dataType != null && dataType.CanParse)
				{
					referenceRange = dataType.ParseReferenceFromUri(strReference.Substring(nDot + 1));
				}
			}
			return referenceRange ?? TryLoadReference(strReference);
		}

		#endregion

        #region references ranges

        /// <summary>
        /// A null argument or a mismatch between the two data types throws. A data type that does
        /// not implement IRangedDataType returns false with a null range.
        /// </summary>
        public static bool TryCreateReferenceRange(DataTypeReference refStart, DataTypeReference refEnd, out DataTypeReference refRange)
        {
            if (refStart == null)
                throw new ArgumentNullException("refStart");
            if (refEnd == null)
                throw new ArgumentNullException("refEnd");
            if (refStart.DataType != refEnd.DataType)
                throw new ArgumentException("References must belong to the same data type");

            IRangedDataType dataType = refStart.DataType as IRangedDataType;
            if (dataType != null)
                return dataType.TryCreateReferenceRange(refStart, refEnd, out refRange);

            refRange = null;
            return false;
        }

        #endregion
        
        #region scanning text for references (public)
        public static readonly int DefaultTargetLength = 24;

		public static IEnumerable<ParsedReference> ScanForReferences(DataType dataType, Culture culture, string text)
		{
			if (dataType == null)
				throw new ArgumentNullException("dataType");
			if (culture == null)
				throw new ArgumentNullException("culture");
			if (text == null)
				throw new ArgumentNullException("text");
			// Checking arguments here, outside the iterator, makes bad input throw at call time
			// rather than on first enumeration. A minimum score of 0 accepts every detected
			// collection.
			return ScanForReferencesCore(dataType, culture, text, 0);
		}
		#endregion

		#region private methods
		private static readonly char[] s_newlines = new char[] { '\r', '\n' };
		/// <summary>
		/// nNextEligibleOffset skips words that lie inside a reference already yielded, so matches
		/// never overlap. nextNewline caches the next line break and is searched again only once
		/// the scan has passed it. After no line break remains it stays -1, and each candidate then
		/// runs to the end of the text.
		/// </summary>
		private static IEnumerable<ParsedReference> ScanForReferencesCore(DataType dataType, Culture culture, string text, int minimumScore)
		{
			DataTypeFormatInfo formatInfo = dataType.GetFormatInfo(culture);
			var tokens = formatInfo.GetValidStartTokens();
			ISet<string> startTokens = tokens as ISet<string> ?? new HashSet<string>(tokens);
			int nNextEligibleOffset = 0;

			int nextNewline = text.IndexOfAny(s_newlines, 0);
			foreach (StringSegment segment in WordBreaker.GetWords(text, culture, WordBreakerOptions.WordType))
			{
				if (segment.Offset < nNextEligibleOffset)
					continue;
				if (!startTokens.Contains(GetStartToken(segment.ToString(), culture.LanguageName)))
					continue;

				// Each candidate starts at the current word and is cut at the next line break, so
				// a reference cannot span lines. For "see A 1\nB" with the word "A" at offset 4,
				// the break at 7 gives a 3-character segment.
				StringSegment segmentToTry = segment.Redirect(segment.Offset);
				if (nextNewline != -1)
				{
					if (nextNewline < segment.Offset)
						nextNewline = text.IndexOfAny(s_newlines, segment.Offset);
					if (nextNewline != -1)
						segmentToTry = segment.Redirect(segment.Offset, nextNewline - segment.Offset);
				}
				if (segmentToTry.Length == 0)
					continue;

				ParsedReferenceCollection collection = formatInfo.DetectReferences(segmentToTry);
				if (collection.Score >= minimumScore)
				{
					foreach (ParsedReference parsedReference in collection)
					{
						// Detected positions are relative to the segment, so the word's offset is
						// added back. A match at index 0 of length 3 from offset 4 is yielded at
						// 4, and scanning resumes at word offset 7 or later.
						yield return new ParsedReference(parsedReference.Reference, segment.Offset + parsedReference.TextIndex, parsedReference.TextLength);
						nNextEligibleOffset = segment.Offset + parsedReference.TextIndex + parsedReference.TextLength;
					}
				}
			}
		}

		/// <summary>
		/// The first word is taken, or the whole text if there is none. It is cut at the first
		/// cutoff character from index 1 on, so a leading digit is kept, and then lowercased. For
		/// example, "Abc1" gives "abc", while "2abc" stays "2abc".
		/// </summary>
		public static string GetStartToken(string text, LanguageName language)
		{
			// We need to figure out what 'token' words start with; this is a hack.
			char[] arrayCutoffChars = new char[] { ' ', ',', ';', ':', '!', '.', '\'', '’', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
			string strToken = WordBreaker.GetWords(text, language, WordBreakerOptions.None).Select(x => x.ToString()).FirstOrDefault() ?? text;
			int nCutoffIndex = strToken.Length > 1 ? strToken.IndexOfAny(arrayCutoffChars, 1) : -1;
			return (nCutoffIndex != -1 ? strToken.Substring(0, nCutoffIndex) : strToken).ToLowerInvariant();
		}

		private static readonly string[] s_astrMorphDataTypes = new[]
		{
			"af-morph+he", "af-morph+x-arc", "bht-morph+x-tl", "cal-morph+x-arc", "fr-morph+el", "in-morph+x-arc",
			"in-morph+se", "js-morph+el", "lbs-morph+el", "lbs-morph+he", "lbs-morph+arc", "lbs-morph+la", "lls-morph+el",
			"lls-morph+he", "lls-morph+x-arc", "lpi-morph+syr", "mr-morph+el", "s3morph", "sesb-morph+x-arc",
			"sesb-morph+he", "wivu-morph", "wivu-morph+x-arc", "wivu-morph+he"
		};
		#endregion
	}
}
