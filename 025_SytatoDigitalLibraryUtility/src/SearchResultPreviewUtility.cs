using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Resources;
using Sytato.Globalization;
using Sytato.RichText;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.DigitalLibrary.Utility;
using Sytato.Utility.Threading;
using Sytato.RichText.Filters;
using Sytato.DigitalLibrary.RichText;
using Lorvinix;

namespace Sytato.DigitalLibrary.Utility
{
	/// <summary>
	/// Provides utility methods for obtaining search result information and search hit preview snippet
	/// </summary>
	[ObjectiveCVisible]
	public static class SearchResultPreviewUtility
	{
		/// <summary>
		/// Returns preview information for the <paramref name="preview"/> segment given.
		/// </summary>
		/// <param name="libraryCatalog">Library catalog must contain the <see cref="resourceId"/> resource, otherwise an exception will be thrown</param>
		/// <param name="resourceId">Resource identifier corresponding to the resource which contains the <paramref name="preview"/> segment.</param>
		/// <param name="preview">The <see cref="Sytato.DigitalLibrary.Searching.PreviewSegment"/> to get info for.</param>
		/// <param name="res">The <see cref="Resource"/> to which <paramref name="preview"/> belongs. May be null. </param>
		/// <param name="workState">Gives the ability to cancel this method early from another thread.</param>
		/// <returns>A <see cref="SearchResultPreviewInfo"/> data structure containing information about the search result preview supplied.</returns>
		public static SearchResultPreviewInfo GetPreviewInfo(string resourceId,
			Sytato.DigitalLibrary.Searching.PreviewSegment preview,
			LibraryCatalog libraryCatalog, Resource res, IWorkState workState)
		{
			return CreateSearchResultPreviewInfo(resourceId,
				new List<Sytato.DigitalLibrary.Searching.PreviewSegment>() { preview }.AsReadOnly(),
				libraryCatalog, res, workState);
		}

		/// <summary>
		/// Returns preview information for the <see cref="Sytato.DigitalLibrary.Searching.ResourceArticlePreviewSearchResult"/> supplied.
		/// </summary>
		/// <param name="result"><see cref="Sytato.DigitalLibrary.Searching.ResourceArticlePreviewSearchResult"/> to get information for.</param>
		/// <param name="libraryCatalog">Library catalog must contain the <see cref="Sytato.DigitalLibrary.Searching.ResourceArticlePreviewSearchResult.ResourceId"/> resource, otherwise an exception will be thrown</param>
		/// <param name="res">The <see cref="Resource"/> to which <paramref name="result"/> belongs. May be null. </param>
		/// <param name="workState">Gives the ability to cancel this method early from another thread. The recommended value is <see cref="Sytato.Utility.Threading.WorkState.Empty"/></param>
		/// <returns>A <see cref="SearchResultPreviewInfo"/> data structure containing information about the search result preview supplied.</returns>
		public static SearchResultPreviewInfo GetSearchResultPreviewInfo(
			Sytato.DigitalLibrary.Searching.ResourceArticlePreviewSearchResult result,
			LibraryCatalog libraryCatalog, Resource res, IWorkState workState)
		{
			return CreateSearchResultPreviewInfo(result.ResourceId, result.PreviewSegments, libraryCatalog, res, workState);
		}

