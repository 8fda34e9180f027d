using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Sytato.DigitalLibrary
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[DebuggerNonUserCode]
	internal class OurResources
	{
		private static global::System.Resources.ResourceManager resourceMan;
		private static CultureInfo resourceCulture;

		internal OurResources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new global::System.Resources.ResourceManager("Sytato.DigitalLibrary.OurResources", typeof(OurResources).Assembly);
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string ApplicationUri
		{
			get
			{
				return ResourceManager.GetString("ApplicationUri", resourceCulture);
			}
		}

		internal static string ApplicationUriVerbum
		{
			get
			{
				return ResourceManager.GetString("ApplicationUriVerbum", resourceCulture);
			}
		}

		internal static string BookstoreSearchUnavailable
		{
			get
			{
				return ResourceManager.GetString("BookstoreSearchUnavailable", resourceCulture);
			}
		}

		internal static string CatalogInfoBookEditionEBook
		{
			get
			{
				return ResourceManager.GetString("CatalogInfoBookEditionEBook", resourceCulture);
			}
		}

		internal static string CatalogInfoBookEditionFacsimileBook
		{
			get
			{
				return ResourceManager.GetString("CatalogInfoBookEditionFacsimileBook", resourceCulture);
			}
		}

		internal static string CatalogInfoBookEditionLorvinixReader
		{
			get
			{
				return ResourceManager.GetString("CatalogInfoBookEditionLorvinixReader", resourceCulture);
			}
		}

		internal static string CatalogInfoBookEditionLorvinixResearch
		{
			get
			{
				return ResourceManager.GetString("CatalogInfoBookEditionLorvinixResearch", resourceCulture);
			}
		}

		internal static string CatalogInfoBookEditionNoSuffixLorvinixReader
		{
			get
			{
				return ResourceManager.GetString("CatalogInfoBookEditionNoSuffixLorvinixReader", resourceCulture);
			}
		}

		internal static string CatalogInfoBookEditionNoSuffixLorvinixResearch
		{
			get
			{
				return ResourceManager.GetString("CatalogInfoBookEditionNoSuffixLorvinixResearch", resourceCulture);
			}
		}

		internal static string CatalogInfoBookEditionPersonalBook
		{
			get
			{
				return ResourceManager.GetString("CatalogInfoBookEditionPersonalBook", resourceCulture);
			}
		}

		internal static string CitationFormatAAA
		{
			get
			{
				return ResourceManager.GetString("CitationFormatAAA", resourceCulture);
			}
		}

		internal static string CitationFormatAPA
		{
			get
			{
				return ResourceManager.GetString("CitationFormatAPA", resourceCulture);
			}
		}

		internal static string CitationFormatAPSA
		{
			get
			{
				return ResourceManager.GetString("CitationFormatAPSA", resourceCulture);
			}
		}

		internal static string CitationFormatASA
		{
			get
			{
				return ResourceManager.GetString("CitationFormatASA", resourceCulture);
			}
		}

		internal static string CitationFormatBibtex
		{
			get
			{
				return ResourceManager.GetString("CitationFormatBibtex", resourceCulture);
			}
		}

		internal static string CitationFormatChabib
		{
			get
			{
				return ResourceManager.GetString("CitationFormatChabib", resourceCulture);
			}
		}

		internal static string CitationFormatChristianWritersManualOfStyle
		{
			get
			{
				return ResourceManager.GetString("CitationFormatChristianWritersManualOfStyle", resourceCulture);
			}
		}

		internal static string CitationFormatDIN1505
		{
			get
			{
				return ResourceManager.GetString("CitationFormatDIN1505", resourceCulture);
			}
		}

		internal static string CitationFormatHarvard
		{
			get
			{
				return ResourceManager.GetString("CitationFormatHarvard", resourceCulture);
			}
		}

		internal static string CitationFormatMHRA
		{
			get
			{
				return ResourceManager.GetString("CitationFormatMHRA", resourceCulture);
			}
		}

		internal static string CitationFormatMLA
		{
			get
			{
				return ResourceManager.GetString("CitationFormatMLA", resourceCulture);
			}
		}

		internal static string CitationFormatPontificalAthenaeumReginaApostolorum
		{
			get
			{
				return ResourceManager.GetString("CitationFormatPontificalAthenaeumReginaApostolorum", resourceCulture);
			}
		}

		internal static string CitationFormatPontificalBiblicalInstitute
		{
			get
			{
				return ResourceManager.GetString("CitationFormatPontificalBiblicalInstitute", resourceCulture);
			}
		}

		internal static string CitationFormatReferBibIX
		{
			get
			{
				return ResourceManager.GetString("CitationFormatReferBibIX", resourceCulture);
			}
		}

		internal static string CitationFormatRis
		{
			get
			{
				return ResourceManager.GetString("CitationFormatRis", resourceCulture);
			}
		}

		internal static string CitationFormatSbl
		{
			get
			{
				return ResourceManager.GetString("CitationFormatSbl", resourceCulture);
			}
		}

		internal static string CitationFormatSblV2
		{
			get
			{
				return ResourceManager.GetString("CitationFormatSblV2", resourceCulture);
			}
		}

		internal static string CitationFormatTurabian
		{
			get
			{
				return ResourceManager.GetString("CitationFormatTurabian", resourceCulture);
			}
		}

		internal static string CitationFormatUSL
		{
			get
			{
				return ResourceManager.GetString("CitationFormatUSL", resourceCulture);
			}
		}

		internal static string CopyBibleVersesStyleTitle_BibleTextOnly
		{
			get
			{
				return ResourceManager.GetString("CopyBibleVersesStyleTitle_BibleTextOnly", resourceCulture);
			}
		}

		internal static string CopyBibleVersesStyleTitle_FullyFormatted
		{
			get
			{
				return ResourceManager.GetString("CopyBibleVersesStyleTitle_FullyFormatted", resourceCulture);
			}
		}

		internal static string CopyBibleVersesStyleTitle_FullyFormattedWithFootnotes
		{
			get
			{
				return ResourceManager.GetString("CopyBibleVersesStyleTitle_FullyFormattedWithFootnotes", resourceCulture);
			}
		}

		internal static string CopyBibleVersesStyleTitle_ObservationWorksheet
		{
			get
			{
				return ResourceManager.GetString("CopyBibleVersesStyleTitle_ObservationWorksheet", resourceCulture);
			}
		}

		internal static string CopyBibleVersesStyleTitle_OneVersePerLine
		{
			get
			{
				return ResourceManager.GetString("CopyBibleVersesStyleTitle_OneVersePerLine", resourceCulture);
			}
		}

		internal static string CopyBibleVersesStyleTitle_OneVersePerLineFullReference
		{
			get
			{
				return ResourceManager.GetString("CopyBibleVersesStyleTitle_OneVersePerLineFullReference", resourceCulture);
			}
		}

		internal static string CopyBibleVersesStyleTitle_OrationBibleParagraphs
		{
			get
			{
				return ResourceManager.GetString("CopyBibleVersesStyleTitle_OrationBibleParagraphs", resourceCulture);
			}
		}

		internal static string CopyBibleVersesStyleTitle_OrationOneParagraph
		{
			get
			{
				return ResourceManager.GetString("CopyBibleVersesStyleTitle_OrationOneParagraph", resourceCulture);
			}
		}

		internal static string CopyBibleVersesStyleTitle_OrationOneVersePerLine
		{
			get
			{
				return ResourceManager.GetString("CopyBibleVersesStyleTitle_OrationOneVersePerLine", resourceCulture);
			}
		}

		internal static string CopyBibleVersesStyleTitle_Quotation
		{
			get
			{
				return ResourceManager.GetString("CopyBibleVersesStyleTitle_Quotation", resourceCulture);
			}
		}

		internal static string CopyBibleVersesStyleTitle_SimpleParagraphs
		{
			get
			{
				return ResourceManager.GetString("CopyBibleVersesStyleTitle_SimpleParagraphs", resourceCulture);
			}
		}

		internal static string DownloadSizeGB
		{
			get
			{
				return ResourceManager.GetString("DownloadSizeGB", resourceCulture);
			}
		}

		internal static string DownloadSizeKB
		{
			get
			{
				return ResourceManager.GetString("DownloadSizeKB", resourceCulture);
			}
		}

		internal static string DownloadSizeMB
		{
			get
			{
				return ResourceManager.GetString("DownloadSizeMB", resourceCulture);
			}
		}

		internal static string ErrorRenderingCitation
		{
			get
			{
				return ResourceManager.GetString("ErrorRenderingCitation", resourceCulture);
			}
		}

		internal static string ExportFootnoteExportedFrom
		{
			get
			{
				return ResourceManager.GetString("ExportFootnoteExportedFrom", resourceCulture);
			}
		}

		internal static string ExportFootnotePage
		{
			get
			{
				return ResourceManager.GetString("ExportFootnotePage", resourceCulture);
			}
		}

		internal static string FavoritesImportUntitledFavoriteTitle
		{
			get
			{
				return ResourceManager.GetString("FavoritesImportUntitledFavoriteTitle", resourceCulture);
			}
		}

		internal static string GraphBibleSearchResultsHitsInBookAnalyzer
		{
			get
			{
				return ResourceManager.GetString("GraphBibleSearchResultsHitsInBookAnalyzer", resourceCulture);
			}
		}

		internal static string GraphBibleSearchResultsHitsInBookPerThousandWordsInBookAnalyzer
		{
			get
			{
				return ResourceManager.GetString("GraphBibleSearchResultsHitsInBookPerThousandWordsInBookAnalyzer", resourceCulture);
			}
		}

		internal static string GraphBibleSearchResultsHitsInChapterAnalyzer
		{
			get
			{
				return ResourceManager.GetString("GraphBibleSearchResultsHitsInChapterAnalyzer", resourceCulture);
			}
		}

		internal static string GraphBibleSearchResultsHitsInChapterPerThousandWordsInChapterAnalyzer
		{
			get
			{
				return ResourceManager.GetString("GraphBibleSearchResultsHitsInChapterPerThousandWordsInChapterAnalyzer", resourceCulture);
			}
		}

		internal static string GuidePlaceholderTemplateTitle
		{
			get
			{
				return ResourceManager.GetString("GuidePlaceholderTemplateTitle", resourceCulture);
			}
		}

		internal static string GuidedLearningPlanEndEntryTitle
		{
			get
			{
				return ResourceManager.GetString("GuidedLearningPlanEndEntryTitle", resourceCulture);
			}
		}

		internal static string GuidedLearningPlanStartEntryTitle
		{
			get
			{
				return ResourceManager.GetString("GuidedLearningPlanStartEntryTitle", resourceCulture);
			}
		}

		internal static string GuidedLearningPlanTemplateStartEntryTitle
		{
			get
			{
				return ResourceManager.GetString("GuidedLearningPlanTemplateStartEntryTitle", resourceCulture);
			}
		}

		internal static string GuidedLearningTemplateRequirementInternetConnectionOffline
		{
			get
			{
				return ResourceManager.GetString("GuidedLearningTemplateRequirementInternetConnectionOffline", resourceCulture);
			}
		}

		internal static string GuidedLearningTemplateRequirementInternetConnectionOnline
		{
			get
			{
				return ResourceManager.GetString("GuidedLearningTemplateRequirementInternetConnectionOnline", resourceCulture);
			}
		}

		internal static string GuidedLearningUnloadableReferenceScreenTitle
		{
			get
			{
				return ResourceManager.GetString("GuidedLearningUnloadableReferenceScreenTitle", resourceCulture);
			}
		}

		internal static string InterlinearAlternateLineInfoLabelFormat
		{
			get
			{
				return ResourceManager.GetString("InterlinearAlternateLineInfoLabelFormat", resourceCulture);
			}
		}

		internal static string InterlinearLineInfoLabelFormat
		{
			get
			{
				return ResourceManager.GetString("InterlinearLineInfoLabelFormat", resourceCulture);
			}
		}

		internal static string Label_BibleOutline
		{
			get
			{
				return ResourceManager.GetString("Label_BibleOutline", resourceCulture);
			}
		}

		internal static string Label_BibleOutline_Reference
		{
			get
			{
				return ResourceManager.GetString("Label_BibleOutline_Reference", resourceCulture);
			}
		}

		internal static string Label_JournalArticle
		{
			get
			{
				return ResourceManager.GetString("Label_JournalArticle", resourceCulture);
			}
		}

		internal static string Label_JournalArticle_Author
		{
			get
			{
				return ResourceManager.GetString("Label_JournalArticle_Author", resourceCulture);
			}
		}

		internal static string Label_JournalArticle_Date
		{
			get
			{
				return ResourceManager.GetString("Label_JournalArticle_Date", resourceCulture);
			}
		}

		internal static string Label_JournalArticle_References
		{
			get
			{
				return ResourceManager.GetString("Label_JournalArticle_References", resourceCulture);
			}
		}

		internal static string Label_JournalArticle_Title
		{
			get
			{
				return ResourceManager.GetString("Label_JournalArticle_Title", resourceCulture);
			}
		}

		internal static string Label_JournalArticle_Topics
		{
			get
			{
				return ResourceManager.GetString("Label_JournalArticle_Topics", resourceCulture);
			}
		}

		internal static string Label_PersonalLetter
		{
			get
			{
				return ResourceManager.GetString("Label_PersonalLetter", resourceCulture);
			}
		}

		internal static string Label_PersonalLetter_Author
		{
			get
			{
				return ResourceManager.GetString("Label_PersonalLetter_Author", resourceCulture);
			}
		}

		internal static string Label_PersonalLetter_Date
		{
			get
			{
				return ResourceManager.GetString("Label_PersonalLetter_Date", resourceCulture);
			}
		}

		internal static string Label_PersonalLetter_Recipient
		{
			get
			{
				return ResourceManager.GetString("Label_PersonalLetter_Recipient", resourceCulture);
			}
		}

		internal static string Label_PersonalLetter_References
		{
			get
			{
				return ResourceManager.GetString("Label_PersonalLetter_References", resourceCulture);
			}
		}

		internal static string Label_PersonalLetter_Themes
		{
			get
			{
				return ResourceManager.GetString("Label_PersonalLetter_Themes", resourceCulture);
			}
		}

		internal static string Label_Sermon
		{
			get
			{
				return ResourceManager.GetString("Label_Sermon", resourceCulture);
			}
		}

		internal static string Label_Sermon_Creator
		{
			get
			{
				return ResourceManager.GetString("Label_Sermon_Creator", resourceCulture);
			}
		}

		internal static string Label_Sermon_Date
		{
			get
			{
				return ResourceManager.GetString("Label_Sermon_Date", resourceCulture);
			}
		}

		internal static string Label_Sermon_LiturgicalDate
		{
			get
			{
				return ResourceManager.GetString("Label_Sermon_LiturgicalDate", resourceCulture);
			}
		}

		internal static string Label_Sermon_References
		{
			get
			{
				return ResourceManager.GetString("Label_Sermon_References", resourceCulture);
			}
		}

		internal static string Label_Sermon_Series
		{
			get
			{
				return ResourceManager.GetString("Label_Sermon_Series", resourceCulture);
			}
		}

		internal static string Label_Sermon_Subtitle
		{
			get
			{
				return ResourceManager.GetString("Label_Sermon_Subtitle", resourceCulture);
			}
		}

		internal static string Label_Sermon_Title
		{
			get
			{
				return ResourceManager.GetString("Label_Sermon_Title", resourceCulture);
			}
		}

		internal static string Label_SermonOutline
		{
			get
			{
				return ResourceManager.GetString("Label_SermonOutline", resourceCulture);
			}
		}

		internal static string Label_SermonOutline_Creator
		{
			get
			{
				return ResourceManager.GetString("Label_SermonOutline_Creator", resourceCulture);
			}
		}

		internal static string Label_SermonOutline_Date
		{
			get
			{
				return ResourceManager.GetString("Label_SermonOutline_Date", resourceCulture);
			}
		}

		internal static string Label_SermonOutline_LiturgicalDate
		{
			get
			{
				return ResourceManager.GetString("Label_SermonOutline_LiturgicalDate", resourceCulture);
			}
		}

		internal static string Label_SermonOutline_References
		{
			get
			{
				return ResourceManager.GetString("Label_SermonOutline_References", resourceCulture);
			}
		}

		internal static string Label_SermonOutline_Series
		{
			get
			{
				return ResourceManager.GetString("Label_SermonOutline_Series", resourceCulture);
			}
		}

		internal static string Label_SermonOutline_Themes
		{
			get
			{
				return ResourceManager.GetString("Label_SermonOutline_Themes", resourceCulture);
			}
		}

		internal static string Label_SermonOutline_Title
		{
			get
			{
				return ResourceManager.GetString("Label_SermonOutline_Title", resourceCulture);
			}
		}

		internal static string LayoutsAppClosedLayoutTitle
		{
			get
			{
				return ResourceManager.GetString("LayoutsAppClosedLayoutTitle", resourceCulture);
			}
		}

		internal static string LicenseStatus_Permanent
		{
			get
			{
				return ResourceManager.GetString("LicenseStatus_Permanent", resourceCulture);
			}
		}

		internal static string LicenseStatus_Temporary
		{
			get
			{
				return ResourceManager.GetString("LicenseStatus_Temporary", resourceCulture);
			}
		}

		internal static string ListFormatAnd1
		{
			get
			{
				return ResourceManager.GetString("ListFormatAnd1", resourceCulture);
			}
		}

		internal static string ListFormatAnd2
		{
			get
			{
				return ResourceManager.GetString("ListFormatAnd2", resourceCulture);
			}
		}

		internal static string ListFormatAndNEnd
		{
			get
			{
				return ResourceManager.GetString("ListFormatAndNEnd", resourceCulture);
			}
		}

		internal static string ListFormatAndNMid
		{
			get
			{
				return ResourceManager.GetString("ListFormatAndNMid", resourceCulture);
			}
		}

		internal static string ListFormatAndNStart
		{
			get
			{
				return ResourceManager.GetString("ListFormatAndNStart", resourceCulture);
			}
		}

		internal static string ListFormatComma1
		{
			get
			{
				return ResourceManager.GetString("ListFormatComma1", resourceCulture);
			}
		}

		internal static string ListFormatCommaNEnd
		{
			get
			{
				return ResourceManager.GetString("ListFormatCommaNEnd", resourceCulture);
			}
		}

		internal static string ListFormatCommaNMid
		{
			get
			{
				return ResourceManager.GetString("ListFormatCommaNMid", resourceCulture);
			}
		}

		internal static string ListFormatCommaNStart
		{
			get
			{
				return ResourceManager.GetString("ListFormatCommaNStart", resourceCulture);
			}
		}

		internal static string ListFormatOr1
		{
			get
			{
				return ResourceManager.GetString("ListFormatOr1", resourceCulture);
			}
		}

		internal static string ListFormatOr2
		{
			get
			{
				return ResourceManager.GetString("ListFormatOr2", resourceCulture);
			}
		}

		internal static string ListFormatOrNEnd
		{
			get
			{
				return ResourceManager.GetString("ListFormatOrNEnd", resourceCulture);
			}
		}

		internal static string ListFormatOrNMid
		{
			get
			{
				return ResourceManager.GetString("ListFormatOrNMid", resourceCulture);
			}
		}

		internal static string ListFormatOrNStart
		{
			get
			{
				return ResourceManager.GetString("ListFormatOrNStart", resourceCulture);
			}
		}

		internal static string ListFormatQuotedAnd1
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedAnd1", resourceCulture);
			}
		}

		internal static string ListFormatQuotedAnd2
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedAnd2", resourceCulture);
			}
		}

		internal static string ListFormatQuotedAndNEnd
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedAndNEnd", resourceCulture);
			}
		}

		internal static string ListFormatQuotedAndNEndSentence
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedAndNEndSentence", resourceCulture);
			}
		}

		internal static string ListFormatQuotedAndNMid
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedAndNMid", resourceCulture);
			}
		}

		internal static string ListFormatQuotedAndNStart
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedAndNStart", resourceCulture);
			}
		}

		internal static string ListFormatQuotedAndSentence1
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedAndSentence1", resourceCulture);
			}
		}

		internal static string ListFormatQuotedAndSentence2
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedAndSentence2", resourceCulture);
			}
		}

		internal static string ListFormatQuotedOr1
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedOr1", resourceCulture);
			}
		}

		internal static string ListFormatQuotedOr2
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedOr2", resourceCulture);
			}
		}

		internal static string ListFormatQuotedOrNEnd
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedOrNEnd", resourceCulture);
			}
		}

		internal static string ListFormatQuotedOrNEndSentence
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedOrNEndSentence", resourceCulture);
			}
		}

		internal static string ListFormatQuotedOrNMid
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedOrNMid", resourceCulture);
			}
		}

		internal static string ListFormatQuotedOrNStart
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedOrNStart", resourceCulture);
			}
		}

		internal static string ListFormatQuotedOrSentence1
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedOrSentence1", resourceCulture);
			}
		}

		internal static string ListFormatQuotedOrSentence2
		{
			get
			{
				return ResourceManager.GetString("ListFormatQuotedOrSentence2", resourceCulture);
			}
		}

		internal static string ListFormatSemicolon1
		{
			get
			{
				return ResourceManager.GetString("ListFormatSemicolon1", resourceCulture);
			}
		}

		internal static string ListFormatSemicolonNEnd
		{
			get
			{
				return ResourceManager.GetString("ListFormatSemicolonNEnd", resourceCulture);
			}
		}

		internal static string ListFormatSemicolonNMid
		{
			get
			{
				return ResourceManager.GetString("ListFormatSemicolonNMid", resourceCulture);
			}
		}

		internal static string ListFormatSemicolonNStart
		{
			get
			{
				return ResourceManager.GetString("ListFormatSemicolonNStart", resourceCulture);
			}
		}

		internal static string LorvinixMediaImageConentLabel
		{
			get
			{
				return ResourceManager.GetString("LorvinixMediaImageConentLabel", resourceCulture);
			}
		}

		internal static string LorvinixMediaPdfContentLabel
		{
			get
			{
				return ResourceManager.GetString("LorvinixMediaPdfContentLabel", resourceCulture);
			}
		}

		internal static string LorvinixMediaVideoContentLabel
		{
			get
			{
				return ResourceManager.GetString("LorvinixMediaVideoContentLabel", resourceCulture);
			}
		}

		internal static string LongApplicationTitle
		{
			get
			{
				return ResourceManager.GetString("LongApplicationTitle", resourceCulture);
			}
		}

		internal static string LongApplicationTitleVerbum
		{
			get
			{
				return ResourceManager.GetString("LongApplicationTitleVerbum", resourceCulture);
			}
		}

		internal static string LouwNidaDomains
		{
			get
			{
				return ResourceManager.GetString("LouwNidaDomains", resourceCulture);
			}
		}

		internal static string MediaUploadPastedImageTitle
		{
			get
			{
				return ResourceManager.GetString("MediaUploadPastedImageTitle", resourceCulture);
			}
		}

		internal static string MediaUploadStatusFailedReasonConversion
		{
			get
			{
				return ResourceManager.GetString("MediaUploadStatusFailedReasonConversion", resourceCulture);
			}
		}

		internal static string MediaUploadStatusFailedReasonFileSize
		{
			get
			{
				return ResourceManager.GetString("MediaUploadStatusFailedReasonFileSize", resourceCulture);
			}
		}

		internal static string MediaUploadStatusFailedReasonLoadImage
		{
			get
			{
				return ResourceManager.GetString("MediaUploadStatusFailedReasonLoadImage", resourceCulture);
			}
		}

		internal static string MediaUploadStatusFailedReasonServiceFailure
		{
			get
			{
				return ResourceManager.GetString("MediaUploadStatusFailedReasonServiceFailure", resourceCulture);
			}
		}

		internal static string MediaUploadStatusFailedReasonUnknown
		{
			get
			{
				return ResourceManager.GetString("MediaUploadStatusFailedReasonUnknown", resourceCulture);
			}
		}

		internal static string MobileRegistrationInfo_Biblia
		{
			get
			{
				return ResourceManager.GetString("MobileRegistrationInfo_Biblia", resourceCulture);
			}
		}

		internal static string MobileRegistrationInfo_TorbevexStudyBible
		{
			get
			{
				return ResourceManager.GetString("MobileRegistrationInfo_TorbevexStudyBible", resourceCulture);
			}
		}

		internal static string MobileRegistrationInfo_Ligonier
		{
			get
			{
				return ResourceManager.GetString("MobileRegistrationInfo_Ligonier", resourceCulture);
			}
		}

		internal static string MobileRegistrationInfo_Lorvinix
		{
			get
			{
				return ResourceManager.GetString("MobileRegistrationInfo_Lorvinix", resourceCulture);
			}
		}

		internal static string MobileRegistrationInfo_NIVStudyBible
		{
			get
			{
				return ResourceManager.GetString("MobileRegistrationInfo_NIVStudyBible", resourceCulture);
			}
		}

		internal static string MobileRegistrationInfo_Noet
		{
			get
			{
				return ResourceManager.GetString("MobileRegistrationInfo_Noet", resourceCulture);
			}
		}

		internal static string MobileRegistrationInfo_Verbum
		{
			get
			{
				return ResourceManager.GetString("MobileRegistrationInfo_Verbum", resourceCulture);
			}
		}

		internal static string MobileRegistrationInfo_Vyrso
		{
			get
			{
				return ResourceManager.GetString("MobileRegistrationInfo_Vyrso", resourceCulture);
			}
		}

		internal static string NotApplicable
		{
			get
			{
				return ResourceManager.GetString("NotApplicable", resourceCulture);
			}
		}

		internal static string PanelMenuReadAloud
		{
			get
			{
				return ResourceManager.GetString("PanelMenuReadAloud", resourceCulture);
			}
		}

		internal static string PanelMenuReadAloudDisabled
		{
			get
			{
				return ResourceManager.GetString("PanelMenuReadAloudDisabled", resourceCulture);
			}
		}

		internal static string PanelMenuStopReadingAloud
		{
			get
			{
				return ResourceManager.GetString("PanelMenuStopReadingAloud", resourceCulture);
			}
		}

		internal static string QuotedPhrase
		{
			get
			{
				return ResourceManager.GetString("QuotedPhrase", resourceCulture);
			}
		}

		internal static string RatingFieldName
		{
			get
			{
				return ResourceManager.GetString("RatingFieldName", resourceCulture);
			}
		}

		internal static string CitationFormatSBL
		{
			get
			{
				return ResourceManager.GetString("CitationFormatSBL", resourceCulture);
			}
		}

		internal static string ResourceDisplayPartsInline
		{
			get
			{
				return ResourceManager.GetString("ResourceDisplayPartsInline", resourceCulture);
			}
		}

		internal static string ReadAloudBuiltInNarrator
		{
			get
			{
				return ResourceManager.GetString("ReadAloudBuiltInNarrator", resourceCulture);
			}
		}

		internal static string ReadingProgressStatus_Finished
		{
			get
			{
				return ResourceManager.GetString("ReadingProgressStatus_Finished", resourceCulture);
			}
		}

		internal static string ReadingProgressStatus_New
		{
			get
			{
				return ResourceManager.GetString("ReadingProgressStatus_New", resourceCulture);
			}
		}

		internal static string ReadingProgressStatus_Reading
		{
			get
			{
				return ResourceManager.GetString("ReadingProgressStatus_Reading", resourceCulture);
			}
		}

		internal static string ReadingProgressStatus_Unread
		{
			get
			{
				return ResourceManager.GetString("ReadingProgressStatus_Unread", resourceCulture);
			}
		}

		internal static string ReadingStatusNewResource
		{
			get
			{
				return ResourceManager.GetString("ReadingStatusNewResource", resourceCulture);
			}
		}

		internal static string ReadingStatusPercentReadFormat
		{
			get
			{
				return ResourceManager.GetString("ReadingStatusPercentReadFormat", resourceCulture);
			}
		}

		internal static string ResourceAvailability_Available
		{
			get
			{
				return ResourceManager.GetString("ResourceAvailability_Available", resourceCulture);
			}
		}

		internal static string ResourceAvailability_CloudResource
		{
			get
			{
				return ResourceManager.GetString("ResourceAvailability_CloudResource", resourceCulture);
			}
		}

		internal static string ResourceAvailability_Unavailable
		{
			get
			{
				return ResourceManager.GetString("ResourceAvailability_Unavailable", resourceCulture);
			}
		}

		internal static string ResourceTrait_commentary_purpose_apparatus
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_commentary_purpose_apparatus", resourceCulture);
			}
		}

		internal static string ResourceTrait_commentary_purpose_application
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_commentary_purpose_application", resourceCulture);
			}
		}

		internal static string ResourceTrait_commentary_purpose_concise
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_commentary_purpose_concise", resourceCulture);
			}
		}

		internal static string ResourceTrait_commentary_purpose_devotional
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_commentary_purpose_devotional", resourceCulture);
			}
		}

		internal static string ResourceTrait_commentary_purpose_exegetical
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_commentary_purpose_exegetical", resourceCulture);
			}
		}

		internal static string ResourceTrait_commentary_purpose_expositional
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_commentary_purpose_expositional", resourceCulture);
			}
		}

		internal static string ResourceTrait_commentary_purpose_homiletical
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_commentary_purpose_homiletical", resourceCulture);
			}
		}

		internal static string ResourceTrait_commentary_purpose_theological
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_commentary_purpose_theological", resourceCulture);
			}
		}

		internal static string ResourceTrait_era_ante_nicene
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_era_ante_nicene", resourceCulture);
			}
		}

		internal static string ResourceTrait_era_ante_nicene_years
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_era_ante_nicene_years", resourceCulture);
			}
		}

		internal static string ResourceTrait_era_byzantine
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_era_byzantine", resourceCulture);
			}
		}

		internal static string ResourceTrait_era_byzantine_years
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_era_byzantine_years", resourceCulture);
			}
		}

		internal static string ResourceTrait_era_contemporary
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_era_contemporary", resourceCulture);
			}
		}

		internal static string ResourceTrait_era_contemporary_years
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_era_contemporary_years", resourceCulture);
			}
		}

		internal static string ResourceTrait_era_medieval
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_era_medieval", resourceCulture);
			}
		}

		internal static string ResourceTrait_era_medieval_years
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_era_medieval_years", resourceCulture);
			}
		}

		internal static string ResourceTrait_era_modern
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_era_modern", resourceCulture);
			}
		}

		internal static string ResourceTrait_era_modern_years
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_era_modern_years", resourceCulture);
			}
		}

		internal static string ResourceTrait_era_nicene
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_era_nicene", resourceCulture);
			}
		}

		internal static string ResourceTrait_era_nicene_years
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_era_nicene_years", resourceCulture);
			}
		}

		internal static string ResourceTrait_era_reformation
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_era_reformation", resourceCulture);
			}
		}

		internal static string ResourceTrait_era_reformation_years
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_era_reformation_years", resourceCulture);
			}
		}

		internal static string ResourceTrait_fragment_group_biblical_dss
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_fragment_group_biblical_dss", resourceCulture);
			}
		}

		internal static string ResourceTrait_fragment_group_cairo_geniza
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_fragment_group_cairo_geniza", resourceCulture);
			}
		}

		internal static string ResourceTrait_fragment_group_cal_targums
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_fragment_group_cal_targums", resourceCulture);
			}
		}

		internal static string ResourceTrait_fragment_group_palestinian_targums
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_fragment_group_palestinian_targums", resourceCulture);
			}
		}

		internal static string ResourceTrait_fragment_group_text_nt_manuscripts
		{
			get
			{
				return ResourceManager.GetString("ResourceTrait_fragment_group_text_nt_manuscripts", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_ancientliterature
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_ancientliterature", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_audio
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_audio", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_biblicalclauses
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_biblicalclauses", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_biblicalevents
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_biblicalevents", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_biblicalpeople
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_biblicalpeople", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_biblicalpeoplediagrams
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_biblicalpeoplediagrams", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_biblicalplaces
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_biblicalplaces", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_biblicalplacesmaps
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_biblicalplacesmaps", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_biblicalreferents
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_biblicalreferents", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_biblicalthings
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_biblicalthings", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_biographies
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_biographies", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_calendar_devotional
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_calendar_devotional", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_clauses
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_clauses", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_counselingthemes
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_counselingthemes", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_crossreferences
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_crossreferences", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_excerpts
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_excerpts", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_fbmedia
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_fbmedia", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_grammar
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_grammar", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_importantwords
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_importantwords", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_interactive
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_interactive", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_interlinear
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_interlinear", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_ldls_help_addin
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_ldls_help_addin", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_lemmalist
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_lemmalist", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_lexhamculturalontology
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_lexhamculturalontology", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_lexhamsystematictheologyontology
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_lexhamsystematictheologyontology", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_literary_typing
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_literary_typing", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_lls_overview_book
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_lls_overview_book", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_logoscontrolledvocabulary
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_logoscontrolledvocabulary", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_media
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_media", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_media_courseware
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_media_courseware", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_namedtexts
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_namedtexts", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_pericopesets
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_pericopesets", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_phraseconcordance
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_phraseconcordance", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_preachingthemes
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_preachingthemes", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_pronunciations
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_pronunciations", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_reportedspeech
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_reportedspeech", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_supplementaldata
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_supplementaldata", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_syntaxdatabase
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_syntaxdatabase", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_timelines
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_timelines", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_unifiedannotationvocabulary
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_unifiedannotationvocabulary", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_universaltimeline
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_universaltimeline", resourceCulture);
			}
		}

		internal static string ResourceType_zenmevio_wordsenses
		{
			get
			{
				return ResourceManager.GetString("ResourceType_zenmevio_wordsenses", resourceCulture);
			}
		}

		internal static string ResourceType_text_manual
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_manual", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_ancient_manuscript
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_ancient_manuscript", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_ancient_manuscript_translation
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_ancient_manuscript_translation", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_atlas
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_atlas", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_autobiography
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_autobiography", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_af
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_af", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_ar
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_ar", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_arc
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_arc", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_cop
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_cop", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_cs
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_cs", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_da
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_da", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_de
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_de", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_el
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_el", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_en
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_en", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_eo
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_eo", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_es
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_es", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_fi
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_fi", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_fr
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_fr", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_he
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_he", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_hu
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_hu", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_it
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_it", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_ja
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_ja", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_ko
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_ko", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_la
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_la", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_mi
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_mi", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_nl
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_nl", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_no
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_no", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_pt
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_pt", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_ru
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_ru", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_sq
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_sq", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_sr
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_sr", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_study
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_study", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_sv
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_sv", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_syr
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_syr", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_th
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_th", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_uk
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_uk", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bible_zh
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bible_zh", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_biblical_theology
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_biblical_theology", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_bibliography
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_bibliography", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_biography
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_biography", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_catechism
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_catechism", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_church_history
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_church_history", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_collected_work
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_collected_work", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_commentary
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_commentary", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_commentary_bible
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_commentary_bible", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_concordance_bible
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_concordance_bible", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_confessional_document
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_confessional_document", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_courseware
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_courseware", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_critical_apparatus
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_critical_apparatus", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_critical_apparatus_bible
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_critical_apparatus_bible", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_cross_references
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_cross_references", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_cross_references_bible
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_cross_references_bible", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_curriculum
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_curriculum", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_devotional
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_devotional", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_dictionary
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_dictionary", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_edited_volume
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_edited_volume", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_encyclopedia
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_encyclopedia", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_festschrift
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_festschrift", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_glossary
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_glossary", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_grammar
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_grammar", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_handbook
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_handbook", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_harmony_bible
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_harmony_bible", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_hymnal
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_hymnal", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_illustrations
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_illustrations", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_introduction_new_testament
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_introduction_new_testament", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_introduction_old_testament
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_introduction_old_testament", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_lectionary
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_lectionary", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_lectionary_bible
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_lectionary_bible", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_lecture
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_lecture", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_letters
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_letters", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_lexicon
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_lexicon", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_monographic_series
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_monographic_series", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_notes_bible
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_notes_bible", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_parallel_passages
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_parallel_passages", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_parallel_passages_bible
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_parallel_passages_bible", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_personal_journal
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_personal_journal", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_poetry
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_poetry", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_prayers
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_prayers", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_quotations
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_quotations", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_self_test
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_self_test", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_sermon_outlines
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_sermon_outlines", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_sermons
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_sermons", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_service_book
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_service_book", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_study_bible
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_study_bible", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_study_guide
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_study_guide", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_survey
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_survey", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_survey_new_testament
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_survey_new_testament", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_survey_old_testament
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_survey_old_testament", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_systematic_theology
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_systematic_theology", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_thesaurus
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_thesaurus", resourceCulture);
			}
		}

		internal static string ResourceType_text_monograph_workbook
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_monograph_workbook", resourceCulture);
			}
		}

		internal static string ResourceType_text_serial_journal
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_serial_journal", resourceCulture);
			}
		}

		internal static string ResourceType_text_serial_magazine
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_serial_magazine", resourceCulture);
			}
		}

		internal static string ResourceType_text_visualization_bible
		{
			get
			{
				return ResourceManager.GetString("ResourceType_text_visualization_bible", resourceCulture);
			}
		}

		internal static string SeriesFieldName
		{
			get
			{
				return ResourceManager.GetString("SeriesFieldName", resourceCulture);
			}
		}

		internal static string ShortApplicationTitle
		{
			get
			{
				return ResourceManager.GetString("ShortApplicationTitle", resourceCulture);
			}
		}

		internal static string ShortApplicationTitleVerbum
		{
			get
			{
				return ResourceManager.GetString("ShortApplicationTitleVerbum", resourceCulture);
			}
		}

		internal static string StandardPageMarginsIndex
		{
			get
			{
				return ResourceManager.GetString("StandardPageMarginsIndex", resourceCulture);
			}
		}

		internal static string StandardPageMarginsModerate
		{
			get
			{
				return ResourceManager.GetString("StandardPageMarginsModerate", resourceCulture);
			}
		}

		internal static string StandardPageMarginsNarrow
		{
			get
			{
				return ResourceManager.GetString("StandardPageMarginsNarrow", resourceCulture);
			}
		}

		internal static string StandardPageMarginsNormal
		{
			get
			{
				return ResourceManager.GetString("StandardPageMarginsNormal", resourceCulture);
			}
		}

		internal static string StandardPageMarginsWide
		{
			get
			{
				return ResourceManager.GetString("StandardPageMarginsWide", resourceCulture);
			}
		}

		internal static string StandardPageOrientationLandscape
		{
			get
			{
				return ResourceManager.GetString("StandardPageOrientationLandscape", resourceCulture);
			}
		}

		internal static string StandardPageOrientationPortrait
		{
			get
			{
				return ResourceManager.GetString("StandardPageOrientationPortrait", resourceCulture);
			}
		}

		internal static string StandardPageSizeIndexCard4x6
		{
			get
			{
				return ResourceManager.GetString("StandardPageSizeIndexCard4x6", resourceCulture);
			}
		}

		internal static string StandardPageSizeIndexCardStandard
		{
			get
			{
				return ResourceManager.GetString("StandardPageSizeIndexCardStandard", resourceCulture);
			}
		}

		internal static string StandardPageSizeIsoA4
		{
			get
			{
				return ResourceManager.GetString("StandardPageSizeIsoA4", resourceCulture);
			}
		}

		internal static string StandardPageSizeNorthAmericaLetter
		{
			get
			{
				return ResourceManager.GetString("StandardPageSizeNorthAmericaLetter", resourceCulture);
			}
		}

		internal static string StandardPageSizeNorthAmericaTabloid
		{
			get
			{
				return ResourceManager.GetString("StandardPageSizeNorthAmericaTabloid", resourceCulture);
			}
		}

		internal static string StyleKind_Flat
		{
			get
			{
				return ResourceManager.GetString("StyleKind_Flat", resourceCulture);
			}
		}

		internal static string StyleKind_Terrain
		{
			get
			{
				return ResourceManager.GetString("StyleKind_Terrain", resourceCulture);
			}
		}

		internal static string TagFieldName
		{
			get
			{
				return ResourceManager.GetString("TagFieldName", resourceCulture);
			}
		}

		internal static string TypeFriendlyStringJoinFormatHeader
		{
			get
			{
				return ResourceManager.GetString("TypeFriendlyStringJoinFormatHeader", resourceCulture);
			}
		}

		internal static string TypeFriendlyStringJoinFormatNormal
		{
			get
			{
				return ResourceManager.GetString("TypeFriendlyStringJoinFormatNormal", resourceCulture);
			}
		}

		internal static string TypeFriendlyStringSeparator
		{
			get
			{
				return ResourceManager.GetString("TypeFriendlyStringSeparator", resourceCulture);
			}
		}

		internal static string UnknownResource
		{
			get
			{
				return ResourceManager.GetString("UnknownResource", resourceCulture);
			}
		}

		internal static string VisualFilterUserTitleCopy
		{
			get
			{
				return ResourceManager.GetString("VisualFilterUserTitleCopy", resourceCulture);
			}
		}

		internal static string VisualMarkupDefaultCustomPaletteTitle
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupDefaultCustomPaletteTitle", resourceCulture);
			}
		}

		internal static string VisualMarkupDefaultCustomStyleTitle
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupDefaultCustomStyleTitle", resourceCulture);
			}
		}

		internal static string VisualMarkupManagerDefaultPaletteName
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupManagerDefaultPaletteName", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_AllCaps
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_AllCaps", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Atonement
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Atonement", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Believe
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Believe", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Bless
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Bless", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Blood
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Blood", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Blue
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Blue", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_BlueForeground
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_BlueForeground", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_BlueHighlighter
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_BlueHighlighter", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_BlueUnderline
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_BlueUnderline", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_BoldText
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_BoldText", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Box
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Box", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Brackets
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Brackets", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_BrownForeground
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_BrownForeground", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_BrownHighlighter
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_BrownHighlighter", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Circumcised
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Circumcised", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Clock
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Clock", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_ColorBox
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_ColorBox", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_ComingOfTheLord
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_ComingOfTheLord", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Covenant
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Covenant", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Cry
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Cry", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Curse
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Curse", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_DayOfTheLord
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_DayOfTheLord", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Death
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Death", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Devil
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Devil", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_DoubleBox
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_DoubleBox", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_DoubleUnderline
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_DoubleUnderline", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_EternalLife
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_EternalLife", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Exclamation
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Exclamation", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_God
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_God", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_GodsLove
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_GodsLove", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Gospel
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Gospel", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Grace
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Grace", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_GrayForeground
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_GrayForeground", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_GrayHighlighter
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_GrayHighlighter", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Green
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Green", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_GreenForeground
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_GreenForeground", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_GreenHighlighter
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_GreenHighlighter", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_GreenUnderline
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_GreenUnderline", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Holy
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Holy", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_HolySpirit
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_HolySpirit", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_InlinePointers
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_InlinePointers", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Israel
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Israel", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_JesusChrist
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_JesusChrist", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Kingdom
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Kingdom", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Land
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Land", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_LargeText
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_LargeText", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Law
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Law", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_LeftMarginBarRed
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_LeftMarginBarRed", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_LeftMarginPointer
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_LeftMarginPointer", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Listen
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Listen", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Location
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Location", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Love
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Love", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Nations
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Nations", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_NewlineBeforeAndAfter
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_NewlineBeforeAndAfter", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_OnFire
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_OnFire", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Orange
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Orange", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_OrangeForeground
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_OrangeForeground", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_OrangeHighlighter
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_OrangeHighlighter", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_OrangeOutline
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_OrangeOutline", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_OrangeWavyUnderline
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_OrangeWavyUnderline", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Outline
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Outline", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_PencilUnderline
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_PencilUnderline", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_PinkForeground
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_PinkForeground", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_PinkHighlighter
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_PinkHighlighter", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Pray
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Pray", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Purple
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Purple", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_PurpleForeground
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_PurpleForeground", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_PurpleHighlighter
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_PurpleHighlighter", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Question
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Question", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Red
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Red", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Redeem
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Redeem", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_RedForeground
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_RedForeground", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_RedHighlighter
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_RedHighlighter", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_RedUnderline
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_RedUnderline", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Remnant
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Remnant", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Repent
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Repent", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Righteous
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Righteous", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Shadow
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Shadow", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Sign
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Sign", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Sin
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Sin", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Strike
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Strike", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Suffer
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Suffer", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Tabernacle
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Tabernacle", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_TripleUnderline
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_TripleUnderline", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Unholy
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Unholy", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Unrighteous
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Unrighteous", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Wrath
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Wrath", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_Yellow
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_Yellow", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_YellowForeground
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_YellowForeground", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_YellowGlow
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_YellowGlow", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyle_YellowHighlighter
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyle_YellowHighlighter", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyleCategory_Custom
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyleCategory_Custom", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyleCategory_Emphasis
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyleCategory_Emphasis", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyleCategory_Highlighter
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyleCategory_Highlighter", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyleCategory_Inductive
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyleCategory_Inductive", resourceCulture);
			}
		}

		internal static string VisualMarkupNamedStyleCategory_SolidColor
		{
			get
			{
				return ResourceManager.GetString("VisualMarkupNamedStyleCategory_SolidColor", resourceCulture);
			}
		}

		internal static string WordVariantDisplayFormat
		{
			get
			{
				return ResourceManager.GetString("WordVariantDisplayFormat", resourceCulture);
			}
		}
	}
}
