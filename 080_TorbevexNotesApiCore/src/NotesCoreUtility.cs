/*
 * Checks and maps notes API requests and responses. Each request-mapping method turns a wire
 * request for notes or notebooks into an internal request: it throws on a null request and returns
 * a failed ServiceResult at the first invalid field. Creates and edits go through
 * MapNoteOperationAsync, which calls the Validate methods for each field, or through
 * MapNotebookOperation. UpdateAnchors, UpdateTags and UpdateStyle apply an edit's diff parts to
 * stored values. Facet results are labeled and filtered by UpdateFacetTermLabelsAsync, then turned
 * into DTOs by MapFacetResponsesAsync. Helpers for text folding, GUID and token encoding, and
 * reference parsing sit alongside, and the only shared state is readonly statics.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.NotesApi.v1;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Invariant;
using Sytato.Utility.Logging;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Shared utility methods for implementing notes.
	/// </summary>
	public static class NotesCoreUtility
	{
		/// <summary>
		/// Creates a unique string.
		/// </summary>
		public static string CreateGuidString() => GuidUtility.ToLowerNoDashString(Guid.NewGuid());

		/// <summary>
		/// Creates a document ID from an external ID.
		/// </summary>
		public static Guid CreateDocumentIdFromExternalId(string externalId) => ReverseGuid(GuidUtility.FromLowerNoDashString(externalId));

		/// <summary>
		/// Creates an external ID from a document ID.
		/// </summary>
		public static string CreateExternalIdFromDocumentId(Guid documentId) => GuidUtility.ToLowerNoDashString(ReverseGuid(documentId));

		/// <summary>
		/// Reverses all 16 bytes in the order ToByteArray produces them and builds a new Guid from
		/// the result. Reversing twice restores the input, so CreateDocumentIdFromExternalId and
		/// CreateExternalIdFromDocumentId are inverses. An external ID turned into a document ID
		/// and back yields the same lowercase no-dash text.
		/// </summary>
		private static Guid ReverseGuid(Guid guid)
		{
			var bytes = guid.ToByteArray();
			Array.Reverse(bytes);
			return new Guid(bytes);
		}

		/// <summary>
		/// Encodes the specified token.
		/// </summary>
		public static string EncodeToken(string value) =>
			string.IsNullOrEmpty(value) ? value : Convert.ToBase64String(Encoding.UTF8.GetBytes(value)).TrimEnd('=');

		/// <summary>
		/// Tries to decode the specified token.
		/// </summary>
		public static string TryDecodeToken(string value)
		{
			// Null and empty input pass through unchanged, as in EncodeToken, so a missing token
			// stays missing instead of becoming a decode failure.
			if (string.IsNullOrEmpty(value))
				return value;
			// Restores the '=' padding that EncodeToken strips by padding to a multiple of four.
			// Example: EncodeToken("ab") gives Base64 "YWI=", trimmed to "YWI". Length 3 gets (4 −
			// 3) % 4 = 1 pad, so "YWI=" decodes back to "ab". Length 8 gets (4 − 0) % 4 = 0 pads.
			// Length 5 gets 3 pads, which FromBase64String rejects.
			var paddedValue = value + new string('=', (4 - value.Length % 4) % 4);
			try
			{
				// Bytes that are not valid UTF-8 do not throw here, because Encoding.UTF8
				// substitutes replacement characters. Only malformed Base64 fails.
				var bytes = Convert.FromBase64String(paddedValue);
				return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			}
			catch (FormatException)
			{
				// A malformed token becomes null, so callers can tell a bad token apart from a
				// null or empty one, which is returned as given.
				return null;
			}
		}

		/// <summary>
		/// Names of Bible milestone data types that shouldn't be displayed.
		/// </summary>
		public static readonly IReadOnlyList<string> IgnoredMilestoneDataTypeNames = new[] { "biblio", "bhscapp", "bhqcapp+ap", "bhqcapp+mm", "na27capp" }.AsReadOnly();

		/// <summary>
		/// Names of preferred data types used for Bible searching.
		/// </summary>
		public static readonly IReadOnlyList<string> DefaultBibleDataTypeNames = new[] { "bible+nrsv", "bible+lxx", "bible+vul", "bible+cap", "bible+dssb", "bible+pesh", "bible+vpee", "bible+ceb" }.AsReadOnly();

		/// <summary>
		/// Gets the preferred data type to use for opening the specified Bible book.
		/// </summary>
		public static string GetBibleDataTypeNameForBibleBook(int bookNumber)
		{
			// Maps a book number to one of the eight names in DefaultBibleDataTypeNames by testing
			// the cases in order. Any number not listed, including zero and negatives, falls
			// through to "bible+nrsv". Example: 90 lies in 89–94 and gives "bible+dssb", 96 lies
			// in 95–97 and gives "bible+pesh", 101 also gives "bible+dssb", and 1 gives
			// "bible+nrsv".
			return bookNumber == 58 || bookNumber == 59 ? "bible+lxx" :
				bookNumber == 60 ? "bible+vul" :
				bookNumber == 88 || bookNumber == 99 || bookNumber == 100 ? "bible+cap" :
				(bookNumber >= 89 && bookNumber <= 94) || bookNumber == 101 ? "bible+dssb" :
				bookNumber >= 95 && bookNumber <= 97 ? "bible+pesh" :
				bookNumber == 98 ? "bible+vpee" :
				bookNumber == 102 || bookNumber == 103 ? "bible+ceb" : "bible+nrsv";
		}

		/// <summary>
		/// Validates the specified content.
		/// </summary>
		public static async Task<ServiceResult> ValidateNoteContentAsync(NoteContentDto content, INotesDigitalLibraryService digitalLibraryService, bool isMigrator, CancellationToken cancellationToken)
		{
			// Locally this checks only that RichText is present. An empty string passes this check
			// and is left to the digital library service.
			if (content.RichText == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'richText' is missing."));

			// Migrator requests skip the service's XML validation, so their content is accepted as
			// long as RichText is non-null. For other callers, a service failure is passed back
			// unchanged through AsFailure.
			if (!isMigrator)
			{
				var result = await digitalLibraryService.ValidateRichTextXmlAsync(content.RichText, cancellationToken).ConfigureAwait(false);
				if (result.IsFailure)
					return result.AsFailure();
			}

			return ServiceResult.Success();
		}

		/// <summary>
		/// Validates the specified style.
		/// </summary>
		public static ServiceResult ValidateNoteStyle(NoteStyleDto style, bool allowPartial = false)
		{
			// Records whether any style part was supplied. In full mode every part must be present
			// to get past the checks, so this flag only decides the outcome when allowPartial is
			// true, as for an edit's styleToApply.
			bool isEmpty = true;

			// A null Indicator gives null from ?.ToString(), so this branch means the value is
			// absent. Without allowPartial an absent value fails; with it, only a null value is
			// let through and left out. The Color and Highlight blocks follow the same three-way
			// pattern.
			if (string.IsNullOrEmpty(style.Indicator?.ToString()))
			{
				if (!allowPartial || style.Indicator != null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'indicator' is missing or empty."));
			}
			else if (!style.Indicator.Value.IsDefined())
			{
				// A value for which IsDefined is false is rejected, and the value is echoed in the
				// message.
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'indicator' '{style.Indicator.Value}' is not supported."));
			}
			else
			{
				isEmpty = false;
			}

			if (string.IsNullOrEmpty(style.Color?.ToString()))
			{
				if (!allowPartial || style.Color != null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'color' is missing or empty."));
			}
			else if (!style.Color.Value.IsDefined())
			{
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'color' '{style.Color.Value}' is not supported."));
			}
			else
			{
				isEmpty = false;
			}

			if (string.IsNullOrEmpty(style.Highlight?.ToString()))
			{
				if (!allowPartial || style.Highlight != null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'highlight' is missing or empty."));
			}
			else if (!style.Highlight.Value.IsDefined())
			{
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'highlight' '{style.Highlight.Value}' is not supported."));
			}
			else
			{
				isEmpty = false;
			}

			// A markup style and a Custom highlight must come together. A markup style with any
			// other highlight, or with none, fails here. A Custom highlight without a markup style
			// fails in the else branch. In partial mode, a markup style therefore cannot be
			// applied without also sending highlight Custom.
			if (style.MarkupStyle != null)
			{
				if (style.Highlight != NoteHighlight.Custom)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'markupStyle' requires 'highlight' to be 'custom'."));
				// This is checked before IsValidMarkupStyle, which would also reject length zero,
				// so an empty value gets its own message.
				if (style.MarkupStyle.Length == 0)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'markupStyle' is empty."));
				if (!IsValidMarkupStyle(style.MarkupStyle))
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'markupStyle' is invalid: " + style.MarkupStyle));
				isEmpty = false;
			}
			else if (style.Highlight == NoteHighlight.Custom)
			{
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'highlight' of 'custom' requires 'markupStyle' to be set."));
			}

			// This is reached in partial mode when every part was null. Example: an empty
			// styleToApply with allowPartial true clears isEmpty nowhere, so it returns the
			// empty-style error instead of success.
			if (isEmpty)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'styleToApply' must not be empty."));

			return ServiceResult.Success();
		}

		/// <summary>
		/// Returns true if the markup style (e.g. "GreenHighlighter/GreenForeground") is valid.
		/// </summary>
		public static bool IsValidMarkupStyle(string markupStyle)
		{
			// The 180-character cap applies to built-in names and custom pairs alike. An empty
			// string fails before the set lookup.
			if (markupStyle.Length == 0 || markupStyle.Length > 180)
				return false;

			// Built-in names are matched exactly, since the HashSet uses the default ordinal
			// string comparer. So "Yellow" passes here, while "yellow" falls through to the slash
			// parsing and fails for lack of a slash.
			if (s_systemStyleNames.Contains(markupStyle))
				return true;

			// A backslash escapes the next character. Neither the backslash nor the escaped
			// character is counted, and an escaped '/' is not treated as the separator.
			bool isEscaped = false;

			// must be exactly two non-empty style names, separated by a slash
			int slashes = 0;
			int background = 0;
			int foreground = 0;
			// Example traces: "GreenHighlighter/GreenForeground" ends with one slash, background
			// 16 and foreground 15, so it is valid. In "A\/B/C", A and B give background 2 and C
			// gives foreground 1 with one slash, so it is valid. "\A/B" leaves background at 0
			// because the escaped A is not counted, so it fails.
			foreach (char ch in markupStyle)
			{
				if (isEscaped)
				{
					isEscaped = false;
				}
				else if (ch == '\\')
				{
					isEscaped = true;
				}
				else if (ch == '/')
				{
					slashes++;
				}
				else if (slashes == 0)
				{
					background++;
				}
				else if (slashes == 1)
				{
					foreground++;
				}
			}

			// A trailing lone backslash leaves isEscaped true and fails. A second unescaped slash
			// makes slashes 2, and characters after it are not counted, so "A/B/C" fails.
			return !isEscaped && slashes == 1 && background != 0 && foreground != 0;
		}

		// names of system styles
		private static readonly ICollection<string> s_systemStyleNames = new HashSet<string>
		{
			"BlueForeground", "BrownForeground", "GrayForeground", "GreenForeground", "OrangeForeground", "PinkForeground", "PurpleForeground", "RedForeground", "YellowForeground",
			"Blue", "Green", "Orange", "Purple", "Red", "Yellow",
			"AllCaps", "BlueUnderline", "BoldText", "Box", "Brackets", "ColorBox", "DoubleBox", "DoubleUnderline", "Exclamation", "GreenUnderline", "InlinePointers", "LargeText",
				"LeftMarginBarRed", "LeftMarginPointer", "NewlineBeforeAndAfter", "OnFire", "OrangeOutline", "OrangeWavyUnderline", "Outline", "PencilUnderline", "Question",
				"RedUnderline", "Shadow", "Strike", "TripleUnderline", "YellowGlow",
			"BlueHighlighter", "BrownHighlighter", "GrayHighlighter", "GreenHighlighter", "OrangeHighlighter", "PinkHighlighter", "PurpleHighlighter", "RedHighlighter", "YellowHighlighter",
			"Atonement", "Believe", "Bless", "Blood", "Circumcised", "ComingOfTheLord", "Clock", "Covenant", "Cry", "Curse", "DayOfTheLord", "Death", "Devil", "EternalLife", "God", "GodsLove", "Gospel", "Grace", "Holy",
				"HolySpirit", "Israel", "JesusChrist", "Kingdom", "Land", "Law", "Listen", "Love", "Location", "Nations", "Pray", "Redeem", "Remnant", "Repent", "Righteous", "Sign", "Sin", "Suffer", "Tabernacle", "Unholy", "Unrighteous", "Wrath"
		};

		/// <summary>
		/// Returns the internal name for the style with the specified highlight and markup style (e.g. "Yellow" or "Custom:RedHighlighter/RedForeground").
		/// </summary>
		public static string GetInternalNoteStyleName(NoteHighlight highlight, string markupStyle)
		{
			// Uses the enum member name, so a non-custom highlight yields just that name and
			// markupStyle is ignored. For Custom, the markup style follows a colon. Example:
			// Custom with "RedHighlighter/RedForeground" gives
			// "Custom:RedHighlighter/RedForeground", and a null markupStyle concatenates to
			// "Custom:".
			string internalStyleName = highlight.ToString();
			if (highlight == NoteHighlight.Custom)
				internalStyleName += ":" + markupStyle;

			return internalStyleName;
		}

		/// <summary>
		/// Validates the specified anchor.
		/// </summary>
		public static ServiceResult ValidateNoteAnchor(NoteAnchorDto anchor)
		{
			// Anchor errors use SyncErrors.CreateInvalidItem. MapNoteOperationAsync wraps the
			// message in an invalid-request error prefixed with the list name and index, for
			// example "'anchors[1]' is invalid: 'extra' must not be specified.".
			if (anchor.Extra != null)
				return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'extra' must not be specified."));

			// Counts how many of the six anchor kinds are present. Every present kind must pass
			// its own checks, and the final test requires exactly one kind.
			int nonNullDataCount = 0;

			if (anchor.Reference != null)
			{
				// A reference anchor needs only non-empty raw reference text; nothing in this
				// method parses it.
				if (string.IsNullOrEmpty(anchor.Reference.Raw))
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'reference.raw' is missing or empty."));

				nonNullDataCount++;
			}

			if (anchor.Headword != null)
			{
				if (string.IsNullOrEmpty(anchor.Headword.Text))
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'headword.text' is missing or empty."));
				if (anchor.Headword.Language == null)
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'headword.language' is missing."));
				// Language codes are limited to MaximumNoteLanguageLength (10) characters. An
				// empty string passes, since only null is rejected.
				if (anchor.Headword.Language.Length > MaximumNoteLanguageLength)
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem($"'headword.language' length is greater than {MaximumNoteLanguageLength}."));

				nonNullDataCount++;
			}

			if (anchor.TextRange != null)
			{
				if (string.IsNullOrEmpty(anchor.TextRange.ResourceId))
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'textRange.resourceId' is missing or empty."));
				// A text range takes one of two exclusive shapes. The version-based shape has a
				// non-empty version, plus offset and length, and no saved value. The saved-based
				// shape has a non-empty saved value and neither offset nor length. Example:
				// version with offset 10 and length 5 passes; adding saved to it fails; saved
				// alone passes.
				if (anchor.TextRange.Version != null)
				{
					// Version is already known to be non-null here, so this rejects only the empty
					// string.
					if (string.IsNullOrEmpty(anchor.TextRange.Version))
						return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'textRange.version' is missing or empty."));
					if (anchor.TextRange.Offset == null)
						return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'textRange.offset' is missing."));
					if (anchor.TextRange.Length == null)
						return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'textRange.length' is missing."));
					if (anchor.TextRange.Saved != null)
						return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'textRange.saved' cannot be used with 'textRange.version'."));
				}
				else
				{
					if (string.IsNullOrEmpty(anchor.TextRange.Saved))
						return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'textRange.saved' is missing or empty."));
					if (anchor.TextRange.Offset != null)
						return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'textRange.offset' cannot be used with 'textRange.saved'."));
					if (anchor.TextRange.Length != null)
						return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'textRange.length' cannot be used with 'textRange.saved'."));
				}
				// Lookup is filled in by ApplyTextRangeLookupsForNotes when notes are read, so an
				// incoming anchor may not carry it.
				if (anchor.TextRange.Lookup != null)
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'textRange.lookup' must not be specified."));

				nonNullDataCount++;
			}

			if (anchor.Wikipedia != null)
			{
				if (string.IsNullOrEmpty(anchor.Wikipedia.Id))
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'wikipedia.id' is missing or empty."));
				if (string.IsNullOrEmpty(anchor.Wikipedia.Version))
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'wikipedia.version' is missing or empty."));
				// Only presence is checked for offset and length. Their values are not
				// range-checked here.
				if (anchor.Wikipedia.Offset == null)
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'wikipedia.offset' is missing."));
				if (anchor.Wikipedia.Length == null)
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'wikipedia.length' is missing."));

				nonNullDataCount++;
			}

			if (anchor.Workflow != null)
			{
				if (string.IsNullOrEmpty(anchor.Workflow.TemplateId))
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'workflow.templateId' is missing or empty."));
				if (string.IsNullOrEmpty(anchor.Workflow.WorkflowKey))
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'workflow.workflowKey' is missing or empty."));
				if (string.IsNullOrEmpty(anchor.Workflow.ResponseId))
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'workflow.responseId' is missing or empty."));
				// Length limits come after the non-empty checks, so TemplateId and WorkflowKey are
				// known non-null at this point. ResponseId has no length limit in this method.
				if (anchor.Workflow.TemplateId.Length > MaximumWorkflowTemplateIdLength)
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem($"'workflow.templateId' length is greater than {MaximumWorkflowTemplateIdLength}"));
				if (anchor.Workflow.WorkflowKey.Length > MaximumWorkflowKeyLength)
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem($"'workflow.workflowKey' length is greater than {MaximumWorkflowKeyLength}"));

				nonNullDataCount++;
			}

			if (anchor.Guide != null)
			{
				if (string.IsNullOrEmpty(anchor.Guide.Section))
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'guide.section' is missing or empty."));
				if (anchor.Guide.Section.Length > MaximumGuideSectionLength)
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem($"'guide.section' length is greater than {MaximumGuideSectionLength}"));
				// Info must be a non-empty collection. Its entries are not inspected.
				if (anchor.Guide.Info == null || anchor.Guide.Info.Count == 0)
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'guide.info' is missing or empty."));

				nonNullDataCount++;
			}

			// Zero means none of the six kinds checked here was set. Two or more, such as a
			// reference plus a headword, is rejected as mixed data.
			if (nonNullDataCount == 0)
				return ServiceResult.Failure(SyncErrors.CreateInvalidItem("Anchor has missing or unsupported data."));
			else if (nonNullDataCount > 1)
				return ServiceResult.Failure(SyncErrors.CreateInvalidItem("Anchor has multiple kinds of data."));

			return ServiceResult.Success();
		}

		/// <summary>
		/// Validates the specified tag.
		/// </summary>
		public static ServiceResult ValidateNoteTag(NoteTagDto tag)
		{
			if (tag.Extra != null)
				return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'extra' must not be specified."));

			// Uses the same one-kind counting as ValidateNoteAnchor. Plain text is the only kind
			// checked here.
			int nonNullDataCount = 0;

			if (tag.Plain != null)
			{
				if (string.IsNullOrEmpty(tag.Plain.Text))
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'plain.text' is missing or empty."));
				// Example: a 101-character tag fails against MaximumTagLength (100), and exactly
				// 100 characters passes.
				if (tag.Plain.Text.Length > MaximumTagLength)
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem($"'plain.text' length is greater than {MaximumTagLength}."));

				nonNullDataCount++;
			}

			if (nonNullDataCount == 0)
				return ServiceResult.Failure(SyncErrors.CreateInvalidItem("Tag has missing or unsupported data."));
			else if (nonNullDataCount > 1)
				return ServiceResult.Failure(SyncErrors.CreateInvalidItem("Tag has multiple kinds of data."));

			return ServiceResult.Success();
		}

		/// <summary>
		/// Validates the specified placement.
		/// </summary>
		public static ServiceResult ValidateNotePlacement(NotePlacementDto placement)
		{
			// All four fields are required. Rank and indent accept zero and any positive value,
			// and only negatives fail; for example, rank 0 with indent 0 is valid.
			if (placement.NotebookId == null)
				return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'notebookId' is missing."));
			if (placement.NotebookId.Length == 0)
				return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'notebookId' is empty."));
			if (placement.Rank == null)
				return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'rank' is missing."));
			if (placement.Rank.Value < 0)
				return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'rank' is negative."));
			if (placement.Indent == null)
				return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'indent' is missing."));
			if (placement.Indent.Value < 0)
				return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'indent' is negative."));

			return ServiceResult.Success();
		}

		/// <summary>
		/// Validates the specified label.
		/// </summary>
		public static ServiceResult ValidateNoteLabel(NoteLabelDto label)
		{
			// Only the label name and each attribute's name are required. Attribute values are not
			// examined.
			if (string.IsNullOrEmpty(label.Name))
				return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'name' is missing or empty."));

			if (label.Attributes != null)
			{
				for (int index = 0; index < label.Attributes.Count; index++)
				{
					// Stops at the first bad attribute and reports its position, for example
					// "'attributes[2]' is invalid: 'name' is missing or empty.". Later attributes
					// are not checked.
					var result = validateNoteLabelAttribute(label.Attributes[index]);
					if (result.IsFailure)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'attributes[{index}]' is invalid: " + result.Error.Message));
				}
			}

			return ServiceResult.Success();

			ServiceResult validateNoteLabelAttribute(NoteLabelAttributeDto attribute)
			{
				if (string.IsNullOrEmpty(attribute.Name))
					return ServiceResult.Failure(SyncErrors.CreateInvalidItem("'name' is missing or empty."));

				return ServiceResult.Success();
			}
		}

		/// <summary>
		/// Validates the specified clipping.
		/// </summary>
		public static async Task<ServiceResult> ValidateNoteClippingAsync(NoteClippingDto clipping, INotesDigitalLibraryService digitalLibraryService, bool isMigrator, CancellationToken cancellationToken)
		{
			// Both rich text fields are required before any service call, so a clipping missing
			// either fails without reaching the digital library service.
			if (clipping.TitleRichText == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'titleRichText' is missing."));
			if (clipping.ExcerptRichText == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'excerptRichText' is missing."));

			// Migrators skip XML validation, as in ValidateNoteContentAsync. Otherwise the title
			// is validated first, and an invalid title returns before the excerpt is checked.
			if (!isMigrator)
			{
				var titleValidationResult = await digitalLibraryService.ValidateRichTextXmlAsync(clipping.TitleRichText, cancellationToken).ConfigureAwait(false);
				if (titleValidationResult.IsFailure)
					return titleValidationResult.AsFailure();

				var excerptValidationResult = await digitalLibraryService.ValidateRichTextXmlAsync(clipping.ExcerptRichText, cancellationToken).ConfigureAwait(false);
				if (excerptValidationResult.IsFailure)
					return excerptValidationResult.AsFailure();
			}

			return ServiceResult.Success();
		}

		/// <summary>
		/// Gets the data type name from the reference.
		/// </summary>
		public static string GetDataTypeName(string reference) => reference.Substring(0, reference.IndexOf('.'));

		/// <summary>
		/// Returns true if the data type name is a Bible data type.
		/// </summary>
		public static bool IsBibleDataTypeName(string dataTypeName) => dataTypeName == "bible" || dataTypeName.StartsWithOrdinal("bible+");

		/// <summary>
		/// Gets the data type name from the reference (treating Bible data types as "bible").
		/// </summary>
		public static string GetAnchorDataTypeName(this string reference)
		{
			// GetDataTypeName needs a '.' in the reference; without one, Substring(0, -1) throws
			// ArgumentOutOfRangeException. Example: "bible+lxx.1.2" gives "bible+lxx", which is
			// collapsed to "bible". "biblio.x" stays "biblio", because it neither equals "bible"
			// nor starts with "bible+".
			var dataTypeName = GetDataTypeName(reference);
			if (IsBibleDataTypeName(dataTypeName))
				dataTypeName = "bible";
			return dataTypeName;
		}

		/// <summary>
		/// Gets the Bible book number from the reference.
		/// </summary>
		public static int? GetBibleBookNumber(this string reference)
		{
			// Unlike GetDataTypeName, this handles a reference without a dot by returning null
			// instead of throwing. It also returns null for non-Bible data types.
			var dotIndex = reference.IndexOf('.');
			if (dotIndex == -1 || !IsBibleDataTypeName(reference.Substring(0, dotIndex)))
				return null;

			// The book number runs from after the first dot to the next '.' or '-', or to the end.
			// Example: "bible+nrsv.61.3.16" has its first dot at index 10 and the next '.' at 13,
			// so Substring(11, 2) gives "61". "bible.5" gives "5", and "bible.5-7" gives "5".
			var endIndex = reference.IndexOfAny(new[] { '.', '-' }, dotIndex + 1);
			var bookNumberText = endIndex == -1 ? reference.Substring(dotIndex + 1) : reference.Substring(dotIndex + 1, endIndex - dotIndex - 1);
			// The segment may be empty: in "bible..", Substring(6, 0) gives "". That text goes to
			// TryParseInt32 unchanged, and its nullable result is returned as is.
			return InvariantConvert.TryParseInt32(bookNumberText);
		}

		/// <summary>
		/// Updates the labels in the specified response.
		/// </summary>
		public static async Task UpdateFacetTermLabelsAsync(IReadOnlyList<NotesFacetResponse> facetResponses, NotesApiLocale locale, Func<HashSet<string>, CancellationToken, Task<Dictionary<string, string>>> getNotebookTitlesAsync,
			IReadOnlyList<NotesFacetRequest> facetRequests, string facetFindText, CancellationToken cancellationToken)
		{
			// Collects the term values of each facet kind across all responses. All lookups are
			// started before any is awaited, so the three locale lookups and the notebook title
			// lookup run concurrently. Language and guide section titles come from synchronous
			// calls.
			var languageTitles = locale.GetLanguageTitles(facetResponses.Select(x => x.AnchorLanguage).WhereNotNull().SelectMany(x => x.Terms).Select(x => x.Value).ToList());
			// Data type values are collapsed with GetFacetDataTypeName before lookup, so
			// "bible+lxx" and "bible+nrsv" both ask for the title of "bible". This matches the key
			// that the data type label lambda uses.
			var dataTypeTitlesTask = locale.GetDataTypeTitlesAsync(facetResponses.Select(x => x.AnchorDataType).WhereNotNull().SelectMany(x => x.Terms).Select(x => GetFacetDataTypeName(x.Value)).ToList(), cancellationToken);
			var referenceLabelsTask = locale.RenderReferencesAsync(facetResponses.Select(x => x.AnchorBibleBook).WhereNotNull().SelectMany(x => x.Terms).Select(x => x.Value).ToList(), cancellationToken);
			var resourceLabelsTask = locale.GetResourceLabelsAsync(facetResponses.Select(x => x.AnchorResource).WhereNotNull().SelectMany(x => x.Terms).Select(x => x.Value).ToList(), cancellationToken);
			// Notebook IDs are passed as a set, so an ID that appears in several responses is
			// requested once.
			var notebookTitlesTask = getNotebookTitlesAsync(facetResponses.Select(x => x.Notebook).WhereNotNull().SelectMany(x => x.Terms).Select(x => x.Value).ToSet(), cancellationToken);
			var guideSectionTitles = locale.GetGuideSectionTitles(facetResponses.Select(x => x.AnchorGuideSection).WhereNotNull().SelectMany(x => x.Terms).Select(x => x.Value).ToList());

			// Each awaited dictionary may be null. The label lambdas use ?., so a null dictionary
			// yields a null label, and UpdateFacetTermLabels then falls back to the term value's
			// ToString.
			var dataTypeTitles = await dataTypeTitlesTask.ConfigureAwait(false);
			var referenceLabels = await referenceLabelsTask.ConfigureAwait(false);
			var resourceLabels = await resourceLabelsTask.ConfigureAwait(false);
			var notebookTitles = await notebookTitlesTask.ConfigureAwait(false);

			// create a folded term in the form " FOLDED". this is so matching terms can be certain to:
			//  * be at the beginning of a separate word (and not in the middle or end of a word)
			//  * use case folding
			string foldedFindText = facetFindText == null ? null : " " + locale.FoldText(facetFindText);

			// Pairs responses with requests by position, so facetRequests must hold, at each
			// index, a request for the same facet as the response. Each branch reads that
			// request's term limit, and .Value throws InvalidOperationException when the limit is
			// null. Zip stops at the shorter list, leaving any extra responses untouched.
			foreach (var (response, request) in facetResponses.Zip(facetRequests).Select(x => (x.First, x.Second)))
			{
				// Each response carries one facet kind. The first non-null property picks the
				// branch, and the relabeled result replaces that property. A response with none
				// set throws. Tag terms get no label lookup and are labeled with their own value.
				if (response.NoteKind != null)
					response.NoteKind = UpdateFacetTermLabels(response.NoteKind, locale, foldedFindText, request.NoteKindTermLimit!.Value, x => locale.GetNoteKindLabel(x.MapNoteKind()));
				else if (response.Created != null)
					response.Created = UpdateFacetTermLabels(response.Created, locale, foldedFindText, request.CreatedTermLimit!.Value, locale.GetDateFacetLabel);
				else if (response.Modified != null)
					response.Modified = UpdateFacetTermLabels(response.Modified, locale, foldedFindText, request.ModifiedTermLimit!.Value, locale.GetDateFacetLabel);
				else if (response.AnchorKind != null)
					response.AnchorKind = UpdateFacetTermLabels(response.AnchorKind, locale, foldedFindText, request.AnchorKindTermLimit!.Value, locale.GetNoteAnchorKindLabel);
				else if (response.AnchorDataType != null)
					response.AnchorDataType = UpdateFacetTermLabels(response.AnchorDataType, locale, foldedFindText, request.AnchorDataTypeTermLimit!.Value, x => dataTypeTitles?.GetValueOrDefault(GetFacetDataTypeName(x)));
				else if (response.AnchorLanguage != null)
					response.AnchorLanguage = UpdateFacetTermLabels(response.AnchorLanguage, locale, foldedFindText, request.AnchorLanguageTermLimit!.Value, x => languageTitles?.GetValueOrDefault(x));
				else if (response.AnchorResource != null)
					response.AnchorResource = UpdateFacetTermLabels(response.AnchorResource, locale, foldedFindText, request.AnchorResourceTermLimit!.Value, x => resourceLabels?.GetValueOrDefault(x));
				else if (response.AnchorBibleBook != null)
					response.AnchorBibleBook = UpdateFacetTermLabels(response.AnchorBibleBook, locale, foldedFindText, request.AnchorBibleBookTermLimit!.Value, x => referenceLabels?.GetValueOrDefault(x));
				else if (response.AnchorGuideSection != null)
					response.AnchorGuideSection = UpdateFacetTermLabels(response.AnchorGuideSection, locale, foldedFindText, request.AnchorGuideSectionTermLimit!.Value, x => guideSectionTitles?.GetValueOrDefault(x));
				else if (response.Tag != null)
					response.Tag = UpdateFacetTermLabels(response.Tag, locale, foldedFindText, request.TagTermLimit!.Value, null);
				else if (response.Notebook != null)
					response.Notebook = UpdateFacetTermLabels(response.Notebook, locale, foldedFindText, request.NotebookTermLimit!.Value, x => notebookTitles?.GetValueOrDefault(x));
				else if (response.Author != null)
					response.Author = UpdateFacetTermLabels(response.Author, locale, foldedFindText, request.AuthorTermLimit!.Value, locale.GetAuthorFacetLabel);
				else
					throw new InvalidOperationException("Failed to create NoteFacetResponseDto.");
			}
		}

		/// <summary>
		/// getLabel prefers the looked-up label and falls back to term.Value.ToString(). Even a
		/// null lookup function or a missing dictionary entry still gives every term a label.
		/// </summary>
		private static NotesFacetTermResponse<T> UpdateFacetTermLabels<T>(NotesFacetTermResponse<T> response, NotesApiLocale locale, string foldedFindText, int limit, Func<T, string> getFacetTermLabel = null)
		{
			string getLabel(NotesFacetTerm<T> term)
			{
				var label = getFacetTermLabel?.Invoke(term.Value);
				if (label == null)
					label = term.Value.ToString();
				return label;
			}

			// Without find text, the first limit terms are kept in their given order, and More is
			// set when any were cut. Example: 12 terms with limit 10 give 10 labeled terms and
			// More true; exactly 10 terms give More false.
			if (foldedFindText == null)
				return NotesFacetTermResponse.Create(response.Terms.Take(limit).Select(x => x.WithLabel(getLabel(x))), response.Terms.Count > limit);

			var terms = new List<NotesFacetTerm<T>>();
			bool more = false;
			foreach (var term in response.Terms)
			{
				string label = getLabel(term);
				// Labels are folded and prefixed with a space, like the find text, so Contains
				// only matches where a word of the label begins. Example: find text "gen" becomes
				// " gen", which is found in " genesis" and " new gen" but not in " regen".
				string foldedLabel = " " + locale.FoldText(label);
				if (foldedLabel.Contains(foldedFindText))
				{
					// The limit is checked only when another match turns up, so More is true only
					// if at least limit + 1 terms match. Example: limit 2 with matches at the 1st,
					// 4th and 7th terms keeps the first two and sets More on reaching the 7th.
					// With only two matches, More stays false.
					if (terms.Count == limit)
					{
						more = true;
						break;
					}
					terms.Add(term.WithLabel(label));
				}
			}
			return NotesFacetTermResponse.Create(terms, more);
		}

		/// <summary>
		/// Maps the specified response.
		/// </summary>
		public static async Task<IReadOnlyList<NoteFacetResponseDto>> MapFacetResponsesAsync(IReadOnlyList<NotesFacetResponse> facetResponses, NotesApiLocale locale, CancellationToken cancellationToken)
		{
			var mappedResponses = new List<NoteFacetResponseDto>();

			foreach (var response in facetResponses)
			{
				NoteFacetResponseDto mappedResponse;
				// Converts each response to a DTO by its single non-null facet kind, in input
				// order, so the output lines up with facetResponses index for index. Note kind
				// values go through MapNoteKind before ToString. Data type values are collapsed so
				// that Bible variants appear as "bible". Other kinds use the value's ToString.
				if (response.NoteKind != null)
					mappedResponse = MapFacetResponse(response.NoteKind, NoteFacetField.NoteKind, locale, x => x.MapNoteKind().ToString());
				else if (response.Created != null)
					mappedResponse = MapFacetResponse(response.Created, NoteFacetField.Created, locale);
				else if (response.Modified != null)
					mappedResponse = MapFacetResponse(response.Modified, NoteFacetField.Modified, locale);
				else if (response.AnchorKind != null)
					mappedResponse = MapFacetResponse(response.AnchorKind, NoteFacetField.AnchorKind, locale);
				else if (response.AnchorDataType != null)
					mappedResponse = MapFacetResponse(response.AnchorDataType, NoteFacetField.AnchorDataType, locale, x => GetFacetDataTypeName(x));
				else if (response.AnchorLanguage != null)
					mappedResponse = MapFacetResponse(response.AnchorLanguage, NoteFacetField.AnchorLanguage, locale);
				else if (response.AnchorResource != null)
					mappedResponse = MapFacetResponse(response.AnchorResource, NoteFacetField.AnchorResource, locale);
				else if (response.AnchorBibleBook != null)
					mappedResponse = MapFacetResponse(response.AnchorBibleBook, NoteFacetField.AnchorBibleBook, locale);
				else if (response.AnchorGuideSection != null)
					mappedResponse = MapFacetResponse(response.AnchorGuideSection, NoteFacetField.AnchorGuideSection, locale);
				else if (response.Tag != null)
					mappedResponse = MapFacetResponse(response.Tag, NoteFacetField.Tag, locale);
				else if (response.Notebook != null)
					mappedResponse = MapFacetResponse(response.Notebook, NoteFacetField.Notebook, locale);
				else if (response.Author != null)
					mappedResponse = MapFacetResponse(response.Author, NoteFacetField.Author, locale);
				else
					throw new InvalidOperationException("Failed to create NoteFacetResponseDto.");
				mappedResponses.Add(mappedResponse);
			}

			return mappedResponses;
		}

		/// <summary>
		/// Maps the specified request.
		/// </summary>
		public static ServiceResult<(IReadOnlyList<string> Ids, ICollection<NoteField> Fields, NoteAnchorSettings AnchorSettings)> MapGetNotesRequest(GetNotesRequestDto request)
		{
			// A null request throws, while bad request content returns a failure result. Every
			// request-mapping method in this class keeps this split.
			if (request is null)
				throw new ArgumentNullException(nameof(request));

			var noteIds = request.Ids;
			// Only emptiness of each ID is checked here. Their format is not validated, unlike
			// notebook document IDs.
			if (noteIds == null || noteIds.Count == 0)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("ids"));
			foreach (var noteId in noteIds)
			{
				if (string.IsNullOrEmpty(noteId))
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid note ID."));
			}

			// Without noteFields, GetFieldSet returns the shared default set holding only
			// NoteField.Id.
			var noteFields = GetFieldSet(request.NoteFields);
			return ServiceResult.Success((noteIds, noteFields, NoteAnchorSettings.Create(request.AnchorSettings)));
		}

		/// <summary>
		/// Maps the specified request.
		/// </summary>
		public static ServiceResult<FindNotesRequest> MapFindNotesRequest(FindNotesRequestDto request, NotesApiLocaleManager localeManager, NotesApiKind apiKind)
		{
			if (request is null)
				throw new ArgumentNullException(nameof(request));

			var sort = request.Sort;
			// Sort is optional. A value that is set but not defined in the enum is rejected.
			if (sort != null && !sort.Value.IsDefined())
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Unsupported sort '{sort}'."));

			List<NotesFilter> filters = null;
			if (request.Filters != null)
			{
				filters = new List<NotesFilter>();
				foreach (var filterDto in request.Filters)
				{
					// Filters are converted in order, and the first one that NotesFilter.TryCreate
					// rejects fails the whole request with that filter's error.
					var filter = NotesFilter.TryCreate(filterDto);
					if (filter.IsFailure)
						return filter.AsFailure();
					else
						filters.Add(filter.Value!);
				}
			}

			// Reference sort needs at least one filter with an anchor data type or Bible book, and
			// TextRange sort needs one with a resource. Example: Reference sort with a single
			// filter that sets only AnchorResource fails; adding a filter with AnchorBibleBook
			// passes. A null filter list fails both checks.
			if (sort == NoteSort.Reference && (filters == null || (filters.All(x => x.AnchorDataType == null) && filters.All(x => x.AnchorBibleBook == null))))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Reference sort requires data type and/or Bible book filter."));

			if (sort == NoteSort.TextRange && (filters == null || filters.All(x => x.AnchorResource == null)))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("TextRange sort requires resource filter."));

			string query = null;
			// A query that is null, empty or only whitespace becomes null, so later code sees
			// either a real query or none.
			if (!string.IsNullOrWhiteSpace(request.Query))
				query = request.Query;

			// Requests without a user language use the "en-US" locale.
			var locale = localeManager.GetLocale(request.UserLanguage ?? "en-US");

			var fields = GetFieldSet(request.NoteFields);
			// A start note key that was sent but does not parse is an error; a missing key leaves
			// startNoteKey null. The start note ID is taken as given.
			var startNoteKey = NoteKey.TryParse(request.Start?.NoteKey);
			if (startNoteKey == null && request.Start?.NoteKey != null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid 'start.noteKey' field."));
			var startNoteId = request.Start?.NoteId;

			// A missing limit defaults to 100. The cap is int.MaxValue − 1 for the Library API
			// kind and 100,000 otherwise, so 250,000 from another kind becomes 100,000. Math.Min
			// leaves a negative value negative, so the next check still sees it.
			int noteLimit = Math.Min(request.NoteLimit ?? 100, apiKind == NotesApiKind.Library ? int.MaxValue - 1 : 100_000);
			if (noteLimit < 0)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Note limit must not be negative."));
			// A null previous limit stays null and, since null < 0 is false, passes the check. A
			// given value gets the same cap and negativity check as the note limit.
			var previousNoteLimit = request.PreviousNoteLimit == null ? null : (int?) Math.Min(request.PreviousNoteLimit ?? 100, apiKind == NotesApiKind.Library ? int.MaxValue - 1 : 100_000);
			if (previousNoteLimit < 0)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Previous note limit must not be negative."));

			List<NotesFacetRequest> facetRequests = null;
			if (request.Facets != null)
			{
				facetRequests = new List<NotesFacetRequest>();
				foreach (var facetDto in request.Facets)
				{
					// Facet requests are converted in order, and the first one that
					// NotesFacetRequest.TryCreate rejects fails the request.
					var facetRequest = NotesFacetRequest.TryCreate(facetDto);
					if (facetRequest.IsFailure)
						return facetRequest.AsFailure();
					else
						facetRequests.Add(facetRequest.Value!);
				}
			}

			// The offset must lie within ±14 hours, inclusive, and a missing value means zero.
			// Example: −300 minutes is −5 hours and passes; 900 minutes is 15 hours and fails.
			var timeZoneOffset = TimeSpan.FromMinutes(request.TzoMinutes ?? 0);
			if (timeZoneOffset < TimeSpan.FromHours(-14) || timeZoneOffset > TimeSpan.FromHours(14))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid 'tzoMinutes'."));

			// Find text is trimmed, and text that was blank becomes null, so "" and "  " are both
			// treated as no find text.
			var facetFindText = request.FacetFindText?.Trim();
			if (facetFindText == "")
				facetFindText = null;

			// Optional flags get their defaults here: IsTrashed and IncludeNoteTotal become false
			// when absent. Anchor settings come from NoteAnchorSettings.Create.
			return ServiceResult.Success(new FindNotesRequest
			{
				Sort = sort,
				Filters = filters,
				FilterNoteIds = request.FilterNoteIds,
				Query = query,
				NoteLimit = noteLimit,
				PreviousNoteLimit = previousNoteLimit,
				StartNoteKey = startNoteKey,
				StartNoteId = startNoteId,
				Fields = fields,
				AnchorSettings = NoteAnchorSettings.Create(request.AnchorSettings),
				IsTrashed = request.IsTrashed ?? false,
				FacetRequests = facetRequests,
				TimeZoneOffset = timeZoneOffset,
				FacetFindText = facetFindText,
				IncludeNoteTotal = request.NoteTotalField ?? false,
				Locale = locale,
				ResourceId = request.Resource?.Id,
				ResourceVersion = request.Resource?.Version,
			});
		}

		/// <summary>
		/// Maps the specified response.
		/// </summary>
		public static async Task<ServiceResult<FindNotesResponseDto>> MapFindNotesResponseAsync(FindNotesResponse response, NotesApiLocale locale, CancellationToken cancellationToken)
		{
			// An invalid start key reported by the search becomes an invalid-request failure. A
			// missing start note returns success with only IsStartMissing set and every other
			// field unset.
			if (response.IsInvalidStartNoteKey)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid 'startNoteKey' field."));
			if (response.IsStartMissing)
				return ServiceResult.Success(new FindNotesResponseDto { IsStartMissing = true });

			// Facets are mapped only when the search returned them. A null locale leaves facet
			// field labels and UserLanguage null.
			var facets = response.FacetResponses == null ? null : await MapFacetResponsesAsync(response.FacetResponses, locale, cancellationToken).ConfigureAwait(false);
			return ServiceResult.Success(new FindNotesResponseDto
			{
				Notes = response.Notes,
				MoreNotes = response.MoreNotes,
				PreviousNotes = response.PreviousNotes,
				MorePreviousNotes = response.MorePreviousNotes,
				FirstNoteKey = response.FirstNoteKey?.ToString(),
				NextNoteKey = response.NextNoteKey?.ToString(),
				NoteTotal = response.NoteTotal,
				Facets = facets,
				UserLanguage = locale?.Language,
			});
		}

		/// <summary>
		/// Maps the specified request.
		/// </summary>
		public static async Task<ServiceResult<(IReadOnlyList<EditNoteRequest> Requests, ICollection<NoteField> Fields, NoteAnchorSettings AnchorSettings)>> MapCreateNotesRequestAsync(CreateNotesRequestDto request,
			bool isMigrator, INotesDigitalLibraryService digitalLibraryService, CancellationToken cancellationToken)
		{
			if (request is null)
				throw new ArgumentNullException(nameof(request));

			// Accepts two request shapes: a plain notes list or a list of operations, never both.
			// Each plain note becomes an operation whose FieldsToSet lists the note's non-null
			// properties, so both shapes go through the same MapNoteOperationAsync checks.
			var notes = request.Notes;
			var operations = request.Operations;
			var fields = GetFieldSet(request.NoteFields);
			if (notes != null)
			{
				if (operations != null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Both 'notes' and 'operations' cannot be used in the same request."));
				// An empty notes list is reported as a required field, the same as a missing or
				// empty operations list.
				if (notes.Count == 0)
					return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("notes"));
				operations = notes.Select(note => new NoteOperationDto { Note = note, FieldsToSet = GetSetFields(note).ToList() }).ToList();
			}
			else if (operations == null || operations.Count == 0)
			{
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("operations"));
			}

			var editRequests = new List<EditNoteRequest>();
			// Operations are mapped in order with isCreating true. The first failure rejects the
			// whole request, and no edit requests are returned.
			foreach (var operation in operations)
			{
				var result = await MapNoteOperationAsync(operation, isCreating: true, isMigrator: isMigrator, digitalLibraryService: digitalLibraryService, cancellationToken).ConfigureAwait(false);
				if (result.IsFailure)
					return result.AsFailure();

				editRequests.Add(result.Value!);
			}

			return ServiceResult.Success(((IReadOnlyList<EditNoteRequest>) editRequests, fields, NoteAnchorSettings.Create(request.AnchorSettings)));
		}

		/// <summary>
		/// Yields one NoteField for each non-null property, in a fixed order. Role is yielded when
		/// a note carries one, and MapNoteOperationAsync rejects Role, so creating from a plain
		/// note with a role fails with "'role' cannot be set.". AnchorIndex is never yielded.
		/// </summary>
		private static IEnumerable<NoteField> GetSetFields(NoteDto note)
		{
			if (note.Id != null)
				yield return NoteField.Id;
			if (note.Revision != null)
				yield return NoteField.Revision;
			if (note.Created != null)
				yield return NoteField.Created;
			if (note.Modified != null)
				yield return NoteField.Modified;
			if (note.CreatedBy != null)
				yield return NoteField.CreatedBy;
			if (note.ModifiedBy != null)
				yield return NoteField.ModifiedBy;
			if (note.IsTrashed != null)
				yield return NoteField.IsTrashed;
			if (note.IsDeleted != null)
				yield return NoteField.IsDeleted;
			if (note.NoteKind != null)
				yield return NoteField.NoteKind;
			if (note.Content != null)
				yield return NoteField.Content;
			if (note.Style != null)
				yield return NoteField.Style;
			if (note.Anchors != null)
				yield return NoteField.Anchors;
			if (note.Tags != null)
				yield return NoteField.Tags;
			if (note.Placement != null)
				yield return NoteField.Placement;
			if (note.Labels != null)
				yield return NoteField.Labels;
			if (note.ImportId != null)
				yield return NoteField.ImportId;
			if (note.Clipping != null)
				yield return NoteField.Clipping;
			if (note.Role != null)
				yield return NoteField.Role;
		}

		/// <summary>
		/// Maps the specified request.
		/// </summary>
		public static async Task<ServiceResult<(IReadOnlyList<string> NoteIds, EditNoteRequest Request, ICollection<NoteField> Fields, NoteAnchorSettings AnchorSettings)>> MapEditNotesRequestAsync(EditNotesRequestDto request, INotesDigitalLibraryService digitalLibraryService, bool isMigrator, CancellationToken cancellationToken)
		{
			if (request is null)
				throw new ArgumentNullException(nameof(request));

			// One operation is applied to every listed note ID. Only the list itself is checked
			// for presence, not the IDs in it.
			var noteIds = request.Ids;
			if (noteIds == null || noteIds.Count == 0)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("ids"));

			var operation = request.Operation;
			if (operation == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("operation"));

			// Mapped with isCreating false, so id, created, createdBy and importId are rejected
			// even for migrators, and noteKind becomes optional.
			var result = await MapNoteOperationAsync(operation, isCreating: false, isMigrator: isMigrator, digitalLibraryService: digitalLibraryService, cancellationToken).ConfigureAwait(false);
			if (result.IsFailure)
				return result.AsFailure();

			var fields = GetFieldSet(request.NoteFields);
			return ServiceResult.Success((noteIds, result.Value, fields, NoteAnchorSettings.Create(request.AnchorSettings)));
		}

		/// <summary>
		/// Validates one create or edit operation and packs it into an EditNoteRequest. An
		/// operation can set whole fields from note, as listed in fieldsToSet. It can also carry
		/// diff parts: anchors and tags to add or remove, a partial style to blend, and a move.
		/// Field rules depend on isCreating and isMigrator. Diff parts are validated after the
		/// field checks.
		/// </summary>
		private static async Task<ServiceResult<EditNoteRequest>> MapNoteOperationAsync(NoteOperationDto operation, bool isCreating, bool isMigrator, INotesDigitalLibraryService digitalLibraryService, CancellationToken cancellationToken)
		{
			var sourceData = operation.Note;
			// A missing fieldsToSet becomes an empty set here. The note branch still checks
			// operation.FieldsToSet for null, so an explicit list is required whenever note is
			// present.
			var sourceFields = operation.FieldsToSet?.ToSet() ?? new HashSet<NoteField>();
			// Empty add and remove lists become null, so they count as absent both in the
			// "Operation not supported" check and in the resulting request.
			var anchorsToAdd = operation.AnchorsToAdd?.Count == 0 ? null : operation.AnchorsToAdd;
			var anchorsToRemove = operation.AnchorsToRemove?.Count == 0 ? null : operation.AnchorsToRemove;
			var tagsToAdd = operation.TagsToAdd?.Count == 0 ? null : operation.TagsToAdd;
			var tagsToRemove = operation.TagsToRemove?.Count == 0 ? null : operation.TagsToRemove;
			var styleToApply = operation.StyleToApply;
			var noteMove = operation.Move;

			if (sourceData != null)
			{
				if (operation.FieldsToSet == null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Operation with 'note' requires 'fieldsToSet'."));

				if (sourceFields.Contains(NoteField.Id))
				{
					// Only a migrator creating a note may set the ID, and the text must round-trip
					// exactly. Guid.TryParse accepts dashed, braced and uppercase forms, so
					// comparing with ToLowerNoDashString rejects all but lowercase 32-hex-digit
					// text. An uppercase ID, for example, parses but fails the comparison.
					if (!isCreating || !isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'id' cannot be set."));
					if (!Guid.TryParse(sourceData.Id, out Guid noteId) || sourceData.Id != GuidUtility.ToLowerNoDashString(noteId))
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'id' must be a lowercase no-dash GUID."));
				}
				if (sourceFields.Contains(NoteField.Revision))
				{
					// Revision may be set by a migrator on create or on edit, unlike created and
					// createdBy, which also require isCreating.
					if (!isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'revision' cannot be set."));
					if (sourceData.Revision == null)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'revision' is missing."));
				}
				if (sourceFields.Contains(NoteField.Created))
				{
					if (!isCreating || !isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'created' cannot be set."));
					if (!NotesApiUtility.IsValidDateTime(sourceData.Created))
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'created' is invalid."));
				}
				// Modified and modifiedBy follow the revision rule: migrator only, on create or on
				// edit.
				if (sourceFields.Contains(NoteField.Modified))
				{
					if (!isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'modified' must not be set."));
					if (!NotesApiUtility.IsValidDateTime(sourceData.Modified))
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'modified' is invalid."));
				}
				if (sourceFields.Contains(NoteField.CreatedBy))
				{
					if (!isCreating || !isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'createdBy' cannot be set."));
					if (!NotesApiUtility.IsValidAccountId(sourceData.CreatedBy))
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'createdBy' is invalid."));
				}
				if (sourceFields.Contains(NoteField.ModifiedBy))
				{
					if (!isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'modifiedBy' cannot be set."));
					if (!NotesApiUtility.IsValidAccountId(sourceData.ModifiedBy))
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'modifiedBy' is invalid."));
				}
				// Any caller may set trashed state; only the presence of a value is checked.
				if (sourceFields.Contains(NoteField.IsTrashed))
				{
					if (sourceData.IsTrashed == null)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'isTrashed' is missing."));
				}
				if (sourceFields.Contains(NoteField.IsDeleted))
				{
					if (sourceData.IsDeleted == null)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'isDeleted' is missing."));
					// A new note may be sent with isDeleted false but not true. Edits may set
					// either value.
					if (isCreating && sourceData.IsDeleted == true)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'isDeleted' must not be true."));
				}
				// noteKind is required when creating, whether listed explicitly or produced by
				// GetSetFields from a plain note. An edit may leave it out, but if it is listed it
				// must be present and defined.
				if (sourceFields.Contains(NoteField.NoteKind))
				{
					if (sourceData.NoteKind == null)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'noteKind' is missing."));
					if (!sourceData.NoteKind.Value.IsDefined())
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'noteKind' is invalid: " + sourceData.NoteKind));
				}
				else if (isCreating)
				{
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'noteKind' is missing."));
				}
				// For content, style, anchors, tags, labels and clipping, a field that is listed
				// but null skips validation and reaches the EditNoteRequest as null. Nested
				// failures are rewrapped with the field name, and list items with their index, for
				// example "'tags[0]' is invalid: 'plain.text' is missing or empty.".
				if (sourceFields.Contains(NoteField.Content) && sourceData.Content != null)
				{
					var contentValidationResult = await ValidateNoteContentAsync(sourceData.Content, digitalLibraryService, isMigrator, cancellationToken).ConfigureAwait(false);
					if (contentValidationResult.IsFailure)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'content' is invalid: " + contentValidationResult.Error.Message));
				}
				if (sourceFields.Contains(NoteField.Style) && sourceData.Style != null)
				{
					// Full style mode requires all three parts, unlike styleToApply, which is
					// checked with allowPartial.
					var styleValidationResult = ValidateNoteStyle(sourceData.Style);
					if (styleValidationResult.IsFailure)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'style' is invalid: " + styleValidationResult.Error.Message));
				}
				if (sourceFields.Contains(NoteField.Anchors) && sourceData.Anchors != null)
				{
					for (int index = 0; index < sourceData.Anchors.Count; index++)
					{
						var anchorValidationResult = ValidateNoteAnchor(sourceData.Anchors[index]);
						if (anchorValidationResult.IsFailure)
							return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'anchors[{index}]' is invalid: " + anchorValidationResult.Error.Message));
					}
				}
				if (sourceFields.Contains(NoteField.Tags) && sourceData.Tags != null)
				{
					for (int index = 0; index < sourceData.Tags.Count; index++)
					{
						var tagValidationResult = ValidateNoteTag(sourceData.Tags[index]);
						if (tagValidationResult.IsFailure)
							return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'tags[{index}]' is invalid: " + tagValidationResult.Error.Message));
					}
				}
				// Only migrators may set placement directly; others must use the move operation,
				// which is checked near the end.
				if (sourceFields.Contains(NoteField.Placement) && sourceData.Placement != null)
				{
					if (!isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'placement' cannot be set; use the 'move' operation instead."));

					var placementValidationResult = ValidateNotePlacement(sourceData.Placement);
					if (placementValidationResult.IsFailure)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'placement' is invalid: " + placementValidationResult.Error.Message));
				}
				if (sourceFields.Contains(NoteField.Labels) && sourceData.Labels != null)
				{
					for (int index = 0; index < sourceData.Labels.Count; index++)
					{
						var labelValidationResult = ValidateNoteLabel(sourceData.Labels[index]);
						if (labelValidationResult.IsFailure)
							return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'labels[{index}]' is invalid: " + labelValidationResult.Error.Message));
					}
				}
				// Follows the same create-and-migrator rule as id. The value is passed to
				// IsValidImportId whether or not it is null.
				if (sourceFields.Contains(NoteField.ImportId))
				{
					if (!isCreating || !isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'importId' cannot be set."));
					if (!NotesApiUtility.IsValidImportId(sourceData.ImportId))
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'importId' is invalid."));
				}
				if (sourceFields.Contains(NoteField.Clipping) && sourceData.Clipping != null)
				{
					var clippingValidationResult = await ValidateNoteClippingAsync(sourceData.Clipping, digitalLibraryService, isMigrator, cancellationToken).ConfigureAwait(false);
					if (clippingValidationResult.IsFailure)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'clipping' is invalid: " + clippingValidationResult.Error.Message));
				}
				// No caller can set role or anchorIndex through an operation.
				if (sourceFields.Contains(NoteField.Role))
				{
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'role' cannot be set."));
				}
				if (sourceFields.Contains(NoteField.AnchorIndex))
				{
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'anchorIndex' cannot be set."));
				}
			}
			else
			{
				// Without note, the operation must not list fields and must carry at least one
				// diff part, counted after empty lists were turned into null. Example: an
				// operation whose only content is an empty tagsToAdd list fails as not supported.
				if (sourceFields.Count != 0)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Operation with 'fieldsToSet' requires 'note'."));
				if (anchorsToAdd == null && anchorsToRemove == null && tagsToAdd == null && tagsToRemove == null && styleToApply == null && noteMove == null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Operation not supported."));
			}

			// The diff lists are checked in both branches, so an operation may combine field sets
			// with anchor, tag, style and move changes. Anchors and tags to remove must pass the
			// same full validation as those to add.
			if (anchorsToAdd != null)
			{
				for (int index = 0; index < anchorsToAdd.Count; index++)
				{
					var anchorValidationResult = ValidateNoteAnchor(anchorsToAdd[index]);
					if (anchorValidationResult.IsFailure)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'anchorsToAdd[{index}]' is invalid: " + anchorValidationResult.Error.Message));
				}
			}

			if (anchorsToRemove != null)
			{
				for (int index = 0; index < anchorsToRemove.Count; index++)
				{
					var anchorValidationResult = ValidateNoteAnchor(anchorsToRemove[index]);
					if (anchorValidationResult.IsFailure)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'anchorsToRemove[{index}]' is invalid: " + anchorValidationResult.Error.Message));
				}
			}

			if (tagsToAdd != null)
			{
				for (int index = 0; index < tagsToAdd.Count; index++)
				{
					var tagValidationResult = ValidateNoteTag(tagsToAdd[index]);
					if (tagValidationResult.IsFailure)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'tagsToAdd[{index}]' is invalid: " + tagValidationResult.Error.Message));
				}
			}

			if (tagsToRemove != null)
			{
				for (int index = 0; index < tagsToRemove.Count; index++)
				{
					var tagValidationResult = ValidateNoteTag(tagsToRemove[index]);
					if (tagValidationResult.IsFailure)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'tagsToRemove[{index}]' is invalid: " + tagValidationResult.Error.Message));
				}
			}

			if (styleToApply != null)
			{
				// In partial mode a style to apply may carry only some parts, but not none, and a
				// markup style still requires a Custom highlight.
				var styleValidationResult = ValidateNoteStyle(styleToApply, allowPartial: true);
				if (styleValidationResult.IsFailure)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'style' is invalid: " + styleValidationResult.Error.Message));
			}

			if (noteMove != null)
			{
				// ToStart and ToEnd count only when true, and the before and after IDs count when
				// non-null; exactly one target is required. Example: ToStart true with AfterNoteId
				// set counts 2 and fails. ToStart false with BeforeNoteId set counts 1 and passes.
				int targetCount = (noteMove.ToStart == true ? 1 : 0) + (noteMove.ToEnd == true ? 1 : 0) + (noteMove.BeforeNoteId == null ? 0 : 1) + (noteMove.AfterNoteId == null ? 0 : 1);
				if (targetCount != 1)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Note move operation must specify exactly one target, e.g. 'toStart', 'toEnd', etc."));
			}

			// Anchor and tag lists keep their order. FieldsToSet comes from sourceFields, so an
			// edit without note carries an empty set rather than null.
			var editRequest = new EditNoteRequest
			{
				Note = sourceData,
				FieldsToSet = sourceFields,
				AnchorsToAdd = anchorsToAdd,
				AnchorsToRemove = anchorsToRemove,
				TagsToAdd = tagsToAdd,
				TagsToRemove = tagsToRemove,
				StyleToApply = styleToApply,
				NoteMove = noteMove,
			};

			return ServiceResult.Success(editRequest);
		}

		/// <summary>
		/// Updates the anchors using the diff semantics of the edit notes operation.
		/// </summary>
		public static IReadOnlyList<NoteAnchorDto> UpdateAnchors(IReadOnlyList<NoteAnchorDto> anchors, IReadOnlyList<NoteAnchorDto> anchorsToAdd, IReadOnlyList<NoteAnchorDto> anchorsToRemove)
		{
			// Works on a copy, so the stored list is not changed, and a null stored list counts as
			// empty. Removals run before additions.
			var updatedAnchors = anchors.EmptyIfNull().ToList();
			if (anchorsToRemove != null)
			{
				foreach (var anchorToRemove in anchorsToRemove)
				{
					// Each entry removes only the first equivalent anchor, so removing one copy of
					// an anchor present twice leaves the other. Entries with no match are ignored.
					var index = updatedAnchors.FindIndex(x => x.IsEquivalentTo(anchorToRemove));
					if (index != -1)
						updatedAnchors.RemoveAt(index);
				}
			}
			if (anchorsToAdd != null)
			{
				foreach (var anchorToAdd in anchorsToAdd)
				{
					// An anchor equivalent to one already present is skipped, which also drops
					// duplicates within anchorsToAdd. Because removal runs first, an anchor in
					// both lists ends up present at the end. Example: stored [A, B], remove [A],
					// add [A, C] gives [B, A, C].
					var index = updatedAnchors.FindIndex(x => x.IsEquivalentTo(anchorToAdd));
					if (index == -1)
						updatedAnchors.Add(anchorToAdd);
				}
			}

			return updatedAnchors;
		}

		/// <summary>
		/// Updates the tags using the diff semantics of the edit notes operation.
		/// </summary>
		public static IReadOnlyList<NoteTagDto> UpdateTags(IReadOnlyList<NoteTagDto> tags, IReadOnlyList<NoteTagDto> tagsToAdd, IReadOnlyList<NoteTagDto> tagsToRemove)
		{
			// Follows the same order and rules as UpdateAnchors, using tag equivalence: copy,
			// remove the first match for each entry, then append tags not already present.
			var updatedTags = tags.EmptyIfNull().ToList();
			if (tagsToRemove != null)
			{
				foreach (var tagToRemove in tagsToRemove)
				{
					var index = updatedTags.FindIndex(x => x.IsEquivalentTo(tagToRemove));
					if (index != -1)
						updatedTags.RemoveAt(index);
				}
			}
			if (tagsToAdd != null)
			{
				foreach (var tagToAdd in tagsToAdd)
				{
					// Example: stored [x, y], remove [x, z], add [y, w] gives [y, w]. Here z
					// matches nothing, and y is skipped because it is already present.
					var index = updatedTags.FindIndex(x => x.IsEquivalentTo(tagToAdd));
					if (index == -1)
						updatedTags.Add(tagToAdd);
				}
			}

			return updatedTags;
		}

		/// <summary>
		/// Updates the style using the "blending" semantics of the edit notes operation.
		/// </summary>
		public static NoteStyleDto UpdateStyle(NoteStyleDto style, NoteStyleDto styleToApply)
		{
			// Blends part by part. Indicator, color and highlight each take the applied value,
			// else the stored one, else the API default. Markup style has no default and stays
			// null when neither has one. styleToApply must not be null, while style may be.
			// Example: a stored color with only a highlight applied keeps the stored color and
			// takes the new highlight.
			return new NoteStyleDto
			{
				Indicator = styleToApply.Indicator ?? style?.Indicator ?? NotesApiUtility.DefaultNoteIndicator,
				Color = styleToApply.Color ?? style?.Color ?? NotesApiUtility.DefaultNoteColor,
				Highlight = styleToApply.Highlight ?? style?.Highlight ?? NotesApiUtility.DefaultNoteHighlight,
				MarkupStyle = styleToApply.MarkupStyle ?? style?.MarkupStyle,
			};
		}

		/// <summary>
		/// Maps the specified request.
		/// </summary>
		public static ServiceResult<(IReadOnlyList<string> Ids, ICollection<NotebookField> Fields)> MapGetNotebooksRequest(GetNotebooksRequestDto request)
		{
			if (request is null)
				throw new ArgumentNullException(nameof(request));

			// Exactly one of ids or documentIds must be non-empty, and an empty list counts as not
			// set.
			var ids = request.Ids;
			var documentIds = request.DocumentIds;
			if (!ids.IsNullOrEmpty())
			{
				if (!documentIds.IsNullOrEmpty())
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Both 'ids' and 'documentIds' must not be set."));

				foreach (var notebookId in ids!)
				{
					if (string.IsNullOrEmpty(notebookId))
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid notebook ID."));
				}
			}
			else
			{
				if (documentIds.IsNullOrEmpty())
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("One of 'ids' or 'documentIds' must be set."));

				var newIds = new List<string>();
				foreach (string documentIdString in documentIds!)
				{
					// Document IDs must be lowercase no-dash GUID text. They become notebook IDs
					// through CreateExternalIdFromDocumentId, which reverses the GUID's bytes. The
					// first bad document ID fails the request.
					var documentId = GuidUtility.TryFromLowerNoDashString(documentIdString);
					if (documentId == null)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid document ID."));
					newIds.Add(CreateExternalIdFromDocumentId(documentId.Value));
				}

				ids = newIds;
			}

			// Without notebookFields, the default set holds only NotebookField.Id.
			var notebookFields = GetFieldSet(request.NotebookFields);
			return ServiceResult.Success((ids, notebookFields));
		}

		/// <summary>
		/// Maps the specified request.
		/// </summary>
		public static ServiceResult<FindNotebooksRequest> MapFindNotebooksRequest(FindNotebooksRequestDto request, NotesApiLocaleManager localeManager, NotesApiKind apiKind)
		{
			if (request is null)
				throw new ArgumentNullException(nameof(request));

			var sort = request.Sort;
			if (sort != null && !sort.Value.IsDefined())
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Unsupported sort '{sort}'."));

			var notebookFields = GetFieldSet(request.NotebookFields);
			var locale = localeManager.GetLocale(request.UserLanguage ?? "en-US");

			// A next key that was sent but does not parse is an error; no key leaves nextKey null.
			var nextKey = NotebookKey.TryParse(request.Next);
			if (nextKey == null && request.Next != null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid 'next' field."));
			// Uses the same defaulting and capping as the note limit in MapFindNotesRequest: 100
			// when absent, capped by API kind, and negatives rejected after the cap.
			int limit = Math.Min(request.Limit ?? 100, apiKind == NotesApiKind.Library ? int.MaxValue - 1 : 100_000);
			if (limit < 0)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Limit must not be negative."));

			return ServiceResult.Success(new FindNotebooksRequest
			{
				Sort = sort,
				Limit = limit,
				NextKey = nextKey,
				Fields = notebookFields,
				IsTrashed = request.IsTrashed ?? false,
				Locale = locale,
			});
		}

		/// <summary>
		/// Maps the specified request.
		/// </summary>
		public static ServiceResult<(IReadOnlyList<EditNotebookRequest> Requests, ICollection<NotebookField> Fields)> MapCreateNotebooksRequest(CreateNotebooksRequestDto request, bool isMigrator)
		{
			if (request is null)
				throw new ArgumentNullException(nameof(request));

			// Takes the same two request shapes as MapCreateNotesRequestAsync, with notebooks in
			// place of notes. Mapping is synchronous because notebook operations make no service
			// calls.
			var notebooks = request.Notebooks;
			var operations = request.Operations;
			var notebookFields = GetFieldSet(request.NotebookFields);
			if (notebooks != null)
			{
				if (operations != null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Both 'notebooks' and 'operations' cannot be used in the same request."));
				if (notebooks.Count == 0)
					return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("notebooks"));
				operations = notebooks.Select(notebook => new NotebookOperationDto { Notebook = notebook, FieldsToSet = GetSetFields(notebook).ToList() }).ToList();
			}
			else if (operations == null || operations.Count == 0)
			{
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("operations"));
			}

			var editRequests = new List<EditNotebookRequest>();
			// Operations are mapped in order, and the first failing operation rejects the whole
			// request.
			foreach (var operation in operations)
			{
				var result = MapNotebookOperation(operation, isCreating: true, isMigrator: isMigrator);
				if (result.IsFailure)
					return result.AsFailure();

				editRequests.Add(result.Value!);
			}

			return ServiceResult.Success(((IReadOnlyList<EditNotebookRequest>) editRequests, notebookFields));
		}

		/// <summary>
		/// Yields a field for every non-null property. NoteCount, DocumentId and Role are yielded
		/// when present, but MapNotebookOperation rejects all three, so creating from a plain
		/// notebook carrying any of them fails.
		/// </summary>
		private static IEnumerable<NotebookField> GetSetFields(NotebookDto notebook)
		{
			if (notebook.Id != null)
				yield return NotebookField.Id;
			if (notebook.Revision != null)
				yield return NotebookField.Revision;
			if (notebook.Created != null)
				yield return NotebookField.Created;
			if (notebook.Modified != null)
				yield return NotebookField.Modified;
			if (notebook.CreatedBy != null)
				yield return NotebookField.CreatedBy;
			if (notebook.ModifiedBy != null)
				yield return NotebookField.ModifiedBy;
			if (notebook.IsTrashed != null)
				yield return NotebookField.IsTrashed;
			if (notebook.IsDeleted != null)
				yield return NotebookField.IsDeleted;
			if (notebook.Title != null)
				yield return NotebookField.Title;
			if (notebook.ImportId != null)
				yield return NotebookField.ImportId;
			if (notebook.NoteCount != null)
				yield return NotebookField.NoteCount;
			if (notebook.DocumentId != null)
				yield return NotebookField.DocumentId;
			if (notebook.Role != null)
				yield return NotebookField.Role;
		}

		/// <summary>
		/// Maps the specified request.
		/// </summary>
		public static async Task<ServiceResult<(IReadOnlyList<string> NotebookIds, EditNotebookRequest Request, ICollection<NotebookField> Fields)>> MapEditNotebooksRequestAsync(EditNotebooksRequestDto request, bool isMigrator, CancellationToken cancellationToken)
		{
			if (request is null)
				throw new ArgumentNullException(nameof(request));

			// The single operation applies to every listed ID, and only the list's presence is
			// checked.
			var notebookIds = request.Ids;
			if (notebookIds == null || notebookIds.Count == 0)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("ids"));

			var operation = request.Operation;
			if (operation == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("operation"));

			// With isCreating false, id, created, createdBy and importId are rejected here even
			// for migrators.
			var result = MapNotebookOperation(operation, isCreating: false, isMigrator: isMigrator);
			if (result.IsFailure)
				return result.AsFailure();

			var notebookFields = GetFieldSet(request.NotebookFields);
			return ServiceResult.Success((notebookIds, result.Value!, notebookFields));
		}

		/// <summary>
		/// Notebook operations only set fields and have no diff parts. An operation without
		/// notebook always fails, with a message that depends on whether fieldsToSet was sent.
		/// </summary>
		private static ServiceResult<EditNotebookRequest> MapNotebookOperation(NotebookOperationDto operation, bool isCreating, bool isMigrator)
		{
			var sourceData = operation.Notebook;
			if (sourceData != null)
			{
				if (operation.FieldsToSet == null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Operation with 'notebook' requires 'fieldsToSet'."));

				var sourceFields = operation.FieldsToSet.ToSet();
				// Field rules match MapNoteOperationAsync. Id, created, createdBy and importId
				// need a migrator that is creating. Revision, modified and modifiedBy need a
				// migrator. Trashed and deleted state need a value present.
				if (sourceFields.Contains(NotebookField.Id))
				{
					if (!isCreating || !isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'id' cannot be set."));
					if (!Guid.TryParse(sourceData.Id, out Guid notebookId) || sourceData.Id != GuidUtility.ToLowerNoDashString(notebookId))
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'id' must be a lowercase no-dash GUID."));
				}
				if (sourceFields.Contains(NotebookField.Revision))
				{
					if (!isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'revision' cannot be set."));
					if (sourceData.Revision == null)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'revision' is missing."));
				}
				if (sourceFields.Contains(NotebookField.Created))
				{
					if (!isCreating || !isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'created' cannot be set."));
					if (!NotesApiUtility.IsValidDateTime(sourceData.Created))
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'created' is invalid."));
				}
				if (sourceFields.Contains(NotebookField.Modified))
				{
					if (!isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'modified' must not be set."));
					if (!NotesApiUtility.IsValidDateTime(sourceData.Modified))
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'modified' is invalid."));
				}
				if (sourceFields.Contains(NotebookField.CreatedBy))
				{
					if (!isCreating || !isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'createdBy' cannot be set."));
					if (!NotesApiUtility.IsValidAccountId(sourceData.CreatedBy))
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'createdBy' is invalid."));
				}
				if (sourceFields.Contains(NotebookField.ModifiedBy))
				{
					if (!isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'modifiedBy' cannot be set."));
					if (!NotesApiUtility.IsValidAccountId(sourceData.ModifiedBy))
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'modifiedBy' is invalid."));
				}
				if (sourceFields.Contains(NotebookField.IsTrashed))
				{
					if (sourceData.IsTrashed == null)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'isTrashed' is missing."));
				}
				if (sourceFields.Contains(NotebookField.IsDeleted))
				{
					if (sourceData.IsDeleted == null)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'isDeleted' is missing."));
					if (isCreating && sourceData.IsDeleted == true)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'isDeleted' must not be true."));
				}
				if (sourceFields.Contains(NotebookField.Title))
				{
					// Title must be present, an empty title is allowed, and the cap is 1024
					// characters.
					if (sourceData.Title == null)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'title' is missing."));
					if (sourceData.Title.Length > 1024)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'title' is too long (maximum length {MaximumNotebookTitleLength})."));
				}
				if (sourceFields.Contains(NotebookField.ImportId))
				{
					if (!isCreating || !isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'importId' cannot be set."));
					if (!NotesApiUtility.IsValidImportId(sourceData.ImportId))
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'importId' is invalid."));
				}
				// Note count, document ID and role are rejected whenever they are listed.
				if (sourceFields.Contains(NotebookField.NoteCount))
				{
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'noteCount' cannot be set."));
				}
				if (sourceFields.Contains(NotebookField.DocumentId))
				{
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'documentId' cannot be set."));
				}
				if (sourceFields.Contains(NotebookField.Role))
				{
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'role' cannot be set."));
				}

				// The request holds only the notebook and its field set.
				var editRequest = new EditNotebookRequest
				{
					Notebook = sourceData,
					FieldsToSet = sourceFields,
				};

				return ServiceResult.Success(editRequest);
			}
			else
			{
				if (operation.FieldsToSet != null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Operation with 'fieldsToSet' requires 'notebook'."));

				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Operation not supported."));
			}
		}

		/// <summary>
		/// Maps the specified role identifier.
		/// </summary>
		public static Role MapRole(RoleId roleId)
		{
			// Maps each of the four RoleId values to the matching Role; any other value throws
			// ArgumentOutOfRangeException instead of falling back to a default. The overload that
			// follows is its inverse, except that it also maps a null Role to RoleId.None.
			if (roleId == RoleId.None)
				return Role.None;
			if (roleId == RoleId.Owner)
				return Role.Owner;
			if (roleId == RoleId.Editor)
				return Role.Editor;
			if (roleId == RoleId.Viewer)
				return Role.Viewer;
			throw new ArgumentOutOfRangeException(nameof(roleId), roleId, null);
		}

		/// <summary>
		/// Maps the specified role.
		/// </summary>
		public static RoleId MapRole(Role? role)
		{
			// Null and Role.None both map to RoleId.None, and a Role outside the four handled
			// values throws.
			if ((role == null) || (role == Role.None))
				return RoleId.None;
			if (role == Role.Owner)
				return RoleId.Owner;
			if (role == Role.Editor)
				return RoleId.Editor;
			if (role == Role.Viewer)
				return RoleId.Viewer;
			throw new ArgumentOutOfRangeException(nameof(role), role, null);
		}

		/// <summary>
		/// Gets the folded content of a note (converting from the rich text XML) for searching.
		/// </summary>
		public static async Task<string> GetFoldedContentAsync(string contentRichText, INotesDigitalLibraryService digitalLibraryService, Logger logger, CancellationToken cancellationToken)
		{
			// Null content gives null rather than an empty folded string.
			if (contentRichText == null)
				return null;

			var plainText = await digitalLibraryService.ConvertRichTextXmlToPlainTextAsync(contentRichText, cancellationToken).ConfigureAwait(false);
			// The rich text XML goes to the digital library service for plain text, which is then
			// folded. Like the facet labels in UpdateFacetTermLabels, the result starts with a
			// space, so the first word is also preceded by one.
			return " " + GetFoldedContentText(plainText, logger);
		}

		/// <summary>
		/// Gets the folded query words for searching.
		/// </summary>
		public static IReadOnlyList<string> GetFoldedQueryWords(string query, Logger logger) => GetFoldedContentText(query, logger).SplitOnWhitespace(StringSplitOptions.RemoveEmptyEntries);

		/// <summary>
		/// Gets the synchronization identifier for the specified note ID.
		/// </summary>
		public static SyncId CreateSyncId(long noteId, SyncItemKind kind) =>
			new SyncId(InvariantConvert.ToInvariantString(noteId), kind);

		/// <summary>
		/// Tries to get the note ID from the synchronization identifier.
		/// </summary>
		public static long? TryGetDocId(this SyncId syncId) =>
			InvariantConvert.TryParseInt64(syncId.DocId);

		/// <summary>
		/// Gets the note ID from the synchronization identifier.
		/// </summary>
		public static long GetDocId(this SyncId syncId)
		{
			// Strict form of TryGetDocId: a DocId that TryParseInt64 cannot read throws
			// FormatException carrying the bad value. CreateSyncId writes the ID with the matching
			// invariant conversion, so the IDs it creates read back.
			var docId = syncId.TryGetDocId();
			if (docId == null)
				throw new FormatException("Invalid doc ID: " + syncId.DocId);
			return docId.Value;
		}

		/// <summary>
		/// Gets a value indicating whether text range lookups should be obtained for the specified notes.
		/// </summary>
		public static bool ShouldGetTextRangeLookupsForNotes(ICollection<NoteField> noteFields, NoteAnchorSettings anchorSettings)
		{
			// Lookups are needed only when anchors are among the requested fields and at least one
			// text-range option is on. A null field set gives false; anchorSettings itself must
			// not be null, since it is read first.
			return (anchorSettings.TextRangeTargetFields || anchorSettings.TextRangeReferenceField) && noteFields != null && noteFields.Contains(NoteField.Anchors);
		}

		/// <summary>
		/// Applies the text range lookups for the specified note.
		/// </summary>
		public static void ApplyTextRangeLookupsForNotes(Dictionary<long, List<(int AnchorIndex, NoteAnchorTextRangeLookupDto Lookup)>> textRangeLookupsByNoteId, long noteId, NoteDto note)
		{
			// Writes each lookup into the TextRange of the anchor at its index, changing the note
			// in place. A null map, an unknown note ID, a null note, an out-of-range index or an
			// anchor without a text range is skipped without error.
			if (textRangeLookupsByNoteId != null && textRangeLookupsByNoteId.TryGetValue(noteId, out var lookups))
			{
				foreach (var (anchorIndex, lookup) in lookups)
				{
					var textRange = note?.Anchors?.ElementAtOrDefault(anchorIndex)?.TextRange;
					if (textRange != null)
						textRange.Lookup = lookup;
				}
			}
		}

		/// <summary>
		/// Returns true if the resource ID refers to a personal resource.
		/// </summary>
		public static bool IsPersonalResourceId(string resourceId)
		{
			// Tests three fixed prefixes in turn, and any one match is enough.
			return resourceId.StartsWithOrdinal("PBB:") ||
				resourceId.StartsWithOrdinal("Sermons-") ||
				resourceId.StartsWithOrdinal("Illustrations-");
		}

		/// <summary>
		/// Gets the partition range for updating anchors.
		/// </summary>
		public static (int PartitionIndex, int PartitionCount) GetPartitionRange(this UpdateAnchorsRepositorySettings settings)
		{
			// Unset values mean one partition at index 0. The count must be at least 1, and the
			// index must lie in 0 to count − 1. Example: count 4 allows indices 0–3, so index 4
			// throws; count 0 throws before the index is read.
			var partitionCount = settings.PartitionCount ?? 1;
			if (partitionCount <= 0)
				throw new ArgumentOutOfRangeException(nameof(settings), "PartitionCount must be positive.");
			var partitionIndex = settings.PartitionIndex ?? 0;
			if (partitionIndex < 0 || partitionIndex >= partitionCount)
				throw new ArgumentOutOfRangeException(nameof(settings), "PartitionIndex is out of range.");
			return (partitionIndex, partitionCount);
		}

		/// <summary>
		/// Copies terms in order, keeping the label and count already set. Each value becomes text
		/// through mapTermValue when it is given and returns non-null, else through ToString. A
		/// null locale gives a null field label.
		/// </summary>
		private static NoteFacetResponseDto MapFacetResponse<T>(NotesFacetTermResponse<T> response, NoteFacetField field, NotesApiLocale locale, Func<T, string> mapTermValue = null)
		{
			var terms = new List<NoteFacetTermDto>();
			foreach (var term in response.Terms)
			{
				terms.Add(new NoteFacetTermDto
				{
					Value = mapTermValue?.Invoke(term.Value) ?? term.Value.ToString(),
					Label = term.Label,
					Count = term.Count,
				});
			}

			return new NoteFacetResponseDto
			{
				Field = field,
				Label = locale?.GetNoteFacetFieldLabel(field),
				Terms = terms,
				More = response.More,
			};
		}

		/// <summary>
		/// Collapses every Bible variant to "bible". UpdateFacetTermLabelsAsync and
		/// MapFacetResponsesAsync both apply it, so titles are looked up under the same key that is
		/// returned as the term value.
		/// </summary>
		private static string GetFacetDataTypeName(string dataTypeName) => IsBibleDataTypeName(dataTypeName) ? "bible" : dataTypeName;

		/// <summary>
		/// Builds search text in four steps: decompose, split into words, drop marks and
		/// punctuation, then case-fold the words joined by spaces.
		/// </summary>
		private static string GetFoldedContentText(string contentText, Logger logger)
		{
			try
			{
				// FormD splits accented letters into a base letter plus combining marks, which the
				// loop then drops. Example: "é" becomes 'e' followed by U+0301, a NonSpacingMark,
				// leaving 'e'.
				contentText = contentText.Normalize(NormalizationForm.FormD);
			}
			catch (ArgumentException x)
			{
				// Normalize throws ArgumentException on invalid Unicode such as an unpaired
				// surrogate; the text is then folded without normalization. For the log, the first
				// run of digits in the message is read as a position, 0 if there is none. Up to 11
				// characters starting 5 before it are logged as four-digit hex codes.
				int index = InvariantConvert.TryParseInt32(Regex.Match(x.Message, @"[0-9]+").Groups[0].Value) ?? 0;
				logger?.Warn(x, "Exception on Normalize: {0} / context at: {1}", x.Message, String.Join(" ", contentText.ToCharArray().Skip(Math.Max(0, index - 5)).Take(11).Select(x => $"{(int) x:X04}")));
			}

			var builder = new StringBuilder(contentText.Length);
			// Words come from WordBreaker using the neutral language. A separator is written
			// before each word once the builder holds text. A word made entirely of dropped
			// characters can therefore leave two spaces in a row or a trailing space;
			// GetFoldedQueryWords discards the resulting empty entries.
			foreach (StringSegment word in WordBreaker.GetWords(contentText, LanguageName.Neutral, WordBreakerOptions.None))
			{
				if (builder.Length != 0)
					builder.Append(' ');
				foreach (char ch in word)
				{
					var unicodeCategory = CharUnicodeInfo.GetUnicodeCategory(ch);
					// Drops combining marks and connector, dash, open, close, quote and other
					// punctuation; every other category, including letters, digits and symbols, is
					// kept. Example: '-' (DashPunctuation) is dropped while '+' (MathSymbol) is
					// kept.
					if (unicodeCategory != UnicodeCategory.NonSpacingMark &&
						unicodeCategory != UnicodeCategory.SpacingCombiningMark &&
						unicodeCategory != UnicodeCategory.EnclosingMark &&
						unicodeCategory != UnicodeCategory.ConnectorPunctuation &&
						unicodeCategory != UnicodeCategory.DashPunctuation &&
						unicodeCategory != UnicodeCategory.OpenPunctuation &&
						unicodeCategory != UnicodeCategory.ClosePunctuation &&
						unicodeCategory != UnicodeCategory.InitialQuotePunctuation &&
						unicodeCategory != UnicodeCategory.FinalQuotePunctuation &&
						unicodeCategory != UnicodeCategory.OtherPunctuation)
						builder.Append(ch);
				}
			}
			// FoldCase runs once on the whole joined string, after marks and punctuation are gone.
			return builder.ToString().FoldCase();
		}

		/// <summary>
		/// A null list gives the shared default set holding only Id, while an empty list gives an
		/// empty set, not the default. The default instance is shared by every request that omits
		/// fields, so it must not be modified.
		/// </summary>
		private static ICollection<NoteField> GetFieldSet(IEnumerable<NoteField> noteFields) =>
			(noteFields == null ? null : noteFields.ToSet()) ?? s_defaultNoteFieldSet;

		/// <summary>
		/// Notebook counterpart, with the same null-versus-empty rule and the same shared default.
		/// </summary>
		private static ICollection<NotebookField> GetFieldSet(IEnumerable<NotebookField> notebookFields) =>
			(notebookFields == null ? null : notebookFields.ToSet()) ?? s_defaultNotebookFieldSet;

		/// <summary>
		/// Limits used by the anchor, tag and notebook checks: language codes 10, notebook titles
		/// 1024, tags 100, workflow template IDs 48, workflow keys 191 and guide sections 50
		/// characters.
		/// </summary>
		internal const int MaximumNoteLanguageLength = 10;
		public const int MaximumNotebookTitleLength = 1024;
		public const int MaximumTagLength = 100;
		private const int MaximumWorkflowTemplateIdLength = 48;
		private const int MaximumWorkflowKeyLength = 191;
		private const int MaximumGuideSectionLength = 50;

		/// <summary>
		/// GetFieldSet returns these when a request names no fields, so that case requests the Id
		/// field alone.
		/// </summary>
		private static readonly ICollection<NoteField> s_defaultNoteFieldSet = new HashSet<NoteField> { NoteField.Id };
		private static readonly ICollection<NotebookField> s_defaultNotebookFieldSet = new HashSet<NotebookField> { NotebookField.Id };
	}
}