		private static SearchResultPreviewInfo CreateSearchResultPreviewInfo(string resourceId,
			ReadOnlyCollection<Sytato.DigitalLibrary.Searching.PreviewSegment> previewSegments,
			LibraryCatalog libraryCatalog, Resource res, IWorkState workState)
		{
			// Throws if no segment is a hit, so callers must pass at least one hit segment. The
			// first hit's offset is used for the article position and the fallback title.
			var pptFirst = previewSegments.First(ps => ps.Type == Searching.PreviewSegmentType.Hit);
			int nVerseNumberOffset = pptFirst.Offset;

			var verseNumberOffset = nVerseNumberOffset.ToString(CultureInfo.InvariantCulture);

			string strReference = null;
			// The raw offset as an invariant string is the article position unless a resource is
			// available to resolve the real article.
			string sPosition = verseNumberOffset;
			string sImageHitPosition = null;
			var seqRichTextPreview = new List<RichTextElement>();
			List<RichTextElement> seqRichTextArticleTitle = null;
			string sImagePath = string.Empty;

			Sytato.DigitalLibrary.ResourceInfo? resourceInfo = libraryCatalog.GetResourceInfo(resourceId, new ResourceFieldSet(ResourceField.Title, ResourceField.AbbreviatedTitle));

			// Without a resource, or when cancelled before this point, the result has no preview
			// text, reference or image, and falls back to the offset-based title.
			if (res != null && !workState.Canceled)
			{
				var pos = res.CreatePositionFromIndexedOffset(nVerseNumberOffset);
				sPosition = pos
					.DisplayArticle
					.Position
					.SaveToString();

				// Article titles are cut to 60 characters of run text, with an ellipsis added
				// where the cut happens.
				seqRichTextArticleTitle = new List<RichTextElement>(TrimRichText(pos.DisplayArticle.RichTextTitle, 60));

				// Only visible reference indexes are searched, and the "biblio" data type is left
				// out of the reference lookup.
				var indexes = res.MilestoneIndexes.Where(index => index.Kind == ResourceMilestoneIndexKind.Reference
					&& !index.DataType.IsHidden && index.DataTypeName != "biblio").ToList();
				var previewSegmentHitOffsets = from ps in previewSegments
											   where ps.Type == Searching.PreviewSegmentType.Hit
											   select ps.Offset;
				// Hits are tried in segment order, and the reference comes from the first hit that
				// falls inside any milestone, so later hits cannot replace it.
				foreach (var offset in previewSegmentHitOffsets)
				{
					var hitPosition = res.CreatePositionFromIndexedOffset(offset);
					var firstMilestone = indexes.Select(index => index.GetMilestoneAtPosition(hitPosition))
						.WhereNotNull()
						.FirstOrDefault();
					if (firstMilestone != null)
					{
						strReference = firstMilestone.Index.DataType.CurrentCultureFormatInfo.RenderReferences(
							firstMilestone.References,
							Sytato.DataTypes.DataTypeRenderStyle.SingularHierarchical).ToString();
						break;
					}
				}

				// An index loop is used because a segment's trimming depends on its place in the
				// list and on the type of the next segment.
				int i = 0;
				while (i < previewSegments.Count)
				{
					// Cancelling mid-loop keeps the preview built so far, so the caller may get a
					// partial snippet.
					if (workState.Canceled)
					{
						break;
					}

					var preview = previewSegments[i];
					if (preview.Type == Searching.PreviewSegmentType.Ellipsis)
					{
						seqRichTextPreview.Add(new RichTextRun() { Text = "…" });
					}
					else
					{
						var tr = res.CreateTextRangeFromIndexedOffset(preview.Offset, preview.Length);
						bool bHitRange = preview.Type == Searching.PreviewSegmentType.Hit;

						#region Add the search hit link
						if (bHitRange)
						{
							// Each hit's text is wrapped between this link start and the
							// RichTextEndElement added after it, so both must stay paired.
							seqRichTextPreview.Add(new RichTextResourceSearchHitLink()
							{
								ResourceId = resourceId,
								Offset = preview.Offset,
								IsLink = true,
								TermId = preview.TermId,
								PopupPosition = (preview.HitLocation == Searching.PreviewSegmentHitLocation.Popup)
									? tr.GetRichTextContent(workState)
										.OfType<RichTextResourcePopupLink>()
										.FirstOrDefault()
										?.Position
									: null
									,
							});
						}
						#endregion

						#region Determine the start and end positions of the resource preview that should be shown
						var seqHitRichText = GetFilteredRichTextContent(workState, tr, bHitRange);

						// A context segment can start or end partway through a word. The leading
						// segment loses its first word, and one followed by an ellipsis loses its
						// last word.
						if (preview.Type == Searching.PreviewSegmentType.Segment)
						{
							if (i == 0)
							{
								seqHitRichText = RemoveWordFromRichText(seqHitRichText,
									PreviewSegmentWordPosition.First).ToList();
							}
							else if (i + 1 < previewSegments.Count)
							{
								if (previewSegments[i + 1].Type == Searching.PreviewSegmentType.Ellipsis)
								{
									seqHitRichText = RemoveWordFromRichText(seqHitRichText,
										PreviewSegmentWordPosition.Last).ToList();
								}
							}
						}

						seqRichTextPreview.AddRange(seqHitRichText);
						#endregion

						// Only the first hit that yields a media path sets the image, and its
						// position is saved with it.
						if (string.IsNullOrEmpty(sImagePath) && preview.Type == Searching.PreviewSegmentType.Hit)
						{

							string strImagePath = ResourceRichTextUtility.GetFirstMediaPath(workState, tr);
							if (!string.IsNullOrEmpty(strImagePath))
							{
								sImagePath = strImagePath;
								sImageHitPosition = tr.Position.SaveToString();
							}
						}

						if (bHitRange)
						{
							seqRichTextPreview.Add(new RichTextEndElement());
						}
					}
					i++;
				}
				seqRichTextPreview.TrimExcess();
			}

			// This fallback title is built when no resource was given or work was cancelled, and
			// shows the offset and resource id instead of an article title.
			if (seqRichTextArticleTitle == null)
			{
				// The list is given a capacity of 3, but five runs are added below.
				seqRichTextArticleTitle = new List<RichTextElement>(3)
				{
					new RichTextRun()
					{
						Text = OurResources.SearchResultPreviewOffset
					},

					new RichTextRun()
					{
						Text = " "
					},

					new RichTextRun()
					{
						FontItalic = true,
						Text = nVerseNumberOffset.ToString("n0", Culture.Current.FormatCultureInfo),
					},

					new RichTextRun()
					{
						Text = " "
					},

					new RichTextRun()
					{
						Text = Culture.Current.Format(OurResources.SearchResultPreviewInResource, resourceId)
					},
				};
			}

			string sResourceTitle = null;
			string sAbbreviatedResourceTitle = null;
			string sLongResourceTitle = null;

			if (resourceInfo != null)
			{
				var ri = resourceInfo.Value;
				// The short title uses the abbreviation when it has one and the full title
				// otherwise. Both fields become "" when both values are empty.
				sResourceTitle = GetFirstNonEmptyString(ri.AbbreviatedTitle, ri.Title);
				sAbbreviatedResourceTitle = GetFirstNonEmptyString(ri.AbbreviatedTitle, ResourceUtility.SimulateAbbreviatedTitleIfNecessary(ri.Title));
				sLongResourceTitle = ri.Title;
			}

			return new SearchResultPreviewInfo()
			{
				ResourceTitle = sResourceTitle,
				AbbreviatedResourceTitle = sAbbreviatedResourceTitle,
				LongResourceTitle = sLongResourceTitle,
				ArticleTitle = seqRichTextArticleTitle,
				Preview = seqRichTextPreview,
				Reference = strReference,
				ImagePath = sImagePath,
				ArticlePosition = sPosition,
				ImageHitPosition = sImageHitPosition,
			};
		}

