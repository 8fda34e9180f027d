using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.RichText;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Resources.Core
{
	public static partial class Ldls3XmlMetadataResource
	{
		/// <summary>
		/// Threshold for linked data types whose name contains "morph": with occurrences="9" the
		/// type is not turned into a trait, with "10" it is.
		/// </summary>
		const int c_nMinimumMorphOccurences = 10;

		/// <summary>
		/// Loads the whole document only to read the root's guid and version attributes; the reader
		/// is not disposed here, so the caller still owns it.
		/// </summary>
		public static void GetResourceIdAndVersion(XmlReader reader, out string strResourceId, out string strVersion)
		{
			// Get resource document.
			var navResource = GetResourceDocument(reader);

			// Get resource ID, version, and variants.
			GetResourceIdAndVersion(navResource, out strResourceId, out strVersion);
		}

		/// <summary>
		/// The strResourceId argument, not the document's guid, is used to filter alternate IDs,
		/// look up priorities and build the cover URL; only the version is taken from the document.
		/// </summary>
		public static IResourceMetadata GetResourceMetadata(Func<XmlReader> fnGetResourceDocumentXml, string strResourceId, IEnumerable<ResourceMilestoneIndex> seqMilestoneIndexes)
		{
			// Load into XPathDocument.
			XPathNavigator navResource;
			// The factory's reader is disposed once the XPathDocument is built, so every later
			// query runs on the in-memory copy.
			using (var reader = fnGetResourceDocumentXml())
				navResource = new XPathDocument(reader).CreateNavigator().SelectSingleNode("zenmevio-resource");

			string strInternalName = navResource.GetAttribute("name", "");
			// The owner attribute is split on whitespace into the Owners list when the result is
			// built.
			string strOwners = navResource.GetAttribute("owner", "");
			string strCreator = navResource.GetAttribute("creator", "");

			var listAuthors = new List<string>();
			var listSubjects = new List<string>();
			var listLanguages = new List<LanguageName>();
			var listPublishers = new List<string>();
			// Groups every dc-element value by its raw name; it is used only if citation fields
			// have to be derived from Dublin Core.
			var dictRawDublinCore = new Dictionary<string, ICollection<SortableTitle>>();

			// Collect alternate resource IDs.
			var listAlternateIds = new List<string>();
			foreach (XPathNavigator navAlternateId in navResource.Select("metadata/alternate-id[@guid]"))
			{
				string strAlternateId = navAlternateId.GetAttribute("guid", "");
				// IDs that are empty or equal to the requested resource ID are skipped; repeats
				// among the rest are kept.
				if (strAlternateId != strResourceId && strAlternateId.Length != 0)
					listAlternateIds.Add(strAlternateId);
			}

			string strDocumentResourceId, strVersion;
			GetResourceIdAndVersion(navResource, out strDocumentResourceId, out strVersion);

			// Get the main title and the metadata language.
			XPathNavigator navTitle = navResource.SelectSingleNode("header/title");
			// The header/title element must be present: its xml:lang, or "en" if it has none,
			// becomes the metadata language, and its trimmed text becomes the first title.
			LanguageName metadataLanguage = GetElementLanguage(navTitle);
			var listTitles = new List<string> { navTitle.Value.Trim() };
			var listAbbreviatedTitles = new List<string>();

			string strResourceType = null;
			string strPublicationDate = null;
			string strElectronicPublicationDate = null;

			// Read the Dublin Core elements.
			foreach (XPathNavigator navElement in navResource.Select("metadata/dc-metadata/dc-element"))
			{
				string strName = navElement.GetAttribute("name", "");
				string strValue = navElement.Value.Trim();
				// Every element starts with a sortable title built from its raw trimmed value;
				// only title elements replace it below.
				var title = new SortableTitle(strValue);

				if (strName.StartsWith("dc.title", StringComparison.Ordinal))
				{
					// Text from the first "|" on is dropped, so "Main | Sub" becomes "Main".
					// Abbreviated titles are kept without removing repeats, while other titles are
					// added only if not already listed, which includes the header title.
					int nSeparator = strValue.IndexOf("|");
					string strTitle = nSeparator < 0 ? strValue : strValue.Substring(0, nSeparator).TrimEnd();
					title = SortTitleUtility.CreateSortableTitle(strTitle, GetElementLanguage(navElement));
					if (strName.Contains(".abbrev"))
						listAbbreviatedTitles.Add(strTitle);
					else if (!listTitles.Contains(strTitle))
						listTitles.Add(strTitle);
				}
				else if (strName.StartsWith("dc.creator", StringComparison.Ordinal))
				{
					if (strValue.Length != 0 && !listAuthors.Contains(strValue))
						listAuthors.Add(strValue);
				}
				else if (strName.StartsWith("dc.subject", StringComparison.Ordinal))
				{
					// Subject names ending in ":ddc" or ":lcc" are left out of Subjects, but they
					// still go into the raw Dublin Core map.
					if (strValue.Length != 0 && !listSubjects.Contains(strValue) && !strName.EndsWith(":ddc", StringComparison.Ordinal) && !strName.EndsWith(":lcc", StringComparison.Ordinal))
						listSubjects.Add(strValue);
				}
				else if (strName == "dc.type:zenmevio-types" && string.IsNullOrEmpty(strResourceType))
				{
					// Only the first non-empty type is used. Any "text.monograph.bible.x-..."
					// value collapses to "text.monograph.bible", and the listed variant spelling
					// is mapped to "text.monograph".
					strResourceType = strValue;
					if (strResourceType.StartsWith("text.monograph.bible.x-", StringComparison.Ordinal))
						strResourceType = "text.monograph.bible";
					else if (strResourceType == "text.monogaph")
						strResourceType = "text.monograph";
				}
				else if (strName == "dc.language:iso639")
				{
					// "spa" is rewritten to "es" before parsing; values that LanguageName cannot
					// parse are dropped without notice.
					if (strValue == "spa")
						strValue = "es";
					LanguageName language;
					if (strValue.Length != 0 && LanguageName.TryCreate(strValue, out language))
						listLanguages.Add(language);
				}
				else if (strName == "dc.date")
				{
					// Repeated dates are joined, so "1990" followed by "2001" gives "1990, 2001";
					// the electronic date below works the same way.
					strPublicationDate = strPublicationDate == null ? strValue : strPublicationDate + ", " + strValue;
				}
				else if (strName == "dc.date.electronic")
				{
					strElectronicPublicationDate = strElectronicPublicationDate == null ? strValue : strElectronicPublicationDate + ", " + strValue;
				}
				else if (strName == "dc.publisher" && strValue.Length != 0 && !listPublishers.Contains(strValue))
				{
					listPublishers.Add(strValue);
				}

				// Runs for every dc-element whatever branch it took, empty values included, so the
				// Dublin Core fallback sees all of them.
				DictionaryUtility.GetOrAddValue<string, ICollection<SortableTitle>>(dictRawDublinCore, strName, () => new List<SortableTitle>()).Add(title);
			}

			// Resources with no usable type default to "text.monograph".
			if (string.IsNullOrEmpty(strResourceType))
				strResourceType = "text.monograph";

			// Get the series title.
			string strSeriesTitle = null;
			XPathNavigator navSeriesTitle = navResource.SelectSingleNode("metadata/series-title");
			if (navSeriesTitle != null && !string.IsNullOrEmpty(navSeriesTitle.Value))
				strSeriesTitle = navSeriesTitle.Value.Trim();

			// Get explicit citation fields.
			Dictionary<string, string> dictCitationFields = null;
			foreach (XPathNavigator navCitationField in navResource.Select("metadata/citation-fields/citation-field"))
			{
				// The dictionary is created only when at least one explicit field exists, so null
				// at the end tells the result to derive the fields from MARC or Dublin Core
				// instead. TryAdd keeps the first value when a field name repeats.
				if (dictCitationFields == null)
					dictCitationFields = new Dictionary<string, string>();
				DictionaryUtility.TryAdd<string, string>(dictCitationFields, navCitationField.GetAttribute("name", ""), navCitationField.Value.Trim());
			}

			// Get the MARC record; a malformed one is ignored.
			byte[] abyMarcRecord = null;
			XPathNavigator navMarcRecord = navResource.SelectSingleNode("metadata/marc-record");
			if (navMarcRecord != null && !string.IsNullOrEmpty(navMarcRecord.Value))
			{
				try
				{
					// Invalid base64 leaves the record null, and the citation fields then come
					// from Dublin Core.
					abyMarcRecord = Convert.FromBase64String(navMarcRecord.Value);
				}
				catch (FormatException)
				{
				}
			}

			// Get the description.
			var listDescription = new List<RichTextElement>();
			XPathNavigator navAbout = navResource.SelectSingleNode("metadata/about");
			if (navAbout != null)
				listDescription = ReadRichText(new XPathDocument(navAbout.ReadSubtree()));

			// Get the standard and extended copyright.
			string strCopyright = null;
			XPathNavigator navCopyright = navResource.SelectSingleNode("metadata/copyright[@type='standard']");
			if (navCopyright != null && !string.IsNullOrEmpty(navCopyright.Value))
				strCopyright = navCopyright.Value.Trim();

			var listExtendedCopyright = new List<RichTextElement>();
			XPathNavigator navExtendedCopyright = navResource.SelectSingleNode("metadata/copyright[@type='extended']");
			if (navExtendedCopyright != null)
				listExtendedCopyright = ReadRichText(new XPathDocument(navExtendedCopyright.ReadSubtree()));

			// Get the traits, including the supported linked data types.
			var listTraits = new List<string>();
			// Trait names come from the name attribute; empty names are skipped.
			foreach (XPathNavigator navTrait in navResource.Select("metadata/traits/trait"))
			{
				string strTrait = navTrait.GetAttribute("name", "");
				if (!string.IsNullOrEmpty(strTrait))
					listTraits.Add(strTrait);
			}
			foreach (XPathNavigator navLinkedDataType in navResource.Select("metadata/linked-data-types/linked-data-type"))
			{
				string strDataType = navLinkedDataType.GetAttribute("name", "");
				if (!string.IsNullOrEmpty(strDataType))
				{
					// A name containing a space ends the loop, so no linked data type after it
					// becomes a trait.
					if (strDataType.IndexOf(' ') != -1)
						break;
					string strOccurrences = navLinkedDataType.GetAttribute("occurrences", "");
					// Non-morph types, and morph types with no occurrences attribute, always get a
					// trait, e.g. "supports-bible". A morph type gets one only if it reaches the
					// minimum count.
					if (strDataType.IndexOf("morph") == -1 || string.IsNullOrEmpty(strOccurrences) || XmlConvert.ToInt32(strOccurrences) >= c_nMinimumMorphOccurences)
						listTraits.Add("supports-" + strDataType);
				}
			}

			// Get the cover image URL.
			XPathNodeIterator iterCoverImages = navResource.Select("metadata/image[@type='front-cover' and @path]");
			// Only the presence of a front-cover image is checked here; the URL is built from the
			// resource ID, not from the image path.
			Uri uriCoverImage = iterCoverImages.Count == 0 ? null : ResourceUrlUtility.GetCoverImageUrl(strResourceId);

			// Build the milestone index metadata.
			var listMilestoneIndexes = new List<IResourceMilestoneIndexMetadata>();
			// Non-headword indexes come first, deduplicated by data type name; headword indexes
			// follow, deduplicated by headword language, so the list order depends on these two
			// calls.
			listMilestoneIndexes.AddRange(EnumerableUtility.DistinctBy(
				seqMilestoneIndexes
					.Where(x => x.Kind != ResourceMilestoneIndexKind.Headword)
					.Select<ResourceMilestoneIndex, IResourceMilestoneIndexMetadata>(x => new StandardResourceMilestoneIndexMetadata
					{
						DataTypeName = x.DataTypeName,
						Priority = GetDataTypePriority(strResourceId, x.DataTypeName),
						Supersets = ConvertDataTypeReferenceSupersets(x.GetReferenceSupersets()),
					}),
				x => x.DataTypeName));
			listMilestoneIndexes.AddRange(EnumerableUtility.DistinctBy(
				seqMilestoneIndexes
					.Where(x => x.Kind == ResourceMilestoneIndexKind.Headword)
					.Select<ResourceMilestoneIndex, IResourceMilestoneIndexMetadata>(x => new StandardResourceMilestoneIndexMetadata
					{
						HeadwordLanguage = x.HeadwordLanguage,
						Priority = GetHeadwordPriority(strResourceId, x.HeadwordLanguage),
					}),
				x => x.HeadwordLanguage));

			// When no citation-field elements were found, GetCitationFields builds the citation
			// fields from the MARC record or from Dublin Core.
			return new LegacyResourceMetadata
			{
				ResourceId = strResourceId,
				Version = strVersion,
				AlternateResourceIds = listAlternateIds,
				MetadataLanguage = metadataLanguage,
				Titles = listTitles,
				AbbreviatedTitles = listAbbreviatedTitles,
				Authors = listAuthors,
				ResourceType = strResourceType,
				PublicationDate = strPublicationDate,
				ElectronicPublicationDate = strElectronicPublicationDate,
				SeriesTitle = strSeriesTitle,
				Subjects = listSubjects,
				Languages = listLanguages,
				Publishers = listPublishers,
				Traits = listTraits,
				Description = listDescription,
				Copyright = strCopyright,
				ExtendedCopyright = listExtendedCopyright,
				CoverImageUri = uriCoverImage,
				CitationFields = dictCitationFields ?? GetCitationFields(strResourceId, abyMarcRecord, dictRawDublinCore),
				MilestoneIndexes = listMilestoneIndexes,
				Owners = string.IsNullOrEmpty(strOwners) ? Enumerable.Empty<string>() : StringUtility.SplitOnWhitespace(strOwners),
				Creator = strCreator,
				InternalName = strInternalName,
			};
		}

		/// <summary>
		/// "bible" and "bible+..." types are looked up by resource ID alone; all other types are
		/// looked up by the pair (data type, resource ID). A missing entry gives 1000.
		/// </summary>
		private static int GetDataTypePriority(string strResourceId, string strDataType)
		{
			int nPriority;
			if (strDataType == "bible" || strDataType.StartsWith("bible+", StringComparison.Ordinal))
				return s_dictBibleResourceToPriority.TryGetValue(strResourceId, out nPriority) ? nPriority : 1000;

			return s_dictDataTypeResourceToPriority.TryGetValue(TupleStruct.Create(strDataType, strResourceId), out nPriority) ? nPriority : 1000;
		}

		/// <summary>
		/// Looked up by the pair (headword language, resource ID), falling back to 1000 when there
		/// is no entry.
		/// </summary>
		private static int GetHeadwordPriority(string strResourceId, LanguageName language)
		{
			int nPriority;
			return s_dictLanguageResourceToPriority.TryGetValue(TupleStruct.Create(language, strResourceId), out nPriority) ? nPriority : 1000;
		}

		/// <summary>
		/// Returns null when there is no front-cover image, when the baggage stream factory returns
		/// null, or when the bytes fail bitmap checking. The last case is logged with the ID and
		/// version read from the same document.
		/// </summary>
		public static byte[] GetCoverImage(Func<XmlReader> fnGetResourceDocumentXml, Func<string, Stream> fnGetBaggageStream)
		{
			// Load the resource document into an XPathDocument.
			XPathDocument document;
			using (var reader = fnGetResourceDocumentXml())
				document = new XPathDocument(reader);

			// Get the cover image URL.
			var nav = document.CreateNavigator().Select("zenmevio-resource/metadata/image[@type='front-cover' and @path]");
			if (nav.Count == 0)
				return null;
			// When several front covers exist, XmlMatchLanguageUtility picks one for the current
			// culture, and its path is used as the baggage name.
			var strPath = XmlMatchLanguageUtility.MatchLanguage(Culture.Current, nav).GetAttribute("path", "");

			// Get the realized cover image.
			using (var stm = fnGetBaggageStream(strPath))
			{
				if (stm == null)
					return null;
				var abyCoverImage = StreamUtility.ReadAllBytes(stm);
				string strException;
				if (!VerifyCoverImageBytes(abyCoverImage, out strException))
				{
					string strResourceId, strVersion;
					GetResourceIdAndVersion(document.CreateNavigator().SelectSingleNode("zenmevio-resource"), out strResourceId, out strVersion);
					Log.Error("Couldn't extract cover image from {0} ({1}): {2}", strResourceId, strVersion, strException);
					return null;
				}
				return abyCoverImage;
			}
		}

		/// <summary>
		/// Succeeds only when a bitmap was created and no exception was reported; on success the
		/// message is null.
		/// </summary>
		public static bool VerifyCoverImageBytes(byte[] coverImage, out string strExceptionMessage)
		{
			Exception exception;
			var bitmapCoverImage = BitmapUtility.CreateFromByteArray(coverImage, out exception);
			strExceptionMessage = (exception == null ? null : exception.Message);

			return (bitmapCoverImage != null && strExceptionMessage == null);
		}

		private static XPathNavigator GetResourceDocument(XmlReader reader)
		{
			return new XPathDocument(reader).CreateNavigator().SelectSingleNode("zenmevio-resource");
		}

		private static void GetResourceIdAndVersion(XPathNavigator navRoot, out string strResourceId, out string strVersion)
		{
			// Missing attributes give empty strings, because XPathNavigator.GetAttribute returns
			// String.Empty when an attribute is not found.
			strResourceId = navRoot.GetAttribute("guid", "");
			strVersion = navRoot.GetAttribute("version", "");
		}

		private static LanguageName GetElementLanguage(XPathNavigator nav)
		{
			// Elements with no xml:lang are treated as English.
			string strLanguage = XmlUtility.GetXmlLang(nav);
			if (string.IsNullOrEmpty(strLanguage))
				strLanguage = "en";
			return new LanguageName(strLanguage);
		}

		private static IEnumerable<string> ConvertDataTypeReferenceSupersets(IEnumerable<DataTypeReference> seqSupersets)
		{
			// A null sequence stays null; otherwise the references are turned into a list of their
			// saved string forms.
			return seqSupersets != null ? seqSupersets.Select(r => r.SaveToString()).ToList() : null;
		}

		private static IDictionary<string, string> GetCitationFields(string strResourceId, byte[] abyMarcRecord, IDictionary<string, ICollection<SortableTitle>> dictRawDublinCore)
		{
			IDictionary<string, string> dictCitationFields = null;
			// A MARC conversion that returns null is logged as malformed, and the Dublin Core map
			// is then used just as when no MARC record exists.
			if (abyMarcRecord != null)
			{
				dictCitationFields = MetadataUtility.ConvertMarcRecordToCitationFields(abyMarcRecord, MetadataUtilityCitationLength.Full);
				if (dictCitationFields == null)
					Log.Warn("Malformed MARC record for resource: {0}.", strResourceId);
			}

			if (dictCitationFields == null)
				dictCitationFields = MetadataUtility.ConvertDublinCoreToCitationFields(dictRawDublinCore);

			return dictCitationFields;
		}

		private static List<RichTextElement> ReadRichText(IXPathNavigable document)
		{
			// Each child node of the copied element is converted to rich text with paragraphs as
			// the top level. Children whose conversion throws NotSupportedException are skipped.
			var listRichTextElements = new List<RichTextElement>();
			if (document != null)
			{
				using (XmlReader reader = document.CreateNavigator().ReadSubtree())
				{
					// Moves onto the copied element so that its xml:lang can be read before the
					// children are visited.
					reader.Read();
					string strAboutLanguage = XmlUtility.GetXmlLang(reader);
					var settings = new Ldls3XhtmlToRichTextSettings { TopLevel = RichTextTopLevel.Paragraph };
					XmlUtility.ForEachChildNode(reader, xrChild =>
					{
						try
						{
							var listElements = new List<RichTextElement>(Ldls3XhtmlToRichText.Convert(xrChild, settings));
							var content = listElements[0] as RichTextContent;
							// Only the first converted element takes on the parent's language, and
							// only when it is content with no language of its own.
							if (strAboutLanguage != null && content != null && !content.Language.HasValue)
								content.Language = LanguageName.TryCreate(strAboutLanguage);
							listRichTextElements.AddRange(listElements);
						}
						catch (NotSupportedException)
						{
						}
					});
				}
			}
			return listRichTextElements;
		}
	}
}
