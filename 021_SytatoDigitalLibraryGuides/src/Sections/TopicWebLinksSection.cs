/*
 * Builds a guide section for topic keys that lists the topic's web links and, when the topic is
 * marked for one, a link to its reading list. DoWork runs as an iterator of async actions. It
 * reads the section's key and services on the calling context, then moves to the thread pool to
 * query a topics service for an Atom feed and parse its wiki content. Finally it switches back to
 * the synchronization context to publish WebLinks and HasContent. FindWebLinksSection and
 * ExtractLinksFromRichText turn the wiki text into one indented paragraph per link.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Sytato.DataTypes.Specific;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Sytato.Utility.WikiParser;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>Provides information for a guide section.</summary>
	[ObjectiveCVisible]
    public class TopicWebLinksSection : GuideSection
    {
        private const string c_queryBase = "https://topics.example/query.aspx";

        /// <summary>
        /// Holds the WebLinks property name, which the static constructor assigns; the setter
        /// passes it to SetPropertyField to identify the changed property.
        /// </summary>
        public static readonly string WebLinksProperty = null;

        /// <summary>
        /// Both dependencies are required, and OnCopy passes them on to the copy; a null for either
        /// throws ArgumentNullException before any field is set.
        /// </summary>
        public TopicWebLinksSection(IHttpWebRequestFactory webRequestFactory, IGuideServices services)
        {
            if (webRequestFactory == null)
            {
                throw new ArgumentNullException("webRequestFactory");
            }

            if (services == null)
            {
                throw new ArgumentNullException("services");
            }

            m_webRequestFactory = webRequestFactory;
            m_services = services;
        }

        public override string Name
        {
            get
            {
                return "TopicWebLinks";
            }
        }

        /// <summary>Gets the title.</summary>
        public override string Title
        {
            get
            {
                return OurResources.GuidePanelTopicWebLinksSectionTitle;
            }
        }

        /// <summary>Gets the description.</summary>
        public override string Description
        {
            get
            {
                return OurResources.GuidePanelTopicWebLinksSectionDescription;
            }
        }

        /// <summary>Gets the sorting title.</summary>
        public override string SortTitle
        {
            get
            {
                return OurResources.GuidePanelTopicWebLinksSectionDescription;
            }
        }

        public override int Version
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Null until DoWork completes or after Clear. Every read calls VerifyAccess, and DoWork
        /// sets the value only after returning to the synchronization context.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<RichTextElement> WebLinks
        {
            get
            {
                VerifyAccess();
                return m_webLinksRichText;
            }
            private set
            {
                SetPropertyField(WebLinksProperty, value, ref m_webLinksRichText);
            }
        }

        /// <summary>
        /// Accepts only Topic keys; DoWork casts every key's reference to
        /// BibleKnowledgebaseReference.
        /// </summary>
        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            return kind == GuideKeyKind.Topic;
        }

        protected override GuideSection OnCopy()
        {
            return new TopicWebLinksSection(m_webRequestFactory, m_services);
        }

        protected override void Clear()
        {
            WebLinks = null;
        }

        /// <summary>
        /// Puts the section heading built from Title and Subtitle ahead of the stored link
        /// elements.
        /// </summary>
        protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
        {
            List<RichTextElement> elements = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));
            elements.AddRange(m_webLinksRichText);
            return elements.ToReadOnlyCollection();
        }

        protected override IEnumerable<AsyncAction> OnStartWork()
        {
            return DoWork(this);
        }

        private static IEnumerable<AsyncAction> DoWork(TopicWebLinksSection section)
        {
            // The working scope is disposed when the iterator ends, including the early yield
            // break after a parse failure.
            using var scope = section.StartWorking();

            // Declared before the callback so the lambda captures the variable; an XML error logs
            // the URI assigned further down.
            var uriQuery = (Uri)null;
            // Malformed XML is logged and becomes a null result instead of an exception.
            var callback = (Func<Stream, XElement>)(stream =>
            {
                try
                {
                    return XElement.Load(stream);
                }
                catch (XmlException ex)
                {
                    ApplicationUtility.LogException(ex, "XML parsing error reading '{0}'.", uriQuery);
                    return null;
                }
            });

            var webRequestFactory = section.m_webRequestFactory;
            var resourceLists = section.m_services.ResourceLists;

            var key = section.Key;
            // Any reference type other than BibleKnowledgebaseReference makes this cast throw
            // InvalidCastException.
            var reference = (BibleKnowledgebaseReference)key.Reference;

            yield return AsyncActions.SwitchToThreadPool;

            // The service is the appSettings TopicsQueryUri when set.
            var builder = new UriBuilder(ConfigurationUtility.GetUri("TopicsQueryUri") ?? new Uri(c_queryBase));
            // The escaped reference value becomes an lcv_id query that asks for Atom output with
            // wiki content.
            builder.AppendQuery(StringUtility.FormatInvariant("query=[[lcv_id::{0}]]&format=atom&content=wiki", Uri.EscapeDataString(reference.Value)));
			uriQuery = builder.Uri;

            Log.Info("Connecting to '{0}'.", uriQuery);

            var request = webRequestFactory.CreateHttpWebRequest(uriQuery);

            var webResponseAction = AsyncActions.WaitForWebResponse(request);
            yield return webResponseAction;

            // A null here means the XML could not be parsed, so WebLinks and HasContent keep their
            // previous values.
            var alpha = webResponseAction.ReadResponseStream(callback);
            if (alpha == null)
            {
                yield break;
            }

            // Standard Atom namespace. Only the first content element under an entry is read; if
            // there is none, content stays null and the section ends up empty.
            var xNamespace = XNamespace.Get("http://www.w3.org/2005/Atom");
            var content = (string)alpha.Descendants(xNamespace + "entry").Descendants(xNamespace + "content").FirstOrDefault();

            List<RichTextElement> richTextList = new List<RichTextElement>();

            if (content != null)
            {
                // If no links come out of the web-links part of the wiki text, neither the bold
                // header nor any link paragraph is added.
                var webLinks = ExtractLinksFromRichText(FindWebLinksSection(content)).ToReadOnlyCollection();
                if (webLinks.Count > 0)
                {
                    using (richTextList.AddScopedElement(new RichTextParagraph() { Margin = new RichTextFrameThickness(0.0, 0.0, 0.0, 4) }))
                    {
                        richTextList.Add(new RichTextRun() { Text = OurResources.GuidePanelTopicWebLinksHeader, FontBold = true });
                    }

                    richTextList.AddRange(webLinks);
                }

                // The reading-list paragraph depends only on this marker, not on whether any web
                // links were found.
                if (HasReadingList(content))
                {
                    // The first href on an entry's link element is used; if it is missing or not
                    // absolute, the reading-list paragraph is skipped.
                    var hrefString = (string)alpha.Descendants(xNamespace + "entry").Descendants(xNamespace + "link").Attributes("href").FirstOrDefault();

                    Uri hrefUri;
                    if (hrefString != null && Uri.TryCreate(hrefString, UriKind.Absolute, out hrefUri))
                    {
                        // The href path without its leading slash becomes the q parameter, so a
                        // LocalPath of /Grace gives q=Grace.
                        var readingListUriBuilder = LorvinixUri.Build("lorvinix4", "ReadingLists", new KeyValuePair<string, string>[] { new KeyValuePair<string, string>("q", hrefUri.LocalPath.Substring(1)) }).Uri;

                        // Reading list data url
                        using (richTextList.AddScopedElement(new RichTextParagraph() { Margin = new RichTextFrameThickness(0.0, 8, 0.0, 0.0) }))
                        {
                            // The label must hold the %READING-LIST% placeholder exactly once,
                            // giving two pieces around the link, or Verify.IsTrue fails. Empty
                            // pieces are skipped so that no blank italic runs are added.
                            var strings = OurResources.GuidePanelTopicWebLinksSectionReadingListLabel.Split(new string[] { "%READING-LIST%" }, StringSplitOptions.None);
                            Verify.IsTrue(strings.Length == 2);

                            if (strings[0].Length != 0)
                            {
                                richTextList.Add(new RichTextRun() { Text = strings[0], FontItalic = true });
                            }

                            using (richTextList.AddScopedElement(new RichTextUriLink() { Uri = readingListUriBuilder }))
                            {
                                richTextList.Add(new RichTextRun() { Text = key.Render(resourceLists) });
                            }

                            if (strings[1].Length != 0)
                            {
                                richTextList.Add(new RichTextRun() { Text = strings[1], FontItalic = true });
                            }
                        }
                    }
                }
            }

            // HasContent is true only when at least one element was produced.
            yield return AsyncActions.SwitchToSyncContext;
            section.WebLinks = richTextList.ToReadOnlyCollection();
            section.HasContent = richTextList.Count != 0;
        }

        /// <summary>
        /// Wiki headings are lines that start with '!'. The first heading matching the web-links
        /// pattern is chosen. Its body runs from the end of that line to the start of the next
        /// heading of any level, or to the end of the text. In '! Intro\nA\n!! Web Links\nB\n!
        /// More' the body is '\nB\n'. When no heading matches, the method returns an empty
        /// collection rather than null.
        /// </summary>
        private static ReadOnlyCollection<RichTextElement> FindWebLinksSection(string content)
        {
            string match = null;

            var matches = s_reSection.Matches(content);
            for (var i = 0; i < matches.Count; i++)
            {
                var m = matches[i];
                if (s_webLinksSection.IsMatch(m.Value))
                {
                    int start = m.Index + m.Length;
                    int end = i + 1 < matches.Count ? matches[i + 1].Index : content.Length;
                    match = content.Substring(start, end - start);
                    break;
                }
            }

            ReadOnlyCollection<RichTextElement> c = null;

            if (match != null)
            {
                using (TextReader reader = new StringReader(match))
                {
                    using (var writer = new RichTextWikiPageWriter())
                    {
                        var parser = WikiStandardTypes.CreatePageParser();
                        parser.ParsePage(reader, writer);
                        c = writer.Elements;
                    }
                }
            }

            return c ?? ListUtility.CreateReadOnlyCollection<RichTextElement>();
        }

        /// <summary>
        /// Keeps only links from a flat stream of start and end elements and drops everything else.
        /// A link start sets the depth to 1. Each start inside the link raises the depth and each
        /// end lowers it, and the elements in between are collected. When the link's own end brings
        /// the depth to 0, the collected elements are flattened to plain text. The text is emitted
        /// as one run inside the original link start, in a paragraph indented by 8. A bold start
        /// inside a link takes the depth to 2, and its end brings it back to 1.
        /// </summary>
        private static IEnumerable<RichTextElement> ExtractLinksFromRichText(IEnumerable<RichTextElement> richText)
        {
            if (richText != null)
            {
                bool processLinks = false;
                int uriLinkDepth = -1;
                RichTextElement currentLinkStart = null;
                List<RichTextElement> link = null;

                foreach (var element in richText)
                {
                    if (processLinks)
                    {
                        if (element.IsStart) { ++uriLinkDepth; }
                        if (element.IsEnd) { --uriLinkDepth; }
                        if (uriLinkDepth == 0)
                        {
                            var linkText = RichTextToPlainText.Convert(link);
                            var modifiedLink = new List<RichTextElement>();

                            using (modifiedLink.AddScopedElement(new RichTextParagraph() { Margin = new RichTextFrameThickness(8, 0.0, 0.0, 0.0) }))
                            using (modifiedLink.AddScopedElement(currentLinkStart))
                            {
                                modifiedLink.Add(new RichTextRun() { Text = linkText });
                            }

                            foreach (var l in modifiedLink)
                            {
                                yield return l;
                            }

                            link = null;
                            processLinks = false;
                            uriLinkDepth = -1;
                        }
                        else
                        {
                            link.Add(element);
                        }
                    }
                    else if (element.IsLink())
                    {
                        processLinks = true;
                        currentLinkStart = element;
                        link = new List<RichTextElement>();
                        uriLinkDepth = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive substring test for the readinglist marker in the wiki text.
        /// </summary>
        private static bool HasReadingList(string content)
        {
            return content.Contains("{{?set section::readinglist}}");
        }

        private readonly IHttpWebRequestFactory m_webRequestFactory;
        private readonly IGuideServices m_services;
        private System.Collections.ObjectModel.ReadOnlyCollection<RichTextElement> m_webLinksRichText;

        /// <summary>
        /// Multiline makes ^ and $ match at each line, so s_reSection finds every heading line.
        /// s_webLinksSection tests a single heading for '!' marks, whitespace, Web, whitespace and
        /// Links, ignoring case.
        /// </summary>
        static TopicWebLinksSection()
        {
            WebLinksProperty = ExpressionUtility.GetPropertyName((TopicWebLinksSection x) => x.WebLinks);
            s_reSection = new Regex(@"^[!]+.*$", RegexOptions.Multiline);
            s_webLinksSection = new Regex(@"^[!]+\sWeb\sLinks.*$", RegexOptions.IgnoreCase);
        }

        private static readonly Regex s_reSection;
        private static readonly Regex s_webLinksSection;

        private static readonly Logger Log = LogManager.GetLogger("TopicWebLinksSection");
    }
}