		private static string GetFirstNonEmptyString(params string[] astrValues)
		{
			// Empty strings count as missing, and the result is "" rather than null when no value
			// qualifies.
			return astrValues.FirstOrDefault(s => !String.IsNullOrEmpty(s)) ?? "";
		}

		private static IEnumerable<RichTextElement> RemoveWordFromRichText(IEnumerable<RichTextElement> seqSource,
			PreviewSegmentWordPosition position)
		{
			bool bRemoved = false;
			bool bHasContent = false;
			var seqRichTextElements = seqSource.ToList();
			var finalSeq = new List<RichTextElement>();
			// After the word is removed, non-word characters left at the cut edge are stripped
			// from every run examined.
			Regex regExp = new Regex(@"^\W+");
			if (position == PreviewSegmentWordPosition.Last)
			{
				// For the last word the elements are reversed so the same forward pass works from
				// the end, and the order is put back at the end of the method.
				seqRichTextElements.Reverse();
				regExp = new Regex(@"\W+$");
			}

			foreach (var textElement in seqRichTextElements)
			{
				var runElement = textElement as RichTextRun;
				// Runs are processed until one has been trimmed and a non-empty run has been kept.
				// Runs that become empty before that are dropped, and later elements pass through
				// unchanged.
				if (runElement != null && (!bRemoved || !bHasContent))
				{
					var elementClone = runElement.Clone();
					string sRichText = runElement.Text ?? string.Empty;

					if (position == PreviewSegmentWordPosition.First)
					{
						if (!bRemoved)
						{
							sRichText = FilterTextWords(sRichText, seqText =>
							{
								var firstWord = seqText.First();
								return firstWord.After().ToString().TrimStart();
							});

							// Only the first run reached has a word cut, even if it had no words
							// to cut.
							bRemoved = true;
						}

						elementClone.Text = (regExp.Replace(sRichText, string.Empty));
					}
					else if (position == PreviewSegmentWordPosition.Last)
					{
						if (!bRemoved)
						{
							sRichText = FilterTextWords(sRichText, seqText =>
							{
								var lastWord = seqText.Last();
								return lastWord.Before().ToString().TrimEnd();
							});

							bRemoved = true;
						}

						elementClone.Text = (regExp.Replace(sRichText, string.Empty));
					}

					if (string.IsNullOrEmpty(elementClone.Text))
					{
						continue;
					}

					bHasContent = true;
					finalSeq.Add(elementClone);
				}
				else
				{
					finalSeq.Add(textElement);
				}
			}

			if (position == PreviewSegmentWordPosition.Last)
			{
				finalSeq.Reverse();
			}

			return finalSeq;
		}

