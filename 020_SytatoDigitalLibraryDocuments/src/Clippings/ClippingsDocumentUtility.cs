/*
 * Exports a clippings document as an indented XML file of excerpts in the user's Personal folder.
 * It also provides helpers for citations, page milestones and text search over clippings.
 * SaveAsExcerptResourceXml builds a file name from the document title. For each clipping whose
 * resource opens, it writes the title, the Bible references detected in its tags, the content and,
 * when the catalog holds citation fields, a citation. Citations come from the catalog's resource
 * info, narrowed to the clipping's start and end positions, and are rendered inline in the current
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;
using System.Xml;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Citations;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Clippings
{
    public static class ClippingsDocumentUtility
    {
        /// <summary>
        /// Returns the full path of the written file, replacing any file of the same name.
        /// </summary>
        public static string SaveAsExcerptResourceXml(this ClippingsDocument doc, ResourceManager resourceManager, LibraryCatalog libraryCatalog,
                                                      RichTextSerializer serializer)
        {
            FileInfo fileInfo = GetExcerptResourceXmlFileInfo(doc);
            // The delete matters because FileInfo.OpenWrite does not truncate, so a shorter new
            // export would otherwise leave trailing bytes of the old file.
            if (fileInfo.Exists)
                fileInfo.Delete();

            // CloseOutput is false, so the stream is closed by its own using block, after the
            // scoped document has ended and the writer has been disposed.
            using (Stream stream = fileInfo.OpenWrite())
            using (XmlWriter xmlWriter = XmlWriter.Create(stream, new XmlWriterSettings { CloseOutput = false, Indent = true, IndentChars = "\t" }))
            using (XmlWriterUtility.WriteScopedDocument(xmlWriter))
            {
                using (XmlWriterUtility.WriteScopedElement(xmlWriter, "excerpts"))
                {
                    foreach (Clipping clipping in doc.Clippings)
                    {
                        // This info is fetched with Properties only and serves just to decide
                        // below whether a citation element is written.
                        var resInfo = libraryCatalog.GetResourceInfo(clipping.ResourceId, new ResourceFieldSet(new[] { ResourceField.Properties }));
                        Resource res;
                        // The resource stays open only while its excerpt is written. A clipping
                        // whose resource cannot be opened is skipped and gets no excerpt element
                        // at all.
                        using (resourceManager.OpenResource(clipping.ResourceId, out res))
                        {
                            if (res == null)
                                continue;

                            using (XmlWriterUtility.WriteScopedElement(xmlWriter, "excerpt", "resourceid", clipping.ResourceId, "start-position", clipping.StartPosition, "end-position", clipping.EndPosition))
                            {
                                using (XmlWriterUtility.WriteScopedElement(xmlWriter, "title", "format", "richtext"))
                                    serializer.WriteRichTextToXml(clipping.Title, xmlWriter);
                                using (XmlWriterUtility.WriteScopedElement(xmlWriter, "references"))
                                {
                                    // Write the Tags as references.
                                    List<DataTypeReference> lstReferences = new List<DataTypeReference>();
                                    DataTypeFormatInfo formatInfo = CommonDataTypes.Bible.CurrentCultureFormatInfo;
                                    // Each tag may yield zero or more references, parsed with the
                                    // current culture's Bible format.
                                    foreach (var tag in clipping.Tags)
                                        lstReferences.AddRange(from parsedRef in formatInfo.DetectReferences(tag) select parsedRef.Reference);
                                    // Null references are dropped, and duplicates, keyed on the
                                    // reference itself, are written once, so two tags naming the
                                    // same passage give one element.
                                    foreach (var dataTypeReference in EnumerableUtility.DistinctBy(from r in lstReferences where r != null select r, reference => reference))
                                        XmlWriterUtility.WriteElement(xmlWriter, "reference", "value", DataTypeUtility.ConvertToRenderedAttribute(dataTypeReference));
                                }
                                using (XmlWriterUtility.WriteScopedElement(xmlWriter, "content", "format", "richtext"))
                                    serializer.WriteRichTextToXml(clipping.Content, xmlWriter);
                                // The citation is written only when resource info exists and
                                // carries citation fields. GetClippingCitation queries the catalog
                                // again, adding TitleJson.
                                if (resInfo != null)
                                {
                                    if (resInfo.Value.CitationFields != null)
                                    {
                                        using (XmlWriterUtility.WriteScopedElement(xmlWriter, "citation", "format", "richtext"))
                                            serializer.WriteRichTextToXml(GetClippingCitation(libraryCatalog, res, clipping), xmlWriter);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return fileInfo.FullName;
        }

        /// <summary>
        /// Get the citation for this Clipping.
        /// </summary>
        /// <param name="clipping">The clipping.</param>
        public static ReadOnlyCollection<RichTextElement> GetClippingCitation(LibraryCatalog libraryCatalog, ResourceManager resourceManager, Clipping clipping)
        {
            // If the resource cannot be opened, an empty collection is returned rather than null.
            Resource resource = resourceManager.OpenResource(clipping.ResourceId);
            if (resource == null)
                return ListUtility.CreateReadOnlyCollection<RichTextElement>();

            return GetClippingCitation(libraryCatalog, resource, clipping);
        }

        public static ReadOnlyCollection<RichTextElement> GetClippingCitation(LibraryCatalog libraryCatalog, Resource resource, Clipping clipping)
        {
            var resInfo = libraryCatalog.GetResourceInfo(clipping.ResourceId, new ResourceFieldSet(new[] { ResourceField.Properties, ResourceField.TitleJson })).Value;
            IDictionary<string, string> dictCitationFields = CitationUtility.CitationFieldsFromResourceInfo(resInfo).ToDictionary(kv => kv.Key, kv => kv.Value);
            // Unset positions stay null, so GetActiveCitationFields receives whatever part of the
            // range is known.
            ResourcePosition startPosition = clipping.StartPosition != null ? ResourceUtility.TryLoadPosition(resource, clipping.StartPosition) : null;
            ResourcePosition endPosition = clipping.EndPosition != null ? ResourceUtility.TryLoadPosition(resource, clipping.EndPosition) : null;
            // Limits the fields to those in effect over the clipping's range before rendering.
            dictCitationFields = CitationUtility.GetActiveCitationFields(dictCitationFields, resource, startPosition, endPosition);
            return GetRenderedCitationAsRichText(dictCitationFields);
        }

        /// <summary>
        /// Load the Milestones for this Clipping.
        /// </summary>
        /// <param name="resource">The Resource this Clipping belongs to</param>
        /// <param name="clipping">The Clipping</param>
        public static ResourceMilestoneRange LoadClippingMilestones(Resource resource, Clipping clipping)
        {
            if (resource == null)
                throw new ArgumentNullException("resource");
            if (clipping == null)
                throw new ArgumentNullException("clipping");

            // Unlike the end position, the start position is loaded with no null check on the
            // clipping's value.
            ResourcePosition startPosition = ResourceUtility.TryLoadPosition(resource, clipping.StartPosition);
            ResourcePosition endPosition = (clipping.EndPosition != null) ? ResourceUtility.TryLoadPosition(resource, clipping.EndPosition) : null;

            // Takes the first implied-milestone index with a page-based data type
            // (volume-number-page, volume-page or page). If none matches, a null index is passed
            // on.
            ResourceMilestoneIndex index = resource.MilestoneIndexes.FirstOrDefault(
                delegate(ResourceMilestoneIndex idx)
                {
                    return idx.MilestoneKind == ResourceMilestoneKind.ImpliedMilestone &&
                        (idx.DataType is Sytato.DataTypes.Specific.VolumeNumberPageDataType || idx.DataType is Sytato.DataTypes.Specific.VolumePageDataType || idx.DataType is Sytato.DataTypes.Specific.PageDataType);
                });
            // The Closest fallback is used when no milestone sits exactly at the positions.
            return ResourceUtility.LoadMilestonesFromIndex(index, resource, startPosition, endPosition, ResourceMilestoneFallback.Closest);
        }

        /// <summary>
        /// Convert this RichText to PlainText and see if the PlainText has the SearchString
        /// </summary>
        /// <param name="seqRichText"></param>
        /// <param name="strText"></param>
        public static bool RichTextContainsText(IEnumerable<RichTextElement> seqRichText, string strText)
        {
            // Flattening to plain text lets a match span formatting runs.
            String strPlainText = RichTextToPlainText.Convert(seqRichText);
            return PlainTextContainsText(strPlainText, strText);
        }

        /// <summary>
        /// See if this string contains the SearchString
        /// </summary>
        /// <param name="strSourceText"></param>
        /// <param name="strFindText"></param>
        public static bool PlainTextContainsText(String strSourceText, String strFindText)
        {
            CompareInfo compareInfo = Culture.Current.FormatCultureInfo.CompareInfo;
            // The comparison uses the format culture's rules, ignoring only case, so "Grace" is
            // found in "amazing grace". An empty find text gives index 0 and so counts as found.
            return compareInfo.IndexOf(strSourceText, strFindText, CompareOptions.IgnoreCase) >= 0;
        }

        private static FileInfo GetExcerptResourceXmlFileInfo(ClippingsDocument doc)
        {
            FileInfo fileInfo;

            // Strip illegal file chars from the title
            Regex regEx = new Regex("[" + Regex.Escape(StringUtility.Join(Path.GetInvalidFileNameChars().ToStrings())) + "]");
            // Each invalid file-name character becomes "_". On Windows, for example, "Notes: Day
            // 1" becomes "Notes_ Day 1".
            string strTitle = regEx.Replace(doc.Title, "_");

            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            try
            {
                fileInfo = new FileInfo(Path.Combine(path, strTitle + ".xml"));
            }
            catch (PathTooLongException)
            {
                // The title is cut to 250 minus the folder length. For a 40-character folder it
                // keeps 210 characters, giving 40 + 1 + 210 + 4 = 255 with the separator and
                // ".xml".
                strTitle = strTitle.Substring(0, 250 - path.Length);
                fileInfo = new FileInfo(Path.Combine(path, strTitle + ".xml"));
            }
            return fileInfo;
        }

        static ReadOnlyCollection<RichTextElement> GetRenderedCitationAsRichText(IDictionary<String, String> dictCitationFields)
        {
            // Null fields give a null result, unlike the empty collection returned by the
            // ResourceManager overload.
            if (dictCitationFields == null)
                return null;

            var culture = Culture.Current;
            // A null format id requests the default citation format.
            var formatManager = CitationFormatManager.GetFormatOrDefault(null);
            return formatManager.RenderCitation(CitationStyle.Inline, dictCitationFields, culture);
        }
    }
}
