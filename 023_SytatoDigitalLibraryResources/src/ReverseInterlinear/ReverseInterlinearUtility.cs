/*
 * Maps a selected text range in a Bible or other resource onto alignment columns of an associated
 * reverse-interlinear resource, and builds rich text from aligned original-language words.
 * AlignColumnsWithTextRanges finds the milestones inside the selection and fetches columns for
 * each through GetColumns, which keeps the opened reverse-interlinear resource in a ref variable
 * across milestones. Columns are then given text ranges either from their indexed offsets or by
 * searching their surface text with MatchSurfaceText. GetWordOccurrence and CountOccurrences count
 * a word's appearances in plain text from GetBibleText, which always uses the shared
 * RichTextSettings. GenerateRichText wraps caller content in nested references, and two readers
 * stream property rows from a database connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Collections.ObjectModel;
using System.Data;

using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.DataTypes.RichText;

namespace Sytato.DigitalLibrary.Resources.ReverseInterlinear
{
    public static class ReverseInterlinearUtility
    {
	    /// <summary>
	    /// Drops alternate text, data, links and interlinear content, so GetBibleText sees only
	    /// body text; every caller shares this one instance.
	    /// </summary>
	    public static readonly ResourceRichTextSettings RichTextSettings = new ResourceRichTextSettings
	    {
		    ExcludeAlternateText = true,
		    ExcludeData = true,
		    ExcludeLinks = true,
		    InterlinearSetting = ResourceRichTextInterlinearSetting.RemoveInterlinear
	    };

        /// <summary>
        /// Returns -1 when the selection has no text after trimming. Otherwise the out value is
        /// narrowed to the first word the breaker finds, and matches are counted from the milestone
        /// start up to the selection's start.
        /// </summary>
        public static int GetWordOccurrence(ResourceTextRange trSelectedWord, LanguageName language, ResourceMilestone milestone, RichTextFilter filterContent, IWorkState state, out string strSelectedWord)
        {
            strSelectedWord = GetBibleText(trSelectedWord, filterContent, state);
            if(strSelectedWord == String.Empty)
            {
                return -1;
            }
            var listWords = WordBreaker.GetWords(strSelectedWord, language).ToList();
            // When the breaker finds no words, the whole trimmed text stays as the search word.
            if (listWords.Count >= 1)
            {
                strSelectedWord = listWords.First().ToString();
            }
            return CountOccurrences(trSelectedWord.Start, strSelectedWord, milestone, filterContent, language, state);
        }

        /// <summary>
        /// Counts the number of occurrences of a word between the start of the milestone and the given position
        /// </summary>
        /// <param name="trStart">Position up to which occurrences are counted.</param>
        /// <param name="strWord">Search string.</param>
        /// <param name="milestone">Milestone for search.</param>
        /// <param name="richTextFilter">RichTextFilter of the alignment column, which is a Remove Interlinear Filter.</param>
        /// <returns>The number of occurrences</returns>
        public static int CountOccurrences(ResourceTextRange trStart, string strWord, ResourceMilestone milestone, RichTextFilter richTextFilter, LanguageName language, IWorkState state)
        {
            // word must be an exact match
            string strMatch = strWord.ToLowerInvariant();

            // milestone start to userword start
            string strText = GetBibleText(milestone.TextRange.Start.Union(trStart), richTextFilter, state);
            // Both sides are lowercased invariantly and compared as whole tokens, so "LORD"
            // matches "Lord" but "Lords" does not.
            return WordBreaker.GetWords(strText.ToLowerInvariant(), language).Count(str => str.ToString() == strMatch);
        }

        public static string GetBibleText(ResourceTextRange textRange, RichTextFilter richTextFilter, IWorkState state)
        {
            // Gets rich text under RichTextSettings, applies the caller's filter, converts to
            // plain text and trims it.
            return RichTextToPlainText.Convert(richTextFilter.Execute(textRange.GetRichTextContent(RichTextSettings, state))).Trim();
        }

        // get aligned columns for the intersection of text range with all ri resources of a bible
        public static ReadOnlyCollection<ReverseInterlinearAlignedColumn> AlignColumnsWithTextRanges(this ResourceTextRange textRange, ResourceManager resourceManager, ReverseInterlinearManager reverseInterlinearManager, LibraryCatalog libraryCatalog, IWorkState state)
        {
            var resourceId = ((ResourceObject) textRange).Resource.ResourceId;
            var resourceInfo = libraryCatalog.GetResourceInfo(resourceId, new ResourceFieldSet(new[] { ResourceField.Type }));

            // The content type is "bible" only when the catalog reports exactly that resource
            // type; it is later passed to MultiFindText as the field to search.
            var contentType =
                resourceInfo.HasValue
                && (resourceInfo.Value.Type == "text.monograph.bible")
                    ? "bible"
                    : "content";

            var result = new List<ReverseInterlinearAlignedColumn>();

            // With no associated reverse-interlinear data type, an empty collection is returned.
            var dataType = reverseInterlinearManager.GetAssociatedReverseInterlinearResourceDataType(resourceId);
            if (dataType == null)
                return result.AsReadOnly();

            var listMilestoneIndexes = ((ResourceObject)textRange).Resource.MilestoneIndexes;

            // Picks the milestone index whose data type best matches the reverse-interlinear data
            // type.
            var milestonIndex = DataTypeUtility.FindBestMatch(dataType, listMilestoneIndexes, (mi => mi.DataType));

            var milestones = milestonIndex.GetMilestonesInTextRange(textRange);
            if (milestones == null)
                return result.AsReadOnly();

            // Opened lazily by the first GetColumns call, then reused or replaced across
            // milestones through the ref parameter.
            ReverseInterlinearResource reverseInterlinearResource = null;

            foreach (var milestone in milestones)
            {
                var intersection = textRange.Intersect(milestone.TextRange);
                // A milestone lying wholly inside the selection gets a null intersection, so
                // GetColumns queries it by reference instead of by range.
                if (intersection.Equals(milestone.TextRange))
                    intersection = null;

                // Only the first reference of each milestone is used, so every milestone must have
                // at least one.
                var firstReference = milestone.References.First();

                var columns = GetColumns(resourceId, firstReference, ref reverseInterlinearResource, resourceManager, reverseInterlinearManager, state, intersection);

                // exclude article headings
                var listColumnsTranslationWord = columns.OfType<TextAlignmentContainer>().Where(container => container.TranslationLine is TextAlignmentTranslationWord).ToList();
                // A milestone with no translation-word columns adds nothing to the result.
                if (listColumnsTranslationWord.Count == 0)
                    continue;

                // The first column's offset picks the mode for the whole milestone; -1 means no
                // indexed positions, so the text-matching path below is used.
                if (listColumnsTranslationWord.First().IndexedOffset() != -1)
                {
                    // Keeps columns overlapping the selection as half-open spans. With the
                    // selection at offset 100, length 10, a column at 108 of length 5 is kept (108
                    // < 110 and 113 > 100), but one at 110 is not.
                    result.AddRange(from column in listColumnsTranslationWord
                                    where column.IndexedOffset() < textRange.IndexedOffset + textRange.IndexedLength &&
                                          column.IndexedOffset() + column.IndexedLength() > textRange.IndexedOffset
                                    select new ReverseInterlinearAlignedColumn()
                                    {
                                        Column = column,
                                        TextRange = ((ResourceObject)textRange).Resource.CreateTextRangeFromIndexedOffset(column.IndexedOffset(), column.IndexedLength())
                                    });
                    continue;
                }

                // Reaching here requires non-empty columns, which GetColumns only yields after
                // opening the resource, so its language is available. The search covers the whole
                // milestone; selection filtering comes next.
                var listTextRangeColumns = MatchSurfaceText(listColumnsTranslationWord, milestone.TextRange, contentType, reverseInterlinearResource.TranslationLanguage);

                // Pairs columns with the found ranges by position and keeps pairs whose range
                // overlaps the selection.
                result.AddRange(EnumerableUtility.ZipTruncate(listColumnsTranslationWord, listTextRangeColumns)
                    .Where(x => IsNonEmpyIntersection(x.Second, textRange))
                    .Select(x => new ReverseInterlinearAlignedColumn() { Column = x.First, TextRange = x.Second }));
            }

            return result.AsReadOnly();
        }

        /// <summary>
        /// The cast holds only for containers whose translation line is a
        /// TextAlignmentTranslationWord, as filtered before these helpers are called.
        /// </summary>
        static int IndexedOffset(this TextAlignmentContainer container)
        {
            return ((TextAlignmentTranslationWord) container.TranslationLine).IndexedOffset;
        }
        static int IndexedLength(this TextAlignmentContainer container)
        {
            return ((TextAlignmentTranslationWord) container.TranslationLine).IndexedLength;
        }

        /// <summary>
        /// Searches one string per word or character, then merges each split run back into a single
        /// range, so the ranges line up with the columns one to one.
        /// </summary>
        public static ReadOnlyCollection<ResourceTextRange> MatchSurfaceText(System.Collections.Generic.IEnumerable<TextAlignmentContainer> seqColumns, ResourceTextRange textRange, string strContentField, LanguageName resourceLanguage)
        {
            var strings = GetSurfaceTextStrings(seqColumns, out var listSplitData, resourceLanguage);

            var ranges = textRange.MultiFindText(strings, strContentField).WhereNotNull().ToList();

            var offset = 0;
            // Columns "A", "B C", "D" give strings [A,B,C,D] and a split at Offset 1, Length 2.
            // Ranges 1 and 2 merge, giving [A, BC, D], and offset becomes 1, so a later split
            // recorded at Offset 5 maps to index 4.
            foreach (var split in listSplitData)
            {
                var start = split.Offset - offset;

                var rangeFirst = ranges[start];
                var rangeLast = ranges[start + split.Length - 1];

                ranges.RemoveRange(start, split.Length);
                ranges.Insert(start, rangeFirst.Start.Union(rangeLast.End));

                offset += split.Length - 1;
            }

            return ranges.AsReadOnly();
        }

        /// <summary>
        /// Returns false when the ranges do not intersect or the intersection is empty.
        /// </summary>
        static bool IsNonEmpyIntersection(ResourceTextRange rangeLeft, ResourceTextRange rangeRight)
        {
            var intersection = rangeLeft.Intersect(rangeRight);

            return intersection != null && !intersection.IsEmpty;
        }

        /// <summary>
        /// Compare two strings and return the string with the fewest capitalizations
        /// </summary>
        public static string GetLowerCased(StringComparer comparer, string strFirst, string strSecond)
        {
            // The first string wins when it has no capitals or on a tie. "LORD" (4) against "Lord"
            // (1) gives "Lord", and "lord" returns at once.
            var countCapitalsFirst = CountCapitals(strFirst);
            if (countCapitalsFirst == 0)
                return strFirst;

            var countCapitalsSecond = CountCapitals(strSecond);

            return countCapitalsSecond < countCapitalsFirst
                ? strSecond
                : strFirst;
        }

        /// <summary>
        /// Calls the callback once per PropertyKind row, in reader order; the reader is disposed
        /// when the loop ends.
        /// </summary>
        internal static void ReadPropertyInfo(IConnector connection, Action<long, string, string> fnProcessProperty)
        {
            using(var reader = connection.ExecuteReader("select Id, Name, DataTypeName from PropertyKind"))
                while(reader.Read())
                {
                    DataReaderUtility.GetValues(reader, out long id, out string name, out string strDataTypeName);
                    fnProcessProperty(id, name, strDataTypeName);
                }
        }

        internal static void ReadWordNumberProperties(IConnector connection, IEnumerable<string> listWordNumbers, Action<string, long, byte[]> fnProcessWord)
        {
            // Keeps only even-length hex strings, so each one can be written into the query as a
            // blob literal.
            IEnumerable<string> listSafeWordNumbers = listWordNumbers == null ? null : listWordNumbers.Where(IsHexString);
            // hex() returns each key as text, one row per word-property mapping. ["0A1B", "XYZ"]
            // becomes "in (X'0A1B')".
            var strSqlCommand =
                @"
				select hex(wn.WordNumberKey), wp.PropertyKindId, wp.Value
				from WordProperty wp join WordPropertyMapping wpm on wp.Id = wpm.WordPropertyId
				join WordNumber wn on wpm.WordNumberId = wn.Id
				where wn.WordNumberKey in (X'" + StringUtility.Join(listSafeWordNumbers, "', X'") + @"');";
            using(var reader = connection.ExecuteReader(strSqlCommand))
                while(reader.Read())
                {
                    DataReaderUtility.GetValues(reader, out string strWordNumberKey, out long nPropertyKindId, out byte[] rgbValue);
                    fnProcessWord(strWordNumberKey, nPropertyKindId, rgbValue);
                }
        }

        static bool IsHexString(string str)
        {
            // Two hex digits make one byte, so "ABC" fails on length and "0G" fails on its digits.
            return str != null && str.Length % 2 == 0 && str.All(Uri.IsHexDigit);
        }

        static int CountCapitals(string str)
        {
            int ret = 0;
            // char.IsUpper is checked per UTF-16 code unit, counting uppercase letters only.
            for (int idx = 0; idx < str.Length; ++idx)
                if (char.IsUpper(str, idx))
                    ret++;
            return ret;
        }

        static ReadOnlyCollection<TextAlignmentColumnBase> GetColumns(string strResourceId, DataTypeReference reference, ref ReverseInterlinearResource reverseInterlinearResource, ResourceManager resourceManager, ReverseInterlinearManager reverseInterlinearManager, IWorkState state, ResourceTextRange range)
        {
            
            // Only the first call looks up and opens the associated resource; later calls reuse
            // the caller's instance. If opening fails, an empty collection is returned.
            if(reverseInterlinearResource == null)
            {
                string strRIResourceId = reverseInterlinearManager.GetAssociatedReverseInterlinearResource(strResourceId, reference);
                reverseInterlinearResource = (ReverseInterlinearResource)resourceManager.OpenResource(strRIResourceId);
                if(reverseInterlinearResource == null)
                    return ListUtility.CreateReadOnlyCollection<TextAlignmentColumnBase>();
			}

			// A range query is used only when a range was given and the resource supports
			// word-number queries; otherwise the whole reference is fetched.
			var columns =
                range != null && reverseInterlinearResource.SupportsWordNumberQueries
                ? reverseInterlinearResource.GetTextAlignment(state, range)
                : reverseInterlinearResource.GetTextAlignment(state, reference);

            // On an empty result, the manager is asked again for this reference. If it names a
            // different resource than the cached one, perhaps one opened for an earlier milestone,
            // that resource is opened, stored through ref and queried once more.
            if (columns.Count == 0)
            {
                var strBackupRIResourceId = reverseInterlinearManager.GetAssociatedReverseInterlinearResource(strResourceId, reference);
                if (strBackupRIResourceId != reverseInterlinearResource.ResourceId)
                {
                    reverseInterlinearResource = (ReverseInterlinearResource)resourceManager.OpenResource(strBackupRIResourceId);
                    if(reverseInterlinearResource == null)
                        return ListUtility.CreateReadOnlyCollection<TextAlignmentColumnBase>();
                    columns = range != null && reverseInterlinearResource.SupportsWordNumberQueries
                        ? reverseInterlinearResource.GetTextAlignment(state, range)
                        : reverseInterlinearResource.GetTextAlignment(state, reference);
                }
            }

            return columns;
        }

        /// <summary>
        /// Same output without any transliteration alternates.
        /// </summary>
        public static IEnumerable<RichTextElement> GenerateRichText(IEnumerable<TextAlignmentOriginalWord> seqOriginalWords, IEnumerable<RichTextElement> seqRichTextElements)
        {
            return GenerateRichText(seqOriginalWords, seqRichTextElements, null);
        }

        public static IEnumerable<RichTextElement> GenerateRichText(IEnumerable<TextAlignmentOriginalWord> seqOriginalWords, IEnumerable<RichTextElement> seqRichTextElements, TransliterationManager transliterationManager)
        {
            // The "form" field tag marks the word-form run inside each alternate.
            const string field = "form";

            var result = new List<RichTextElement>();
            var richTextFieldForm = new RichTextField()
            {
                Fields = ListUtility.CreateReadOnlyCollection(new[] { field })
            };

			foreach (var originalWord in seqOriginalWords)
            {
                // A suffix of a single space is dropped, and any other suffix is appended: Form
                // "abc" with Suffix "," gives "abc,".
                var strWordForm = originalWord.Suffix == " " ? originalWord.Form : originalWord.Form + originalWord.Suffix;
                if(!string.IsNullOrEmpty(strWordForm))
                {
	                // The run's language is the first lemma's language, or null when there are no
	                // lemmas.
	                result.Add(new RichTextAlternate
                	{
	                	RichText = ListUtility.CreateReadOnlyCollection(new RichTextElement[]
                		{
                			richTextFieldForm,
                			new RichTextRun
                			{
                				Text = strWordForm,
                				Language = originalWord.Lemmas.Select(x => (LanguageName?)x.Language).FirstOrDefault()
                			},
                			RichTextEndElement.Instance
                		})
                	});
				}

                // References open here and are closed all at once after the caller's elements.
                result.Add(new RichTextReference
                {
					Reference = originalWord.WordNumber
                });

                LanguageName? originalLanguageName;
                // The language comes from the first lemma, or else from the script detected in the
                // form.
                if(originalWord.Lemmas.Count > 0)
                {
                    originalLanguageName = originalWord.Lemmas.Select(x=>x.Language).First();
                }
                else
                {
                    originalLanguageName = Globalization.TextScriptUtility.GetLanguages(Globalization.TextScriptUtility.GetTextScript(originalWord.Form)).Cast<LanguageName?>().FirstOrDefault();
                }
                // The form is transliterated only when a language was found.
                if(transliterationManager != null && originalLanguageName!=null)
                {
                    result.Add(new RichTextAlternate
                    {
                        RichText = transliterationManager.Transliterate(originalWord.Form, (LanguageName)originalLanguageName)
                    });
                }

                result.AddRange(
                    from lemma in originalWord.Lemmas 
                    select new RichTextReference
                    {
                        Reference = lemma
                    });
                
                // This alternate is added even for a word with no lemmas, and then it holds an
                // empty list.
                if(transliterationManager != null)
                {
                    result.Add(new RichTextAlternate
                    {
                        RichText = 
	                        originalWord.Lemmas
	                        .SelectMany(x => transliterationManager.Transliterate(x.Text, x.Language))
	                        .ToList().AsReadOnly()
                    });
                }

                // Root references and their transliteration are emitted only when roots exist.
                if(originalWord.Roots.Count > 0)
                {
	                result.AddRange(
		                from root in originalWord.Roots
		                select new RichTextReference
		                {
			                Reference = root
		                });

					if (transliterationManager != null)
					{
						result.Add(new RichTextAlternate
						{
							RichText = 
								originalWord.Roots
			                    .SelectMany(x => transliterationManager.Transliterate(x.Text, x.Language))
								.ToList().AsReadOnly()
						});
					}
				}

                result.AddRange(
                    from morphCode in originalWord.MorphCodes 
                    select new RichTextReference
                    {
                        Reference = morphCode
                    });
                result.AddRange(
                    from strongsNumber in originalWord.StrongsNumbers
                    select new RichTextReference
                    {
                        Reference = strongsNumber
                    });
                result.AddRange(
                    from louwNidaReferences in originalWord.LouwNidaReferences
                    select new RichTextReference
                    {
                        Reference = louwNidaReferences
                    });
			}

            // Counts every element emitted so far, alternates included, and appends that many end
            // elements after the caller's content. Three elements, for example, give the content
            // plus three end elements.
            var rstEndElementCount = result.Count;
            result.AddRange(seqRichTextElements);
            result.AddRange(Enumerable.Repeat(RichTextEndElement.Instance, rstEndElementCount));

            return result;
        }

        /// <summary>
        /// The same data type yields a single-element list. Otherwise conversion must be possible,
        /// which Verify checks, and may yield several references.
        /// </summary>
        public static ReadOnlyCollection<DataTypeReference> ConvertToLocalDataType(this ReverseInterlinearResource resource, DataTypeReference reference)
        {
            if (reference.DataType == resource.DataType)
                return new List<DataTypeReference>{reference}.AsReadOnly();

            Verify.IsTrue(DataTypeUtility.CanConvertTo(reference, resource.DataType));
            return DataTypeUtility.ConvertTo(reference, resource.DataType);
        }

        /// <summary>
        /// Emits search strings in column order and records each column that split into more than
        /// one string.
        /// </summary>
        static IEnumerable<string> GetSurfaceTextStrings(IEnumerable<TextAlignmentContainer> textAlignmentContainers, out ReadOnlyCollection<SplitColumnData> listSplitData, LanguageName resourceLanguage)
        {
            var result = new List<string>();
            var listSplitData2 = new List<SplitColumnData>();

            foreach (var x in textAlignmentContainers)
            {
                var wordData = x.TranslationLine as TextAlignmentTranslationWord;
                // Lines that are not translation words produce no strings.
                if (wordData == null)
                    continue;

                var strValue = wordData.Value;

                var listWords = WordBreaker.GetWords(strValue, resourceLanguage).ToList();
                switch (listWords.Count)
                {
                    // With no words, each non-space character becomes its own string; "..." yields
                    // three "." strings and a run of Length 3.
                    case 0:
                        {
                            var chars = strValue.ToCharArray().Where((c => c != ' ')).ToList();
                            listSplitData2.Add(new SplitColumnData { Offset = result.Count, Length = chars.Count });
                            result.AddRange(chars.Select(c=>c.ToString()));
                        }
                        break;
                    // A single word adds one string and no split record.
                    case 1:
                        result.Add(listWords.Single().ToString());
                        break;

                    // Several words each become a string, with a run starting at the current
                    // string count.
                    default:
                        {
                            listSplitData2.Add(new SplitColumnData { Offset = result.Count, Length = listWords.Count });
                            result.AddRange(listWords.Select(seq => seq.ToString()));
                        }
                        break;
                }
            }

            listSplitData = listSplitData2.AsReadOnly();

            return result.AsReadOnly();
        }
    }
}