		private static string FilterTextWords(string strText, Func<IEnumerable<StringSegment>, string> fnFilterAction)
		{
			string sFinalText = strText;
			var seqWords = WordBreaker.GetWords(strText, Culture.Current, WordBreakerOptions.MatchCase | WordBreakerOptions.MatchMark);
			// Text with no words is returned as it is, because First and Last would throw on an
			// empty sequence.
			if (seqWords.Any())
			{
				sFinalText = fnFilterAction(seqWords);
			}
			return sFinalText;
		}

		private static IEnumerable<RichTextElement> TrimRichText(IEnumerable<RichTextElement> seqSource, int nMaxCharacters)
		{
			bool bHasMaxReached = false;
			int nCharactersCounted = 0;
			var list = new List<RichTextElement>();

			foreach (var element in seqSource)
			{
				if (element is RichTextRun)
				{
					if (!bHasMaxReached)
					{
						string sText = ((RichTextRun)element).Text ?? string.Empty;

						// Whole runs are kept while the running total stays within the limit, so
						// limit 60 keeps runs of 40 and 20 characters, and a run that pushes past
						// the limit is cut to the remaining room.
						if (sText.Length + nCharactersCounted <= nMaxCharacters)
						{
							nCharactersCounted += sText.Length;
							list.Add(((RichTextRun)element));
						}
						else
						{
							sText = sText.Truncate(nMaxCharacters - nCharactersCounted, Culture.Current, TruncateOptions.DiscardWholeWordsOnly);
							var run = ((RichTextRun)element).Clone();
							run.Text = sText + "…";
							list.Add(run);

							// After the cut, later runs are dropped but non-run elements are still
							// added, so span starts and ends stay paired.
							bHasMaxReached = true;
						}
					}
				}
				else
				{
					list.Add(element);
				}

			}
			return list;
		}

		// NOTE: THIS METHOD IS PERF INTENSIVE - IT MAY IMPACT SEARCH SCROLLING PERF SEVERELY.
		private static List<RichTextElement> GetFilteredRichTextContent(IWorkState workState, ResourceTextRange tr, bool bHitRange)
		{
			return GetFilteredRichTextContent(workState, tr, null, bHitRange, false);
		}

		/// <summary>
		/// Returns the text content equivalent to what is returned by <see cref="ResourceTextRange.GetRichTextContent"/>
		/// with some elements stripped out for preview purposes.
		/// </summary>
		/// <param name="filter">May be null</param>
		// NOTE: THIS METHOD IS PERF INTENSIVE - IT MAY IMPACT SEARCH SCROLLING PERF SEVERELY.
		public static List<RichTextElement> GetFilteredRichTextContent(IWorkState workState,
			ResourceTextRange tr,
			RichTextFilter filter,
			bool bHitRange, bool trimLeadingSpaces)
		{
			if (tr == null)
			{
				return new List<RichTextElement>();
			}

			var filterChain = new RichTextFilterChain()
			{
				Filters =
				{
					new RichTextFormattingFilter()
					{
						AllowFontFamily = true,
						AllowFontCapitals = true,
						AllowFlowDirection = true,
						AllowFontItalic = true,
						AllowFontVariant = true,
						AllowStrikethrough = true,
						AllowUnderline = true,
					},

					new RichTextRemoveElementsFilter()
					{
						RemoveElementCallback = (e) => e is RichTextField,
					},

					new RichTextMergeRunsFilter(),

					new RichTextWhitespaceFilter()
					{
						CollapseMultipleSpaces = true,
						TrimLeadingSpaces = trimLeadingSpaces,
					},

					new RichTextRtlInsertionFilter(),
				},
			};

			// Placeholder and caller filters go in at position 1, just after formatting is
			// reduced. A caller filter inserted afterwards ends up ahead of the placeholder
			// filter.
			if (bHitRange)
			{
				// the placeholder character will be inserted before the RTL insertion character.  This is fine, since the
				// placeholder character is neutral, so it will adopt the direction of the RTL insertion character or the
				// surrounding text.
				filterChain.Filters.Insert(1, new RichTextEssentialPlaceholderFilter()
				{
					PlaceholderReplacement = s_collPlaceholder,
				});
			}

			if (filter != null)
			{
				filterChain.Filters.Insert(1, filter);
			}

			var list = filterChain.Execute(tr.GetRichTextContent(s_settings, workState)).ToList();
			list.TrimExcess();

			return list;
		}

