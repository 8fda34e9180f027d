/*
 * Opens a syntax-database resource from an encrypted volume. The constructor reads the driver XML
 * into settings and resource info, and replaces the default query options from the
 * query.options.xml baggage file when that file exists. It names monadranges.db, resolves a data
 * source path for emdros.db and builds the SyntaxDatabase object, which this class owns and
 * disposes. Mapping between references and monad ranges is done by queries on the MonadRanges
 * table through a new connector for each call. Query execution and term lists go to the owned
 * database, and templates are reloaded from baggage on each request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.DigitalLibrary.Syntax;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

// Disable "missing XML comment" warnings for internal code:
#pragma warning disable 1591
namespace Sytato.DigitalLibrary.Resources.SyntaxDatabase
{
    /// <summary>
    /// Implements the internal behavior for resources whose primary content is a
    /// syntax database.
    /// </summary>
    internal sealed class SyntaxDatabaseResourceCore : EncryptedVolumeResourceCore
    {
        #region Constructor
        internal SyntaxDatabaseResourceCore(EncryptedVolume volume)
            : base(volume)
        {
            // Must run first: it creates m_info with the Settings that later receive FilePath and
            // a default, empty SyntaxQueryOptions that the optional file below replaces.
            m_info = this.LoadResourceInfo();

            // When the volume has no query.options.xml, stream is null and the default options
            // stay in place.
            Stream stream = this.GetBaggageStream("query.options.xml");
            if (stream != null)
            {
                XDocument document;
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    document = XDocument.Load(reader);
                }

                m_info.QueryOptions = LoadSyntaxQueryOptions(document);
            }

            SetDatabaseName("monadranges.db");

            // A null path means emdros.db could not be opened, and construction stops with a
            // ResourceFailureException carrying this resource's id.
            string strPath = volume.CreateCerodConnectionStringDataSource("emdros.db");
            if (strPath == null)
            {
                throw new ResourceFailureException(this.ResourceId, "", "Failure opening emdros.db.");
            }

            // FilePath must be set before the SyntaxDatabase is built, because the database is
            // constructed from this settings object.
            m_info.Settings.FilePath = strPath;

            m_db = new Sytato.DigitalLibrary.SyntaxDatabase(m_info.Settings);
        }
        #endregion
        #region Constructor Helpers
        /// <summary>
        /// Reads the driver-specific XML root. The raster and preview elements are required, and a
        /// plain Exception is thrown when either is missing. Their attributes are cast to string,
        /// so an absent attribute gives null rather than failing. The associated-resource-id
        /// element is optional, and its id is null when the element is absent.
        /// </summary>
        private SyntaxDatabaseResourceInfo LoadResourceInfo()
        {
            XElement root;
            using (XmlReader reader = this.GetDriverSpecificXml())
            {
                root = XDocument.Load(reader).Root;
            }

            var settings = new SyntaxDatabaseSettings();

            XElement rasterElement = root.Element("raster");
            if (rasterElement == null)
            {
                throw new Exception("invalid resource document xml. Missing 'raster' element.");
            }

            settings.RasterUnit = (string)rasterElement.Attribute("object");
            settings.RasterText = (string)rasterElement.Attribute("text");

            XElement previewElement = root.Element("preview");
            if (previewElement == null)
            {
                throw new Exception("invalid resource document xml. Missing 'preview' element.");
            }

            settings.PreviewUnit = (string)previewElement.Attribute("object");
            settings.PreviewText = (string)previewElement.Attribute("text");
            settings.PreviewTextSeparator = (string)previewElement.Attribute("text-separator");
            settings.PreviewTextAttributes = (string)previewElement.Attribute("attributes");
            settings.PreviewTextLangs = (string)previewElement.Attribute("lang");

            string strAssociatedResourceId = null;
            XElement associatedResourceIdElement = root.Element("associated-resource-id");
            if (associatedResourceIdElement != null)
            {
                strAssociatedResourceId = (string)associatedResourceIdElement.Attribute("value");
            }

            // Descendants finds syntax-template elements at any depth, and an element without a
            // filename attribute adds a null entry.
            List<string> templates = new List<string>(
                root.Descendants("syntax-template").EmptyIfNull().Select(e =>
                    (string)e.Attribute("filename")));

            // QueryOptions starts as an empty object, so a resource without the options file still
            // has a non-null value.
            return new SyntaxDatabaseResourceInfo()
            {
                Settings = settings,
                QueryOptions = new SyntaxQueryOptions(),
                Templates = templates.AsReadOnly(),
                AssociatedResourceId = strAssociatedResourceId
            };
        }
        /// <summary>
        /// The document's root must be named zenmevio-syntax-search-options, and anything else
        /// throws. Each object element becomes a SyntaxQueryObjectType with its features and
        /// optional option groups, kept in document order.
        /// </summary>
        private static SyntaxQueryOptions LoadSyntaxQueryOptions(XDocument document)
        {
            XElement queryOptionsElement = document.Element("zenmevio-syntax-search-options");
            if (queryOptionsElement == null)
            {
                throw new Exception("Invalid syntax query options Xml. Bad or missing 'zenmevio-syntax-search-options' root element.");
            }

            var syntaxObjectTypeCollection = new List<SyntaxQueryObjectType>();
            foreach (XElement objectTypeElement in queryOptionsElement.Elements("object"))
            {
                // SkipsLevels is the inverse of immediate: immediate="true" gives false,
                // immediate="false" gives true, and a missing attribute gives false.
                bool? immediate = (bool?)objectTypeElement.Attribute("immediate");
                var syntaxObjectType = new SyntaxQueryObjectType
                {
                    Title = objectTypeElement.Element("title").Value,
                    Type = (string)objectTypeElement.Attribute("type"),
                    Rank = (int)objectTypeElement.Attribute("rank"),
                    SkipsLevels = immediate.HasValue ? !immediate.Value : false
                };

                var featureCollection = new List<SyntaxQueryObjectFeature>();
                foreach (XElement featureElement in objectTypeElement.Element("features").Elements("feature"))
                {
                    // A missing can-agree or list attribute defaults to false, and Label is the
                    // feature element's text.
                    var syntaxFeature = new SyntaxQueryObjectFeature
                    {
                        CanAgree = (bool?)featureElement.Attribute("can-agree") ?? false,
                        Label = featureElement.Value,
                        List = (bool?)featureElement.Attribute("list") ?? false,
                        Name = (string)featureElement.Attribute("name"),
                        TargetFeature = (string)featureElement.Attribute("target-feature")
                    };

                    featureCollection.Add(syntaxFeature);
                }
                syntaxObjectType.Features = new ReadOnlyCollection<SyntaxQueryObjectFeature>(featureCollection);

                var optionGroupCollection = new List<SyntaxQueryObjectOptionGroup>();
                // The option-groups element is optional; without it the object type gets an empty
                // collection rather than null.
                if (objectTypeElement.Element("option-groups") != null)
                {
                    foreach (XElement optionElement in objectTypeElement.Element("option-groups").Elements("option-group"))
                    {
                        var syntaxOptionGroup = new SyntaxQueryObjectOptionGroup
                        {
                            Id = (string)optionElement.Attribute("id"),
                            Title = optionElement.Element("title").Value,
                            UserInterface = optionElement.Element("user-interface")
                        };
                        optionGroupCollection.Add(syntaxOptionGroup);
                    }
                }
                syntaxObjectType.OptionGroups = new ReadOnlyCollection<SyntaxQueryObjectOptionGroup>(optionGroupCollection);

                syntaxObjectTypeCollection.Add(syntaxObjectType);

            }

            return new SyntaxQueryOptions
            {
                ObjectTypes = new ReadOnlyCollection<SyntaxQueryObjectType>(syntaxObjectTypeCollection)
            };
        }
        #endregion
        #region Resource Implementation
        protected override Resource CreateShim()
        {
            return new SyntaxDatabaseResource(this);
        }
        #endregion
        #region Public Interface
        internal SyntaxDatabaseSettings Settings
        {
            get
            {
                return m_info.Settings;
            }
        }
        internal SyntaxQueryOptions GetSyntaxQueryOptions()
        {
            return m_info.QueryOptions;
        }
        internal string GetAssociatedResourceId()
        {
            return m_info.AssociatedResourceId;
        }
        /// <summary>
        /// Looks up ranges for the references directly first. If there were references but none
        /// matched, it reads one stored Reference to learn the table's data type and converts the
        /// whole input to that type when the first reference's type allows it. It then looks up
        /// again, so with 2 references and 0 direct matches the converted lookup decides the
        /// result.
        /// </summary>
        internal ReadOnlyCollection<string> GetMonadRanges(ReadOnlyCollection<DataTypeReference> references)
        {
            List<string> listRanges = new List<string>();
            LookupMonadRanges(references, listRanges);

            if (references.Count != 0 && listRanges.Count == 0)
            {
                // At this point there are no ranges returned. Maybe we can convert to another type:
                using (IConnector conn = this.CreateConnector())
                using (Scope scope = conn.OpenConnection())
                {
                    // Query for the "Reference" column of first in table so we have a clue what type the items are:
                    using (IDataReader reader = conn.ExecuteReader("select Reference from MonadRanges LIMIT 1"))
                    {
                        // An empty table gives null here, and the fallback is skipped with the
                        // list left empty.
                        string strReference = reader.ReadToEnd(r => r.GetString(0)).FirstOrDefault();
                        if (!string.IsNullOrEmpty(strReference))
                        {
                            DataTypeReference dataTypeReference = DataTypeManager.Instance.LoadReference(strReference);
                            DataType dataTypeTarget = dataTypeReference.DataType;

                            // The first reference's data type stands for the whole list in the
                            // conversion check.
                            DataType dataTypeOriginal = references.FirstOrDefault().DataType;
                            if (dataTypeOriginal.CanConvertReferencesTo(dataTypeTarget))
                            {
                                ReadOnlyCollection<DataTypeReference> convertedReferences = dataTypeOriginal.ConvertReferencesTo(dataTypeTarget, references);
                                LookupMonadRanges(convertedReferences, listRanges);
                            }
                        }
                    }
                }
            }

            return listRanges.AsReadOnly();
        }
        /// <summary>
        /// Returns references of rows that start at or after MonadStart or contain it, and that end
        /// at or before MonadEnd or contain it. For 10 to 20, rows 5-12 and 1-30 match, while rows
        /// 25-30 and 1-5 do not. Row order is not specified.
        /// </summary>
        internal ReadOnlyCollection<DataTypeReference> GetReferencesFromMonadRange(int monadStart, int monadEnd)
        {
            using (IConnector conn = this.CreateConnector())
            using (Scope scope = conn.OpenConnection())
            using (IDataReader reader = conn.ExecuteReader(c_strSqlGetReferencesForMonadRange,
                "MonadStart", monadStart,
                "MonadEnd", monadEnd))
            {
                DataTypeManager dataTypeManager = DataTypeManager.Instance;
                return reader.ReadToEnd(r => r.GetString(0))
                    .Select(x => dataTypeManager.LoadReference(x))
                    .ToList()
                    .AsReadOnly();
            }
        }
        /// <summary>
        /// Appends to the caller's list and handles only BibleReference items, skipping any other
        /// kind. For each one it reads the rows for the first and last verse, ordered by
        /// RangeStart, and adds one "start-end" string. For example, a first verse row at 100-110
        /// and a last verse row at 150-160 give "100-160". When neither verse has a row, nothing is
        /// added.
        /// </summary>
        private void LookupMonadRanges(ReadOnlyCollection<DataTypeReference> references, List<string> listRanges)
        {
            using (IConnector conn = this.CreateConnector())
            using (conn.OpenConnection())
            {
                foreach (DataTypeReference reference in references)
                {
                    var bible = reference as Sytato.DataTypes.Bible.BibleReference;

                    if (bible != null)
                    {
                        string strStartReference = bible.FirstVerse.SaveToString();
                        string strEndReference = bible.LastVerse.SaveToString();
                        using (IDataReader reader = conn.ExecuteReader(c_strSqlGetMonadsForReferences,
                            "StartReference", strStartReference,
                            "EndReference", strEndReference))
                        {
                            var results = reader.ReadToEnd(r => new
                            {
                                Reference = r.GetString(0),
                                MonadStart = r.GetInt32(1),
                                MonadEnd = r.GetInt32(2)
                            });

                            if (results.Count > 0)
                            {
                                // The end comes from the last row in RangeStart order, not from
                                // the largest RangeEnd found.
                                listRanges.Add(string.Format("{0}-{1}", results[0].MonadStart, results.Last().MonadEnd));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Hands the MQL text and the running-query callback to the owned database, together with a
        /// KeepAliveScope built over the resource shim.
        /// </summary>
        internal SyntaxDatabaseQueryResult ExecuteQuery(SyntaxDatabaseResource resource, string strMql, Action<SyntaxDatabaseRunningQuery> fnSetRunningQuery)
        {
            return m_db.ExecuteQuery(strMql, fnSetRunningQuery, new KeepAliveScope(resource));
        }
        internal ReadOnlyCollection<string> GetTermList(string strFeature, string strTermType, IWorkState state)
        {
            // Null and empty terms are dropped, and the rest are sorted with the default string
            // comparer before being returned as a new list.
            var terms = from t in m_db.GetTermList(strFeature, strTermType, state) where !string.IsNullOrEmpty(t) orderby t select t;

            return terms.ToList().AsReadOnly();
        }
        /// <summary>
        /// Reparses every template file from baggage on each call, in the order listed in
        /// m_info.Templates, and leaves out any file for which Create returns null.
        /// </summary>
        internal ReadOnlyCollection<SyntaxQueryTemplate> GetSyntaxQueryTemplates()
        {
            List<SyntaxQueryTemplate> syntaxQueryTemplates = new List<SyntaxQueryTemplate>();

            foreach (string strFilename in m_info.Templates)
            {
                Stream stream = this.GetBaggageStream(strFilename);

                XDocument document;
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    document = XDocument.Load(reader);
                }

                SyntaxQueryTemplate template = SyntaxQueryTemplate.Create(strFilename, document, this.ResourceId);
                if (template != null)
                {
                    syntaxQueryTemplates.Add(template);
                }
            }

            return syntaxQueryTemplates.AsReadOnly();
        }
        #endregion
        #region Fields
        private const string c_strSqlGetMonadsForReferences =
@"select Reference, RangeStart, RangeEnd from MonadRanges where Reference = @StartReference OR Reference = @EndReference order by RangeStart asc";

        private const string c_strSqlGetReferencesForMonadRange =
@"select Reference, rangestart, rangeend from monadranges
where (@MonadStart <= rangestart or (rangeend >= @MonadStart and rangestart <= @MonadStart))
and (rangeend <= @MonadEnd or (rangeend >= @MonadEnd and rangestart <= @MonadEnd))";

        /// <summary>
        /// Created in the constructor and released only in Dispose.
        /// </summary>
        private Sytato.DigitalLibrary.SyntaxDatabase m_db; // we own this object

        private readonly SyntaxDatabaseResourceInfo m_info;
        #endregion

        /// <summary>
        /// The owned database is disposed only on explicit disposal. The finally block ensures base
        /// disposal still runs if that step throws.
        /// </summary>
        protected override void Dispose(bool bDisposing)
        {
            try
            {
                if (bDisposing)
                {
                    DisposableUtility.Dispose(ref m_db);
                }
            }
            finally
            {
                base.Dispose(bDisposing);
            }
        }
    }
}
