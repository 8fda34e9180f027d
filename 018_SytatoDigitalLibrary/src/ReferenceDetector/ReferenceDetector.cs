using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ReferenceDetector
{
	/// <summary>Utility for detecting references in a string.</summary>
	[ObjectiveCVisible]
	public sealed class ReferenceDetector : IReferenceDetector
	{
		/// <summary>Creates a reference detector that detects Bible references.</summary>
		public ReferenceDetector()
			: this(ListUtility.CreateReadOnlyCollection<DataType>(new DataType[] { CommonBibleDataTypes.Bible }))
		{
		}

		/// <summary>Creates a reference detector that detects references of the specified data types.</summary>
		/// <param name="dataTypes">The data types to detect.</param>
		public ReferenceDetector(ReadOnlyCollection<DataType> dataTypes)
		{
			m_dataTypes = dataTypes ?? throw new ArgumentNullException(nameof(dataTypes));
		}

		/// <summary>Detects references in the specified string.</summary>
		/// <param name="textToParse">The string to search.</param>
		/// <param name="shouldDetectAllReferences">True to return all references; false to return only the
		/// references that reach the last word of the string.</param>
		/// <returns>A collection of references.</returns>
		/// <remarks>
		/// <para>None of the returned references overlap in the text.</para>
		/// </remarks>
		public ReadOnlyCollection<SinaiEditorDetectedReference> DetectReferences(string textToParse, bool shouldDetectAllReferences)
		{
			if (StringUtility.IsNullOrWhiteSpace(textToParse))
				return ListUtility.CreateReadOnlyCollection<SinaiEditorDetectedReference>();

			// Segments are stacked in text order, so enumeration and Peek start from the last
			// word; taking one segment in last-word mode checks only that word for a link.
			Stack<StringSegment> segments = new(new StringSegment(textToParse)
				.Split(s_regexSpace)
				.Where(x => x.Length > 0));

			if (segments.Count == 0)
				return ListUtility.CreateReadOnlyCollection<SinaiEditorDetectedReference>();

			List<SinaiEditorDetectedReference> references = [];

			// With all references requested every segment is scanned, last word first; otherwise
			// only the final segment is.
			foreach (StringSegment segment in segments.Take(shouldDetectAllReferences ? int.MaxValue : 1))
			{
				if (DetectWebUri(RemovePunctuation(segment), out var webUri, out var index, out var length))
					references.Add(new() { Reference = webUri.AbsoluteUri, Offset = index, Length = length });
			}

			// Links are added before scanned references, so a reference overlapping a link is
			// dropped and the link wins.
			foreach (SinaiEditorDetectedReference reference in m_dataTypes
				.SelectMany(x => DataTypeUtility.ScanForReferences(x, Culture.Current, textToParse, 100))
				.DistinctBy(x => Tuple.Create(x.TextIndex, x.TextLength))
				.Select(x => new SinaiEditorDetectedReference { Length = x.TextLength, Offset = x.TextIndex, Reference = new LorvinixRefUri(x.Reference).ToString() })
				.Where(x => shouldDetectAllReferences || x.Offset + x.Length >= segments.Peek().Offset))
			{
				// Two spans are disjoint when one ends at or before the other starts; for example,
				// offset 4 length 3 and offset 7 length 2 do not overlap.
				if (references.All(x => reference.Offset >= x.Offset + x.Length || reference.Offset + reference.Length <= x.Offset))
					references.Add(reference);
			}

			return references.ToReadOnlyCollection();
		}

		private static Uri? TryCreateUri(string text)
		{
			if (!Uri.TryCreate(text, UriKind.Absolute, out Uri? uri) || !RichTextUtility.IsValidRichTextUri(uri))
				return null;
			return uri;
		}

		private static Uri? TryCreateEmail(string text)
		{
			if (!s_regexEmail.IsMatch(text) || !Uri.TryCreate("mailto:" + text, UriKind.Absolute, out Uri? uri))
				return null;
			return uri;
		}

		/// <summary>Detects references in the specified segment that looks like a URL.</summary>
		/// <param name="text">The segment to check.</param>
		/// <param name="uri">The output URL.</param>
		/// <param name="index">The absolute index of the reference.</param>
		/// <param name="length">The length of the reference.</param>
		/// <returns><c>true</c> if a reference was detected; <c>false</c> otherwise.</returns>
		public static bool DetectWebUri(StringSegment text, out Uri? uri, out int index, out int length)
		{
			// Callers may pass an already trimmed segment; trimming again keeps the offsets
			// absolute because StringSegment keeps its place in the whole text.
			text = RemovePunctuation(text);
			uri = TryCreateUri(text.ToString());
			if (uri is not null)
			{
				index = text.Offset;
				length = text.Length;
				return true;
			}

			Match match = text.Match(s_regexUrl);
			if (match.Success)
			{
				// prepend missing default protocol if needed
				string? defaultScheme = match.Groups["prefix"].Value == "www" ? "http://"
					: match.Groups["prefix"].Value == "ftp" ? "ftp://" : null;
				Verify.IsNotNull(defaultScheme);
				uri = TryCreateUri(defaultScheme + match.Value);
				if (uri is not null)
				{
					// The match index and length cover the text without the added scheme, so the
					// reported span stays within the typed text.
					index = match.Index;
					length = match.Length;
					return true;
				}
			}

			// check if it's an email
			uri = TryCreateEmail(text.ToString());
			if (uri is not null)
			{
				index = text.Offset;
				length = text.Length;
				return true;
			}

			index = -1;
			length = -1;
			return false;
		}

		private static StringSegment RemovePunctuation(StringSegment segment)
		{
			int startOffset = 0;
			int endOffset = segment.Length;

			// remove trailing punctuation from right-to-left
			while (endOffset > 0 && CharUnicodeInfo.GetUnicodeCategory(segment[endOffset - 1]) == UnicodeCategory.OtherPunctuation)
			{
				// but keep trailing '/' if it ends with an 'http://'
				if (segment[endOffset - 1] != '/')
				{
					endOffset--;
				}
				else
				{
					break;
				}
			}

			// remove matching punctuation around the entire segment, left and right ONLY if there is something between
			while (endOffset > startOffset && IsQuoted(segment, startOffset, endOffset))
			{
				startOffset++;
				endOffset--;
			}

			return segment.Substring(startOffset, endOffset - startOffset);
		}

		private static bool IsQuoted(StringSegment segment, int startOffset, int endOffset)
		{
			UnicodeCategory firstCategory = CharUnicodeInfo.GetUnicodeCategory(segment[startOffset]);
			UnicodeCategory lastCategory = CharUnicodeInfo.GetUnicodeCategory(segment[endOffset - 1]);
			return firstCategory == UnicodeCategory.OpenPunctuation && lastCategory == UnicodeCategory.ClosePunctuation
				|| firstCategory == UnicodeCategory.InitialQuotePunctuation && lastCategory == UnicodeCategory.FinalQuotePunctuation;
		}

		private readonly ReadOnlyCollection<DataType> m_dataTypes;

		private static readonly Regex s_regexSpace = new(@"\s+", RegexOptions.CultureInvariant);
		private static readonly Regex s_regexEmail = new(@"^([\w-\.\+_]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
		private static readonly Regex s_regexUrl = new(@"(?<prefix>www|ftp)\.[\-A-Za-z0-9+&@#/%?=~_()|!:,.;]*[\-A-Za-z0-9+&@#/%=~_()|]");
	}
}