		public static RichTextFlowDirection GetFlowDirection(IEnumerable<RichTextElement> seqRichText)
		{
			var flowDirections = new Stack<RichTextFlowDirection>();
			flowDirections.Push(RichTextFlowDirection.LeftToRight);

			// We keep track of how many characters are ltr and rtl. This allows us to take content such as this:
			//
			// ltr content [rtl content] ltr content ltr content ltr content (LRE rtl content PDF) ltr content
			//
			// and say that, since there are more ltr characters than rtl characters, the whole thing is ltr. If necessary we
			// can pay attention to how these numbers change or track start/end positions to determine better boundaries for
			// flow direction, but at least at first counting and comparing is very simple and I'd like to see how well it works.
			int nLeftToRightCount = 0;
			int nRightToLeftCount = 0;

			foreach (var element in seqRichText)
			{
				if (element.IsStart)
				{
					var span = element as RichTextSpan;
					// Spans with no direction, and start elements that are not spans, take on the
					// enclosing direction so each end element has a matching entry to pop.
					flowDirections.Push(span?.FlowDirection ?? flowDirections.Peek());
				}

				var run = element as RichTextRun;
				if (run != null)
				{
					int nRunLength = (run.Text ?? string.Empty).Length;
					if (flowDirections.Peek() == RichTextFlowDirection.LeftToRight)
						nLeftToRightCount += nRunLength;
					else
						nRightToLeftCount += nRunLength;
				}

				if (element.IsEnd)
				{
					flowDirections.Pop();
				}
			}

			// A tie counts as left to right, so a preview with no text at all is left to right.
			if (nLeftToRightCount >= nRightToLeftCount)
				return RichTextFlowDirection.LeftToRight;
			return RichTextFlowDirection.RightToLeft;
		}

		private static readonly ReadOnlyCollection<RichTextElement> s_collPlaceholder = ListUtility.CreateReadOnlyCollection<RichTextElement>(
			new RichTextElement[] { new RichTextRun() { Text = "•" } });

		/// <summary>
		/// Paragraph ends and line breaks become a field-tagged space and an end element, which
		/// makes a break read as a space in the one-line preview. The field tag matches what the
		/// remove filter drops.
		/// </summary>
		private static readonly ReadOnlyCollection<RichTextElement> s_collParaEnd = ListUtility.CreateReadOnlyCollection<RichTextElement>(
			new RichTextElement[]
			{
				new RichTextField() { Fields = ListUtility.AsReadOnly<string>(new string[] { "bible" }) },
				new RichTextRun() { Text = " " },
				new RichTextEndElement(),
			});

		/// <summary>
		/// Only inline content is wanted, without links, interlinear text, data or alternate text,
		/// so the preview stays short plain running text.
		/// </summary>
		private static readonly ResourceRichTextSettings s_settings = new ResourceRichTextSettings()
		{
			InterlinearSetting = ResourceRichTextInterlinearSetting.Hidden,
			ExcludeData = true,
			ExcludeAlternateText = true,
			ExcludeLinks = true,
			InlinesOnly = true,
			ParagraphEnd = s_collParaEnd,
			LineBreak = s_collParaEnd,
		};

		private enum PreviewSegmentWordPosition
		{
			First,
			Last,
		}
	}
}
