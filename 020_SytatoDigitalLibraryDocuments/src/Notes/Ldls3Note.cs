/*
 * Holds one imported note's raw string fields, parses them once in the constructor into typed
 * values (color, indicator, markup, local dates, rich text title and content, and an optional
 * reference or headword), and converts them into a Note on demand. ToNote picks the note kind from
 * the attachment data: a data type reference first, then a headword with language, then a resource
 * position that resolves to a text range, otherwise an unattached note. For reference and text
 * range notes the imported title is emptied when it equals the reference parsed from it or a title
 * generated for the text range.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	public class Ldls3Note
	{
		public Ldls3Note(Guid id, int nLevel, string strType, string strColor, string strStyle, string strCreated, string strModified, string strResourceId,
			string strPositionString, string strReferenceData, string strTitle, IEnumerable<RichTextElement> seqContentRichText)
		{
			// Reference, headword and headword language are set only from strReferenceData; when
			// it is null they keep their defaults (null), which steers ToNote past the reference
			// and headword branches.
			if (strReferenceData != null)
				Ldls3ImportUtility.ParseReferenceData(strReferenceData, out m_dataTypeReference, out m_strHeadword, out m_headwordLanguage);

			m_id = id;
			m_nLevel = nLevel;
			m_color = GetLorvinix4Color(strColor);
			m_indicatorKind = GetIndicatorKind(strType, strColor);
			ParseStyle(strStyle, out m_markupKind, out m_strMarkupStyleName);
			// A missing or unparseable creation date becomes the current time, while an
			// unparseable modification date stays null and ToNote substitutes the creation date.
			m_dtoCreated = GetLocalDateTimeOffset(strCreated) ?? DateTimeOffset.Now;
			m_dtoModified = GetLocalDateTimeOffset(strModified);
			m_strResourceId = strResourceId;
			m_strPositionString = strPositionString;

			// HACK: RichTextObject doesn't seem to allow common top-level inlines.
			m_listTitle = RichTextUtility.WrapTopLevelInlinesInParagraphs(RichTextUtility.SplitTopLevelElements(Plane14TextToRichText.Convert(strTitle))).SelectMany(r => r).ToList().AsReadOnly();
			// The title arrives as a string and is converted by Plane14TextToRichText first;
			// content is already rich text, so only the split and wrap steps apply.
			m_listContent = RichTextUtility.WrapTopLevelInlinesInParagraphs(RichTextUtility.SplitTopLevelElements(seqContentRichText)).SelectMany(r => r).ToList().AsReadOnly();
		}

		public Guid Id
		{
			get { return m_id; }
		}

		public int Level
		{
			get { return m_nLevel; }
		}

		public Color32 Color
		{
			get { return m_color; }
		}

		public NoteMarkupKind MarkupKind
		{
			get { return m_markupKind; }
		}

		public string MarkupStyleName
		{
			get { return m_strMarkupStyleName; }
			set { m_strMarkupStyleName = value; }
		}

		public DateTimeOffset Created
		{
			get { return m_dtoCreated; }
		}

		public DateTimeOffset? Modified
		{
			get { return m_dtoModified; }
		}

		public string ResourceId
		{
			get { return m_strResourceId; }
		}

		public string PositionString
		{
			get { return m_strPositionString; }
		}

		public DataTypeReference Reference
		{
			get { return m_dataTypeReference; }
		}

		public string Headword
		{
			get { return m_strHeadword; }
		}

		public LanguageName? HeadwordLanguage
		{
			get { return m_headwordLanguage; }
		}

		public ReadOnlyCollection<RichTextElement> Title
		{
			get { return m_listTitle; }
		}

		public ReadOnlyCollection<RichTextElement> Content
		{
			get { return m_listContent; }
		}

		/// <summary>
		/// Each call builds properties with a fresh sync id, so converting the same object twice
		/// yields notes with different sync ids; the imported Guid survives only as the string
		/// ImportId.
		/// </summary>
		public Note ToNote(LibraryCatalog libraryCatalog, ResourceManager resourceManager)
		{
			// create note properties
			NoteProperties properties = new NoteProperties
			{
				SyncId = Guid.NewGuid(),
				Created = Created,
				Modified = Modified ?? Created,
				ImportId = Id.ToString(),
				Level = Level,
				IndicatorKind = m_indicatorKind,
				Color = Color,
				MarkupKind = MarkupKind,
				MarkupStylePath = MarkupStyleName,
				UserTitle = Title,
				Content = Content
			};

			// create notes
			Note note = null;
			if (Reference != null)
			{
				// A data type that cannot parse text gives no way to compare the title against the
				// reference, so the title is kept.
				if (!Reference.DataType.CanParse)
				{
					Log.Info("Not discarding title for un-parsable datatype reference: {0}.", Reference.SaveToString());
				}
				else
				{
					string strTitle = RichTextToPlainText.Convert(properties.UserTitle).Trim();
					int nScore;
					// The plain-text title is parsed back in the data type's current culture; only
					// a result equal (by ==) to the attached reference empties the title.
					DataTypeReference parsedReference = Reference.DataType.CurrentCultureFormatInfo.ParseReference(strTitle, out nScore);
					bool fTitleDiscarded = false;
					if (parsedReference == Reference)
					{
						properties.UserTitle = ListUtility.CreateReadOnlyCollection<RichTextElement>();
						fTitleDiscarded = true;
					}

					Log.Info("{0} title for reference attached note attached to: {1}. Title was \"{2}\". Parsed as {3} with a score of {4}.",
						fTitleDiscarded ? "Discarding" : "Not discarding", Reference.SaveToString(), strTitle, parsedReference != null ? parsedReference.SaveToString() : null, nScore);
				}

				// create reference note
				note = new DataTypeReferenceNote(null, properties, Reference);
			}
			else if (Headword != null && HeadwordLanguage != null)
			{
				// create headword note
				note = new HeadwordNote(null, properties, Headword, HeadwordLanguage.Value);
			}
			else if (ResourceId != null && PositionString != null)
			{
				// If the resource does not open or the position does not load into a text range,
				// note stays null and the unattached fallback below applies.
				Resource resource = resourceManager.OpenResource(ResourceId);
				if (resource != null)
				{
					ResourceTextRange textRange = ResourceUtility.TryLoadTextRange(resource, PositionString);
					if (textRange != null)
					{
						// create text range note
						string strTitle = RichTextToPlainText.Convert(properties.UserTitle).Trim();

						bool fTitleDiscarded = false;
						// strFirstTitle ends up holding the last generated title compared before
						// the loop finishes or breaks, and stays null when none is generated.
						string strFirstTitle = null;
						foreach (string strGeneratedTitle in GenerateLdls3Titles(libraryCatalog, textRange))
						{
							strFirstTitle = strGeneratedTitle;
							// Comparison ignores case under the current culture; the first match
							// breaks the loop, so later titles are never generated.
							if (strTitle.Equals(strGeneratedTitle, StringComparison.CurrentCultureIgnoreCase))
							{
								properties.UserTitle = ListUtility.CreateReadOnlyCollection<RichTextElement>();
								fTitleDiscarded = true;
								break;
							}
						}

						Log.Info("{0} title for text range attached note. Imported title was \"{1}\". Last generated Ldls3 title was \"{2}\".",
							fTitleDiscarded ? "Discarding" : "Not discarding", strTitle, strFirstTitle);

						note = TextRangeNote.CreateTextRangeNote(null, properties, ResourceId, textRange.SaveToString(), textRange);
					}
				}
			}

			if (note == null)
			{
				// A warning is logged only when headword or position data was present but
				// unusable; a note with a Reference never gets here, while a headword without a
				// language does.
				if (Headword != null || ResourceId != null || PositionString != null)
					Log.Warn("Error creating note, falling back to unattached note - {0}", this);

				// create unattached note
				note = new UnattachedNote(null, properties);
			}

			// Only text range notes keep the imported markup kind and style path; every other note
			// is reset to Highlight with no style path.
			if (!(note is TextRangeNote))
			{
				note.SetMarkupKind(NoteMarkupKind.Highlight);
				note.SetMarkupStylePath(null);
			}

			return note;
		}

		public override string ToString()
		{
			return StringUtility.FormatInvariant("{{ Id: {0}, ResourceId: {1}, PositionString: {2}, Headword: {3}, Reference: {4} }}",
				Id, ResourceId, PositionString, Headword, Reference);
		}

		/// <summary>
		/// Lazy iterator: the catalog lookup runs on the first MoveNext, and nothing is yielded
		/// when the resource has no catalog info. The base title is the long rendering of the Bible
		/// references in the range for Bible monographs with a Bible milestone index, otherwise the
		/// range's contents entry title. With base B, abbreviation A and title T it yields "B (A)"
		/// when A is non-empty, then "B (T)".
		/// </summary>
		private static IEnumerable<string> GenerateLdls3Titles(LibraryCatalog libraryCatalog, ResourceTextRange resourceTextRange)
		{
			ResourceInfo? resourceInfo = libraryCatalog.GetResourceInfo(resourceTextRange.Resource.ResourceId,
				new ResourceFieldSet(ResourceField.Type, ResourceField.ActualAbbreviatedTitle, ResourceField.ActualTitle));
			if (resourceInfo == null)
				yield break;

			string strFirstGeneratedTitle = null;
			if (resourceInfo.Value.Type == "text.monograph.bible")
			{
				ResourceMilestoneIndex resourceMilestoneIndex = DataTypeUtility.FindBestMatch(
					CommonDataTypes.Bible, resourceTextRange.Resource.MilestoneIndexes, mi => mi.DataType);
				if (resourceMilestoneIndex != null)
				{
					ResourceMilestoneRange resourceMilestoneRange = resourceMilestoneIndex.GetMilestonesInTextRange(resourceTextRange);
					if (resourceMilestoneRange != null)
					{
						// Em and en dashes become plain hyphens, so a rendering like "1:1–3" is
						// compared as "1:1-3".
						strFirstGeneratedTitle = resourceMilestoneRange.References.RenderCurrentCulture(DataTypeRenderStyle.Long)
							.Replace("—", "-").Replace("–", "-");
					}
				}
			}

			if (strFirstGeneratedTitle == null)
				strFirstGeneratedTitle = resourceTextRange.Position.ContentsEntry.Title;

			if (!String.IsNullOrEmpty(resourceInfo.Value.ActualAbbreviatedTitle))
			{
				yield return strFirstGeneratedTitle + " (" + resourceInfo.Value.ActualAbbreviatedTitle + ")";
			}

			yield return strFirstGeneratedTitle + " (" + resourceInfo.Value.ActualTitle + ")";
		}

		/// <summary>
		/// The four fixed names map to built-in kinds; anything else, including null, becomes
		/// Custom with the raw string kept as the style name, so null yields Custom with a null
		/// name.
		/// </summary>
		private static void ParseStyle(string strStyle, out NoteMarkupKind markupKind, out string strMarkupStyleName)
		{
			strMarkupStyleName = null;

			switch (strStyle)
			{
				case "highlight":
					markupKind = NoteMarkupKind.Highlight;
					break;
				case "glow":
					markupKind = NoteMarkupKind.Glow;
					break;
				case "underline":
					markupKind = NoteMarkupKind.Underline;
					break;
				case "double-underline":
					markupKind = NoteMarkupKind.DoubleUnderline;
					break;
				default:
					markupKind = NoteMarkupKind.Custom;
					strMarkupStyleName = strStyle;
					break;
			}
		}

		/// <summary>
		/// Returns null when the string does not parse as ISO 8601, otherwise the same instant
		/// shifted to the local offset.
		/// </summary>
		private static DateTimeOffset? GetLocalDateTimeOffset(string strDateTime)
		{
			DateTimeOffset dto;
			if (!DateTimeOffsetUtility.TryParseIso8601(strDateTime, out dto))
				return null;
			return dto.ToLocalTime();
		}

		/// <summary>
		/// Listed names map to fixed opaque colors (alpha 255); "auto", "yellow", null and any
		/// unlisted name fall through to Note.DefaultColor.
		/// </summary>
		private static Color32 GetLorvinix4Color(string strLdls3ColorName)
		{
			switch (strLdls3ColorName)
			{
				case "red":
					return Color32.FromArgb(255, 255, 0, 0);
				case "lime":
					return Color32.FromArgb(255, 0, 204, 0);
				case "blue":
					return Color32.FromArgb(255, 0, 102, 255);
				case "fuchsia":
					return Color32.FromArgb(255, 194, 102, 224);
				case "cyan":
					return Color32.FromArgb(255, 102, 163, 255);
				case "maroon":
					return Color32.FromArgb(255, 153, 0, 0);
				case "green":
					return Color32.FromArgb(255, 0, 122, 0);
				case "navy":
					return Color32.FromArgb(255, 0, 61, 153);
				case "purple":
					return Color32.FromArgb(255, 153, 0, 204);
				case "olive":
					return Color32.FromArgb(255, 153, 153, 0);
				case "teal":
					return Color32.FromArgb(255, 102, 224, 102);
				case "gray":
					return Color32.FromArgb(255, 85, 85, 85);
				case "silver":
					return Color32.FromArgb(255, 170, 170, 170);
				case "auto":
					break;
                case "yellow":
                    break;
			}
			return Note.DefaultColor;
		}

		/// <summary>
		/// Three types have their own indicator; for any other type the color decides, e.g. type
		/// "other" with color "auto" gives Hidden, while "red" or null gives Box.
		/// </summary>
		private static NoteIndicatorKind GetIndicatorKind(string strType, string strColor)
		{
			switch (strType)
			{
				case "support":
					return NoteIndicatorKind.Exclamation;
				case "issue":
					return NoteIndicatorKind.X;
				case "question":
					return NoteIndicatorKind.Question;
				default:
					if (strColor != "auto")
						return NoteIndicatorKind.Box;
					break;
			}
			return NoteIndicatorKind.Hidden;
		}

		private readonly Guid m_id;
		private readonly int m_nLevel;
		private readonly Color32 m_color;
		private readonly NoteIndicatorKind m_indicatorKind;
		private readonly DateTimeOffset m_dtoCreated;
		private readonly DateTimeOffset? m_dtoModified;
		private readonly string m_strResourceId;
		private readonly string m_strPositionString;
		private readonly string m_strHeadword;
		private readonly LanguageName? m_headwordLanguage;
		private readonly DataTypeReference m_dataTypeReference;
		private readonly ReadOnlyCollection<RichTextElement> m_listTitle;
		private readonly ReadOnlyCollection<RichTextElement> m_listContent;
		private readonly NoteMarkupKind m_markupKind;
		/// <summary>
		/// The only mutable field, backing the settable MarkupStyleName; ToNote reads it at call
		/// time.
		/// </summary>
		private string m_strMarkupStyleName;

		private static readonly Logger Log = LogManager.GetLogger("Ldls3Note");
	}
}
