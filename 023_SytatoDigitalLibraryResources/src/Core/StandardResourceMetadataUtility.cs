using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Sytato.DigitalLibrary.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Core
{
    public static class StandardResourceMetadataUtility
    {
        /// <summary>
        /// Only the reader is null-checked; strResourceId is copied into the result unchanged, even
        /// when null or empty.
        /// </summary>
        public static StandardResourceMetadata MetadataFromXmlReader(string strResourceId, XmlReader xmlReader)
        {
            if (xmlReader == null)
                throw new ArgumentNullException("xmlReader");

            // Reads the reader to the end; malformed XML surfaces here as an XmlException before
            // any metadata is examined.
            var docResource = XDocument.Load(xmlReader);
            Verify.IsNotNull(docResource);
            return MetadataFromXml(strResourceId, docResource);
        }

        public static StandardResourceMetadata MetadataFromXml(string strResourceId, XDocument docResource)
        {
            if (docResource == null)
                throw new ArgumentNullException("docResource");

            // XContainer.Element only looks at direct children, so the metadata element must be
            // the document root or a direct child of a resource root element.
            var elemParent = FindMetadataElementContainer(docResource);

            XNamespace resourceMetadataNamespace = XNamespace.Get("http://sytato.net/schemas/metadata");
            var elemMetadata = elemParent.Element(resourceMetadataNamespace + "metadata");
            Verify.IsNotNull(elemMetadata);
            // A missing metadata element in the metadata namespace is reported as an
            // ArgumentException against docResource.
            if (elemMetadata == null)
                throw new ArgumentException("bad Xml schema", "docResource");

            // The string casts yield null when an element or attribute is absent, so missing
            // scalar fields stay null; list fields yield an empty sequence when their wrapper
            // element is absent.
            var metadata = new StandardResourceMetadata
            {
                ResourceId = strResourceId,
                Version = (string)elemMetadata.Attribute("version"),
                MetadataLanguage = new LanguageName(XmlUtility.GetXmlLang(elemMetadata)),
                AlternateResourceIds = GetNestedElementStrings(elemMetadata, resourceMetadataNamespace, "alternate-id"),
                Titles = GetNestedElementStrings(elemMetadata, resourceMetadataNamespace, "title"),
                AbbreviatedTitles =
                    GetNestedElementStrings(elemMetadata, resourceMetadataNamespace,
                                            "abbreviated-title"),
                Authors = GetNestedElementStrings(elemMetadata, resourceMetadataNamespace, "author"),
                ResourceType = (string)elemMetadata.Element(resourceMetadataNamespace + "type"),
                Category = (string)elemMetadata.Element(resourceMetadataNamespace + "category"),
                PublicationDate = (string)elemMetadata.Element(resourceMetadataNamespace + "date"),
                ElectronicPublicationDate = (string)elemMetadata.Element(resourceMetadataNamespace + "electronic-date"),
                SeriesTitle = (string)elemMetadata.Element(resourceMetadataNamespace + "series"),
                Subjects = GetNestedElementStrings(elemMetadata, resourceMetadataNamespace, "subject"),
                Languages =
                    GetNestedElementStrings(elemMetadata, resourceMetadataNamespace, "language")
                        .Select(l => new LanguageName(l)),
                Publishers = GetNestedElementStrings(elemMetadata, resourceMetadataNamespace, "publisher"),
                Traits = GetNestedElementStrings(elemMetadata, resourceMetadataNamespace, "trait"),
                Copyright = (string)elemMetadata.Element(resourceMetadataNamespace + "copyright"),
            };

            // Description is optional; when it is absent the property is left at its default,
            // which MergeMetadata then treats as missing.
            var elemDescription = elemMetadata.Element(resourceMetadataNamespace + "description");
            if (elemDescription != null)
            {
                // The reader is disposed after the serializer has consumed it.
                using (var readerDescription = elemDescription.CreateReader())
                {
                    // A fresh element reader starts before any node, so MoveToContent positions it
                    // on the description element itself, letting the serializer read that
                    // element's child nodes.
                    readerDescription.MoveToContent();
                    metadata.Description =
                        DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(readerDescription);
                }
            }

            // Read the same way as the description: optional, and parsed as rich text from the
            // element's children.
            var elemExtendedCopyright = elemMetadata.Element(resourceMetadataNamespace + "extended-copyright");
            if (elemExtendedCopyright != null)
            {
                using (var readerExtendedCopyright = elemExtendedCopyright.CreateReader())
                {
                    readerExtendedCopyright.MoveToContent();
                    metadata.ExtendedCopyright =
                        DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(readerExtendedCopyright);
                }
            }

            var elemCoverImage = elemMetadata.Element(resourceMetadataNamespace + "cover-image");
            if (elemCoverImage != null)
            {
                // Only the url attribute is used; a cover-image element without it leaves
                // CoverImageUri unset.
                var strCoverImageUri = (string)elemCoverImage.Attribute("url");
                if (strCoverImageUri != null)
                {
                    // The string constructor of Uri needs an absolute URI, so a relative or
                    // malformed url throws UriFormatException and aborts the whole parse.
                    metadata.CoverImageUri = new Uri(strCoverImageUri);
                }
            }

            var elemCitationFields = elemMetadata.Element(resourceMetadataNamespace + "citation-fields");
            if (elemCitationFields != null)
            {
                // Each citation-field maps its unqualified name attribute to its text content; an
                // empty container still produces an empty dictionary rather than leaving the
                // property unset.
                metadata.CitationFields = elemCitationFields.Elements(resourceMetadataNamespace + "citation-field")
                                            .Select(e => new KeyValuePair<string, string>((string)e.Attribute("name"), (string)e))
                                            .ToDictionary();
            }

            var elemMilestones = elemMetadata.Element(resourceMetadataNamespace + "milestone-indexes");
            if (elemMilestones != null)
            {
                var milestones = new List<IResourceMilestoneIndexMetadata>();
                // Each milestone-index becomes one entry, kept in document order.
                foreach (var elemMilestone in elemMilestones.Elements(resourceMetadataNamespace + "milestone-index"))
                {
                    var strDataTypeName = (string)elemMilestone.Attribute("data-type");
                    var strHeadwordLanguageName = (string) elemMilestone.Attribute("language");
                    // A milestone index is expected to carry exactly one of data-type or language,
                    // never both and never neither.
                    Verify.IsTrue(strDataTypeName != null ^ strHeadwordLanguageName != null);
                    StandardResourceMilestoneIndexMetadata imiPriority;
                    // When data-type is present it decides the kind of index; language is read
                    // only otherwise.
                    if (strDataTypeName != null)
                    {
                        imiPriority = new StandardResourceMilestoneIndexMetadata
                                          {
                                              DataTypeName = strDataTypeName,
                                          };
                    }
                    else
                    {
                        imiPriority = new StandardResourceMilestoneIndexMetadata
                                          {
                                              HeadwordLanguage = new LanguageName(strHeadwordLanguageName)
                                          };
                    }
                    // The explicit int conversion throws ArgumentNullException when priority is
                    // missing and FormatException when it is not an integer.
                    imiPriority.Priority = (int)elemMilestone.Attribute("priority");
                    var strSupersets = (string)elemMilestone.Attribute("supersets");
                    if (strSupersets != null)
                    {
                        // Splits on single spaces, so "a b" gives ["a", "b"] while "a  b" also
                        // gives an empty entry between them.
                        imiPriority.Supersets = strSupersets.Split(' ');
                    }
                    milestones.Add(imiPriority);
                }
                // Assigned only when the milestone-indexes container exists; otherwise
                // MilestoneIndexes keeps its default.
                metadata.MilestoneIndexes = milestones;
            }
            return metadata;
        }

        /// <summary>
        /// With no default object the priority object is returned as-is, not copied; a null
        /// priority with a non-null default throws NullReferenceException on the first property
        /// read.
        /// </summary>
        public static StandardResourceMetadata MergeMetadata(StandardResourceMetadata metadataPriority,
                                                             StandardResourceMetadata metadataDefault)
        {
            if (metadataDefault == null)
                return metadataPriority;

            // Every field is chosen whole from one side, never combined. For example, priority
            // Titles empty and default Titles ["A"] gives ["A"], while priority ["B"] gives ["B"]
            // and drops ["A"]. MetadataLanguage treats LanguageName.Neutral as unset, and
            // CoverImageUri falls back only when null.
            var metadataMerge = new StandardResourceMetadata
            {
                ResourceId = ChooseString(metadataPriority.ResourceId, metadataDefault.ResourceId),
                AlternateResourceIds =
                    ChooseCollection(metadataPriority.AlternateResourceIds, metadataDefault.AlternateResourceIds),
                Version = ChooseString(metadataPriority.Version, metadataDefault.Version),
                MetadataLanguage = metadataPriority.MetadataLanguage != LanguageName.Neutral
                                        ? metadataPriority.MetadataLanguage
                                        : metadataDefault.MetadataLanguage,
                Titles = ChooseCollection(metadataPriority.Titles, metadataDefault.Titles),
                AbbreviatedTitles =
                    ChooseCollection(metadataPriority.AbbreviatedTitles, metadataDefault.AbbreviatedTitles),
                Authors = ChooseCollection(metadataPriority.Authors, metadataDefault.Authors),
                ResourceType = ChooseString(metadataPriority.ResourceType, metadataDefault.ResourceType),
                Category = ChooseString(metadataPriority.Category, metadataDefault.Category),
                PublicationDate = ChooseString(metadataPriority.PublicationDate, metadataDefault.PublicationDate),
                ElectronicPublicationDate =
                    ChooseString(metadataPriority.ElectronicPublicationDate,
                                 metadataDefault.ElectronicPublicationDate),
                SeriesTitle = ChooseString(metadataPriority.SeriesTitle, metadataDefault.SeriesTitle),
                Subjects = ChooseCollection(metadataPriority.Subjects, metadataDefault.Subjects),
                Languages = ChooseCollection(metadataPriority.Languages, metadataDefault.Languages),
                Publishers = ChooseCollection(metadataPriority.Publishers, metadataDefault.Publishers),
                Traits = ChooseCollection(metadataPriority.Traits, metadataDefault.Traits),
                Description = ChooseCollection(metadataPriority.Description, metadataDefault.Description),
                Copyright = ChooseString(metadataPriority.Copyright, metadataDefault.Copyright),
                ExtendedCopyright =
                    ChooseCollection(metadataPriority.ExtendedCopyright, metadataDefault.ExtendedCopyright),
                CoverImageUri = metadataPriority.CoverImageUri ?? metadataDefault.CoverImageUri,
                CitationFields = !metadataPriority.CitationFields.IsNullOrEmpty() ? metadataPriority.CitationFields : metadataDefault.CitationFields,
                MilestoneIndexes = ChooseCollection(metadataPriority.MilestoneIndexes, metadataDefault.MilestoneIndexes)
            };

            return metadataMerge;
        }

        /// <summary>
        /// An empty string counts as missing just like null, so "" in the priority object never
        /// hides a default value.
        /// </summary>
        private static string ChooseString(string str1, string str2)
        {
            return StringUtility.IsNullOrEmpty(str1) ? str2 : str1;
        }

        /// <summary>
        /// The first sequence wins if it has at least one element.
        /// </summary>
        private static IEnumerable<T> ChooseCollection<T>(IEnumerable<T> seq1, IEnumerable<T> seq2)
        {
            return EnumerableUtility.IsNullOrEmpty(seq1) ? seq2 : seq1;
        }

        /// <summary>
        /// Looks only at the direct children of the container.
        /// </summary>
        private static XContainer FindMetadataElementContainer(XContainer doc)
        {
            XNamespace nsResource = XNamespace.Get("http://sytato.net/schemas/resource");
            var resourceElem = doc.Element(nsResource + "resource");
            return resourceElem ?? doc;
        }

        /// <summary>
        /// NOTE: These elements must be wrapped in an element like so: parent/s/parent
        /// </summary>
        private static IEnumerable<string> GetNestedElementStrings(XContainer elemParent, XNamespace ns, string strElementName)
        {
            // The wrapper element name is the item name with "s" appended, so "title" is read from
            // "titles" and "alternate-id" from "alternate-ids". A missing wrapper yields an empty
            // sequence, not null, and only direct children with the exact item name are returned.
            var nestedParent = elemParent.Element(ns + strElementName + "s");
            if (nestedParent != null)
            {
                foreach (var elem in nestedParent.Elements(ns + strElementName))
                {
                    yield return (string)elem;
                }
            }
        }
    }
}
