/*
 * Imports saved syntax-search query files from the SyntaxQueries documents folder as syntax search
 * documents. Each document is tagged with an import id taken from its file name, so later runs
 * skip it and DeleteImportedSyntaxSearches can find it. For each file, ImportSyntaxSearches calls
 * TransformReaderForOldXml, which upgrades version 0.1 XML through an embedded XSLT or flags
 * unknown versions for skipping. ReadQuery then maps the database name to a syntax database
 * resource, turns the search range into Bible references and wraps the query content in a new
 * version 3 query element. Before the SyntaxQuery is created, that XML is rewritten in a fixed
 * order: lexeme-homograph groups, then lexeme features, then domain features.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.SyntaxDatabase;
using Sytato.DigitalLibrary.Syntax;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents.SyntaxSearch
{
    /// <summary>
    /// Holds no state apart from the logger and two resource id constants. Every method is static
    /// and receives the catalog, resource manager and document manager from its caller.
    /// </summary>
    public static class SyntaxSearchImport
    {
        #region Private Variables

        private static readonly Logger Log = LogManager.GetLogger("SyntaxSearchImport");

        /// <summary>
        /// ReadQuery's name map uses these resource ids. TransformLouwNidaDomains compares against
        /// c_openTextLorvinix4ResourceId to decide whether domain features are rewritten at all.
        /// </summary>
        private const string c_openTextLorvinix4ResourceId = "DB:SYNTAX-OPENTEXTGNT";
        private const string c_andersenForbesLorvinix4ResourceId = "DB:SYNTAX-AFAT";

        #endregion

        #region Public Methods

        /// <summary>
        /// Removes all previously imported syntax search documents.
        /// </summary>
        public static void DeleteImportedSyntaxSearches(DocumentManager documentManager)
        {
            // Documents without an ImportId are left in place. ImportSyntaxSearches sets one on
            // every document it saves, so its documents are the ones this loop matches.
            foreach (DocumentInfo documentInfo in documentManager.GetDocuments(SyntaxSearchDocument.DocumentKind))
            {
                if (documentInfo.ImportId != null)
                {
                    Log.Info("Deleting imported syntax search document: DocumentId={0}, ImportId={1}, Title={2}", 
                        documentInfo.DocumentId, documentInfo.ImportId, documentInfo.Title);
                    documentManager.DeleteDocument(documentInfo);
                }
            }
        }

        /// <summary>
        /// Walks every *.lbxstq file in the SyntaxQueries documents folder, stopping early if
        /// workState is canceled. A missing folder imports nothing and logs nothing. Security, IO
        /// and XML errors are logged per file, and the loop moves on to the next file; other
        /// exception types reach the caller.
        /// </summary>
        public static void ImportSyntaxSearches(
            LibraryCatalog libraryCatalog,
            ResourceManager resourceManager,
            DocumentManager documentManager,
            IWorkState workState)
        {
            string syntaxQueriesPath = CommonPaths.GetLdls3DocumentsPath("SyntaxQueries");
            if (Directory.Exists(syntaxQueriesPath))
            {
                string[] paths = Directory.GetFiles(syntaxQueriesPath, "*.lbxstq");
                foreach (string path in paths.UntilCanceled(workState))
                {
                    try
                    {
                        Log.Info("Importing {0}", path);

                        // The greedy regex removes only the last extension, so "Clause
                        // Search.v2.lbxstq" gives the import id "Clause Search.v2". That id is
                        // compared with existing documents' ImportId, which makes a repeated
                        // import of the same file a no-op.
                        var importId = Path.GetFileName(path) != null
                            ? Regex.Replace(Path.GetFileName(path), @"(.*)\..*$", "$1")
                            : null;

                        // Bail if this syntax search has already been imported
                        if (documentManager.GetDocuments(SyntaxSearchDocument.DocumentKind).Any(
                            doc => doc.ImportId == importId))
                        {
                            Log.Info("Skipping {0} because already imported.", path);
                            continue;
                        }

                        SyntaxQuery query = null;
                        string title = null;

                        using (XmlReader reader = XmlReader.Create(path))
                        {
                            // Positions the reader on the root element, so
                            // TransformReaderForOldXml and ReadQuery can read its version, name
                            // and database-name attributes directly.
                            reader.MoveToContent();

                            bool skipQuery;
                            // transformedReader is null unless the file was version 0.1, and
                            // ReadQuery then falls back to the original reader. A using block over
                            // a null reader simply disposes nothing.
                            using (XmlReader transformedReader = TransformReaderForOldXml(path, reader, out skipQuery))
                            {
                                if (!skipQuery)
                                {
                                    // ReadQuery returns null for an unmapped database name or a
                                    // resource that is not a syntax database. In that case query
                                    // stays null and the file is logged as not imported.
                                    query = ReadQuery(libraryCatalog, resourceManager, transformedReader ?? reader, workState, out title);
                                }
                            }
                        }


                        if (query != null)
                        {
                            // The import id is saved with the document, so both the duplicate
                            // check above and DeleteImportedSyntaxSearches can recognise it later.
                            SyntaxSearchDocument document = (SyntaxSearchDocument)documentManager.CreateNewDocument(SyntaxSearchDocument.DocumentKind);
                            document.Title = title;
                            document.SetQuery(query);
                            document.SetImportId(importId);
                            document.Save();
                            Log.Info("Import successful: {0}", path);
                        }
                        else
                        {
                            Log.Info("Did not import: {0}", path);
                        }
                    }
                    catch (SecurityException e)
                    {
                        // Each catch only logs the error, so one unreadable or malformed file does
                        // not stop the remaining files from being imported.
                        Log.Error("Unable to import {0}: {1}", path, e);
                    }
                    catch (IOException e)
                    {
                        Log.Error("Unable to import {0}: {1}", path, e);
                    }
                    catch (XmlException e)
                    {
                        Log.Error("Unable to import {0}: {1}", path, e);
                    }
                }
            }
        }

        /// <summary>
        /// Transform data from query-target="original-text" to query-target="resource-database" if needed.
        /// </summary>
        static private XmlReader TransformReaderForOldXml(string path, XmlReader reader, out bool skipQuery)
        {
            // Version 0.2 passes through untouched: the method returns null with skipQuery false.
            // Version 0.1 is converted. Any other value, including a missing attribute, sets
            // skipQuery.
            const string c_expectedVersion = "0.2";
            XmlReader transformedReader = null;
            skipQuery = false;

            string version = reader.GetAttribute("version");
            if (version == "0.1")
            {
                // Convert from query-target="original-text" style format
                var transform = new XslCompiledTransform();
                // The stylesheet is read from this assembly's embedded manifest resources by its
                // full resource name. The transform is loaded only when that stream is found.
                using (Stream transformStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
                    "Sytato.DigitalLibrary.Documents.SyntaxSearch.SyntaxSearch01to02.xslt"))
                {
                    if (transformStream != null)
                    {
                        using (XmlReader transformReader = XmlReader.Create(transformStream))
                        {
                            transform.Load(transformReader);
                        }
                    }
                }

                // The converted document is buffered whole in memory and re-read through a new
                // XmlReader. That reader is moved to its root so ReadQuery sees it exactly as it
                // would see an unconverted file.
                var sb = new StringBuilder();
                using (var tw = new StringWriter(sb))
                {
                    transform.Transform(reader, null, tw);
                }

                transformedReader = XmlReader.Create(new StringReader(sb.ToString()));
                transformedReader.MoveToContent();
            }
            else if (version != c_expectedVersion)
            {
                Log.Error("Skipping query {0} with version: {1}, expected version: {2}", path,
                    version, c_expectedVersion);
                skipQuery = true;
            }

            return transformedReader;
        }

        /// <summary>
        /// Reads the query root that the reader is positioned on and returns a SyntaxQuery. It
        /// returns null when the database name is missing, unmapped or opens a resource that is not
        /// a SyntaxDatabaseResource; the title out value is set before any of these checks.
        /// </summary>
        public static SyntaxQuery ReadQuery(
            LibraryCatalog libraryCatalog,
            ResourceManager resourceManager,
            XmlReader reader,
            IWorkState workState,
            out string title)
        {
            // Maps database-name attribute values to resource ids. A name that is not listed here
            // makes the query unimportable.
            var databaseNameToResourceIdDictionary = new Dictionary<string, string>
                {
                    {"OpenText", c_openTextLorvinix4ResourceId },
                    {"AndersenForbesHebrewOT", c_andersenForbesLorvinix4ResourceId },
                    {"SyntacticGNT", "DB:SYNTAX-LEXHAMSGNT" },
                };

            title = reader.GetAttribute("name");
            string databaseName = reader.GetAttribute("database-name");
            string resourceId;
            // TryGetValue leaves resourceId null on a miss, and the explicit assignment covers a
            // null databaseName, so a single null check below handles both cases.
            if (databaseName == null || !databaseNameToResourceIdDictionary.TryGetValue(databaseName, out resourceId))
                resourceId = null;
            if (resourceId == null)
            {
                // Skip this one with SBLGNT Syntactic. We won't have that resource.
                Log.Error("Unable to find resource for database-name=\"{0}\"", databaseName);
                return null;
            }

            // Convert Syntactic monad to the MACULA monad. This only affects the range query.
            int monadOffset = 0;
            // Only SyntacticGNT ranges are shifted. The offset is added to both ends of every
            // monad pair parsed from search-range; named Hebrew or Aramaic ranges are not
            // affected.
            if (databaseName == "SyntacticGNT")
            {
                monadOffset = 83217;
            }

            var contentElementList = new List<XElement>();
            // Starts empty, so a query whose children carry no usable range attribute gets an
            // empty reference-range element. Each child that does match a branch overwrites the
            // list, so the last such child wins.
            ReadOnlyCollection<DataTypeReference> referenceList = ListUtility.CreateReadOnlyCollection<DataTypeReference>();
            Resource resource;
            // The resource stays open until SyntaxQuery.Create has returned. The term lists read
            // by the lexeme transforms are therefore fetched while it is still available.
            using (resourceManager.OpenResource(resourceId, out resource))
            {
                SyntaxDatabaseResource syntaxDatabaseResource = resource as SyntaxDatabaseResource;
                if (syntaxDatabaseResource != null)
                {
                    XmlReader queryReader = reader;
                    // Each child of the query root is treated as a query target that carries the
                    // range attributes; the target's own children are the query content.
                    XmlUtility.ForEachChildNode(queryReader, queryReader2 =>
                                                                 {
                                                                     string searchRangeName = queryReader2.GetAttribute("search-range-name");
                                                                     string searchRange = queryReader2.GetAttribute("search-range");

                                                                     var bhsBibleDataType = (BibleDataType) DataTypeManager.Instance.DataTypes["bible+bhs"];
                                                                     // Named ranges take priority. A search-range-name
                                                                     // containing "Hebrew Portions" or "Aramaic Portions"
                                                                     // selects that named range from the bible+bhs data
                                                                     // type, and any numeric search-range on the same
                                                                     // child is ignored.
                                                                     if (bhsBibleDataType != null && searchRangeName != null && searchRangeName.Contains("Hebrew Portions"))
                                                                     {
                                                                         referenceList = bhsBibleDataType.ReferenceRanges.Single(x => x.Name == NamedBibleReferenceRange.BibleHebrew).References;
                                                                     }
                                                                     else if (bhsBibleDataType != null && searchRangeName != null && searchRangeName.Contains("Aramaic Portions"))
                                                                     {
                                                                         referenceList = bhsBibleDataType.ReferenceRanges.Single(x => x.Name == NamedBibleReferenceRange.BibleAramaic).References;
                                                                     }
                                                                     else if (searchRange != null)
                                                                     {
                                                                         // Strips the outer braces, then splits on commas and
                                                                         // each item on '-'. For example, "{5-9, 20-30}"
                                                                         // gives the pairs (5,9) and (20,30). An item without
                                                                         // '-' yields a single number, which becomes both
                                                                         // start and end through First and Last.
                                                                         string[] rangeStringList = Regex.Replace(searchRange, @"{(.*)}", "$1").Split(',');
                                                                         var rangePairsList = rangeStringList.Select(rangeString =>
                                                                                                                                     {
                                                                                                                                         string[] array = rangeString.Trim().Split('-');
                                                                                                                                         return array.Select(str => int.Parse(str, CultureInfo.InvariantCulture));
                                                                                                                                     });

                                                                         // The offset is applied after parsing, so for
                                                                         // SyntacticGNT "{5-9}" becomes monads 83222 to
                                                                         // 83226, while other databases keep 5 to 9.
                                                                         var rangeList = rangePairsList.Select(
                                                                             rangePair => new { Start = rangePair.First() + monadOffset, End = rangePair.Last() + monadOffset });

                                                                         // The resource converts each monad range to
                                                                         // references, the per-range lists are flattened and
                                                                         // passed through Merge, and then references that
                                                                         // meet across a book end are joined.
                                                                         referenceList = rangeList.Select(range => syntaxDatabaseResource.GetReferencesForMonadRange(range.Start, range.End))
                                                                                          .SelectMany(x => x)
                                                                                          .Merge();
                                                                         referenceList = MergeReferencesAcrossBookBoundaries(referenceList);
                                                                     }

                                                                     Log.Info("search-range-name:[{0}], search-range:{1}, references:{2}", searchRangeName, searchRange,
                                                                         StringUtility.Join(referenceList.Select(x => x.RenderCurrentCulture(DataTypeRenderStyle.ShortForm)), "; "));

                                                                     // Forward reader to child element of <query-target type="resource-database" />
                                                                     XmlUtility.ForEachChildNode(queryReader2, contentReader =>
                                                                     {
                                                                         // XElement.Load consumes the element at the reader's
                                                                         // current position. Content elements from every
                                                                         // query target are collected, in document order,
                                                                         // into one shared list.
                                                                         contentElementList.Add(XElement.Load(contentReader));
                                                                     });
                                                                 });
                    // Build reference-range XML element
                    XElement referenceElement = new XElement("reference-range");
                    // Each reference is stored in its saved string form as the dtr attribute of
                    // its own reference element.
                    foreach (DataTypeReference dataTypeReference in referenceList)
                    {
                        referenceElement.Add(new XElement("reference",
                                                          new XAttribute("dtr", dataTypeReference.SaveToString())));
                    }

                    XElement queryElement = new XElement("query",
                                                         new XAttribute("resource-id", resourceId));
                    queryElement.Add(referenceElement);
                    foreach (XElement element in contentElementList)
                    {
                        queryElement.Add(element);
                    }

                    // Order matters here. The lexeme-homograph pass replaces each matched group
                    // with a lemma feature, so the lexeme pass that follows only sees lexeme
                    // features left behind: those outside any group or in groups that found no
                    // lemma.
                    TransformLexemeHomographPairsToLemmas(title, syntaxDatabaseResource, queryElement);
                    TransformLexemesToLemmas(title, syntaxDatabaseResource, queryElement);
                    // Acts only when resourceId is c_openTextLorvinix4ResourceId; for other
                    // resources the query element is left unchanged by this call.
                    TransformLouwNidaDomains(resourceId, queryElement);

                    // The final document has a version 3 root named
                    // zenmevio-syntax-database-query, with the query title and the SyntaxQueries
                    // category. It wraps the query element that holds resource-id, the reference
                    // range and the collected content.
                    XElement xml = new XElement("zenmevio-syntax-database-query",
                                                new XAttribute("name", title),
                                                new XAttribute("category", "SyntaxQueries"),
                                                new XAttribute("version", "3"),
                                                queryElement);

                    return SyntaxQuery.Create(xml.CreateReader());
                }
            }

            // Reached when the opened resource is not a SyntaxDatabaseResource.
            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads an attribute without throwing when it is absent, returning null instead. The
        /// lexeme-feature predicate in TransformLexemesToLemmas relies on this.
        /// </summary>
        static private string GetAttribute(XElement element, XName name)
        {
            XAttribute attribute = element.Attribute(name);
            if (attribute == null)
            {
                return null;
            }
            return attribute.Value;
        }

        /// <summary>
        /// Searches the element itself and all of its descendants, so a feature nested at any depth
        /// is found. Returns the first match in document order, or null when nothing matches or
        /// ancestorElement is null.
        /// </summary>
        static private XElement GetFeatureElement(XElement ancestorElement, string featureName)
        {
            if (ancestorElement == null)
            {
                return null;
            }

            return ancestorElement.DescendantsAndSelf("feature").Where(x => x.Attribute("name") != null && x.Attribute("name").Value == featureName).FirstOrDefault();
        }

        /// <summary>
        /// Returns an empty string rather than null when the element or its value child is missing,
        /// so callers can run regexes and folding on the result without null checks.
        /// </summary>
        static private string GetValueOfElement(XElement element)
        {
            XElement valueElement = element != null ? element.Element("value") : null;
            if (valueElement == null)
            {
                return "";
            }
            return valueElement.Value;
        }

        static private string GetValueOfFeatureElement(XElement ancestorElement, string featureName)
        {
            return GetValueOfElement(GetFeatureElement(ancestorElement, featureName));
        }

        /// <summary>
        /// Looks up the object type's declared features in the resource's query options. Returns
        /// "lemma" when the type declares a lemma feature and "lexeme" otherwise. If neither is
        /// declared, it logs an error but still returns "lexeme".
        /// </summary>
        static private string GetLemmaFeatureName(string queryTitle, string objectTypeString, SyntaxDatabaseResource resource)
        {
            var objectType = ListUtility.EmptyIfNull(resource.GetSyntaxQueryOptions().ObjectTypes).Single(
                x => x.Type == objectTypeString);

            bool hasLemmaProperty = ListUtility.EmptyIfNull(objectType.Features).Any(x => x.Name == "lemma");
            if (!hasLemmaProperty)
            {
                bool hasLexemeProperty = ListUtility.EmptyIfNull(objectType.Features).Any(x => x.Name == "lexeme");
                if (!hasLexemeProperty)
                {
                    Log.Error("{0} unable to find lemma/lexeme feature name for object type: {1}", queryTitle, objectTypeString);
                }
            }
            return hasLemmaProperty ? "lemma" : "lexeme";
        }

        /// <summary>
        /// Renames every lexeme or lexeme_plain feature to the name GetLemmaFeatureName chooses for
        /// its enclosing object type, and rewrites its value where a replacement is found. The
        /// rename happens even when the value is left unchanged.
        /// </summary>
        static private void TransformLexemesToLemmas(
            string title,
            SyntaxDatabaseResource resource,
            XElement queryElement)
        {
            // The matching features are collected into a list before the loop, which then changes
            // their attributes and values.
            var lexemeList = queryElement.Descendants("feature").Where(x => GetAttribute(x, "name") == "lexeme" || GetAttribute(x, "name") == "lexeme_plain").ToList();
            foreach (XElement element in lexemeList)
            {
                var objectElement = element.Ancestors("object").FirstOrDefault();
                var objectTypeString = (string)objectElement.Attribute("type");
                var targetFeatureName = GetLemmaFeatureName(title, objectTypeString, resource);
                string newValueString = null;

                string agreementString = (string)element.Attribute("agreement");
                // Any agreement attribute other than "false" (compared case-insensitively) marks
                // the value as a dotted reference to another feature rather than a lexeme text.
                bool agreement = agreementString != null && !("false".Equals(agreementString, StringComparison.OrdinalIgnoreCase));
                if (agreement)
                {
                    string dtrString = GetValueOfElement(element);
                    // Only the segment after the last '.' is replaced: with target "lemma",
                    // "w1.lexeme" becomes "w1.lemma". A value without '.', or one already ending
                    // in the target name, keeps its value.
                    int separatorIndex = dtrString.LastIndexOf('.');
                    if (separatorIndex != -1)
                    {
                        // Split at '.' char
                        string featureKey = dtrString.Substring(separatorIndex + 1);
                        string modifiedDtrString = dtrString.Substring(0, separatorIndex + 1);

                        if (featureKey != targetFeatureName)
                        {
                            newValueString = modifiedDtrString + targetFeatureName;
                        }
                    }
                }
                else
                {
                    string lexemeString = GetValueOfElement(element);
                    // The greedy regex strips everything outside the first and last double quote.
                    // Folding with the index folder then lets the text compare equal to lemma text
                    // folded the same way.
                    lexemeString = Regex.Replace(lexemeString, @"""(.*)""", "$1");
                    lexemeString = StringFolder.Index.Fold(lexemeString);

                    // Each term for the target feature and object type is loaded as a lemma
                    // reference by prefixing "lemma.". A match is any lemma whose folded text
                    // equals the folded lexeme.
                    var termList = resource.GetTermList(targetFeatureName, objectTypeString, WorkState.None);

                    var lemmaMatchList = termList
                            .Select(dtr => CommonDataTypes.Lemma.LoadReference("lemma." + dtr))
                            .Where(lemma => StringFolder.Index.Fold(lemma.Text) == lexemeString).ToList();

                    var lemmaDtr = lemmaMatchList.FirstOrDefault();

                    // With several matches the first one is used and the ambiguity is logged as a
                    // warning. With none, an error is logged and the old value stays in place.
                    if (lemmaMatchList.Count > 1)
                    {
                        Log.Warn("{0} multiple lemma matches found for lexeme:{1}, matches:{2}", title, lexemeString, StringUtility.Join(lemmaMatchList.Select(x => x.SaveToString()), "; "));
                    }

                    if (lemmaDtr != null)
                    {
                        // The chosen lemma's saved string loses its "lemma." prefix and is wrapped
                        // in double quotes, the same quoted form the lexeme value was read in.
                        newValueString = StringUtility.FormatInvariant("\"{0}\"", Regex.Replace(lemmaDtr.SaveToString(), @"lemma\.(.*)", "$1"));
                    }
                    else
                    {
                        Log.Error("{0} unable to find a lemma match for lexeme:{1}", title, lexemeString);
                    }
                }

                // The name is set before the value check, so a feature is renamed even when no
                // lemma match or value child was found.
                element.SetAttributeValue("name", targetFeatureName);
                if ((newValueString != null))
                {
                    var valueElement = element.Element("value");
                    if (valueElement != null)
                    {
                        valueElement.SetValue(newValueString);
                    }
                    else
                    {
                        Log.Error("{0} found no value for element: {1}", title, element);
                    }
                }

            }
        }

        /// <summary>
        /// Replaces each lexeme-homograph feature-group that contains a lexeme feature with a
        /// single lemma feature on the group's parent. The lexeme's operator is carried over,
        /// defaulting to "eq". Groups with no lemma match are left in place for
        /// TransformLexemesToLemmas.
        /// </summary>
        static private void TransformLexemeHomographPairsToLemmas(
            string title,
            SyntaxDatabaseResource resource,
            XElement queryElement)
        {
            var lexemeHomographPairList = queryElement.Descendants("feature-group").Where(
                x =>
                x.Attribute("name") != null &&
                x.Attribute("name").Value == "lexeme-homograph" &&
                x.Descendants("feature").Any(
                    y => y.Attribute("name") != null && y.Attribute("name").Value == "lexeme")).ToList();

            foreach (var element in lexemeHomographPairList)
            {
                string lexemeString = GetValueOfFeatureElement(element, "lexeme");
                lexemeString = Regex.Replace(lexemeString, @"""(.*)""", "$1");
                lexemeString = StringFolder.Index.Fold(lexemeString);

                // The lexeme feature's operator attribute, when present, becomes the operator of
                // the new lemma feature.
                XElement temp = GetFeatureElement(element, "lexeme");
                XAttribute tempelement = (temp == null ? null : temp.Attribute("operator"));
                string op1 = "eq";
                if (tempelement != null)
                {
                    op1 = tempelement.Value;
                }

                string homographString = GetValueOfFeatureElement(element, "homograph");
                homographString = Regex.Replace(homographString, @"""(.*)""", "$1");
                // The homograph value is split on '/', and only a three-part value is used.
                // "a/b/c" filters lemmas by analysis "a" and homograph "c", and the middle part is
                // ignored. Any other part count leaves both filters off.
                var homographList = homographString.Split('/').ToList();

                string homographFilter = null;
                string analysisString = null;
                if (homographList.Count == 3)
                {
                    analysisString = StringFolder.Index.Fold(homographList[0]);
                    homographFilter = StringFolder.Index.Fold(homographList[2]);
                }

                // The language feature of the nearest enclosing object narrows matches to Hebrew
                // ("he") or Aramaic ("arc"). Any other or missing value applies no language
                // filter.
                string queryLanguageString = GetValueOfFeatureElement(element.Ancestors("object").FirstOrDefault(), "language");
                LanguageName? queryLanguage = null;
                if (queryLanguageString == "hebrew")
                {
                    queryLanguage = LanguageName.TryCreate("he");
                }
                else if (queryLanguageString == "aramaic")
                {
                    queryLanguage = LanguageName.TryCreate("arc");
                }

                // Terms always come from the lemma feature of text_segment objects, whatever
                // object type the group sits in.
                var termList = resource.GetTermList("lemma", "text_segment", WorkState.None);


                // A lemma matches only if every active filter passes: folded text, then analysis
                // and homograph when three parts were given, then language when one was
                // recognised.
                var lemmaMatchList = termList.Select(dtr => CommonDataTypes.Lemma.LoadReference("lemma." + dtr))
                        .Where(lemma => StringFolder.Index.Fold(lemma.Text) == lexemeString &&
                                        (analysisString == null || StringFolder.Index.Fold(lemma.Analysis) == analysisString) &&
                                        (homographFilter == null || StringFolder.Index.Fold(lemma.Homograph) == homographFilter) &&
                                        (!queryLanguage.HasValue || queryLanguage.Equals(lemma.Language))).ToList();

                LemmaReference lemmaDtr = lemmaMatchList.FirstOrDefault();

                // With several matches, the first Hebrew lemma is preferred. When none of them is
                // Hebrew, the first match stays chosen.
                if (lemmaMatchList.Count > 1)
                {
                    Log.Warn("{0} multiple lemma matches found for lexeme:{1}, homograph:{2}, matches:{3}", title, lexemeString, homographString, StringUtility.Join(lemmaMatchList.Select(x => x.SaveToString()), "; "));
                    var hebrewLanguage = LanguageName.TryCreate("he");
                    var aHebrewLemmaDtr = hebrewLanguage.HasValue ?
                                        lemmaMatchList.FirstOrDefault(x => x.Language.Equals(hebrewLanguage.Value)) :
                                        null;

                    if (aHebrewLemmaDtr != null)
                    {
                        lemmaDtr = aHebrewLemmaDtr;
                    }
                }


                if (lemmaDtr != null)
                {
                    // The chosen lemma's saved string loses its "lemma." prefix and is wrapped in
                    // quotes, in the same format TransformLexemesToLemmas writes.
                    string lexemeValueString = StringUtility.FormatInvariant("\"{0}\"", Regex.Replace(lemmaDtr.SaveToString(), @"lemma\.(.*)", "$1"));

                    // pull everything from the element
                    XElement objElement = element.Parent;

                    // remove lexeme-homograph-element from the object element
                    element.Remove();

                    // create a lexeme element w/ the appropriate operator and value.
                    var newElement = new XElement("feature", new XAttribute("name", "lemma"),
                        new XAttribute("label", "Lexeme"),
                        new XAttribute("operator", op1),
                                    new XElement("value",
                                        new XAttribute("label", ""),
                                        lexemeValueString
                                        )
                                    );
                    // The parent was captured before Remove, because the group has no parent
                    // afterwards. The new feature is appended after the parent's last child rather
                    // than at the group's old position.
                    objElement.Add(newElement);
                }
                else
                {
                    Log.Error("{0} unable to find a lemma match for lexeme:{1}, homograph:{2}", title, lexemeString, homographString);
                }
            }
        }


        /// <summary>
        /// Renames "domains" features to "domain" with operator "eq". Each value of the form LN
        /// followed by digits is rewritten as the quoted remainder with an empty label, so "LN12"
        /// becomes "12" in quotes. Values without the LN prefix are logged and left as they were,
        /// although their feature is still renamed.
        /// </summary>
        static private void TransformLouwNidaDomains(string resourceId, XElement queryElement)
        {
            // Note: only OpenText (DB:SYNTAX-OPENTEXTGNT) uses domain increment data
            if (resourceId == c_openTextLorvinix4ResourceId)
            {
                var domainFeatureList = queryElement.Descendants("feature").Where(element => element.Attribute("name") != null
                    && element.Attribute("name").Value == "domains").ToList();

                foreach (XElement element in domainFeatureList)
                {
                    element.SetAttributeValue("name", "domain");
                    element.SetAttributeValue("operator", "eq");

                    foreach (XElement valueElement in element.Descendants("value"))
                    {
                        string oldValue = valueElement.Value;
                        if (!oldValue.StartsWith("LN"))
                        {
                            Log.Error("{0}: skipping unknown domain value: {1}", resourceId, oldValue);
                            continue;
                        }

                        string domainString = oldValue.Substring("LN".Length, oldValue.Length - "LN".Length);
                        string newValue = StringUtility.FormatInvariant("\"{0}\"", domainString);
                        valueElement.SetValue(newValue);
                        valueElement.SetAttributeValue("label", "");
                    }
                }
            }

        }

        /// <summary>
        /// Joins consecutive Bible references when the last verse of one is followed, by NextVerse,
        /// by the first verse of the next. A range ending at a book's last verse followed by one
        /// starting at the next book's first verse becomes a single range; a gap keeps both items.
        /// Empty and non-Bible lists are returned unchanged.
        /// </summary>
        static private ReadOnlyCollection<DataTypeReference> MergeReferencesAcrossBookBoundaries(ReadOnlyCollection<DataTypeReference> referenceList)
        {
            var first = referenceList.FirstOrDefault();
            if (first != null)
            {
                var bibleDataType = first.DataType as BibleDataType;

                if (bibleDataType != null)
                {
                    var modifiedReferenceList = new List<DataTypeReference>();
                    BibleReferenceRange currentRange = null;
                    // The pending item is held either as a range or as a single verse point, and
                    // it grows while following items stay adjacent.
                    BibleReferencePoint currentPoint = null;
                    foreach (var item in referenceList)
                    {
                        var range = item as BibleReferenceRange;
                        var point = item as BibleReferencePoint;

                        // The first item only seeds the pending item; it has nothing before it to
                        // compare against.
                        if (currentRange == null && currentPoint == null)
                        {
                            currentPoint = point;
                            currentRange = range;
                            continue;
                        }
                        else
                        {
                            // current previous
                            BibleReferencePoint firstVerse = currentRange != null ? currentRange.FirstVerse : currentPoint;
                            BibleReferencePoint lastVerse = currentRange != null ? currentRange.LastVerse : currentPoint;
                            BibleReferencePoint nextFirstVerse = range != null ? range.FirstVerse : point;
                            BibleReferencePoint nextLastVerse = range != null ? range.LastVerse : point;

                            // When the items are adjacent, the pending item becomes a range from
                            // its own first verse to the next item's last verse. Otherwise the
                            // pending item is emitted and the next item becomes pending.
                            if (lastVerse.NextVerse == nextFirstVerse)
                            {
                                // form a combined range
                                currentRange = bibleDataType.CreateReferenceRange(firstVerse, nextLastVerse);
                                currentPoint = null;
                            }
                            else
                            {
                                modifiedReferenceList.Add(currentRange ?? (DataTypeReference)currentPoint);
                                currentRange = range;
                                currentPoint = point;
                            }
                        }
                    }

                    // Flushes the last pending item, which the loop itself never emits.
                    if (currentRange != null)
                    {
                        modifiedReferenceList.Add(currentRange);
                    }
                    else if (currentPoint != null)
                    {
                        modifiedReferenceList.Add(currentPoint);
                    }

                    // The original list is replaced only in the Bible case; the merged result is
                    // returned as a new read-only list.
                    referenceList = modifiedReferenceList.AsReadOnly();
                }
            }

            return referenceList;
        }

        #endregion
    }
}
