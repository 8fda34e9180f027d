/*
 * Exposes a clause-visualization library resource by turning per-article XML into graph models
 * (nodes, titles, separators and edges) that a WPF display draws. The resource wraps a
 * ClauseVisualizerResourceCore that supplies article XML, index XML, baggage streams and index
 * managers; most reads of it run inside a KeepAliveScope on this resource. Node text comes from
 * GetTextForNode, and GetDataForNode wraps that text in alternate-language and reference groups. A
 * stylesheet from the optional style.xml baggage and an integer option read lazily from the index
 * XML are combined with the parsed elements in CreateGraphForArticle. Milestone lookups map text
 * offsets to segments in the core's reference or headword indexes, with optional fallback to
 * neighbouring segments.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.DigitalLibrary.Resources.ClauseVisualizer;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine.Resource;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
    [ObjectiveCVisible]
    public sealed class ClauseVisualizerResource : StandardResource
    {
        /// <summary>
        /// Shared by all instances; used only to record text references that fail to load as data
        /// type references.
        /// </summary>
        private static readonly Logger Log = LogManager.GetLogger("ClauseVisualizer");

        private const string c_strLong = "long";
        private const string c_strShort = "short";
        private const string c_strMedium = "medium";
        private const string c_strDisplay = "display";

        /// <summary>
        /// Source of article XML, index XML, baggage streams and index managers; set once in the
        /// constructor.
        /// </summary>
        private readonly ClauseVisualizerResourceCore m_core;
        /// <summary>
        /// Option name to raw value map built from the index XML by CreateOptions on first use, so
        /// the index XML is read at most once per resource.
        /// </summary>
        private readonly LazyObject<Dictionary<string, string>> m_dictOptions;

        public override string ResourceId { get { using (new KeepAliveScope(this)) { return m_core.ResourceId; } } }
        public override string Version { get { using (new KeepAliveScope(this)) { return m_core.Version; } } }
        public override bool HasDisplayArticles { get { return true; } }
        public override bool SupportsWpfDisplay { get { return true; } }

        protected override ResourceDisplayArticle GetFirstDisplayArticleCore()
        {
            return new StandardResourceDisplayArticle(this, 0);
        }

        protected override ReadOnlyCollection<ResourceMilestoneIndex> GetMilestoneIndexesCore()
        {
            // Returns an empty collection when the core has no index manager, rather than null.
            var listIndexes = new List<ResourceMilestoneIndex>();

            TextSegmentIndexManager indexManager = m_core.IndexManager;
            if (indexManager != null)
            {
                foreach (TextSegmentIndex index in indexManager.Indexes)
                {
                    // One milestone index per core text segment index, in the order the manager
                    // lists them.
                    listIndexes.Add(new ClauseVisualizerMilestoneIndex(this, index));
                }
            }

            return listIndexes.AsReadOnly();
        }

        protected override Stream OpenBaggageCore(string strPath)
        {
            return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
        }

        protected override ResourcePosition CreatePositionFromIndexedOffsetCore(int nOffset)
        {
            int nArticle;
            int nColumn;
            // The indexed offset packs an article number and a column; the position is rebuilt at
            // that article and column with the middle argument fixed at 0.
            ClauseVisualizerResourceCore.DecodeIndexedOffset(nOffset, out nArticle, out nColumn);
            return new ClauseVisualizerResourcePosition(this, nArticle, 0, nColumn);
        }

        protected override ResourceDisplayArticle LoadDisplayArticleCore(string strSaved)
        {
            return StandardResourceDisplayArticle.CreateDisplayArticleFromParameters(this, ParseResourceParameters(strSaved));
        }

        protected override ResourceMilestone LoadMilestoneCore(string strSaved)
        {
            ParametersDictionary parameters = ParseResourceParameters(strSaved);
            // Saved strings that do not parse to parameters are rejected with a FormatException
            // instead of producing a null milestone.
            if (parameters != null)
            {
                return ClauseVisualizerResourceMilestone.CreateMilestoneFromParameters(this, parameters);
            }

            throw new FormatException();
        }

        protected override ResourcePosition LoadPositionCore(string strSaved)
        {
            return ClauseVisualizerResourcePosition.CreatePositionFromParameters(this, ParseResourceParameters(strSaved));
        }

        protected override ResourceDisplay CreateWpfDisplayCore()
        {
            return new ClauseVisualizerResourceDisplay(this);
        }

        internal ClauseVisualizerResource(ClauseVisualizerResourceCore core)
        {
            m_core = core;

            m_dictOptions = new LazyObject<Dictionary<string, string>>(CreateOptions);
        }

        internal int ArticleCount
        {
            get { using (new KeepAliveScope(this)) { return m_core.ArticleCount; } }
        }

        protected override IResourceMetadata GetResourceMetadata()
        {
            using (new KeepAliveScope(this))
            {
                StandardResourceMetadata metadata = null;
                // The encrypted volume's own metadata takes priority; the LDLS3 XML files are
                // consulted only when there is no encrypted volume but an EFS volume. With
                // neither, null is returned.
                if (m_core.EncryptedVolume != null)
                {
                    metadata = (StandardResourceMetadata)m_core.GetResourceMetadata();
                }
                else if (m_core.EfsVolume != null)
                {
                    // get the data from LDLS3's index.xml or inspect.xml file:
                    metadata = (StandardResourceMetadata)Ldls3XmlMetadataResource.GetResourceMetadata(m_core.GetResourceDocumentXml, m_core.ResourceId, MilestoneIndexes);
                }

                if (metadata != null)
                {
                    // Tags the metadata so consumers can tell this resource is a visualization.
                    metadata.Traits = metadata.Traits.Append("visualization");
                }
                return metadata;
            }
        }

        protected override ReadOnlyCollection<IResourceDisplayPartMetadata> GetResourceDisplayPartsCore()
        {
            List<IResourceDisplayPartMetadata> listParts = new List<IResourceDisplayPartMetadata>();

            using (new KeepAliveScope(this))
            {
                using (XmlReader reader = m_core.GetResourceDocumentXml())
                {
                    XPathDocument xpath = new XPathDocument(reader);
                    XPathNavigator navDocument = xpath.CreateNavigator();

                    // Each interlinear line declared under the display control's options becomes
                    // one toggleable display part.
                    XPathNodeIterator iter = navDocument.CreateNavigator().Select("zenmevio-resource/metadata/controls/control[@name='display']/options/option[@name='interlinear']/line");
                    int iIndex = 0;
                    foreach (XPathNavigator navLine in iter)
                    {
                        string strLinePartName = navLine.GetAttribute("name", "");
                        // Only the exact attribute value "yes" makes a line shown by default; a
                        // missing or differently cased value hides it.
                        bool fDefaultShow = navLine.GetAttribute("show", "") == "yes";
                        // Picks the label whose language best matches the current culture; the
                        // title is null when no label matches.
                        string strTitle = XmlMatchLanguageUtility.MatchLanguage(Culture.Current, navLine.SelectChildren("label", "")).IfNotNull(nav => nav.Value);

                        // The index follows document order, starting at 0 for the first line
                        // element.
                        listParts.Add(new ResourceDisplayPartMetadata(strTitle, strLinePartName, fDefaultShow, iIndex++));
                    }
                }
            }

            return listParts.AsReadOnly();
        }

        protected override byte[] GetCoverImage()
        {
            using (new KeepAliveScope(this))
            {
                return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
            }
        }

        protected override string GetArticleTitle(int nArticle)
        {
            var reference = GetReferenceForArticle(nArticle);

            if (reference != null)
            {
                return reference.RenderCurrentCulture(DataTypeRenderStyle.Display);
            }

            // Placeholder title for articles with no reference; the rich-text title below uses the
            // same text.
            return "--";
        }

        protected override ReadOnlyCollection<RichTextElement> GetArticleRichTextTitle(int nArticle)
        {
            DataTypeReference reference = GetReferenceForArticle(nArticle);

            if (reference != null)
            {
                return reference.RenderRichTextCurrentCulture(DataTypeRenderStyle.Display).ToList().AsReadOnly();
            }

            return ListUtility.CreateReadOnlyCollection<RichTextElement>(new RichTextRun { Text = "--" });
        }

        protected override bool IsValidArticle(int nArticle)
        {
            // Valid articles are 0 through ArticleCount - 1; for example, with 5 articles, 4 is
            // valid and 5 is not.
            return nArticle >= 0 && nArticle < ArticleCount;
        }

        protected override ResourcePosition CreatePositionFromArticle(int nArticle)
        {
            return new ClauseVisualizerResourcePosition(this, nArticle, 0, 0);
        }

        protected override ResourceTextRange GetTextRangeFromArticle(int nArticle)
        {
            // This resource provides no text range for an article.
            return null;
        }

        protected override ResourceDisplayArticle GetPreviousArticle(int nArticle)
        {
            int nPrevious = nArticle - 1;
            // Article 0 has no previous article, so navigation stops there with null.
            if (nPrevious < 0)
                return null;
            return new StandardResourceDisplayArticle(this, nPrevious);
        }

        protected override ResourceDisplayArticle GetNextArticle(int nArticle)
        {
            int nNext = nArticle + 1;
            // The last article (ArticleCount - 1) has no next article.
            if (nNext >= this.ArticleCount)
                return null;
            return new StandardResourceDisplayArticle(this, nNext);
        }

        internal GraphStyleSheet CreateStyleSheet(ReadOnlyCollection<ResourceDisplayPartModel> collParts)
        {
            List<GraphStyle> listStyles = new List<GraphStyle>();

            using (new KeepAliveScope(this))
            {
                // style.xml is optional; when the stream is null no reader is created and the
                // stylesheet gets an empty style list but still carries the display parts.
                Stream stmStylesheet = m_core.GetCompressedBaggageStream(@"style.xml");
                using (XmlReader reader = (stmStylesheet != null) ? XmlReader.Create(stmStylesheet, new XmlReaderSettings { CloseInput = true }) : null)
                {
                    if (reader != null)
                    {
                        reader.MoveToContent();
                        // The root element must be named "style", and each child must be a "class"
                        // element carrying a name attribute.
                        Verify.IsTrue(reader.Name == "style");
                        reader.ForEachChildNode(readerClass =>
                        {
                            Verify.IsTrue(reader.Name == "class");
                            string strClass = reader.GetAttribute("name");

                            Dictionary<string, string> dictValues = new Dictionary<string, string>();
                            // Each child element of a class becomes one style value keyed by its
                            // element name; if a name repeats, the last value wins.
                            readerClass.ForEachChildNode(readerValue => dictValues[readerValue.Name] = readerValue.ReadInnerText());

                            listStyles.Add(new GraphStyle(strClass, new ReadOnlyDictionary<string, string>(dictValues)));
                        });
                    }
                }
            }

            return new GraphStyleSheet(listStyles, collParts);
        }

        internal bool ArticleContainsEdgesOrNodes(int article)
        {
            using (new KeepAliveScope(this))
            {
                using (XmlReader readerXml = m_core.GetXmlForArticle(article))
                {
                    // MoveToContent skips the XML declaration and whitespace so the XPathDocument
                    // starts at the article element; MoveToFirstChild then steps from the document
                    // root onto that element so the relative paths below resolve.
                    readerXml.MoveToContent();

                    var xpathDocument = new XPathDocument(readerXml);
                    var nav = xpathDocument.CreateNavigator();
                    nav.MoveToFirstChild();

                    // The second query runs only when no node is found, so an article with nodes
                    // never searches its edges.
                    return nav.Select("nodes/node").MoveNext() ||
                           nav.Select("edges/edge").MoveNext();
                }
            }
        }

        internal GraphDisplayModel CreateGraphForArticle(int nArticle, GraphStyleSheet stylesheet, SelectionManager selection)
        {
            using (new KeepAliveScope(this))
            {
                using (XmlReader readerXml = m_core.GetXmlForArticle(nArticle))
                {
                    readerXml.MoveToContent();

                    XPathDocument xpathDocument = new XPathDocument(readerXml);
                    XPathNavigator nav = xpathDocument.CreateNavigator();
                    // As in ArticleContainsEdgesOrNodes, the navigator is moved onto the article
                    // element so "nodes/..." and "edges/..." are relative to it.
                    nav.MoveToFirstChild();

                    // translate nodes:
                    Dictionary<string, GraphNode> dictNodes = new Dictionary<string, GraphNode>(); // maps ids to necessary GraphNode objects
                    List<GraphNode> listNodes = new List<GraphNode>();
                    int iNode = 0;
                    foreach (XPathNavigator node in nav.Select("nodes/node"))
                    {
                        string strId = node.GetAttribute("id", "");
                        string strClass = node.GetAttribute("class", "");
                        string strLanguage = node.XmlLang;
                        // line and col are required: a missing or non-numeric value makes
                        // int.Parse throw, which aborts building the whole graph.
                        int iLine = int.Parse(node.GetAttribute("line", ""), CultureInfo.InvariantCulture);
                        int iColumn = int.Parse(node.GetAttribute("col", ""), CultureInfo.InvariantCulture);
                        string strTarget = node.GetAttribute("target", "");
                        string strPlainText = node.Value;
                        // The plain or reference-rendered text is materialized once, because it is
                        // both stored on the node and re-emitted inside the data wrapper built by
                        // GetDataForNode.
                        List<RichTextElement> listTextContents = GetTextForNode(node).ToList();
                        GraphNode graphNode = new GraphNode(strId, nArticle, iNode, iColumn, iLine, strClass, listTextContents, strLanguage, GetDataForNode(node, listTextContents), strTarget, strPlainText);
                        listNodes.Add(graphNode);
                        dictNodes[strId] = graphNode;
                        // iNode is the node's position in document order, independent of its line
                        // and column.
                        iNode++;
                    }

                    // translate titles:
                    List<GraphTitle> listTitles = new List<GraphTitle>();
                    int iTitle = 0;
                    foreach (XPathNavigator node in nav.Select("nodes/title"))
                    {
                        string strId = node.GetAttribute("id", "");
                        string strClass = node.GetAttribute("class", "");
                        string strLanguage = node.XmlLang;
                        int iLine = int.Parse(node.GetAttribute("line", ""), CultureInfo.InvariantCulture);
                        string strPlainText = node.Value;
                        List<RichTextElement> listTextContents = GetTextForNode(node).ToList();
                        // Titles have no column attribute and are built with a fixed column of 0,
                        // numbered by their own counter in document order.
                        listTitles.Add(new GraphTitle(strId, nArticle, 0, iLine, iTitle, strClass, listTextContents, strLanguage, GetDataForNode(node, listTextContents), strPlainText));
                        iTitle++;
                    }

                    // translate separators:
                    List<GraphSeparator> listSeparators = new List<GraphSeparator>();
                    foreach (XPathNavigator node in nav.Select("nodes/separator"))
                    {
                        string strClass = node.GetAttribute("class", "");
                        int iLine = int.Parse(node.GetAttribute("line", ""), CultureInfo.InvariantCulture);
                        listSeparators.Add(new GraphSeparator(iLine, strClass));
                    }

                    // translate edges:
                    List<GraphEdge> listEdges = new List<GraphEdge>();
                    foreach (XPathNavigator node in nav.Select("edges/edge"))
                    {
                        string strNodeSourceId = node.GetAttribute("source", "");
                        string strNodeTargetId = node.GetAttribute("target", "");
                        string strClass = node.GetAttribute("class", "");
                        string strBendToInterlinearLine = node.GetAttribute("bend-to-line", "");

                        double dblBendToInterlinearLine;
                        // A missing or unparsable bend-to-line value becomes -1, so the edge does
                        // not bend; any value of 0 or more, for example "2", turns bending on.
                        if (!double.TryParse(strBendToInterlinearLine, NumberStyles.Any, CultureInfo.InvariantCulture, out dblBendToInterlinearLine))
                        {
                            dblBendToInterlinearLine = -1;
                        }

                        // The source and target ids must name nodes translated above; an unknown
                        // id throws KeyNotFoundException from the dictionary.
                        listEdges.Add(new GraphEdge(dictNodes[strNodeSourceId], dictNodes[strNodeTargetId], strClass, dblBendToInterlinearLine >= 0));
                    }

                    // managed-column-count comes from the index XML options and is 0 when the
                    // option is absent.
                    return new GraphDisplayModel(stylesheet, selection, GetOptionInteger("managed-column-count"), listNodes, listTitles, listSeparators, listEdges);
                }
            }
        }

        internal ResourceMilestone CreateMilestoneAtOffsetForDataType(string strDataType, int nOffset, ResourceMilestoneFallback fallback)
        {
            TextSegmentReferenceIndex index;
            // Returns null when the core has no reference index for this data type, rather than
            // throwing.
            if (m_core.IndexManager.ReferenceIndexes.TryGetValue(strDataType, out index))
            {
                return CreateMilestoneAtOffset(index, nOffset, fallback);
            }

            return null;
        }

        internal ResourceMilestone CreateMilestoneAtOffsetForHeadword(LanguageName language, int nOffset, ResourceMilestoneFallback fallback)
        {
            TextSegmentHeadwordIndex index;
            // Returns null when there is no headword index for this language.
            if (m_core.IndexManager.HeadwordIndexes.TryGetValue(language, out index))
            {
                return CreateMilestoneAtOffset(index, nOffset, fallback);
            }

            return null;
        }

        internal ResourceMilestone CreateMilestoneAtOffset(TextSegmentIndex index, int nOffset, ResourceMilestoneFallback fallback)
        {
            if (index == null)
                throw new ArgumentNullException("index");

            var previousAndNextSegments = index.FindTextSegmentContainingOffset(nOffset);
            // Fallback is used only when no segment contains the offset exactly and the caller
            // asked for one.
            if (!previousAndNextSegments.HasValue && fallback != ResourceMilestoneFallback.NoFallback)
            {
                // Exact match not found, using fallback.
                // Gets the surrounding milestones of the requested offset, then selects the mile stone
                // according to the given fallback. 
                TupleStruct<TextSegment?, TextSegment?> insertPosition = index.FindInsertPosition(nOffset);

                // The fallback value is a flag set; when both Previous and Next are requested, the
                // previous segment wins. For example, an offset before the first segment has no
                // previous segment, so the next one is used.
                if ((fallback & ResourceMilestoneFallback.PreviousMilestone) != ResourceMilestoneFallback.NoFallback)
                {
                    previousAndNextSegments = insertPosition.First;
                }
                if (!previousAndNextSegments.HasValue && (fallback & ResourceMilestoneFallback.NextMilestone) != ResourceMilestoneFallback.NoFallback)
                {
                    previousAndNextSegments = insertPosition.Second;
                }
            }
            if (previousAndNextSegments.HasValue)
            {
                // With no exact match and no usable neighbouring segment, including the NoFallback
                // case, null is returned below.
                return new ClauseVisualizerResourceMilestone(this, index, previousAndNextSegments.Value);
            }

            return null;
        }

        private static IEnumerable<RichTextElement> GetDataForNode(XPathNavigator node, IEnumerable<RichTextElement> seqText)
        {
            // Collects the space-separated xrefs first, then the ref attribute last, so the
            // wrapping groups are opened in that order.
            List<string> listXrefRefs = new List<string>();

            string strXrefRefs = node.GetAttribute("xrefs", "");
            if (!string.IsNullOrEmpty(strXrefRefs))
            {
                listXrefRefs.AddRange(strXrefRefs.Split(' '));
            }

            string strTextRef = node.GetAttribute("ref", "");
            if (!string.IsNullOrEmpty(strTextRef))
            {
                listXrefRefs.Add(strTextRef);
            }

            // Counts the groups opened below so that the same number of end elements can close
            // them after the node's text.
            int nGroups = 0;
            foreach (string strTextReference in listXrefRefs)
            {
                Match match = s_reFieldReference.Match(strTextReference);
                // A reference that matches the field pattern opens an alternate-language group,
                // except when its field is "lemma", which is treated like a data type reference
                // instead. For example, "gloss:text+en.dog" gives field "gloss", language "en" and
                // content "dog".
                if (match.Success && match.Groups["field"].Value != "lemma")
                {
                    if (match.Groups["field"].Value != "")
                    {
                        // The field is opened and closed inside the alternate's own rich text;
                        // only the alternate itself stays open around the node text.
                        yield return new RichTextAlternate()
                        {
                            Language = new LanguageName(match.Groups["langcode"].Value),
                            RichText = new RichTextElement[]
                            {
                                new RichTextField { Fields = new string[] { match.Groups["field"].Value }.AsReadOnly() },
                                new RichTextRun { Text = DecodeLdls3TextReference(match.Groups["content"].Value) },
                                new RichTextEndElement()
                            }.AsReadOnly()
                        };
                        nGroups++;
                    }
                    else
                    {
                        // span tag without a specified field, so just render the content of the span:
                        yield return new RichTextAlternate()
                        {
                            Language = new LanguageName(match.Groups["langcode"].Value),
                            RichText = new RichTextElement[]
                            {
                                new RichTextRun { Text = DecodeLdls3TextReference(match.Groups["content"].Value) }
                            }.AsReadOnly()
                        };
                        nGroups++;
                    }
                }
                else
                {
                    DataTypeReference reference = null;

                    try
                    {
                        // Underscores in the reference stand for spaces, so they are converted
                        // before the reference is loaded.
                        reference = DataTypeManager.Instance.LoadReference(strTextReference.Replace('_', ' '));
                    }
                    catch (FormatException)
                    {
                        // The format exception is being throw by parsing the ldls3 text reference.
                        // It is being caught here in order to not cause the highlighting to fail.
                        Log.Debug("Data reference was not loaded {0}.", strTextReference);
                    }

                    // A reference that could not be loaded opens no group and adds nothing to the
                    // count, so the end elements stay balanced.
                    if (reference != null)
                    {
                        yield return new RichTextReference { Reference = reference };
                        nGroups++;
                        continue;
                    }
                }
            }

            // re-emit formatting information for tags surrounding this node:
            foreach (var text in seqText)
            {
                yield return text;
            }

            // Closes, in one pass, every alternate and reference group opened above, so the node
            // text ends up nested inside all of them.
            for (int i = 0; i < nGroups; i++)
            {
                yield return new RichTextEndElement();
            }
        }

        /// <summary>
        /// Matches an optional "field:" prefix, the literal "text", an optional "+" followed by a 2
        /// or 3 character language code, then "." and the remaining content. ExplicitCapture keeps
        /// only the named groups.
        /// </summary>
        private static readonly Regex s_reFieldReference = new Regex(@"^((?'field'[^:]*):)?text(\+(?'langcode'.{2,3}))?\.(?'content'.+)$", RegexOptions.ExplicitCapture);

        private static string DecodeLdls3TextReference(string value)
        {
            // ldls3 format currently just removes spaces. It doesn't check for typed characters.
            string strText = Regex.Replace(value, @"(\\_|\\\\| |_)", (Match match) =>
            {
                return match.Groups[1].Value == @"\\" ? @"\" :
                       match.Groups[1].Value == @"\_" ? "_" :
                       match.Groups[1].Value == "_" ? " " :
                       "*";
            });

            return strText;
        }

        private static IEnumerable<RichTextElement> GetTextForNode(XPathNavigator node)
        {
            IEnumerable<RichTextElement> seqText;

            string strRef = node.GetAttribute("ref", "");
            if (!string.IsNullOrEmpty(strRef))
            {
                // ref-render picks the rendering style, matched without regard to case; a missing
                // or unknown value falls back to Long.
                string strRefRender = node.GetAttribute("ref-render", "").ToLowerInvariant();
                DataTypeRenderStyle style = ParseRenderStyleOrDefault(strRefRender, DataTypeRenderStyle.Long);

                // return text reference:
                seqText = DataTypeUtility.RenderRichTextCurrentCulture(DataTypeManager.Instance.LoadReference(strRef), style);
            }
            else
            {
                string strLanguage = node.XmlLang;
                if (!string.IsNullOrEmpty(strLanguage))
                {
                    // language name is specified, add bidi information if needed:
                    var languageName = new LanguageName(strLanguage);

                    // The run's flow direction comes from the language, so right-to-left scripts
                    // render correctly next to left-to-right text.
                    seqText = new RichTextRun[]
                    {
                        new RichTextRun
                        {
                            Text = node.Value,
                            FlowDirection = (TextScriptUtility.IsRightToLeft(languageName) ? RichTextFlowDirection.RightToLeft : RichTextFlowDirection.LeftToRight),
                            Language = languageName
                        }
                    };
                }
                else
                {
                    // return plain text node:
                    seqText = new RichTextRun[] { new RichTextRun { Text = node.Value } };
                }
            }

            return seqText;
        }

        private static DataTypeRenderStyle ParseRenderStyleOrDefault(string strStyle, DataTypeRenderStyle styleDefault)
        {
            // Lowercasing makes the match case-insensitive, so "Short" and "SHORT" both give
            // Short; an empty string falls through to the default.
            strStyle = strStyle.ToLowerInvariant();
            if (strStyle == c_strShort)
                return DataTypeRenderStyle.Short;
            if (strStyle == c_strMedium)
                return DataTypeRenderStyle.Medium;
            if (strStyle == c_strLong)
                return DataTypeRenderStyle.Long;
            if (strStyle == c_strDisplay)
                return DataTypeRenderStyle.Display;
            return styleDefault;
        }

        private static int ParseOrDefault(string strValue, int nDefault)
        {
            int n;
            // Parses using the current culture; null, empty or non-numeric text gives the default.
            if (!int.TryParse(strValue, out n))
                return nDefault;
            return n;
        }

        private int GetOptionInteger(string strOption)
        {
            return GetOptionIntegerOrDefault(strOption, 0);
        }

        private int GetOptionIntegerOrDefault(string strOption, int nDefault)
        {
            int n;
            // A missing option gives nDefault, and the converter also returns nDefault for text
            // that is not a number.
            if (!m_dictOptions.Value.TryGetValueWithConversion(strOption, out n, str => ParseOrDefault(str, nDefault)))
                return nDefault;
            return n;
        }

        private DataTypeReference GetReferenceForArticle(int nArticle)
        {
            using (new KeepAliveScope(this))
            {
                return m_core.GetReferenceForArticle(nArticle);
            }
        }

        private Dictionary<string, string> CreateOptions()
        {
            Dictionary<string, string> dict;

            using (new KeepAliveScope(this))
            {
                using (XmlReader readerXml = m_core.GetIndexXml())
                {
                    dict = new Dictionary<string, string>();
                    // Every option element anywhere in the index XML is collected by its name
                    // attribute, with a later duplicate name overwriting an earlier one; an option
                    // without a name attribute throws a NullReferenceException.
                    foreach (XElement elementOption in XDocument.Load(readerXml).Descendants("option"))
                    {
                        dict[elementOption.Attribute("name").Value] = elementOption.Value;
                    }
                }
            }

            return dict;
        }
    }
}
