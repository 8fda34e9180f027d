/*
 * Keeps a local SQLite index of reverse-interlinear resources, fed from library catalog revisions,
 * and answers lookups from an in-memory copy of that index. UpdateFromLibraryCatalog pulls catalog
 * revisions in batches and stores, for each reverse interlinear, its version, its associated and
 * source-text resource IDs, its data type, its original languages and its reference sort-key
 * ranges, along with the catalog ID and the last revision seen. The public queries lazily call
 * LoadAllData, which reads all three tables into metadata objects and lookup dictionaries under a
 * lock. An update drops that cache so the next query reloads it, and disposing the resource
 * manager or the library catalog disposes this service as well.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
    public sealed class ReverseInterlinearManager : DisposableService
    {
        private static readonly Logger Log = LogManager.GetLogger("ReverseInterlinearManager");

        #region SQL

        /// <summary>
        /// Reads the stored schema version; the constructor hands it to UpgradeDatabase to decide
        /// whether GetUpgradeSql must run.
        /// </summary>
        private const string c_strSqlGetInfo =
			@"select cast(Version as integer) from Info limit 1;";

		private const string c_strSqlInsertInfo =
			@"insert into Info(Version) values (@Version);";

		/// <summary>
		/// Info holds a single row, so these statements read or overwrite that one row with no
		/// where clause.
		/// </summary>
		private const string c_strSqlGetLibraryCatalogInfo =
			@"select LibraryCatalogId, LastKnownLibraryCatalogRevision from Info limit 1";

		private const string c_strSqlSetLibraryCatalogId =
			@"update Info set LibraryCatalogId = @LibraryCatalogId";

		private const string c_strSqlSetLastKnownLibraryCatalogRevision =
			@"update Info set LastKnownLibraryCatalogRevision = @LastKnownLibraryCatalogRevision";

		/// <summary>
		/// DeleteResource reads only the first column (Id) through ExecuteScalar, while
		/// CreateOrUpdateResource reads both columns.
		/// </summary>
		private const string c_strSqlGetIdAndVersion =
			@"select Id, ResourceVersion from Resources where ResourceId = @ResourceId;";

		/// <summary>
		/// The trailing select returns the new row's autoincrement Id in the same call.
		/// </summary>
		private const string c_strSqlInsertResource =
			@"insert into Resources (ResourceId, ResourceVersion, AssociatedResourceId, SourceTextResourceId, DataType) values (@ResourceId, @ResourceVersion, @AssociatedResourceId, @SourceTextResourceId, @DataType); select last_insert_rowid() as Id;";

		private const string c_strSqlUpdateResource =
			@"update Resources set ResourceVersion = @ResourceVersion, AssociatedResourceId = @AssociatedResourceId, SourceTextResourceId = @SourceTextResourceId, DataType = @DataType where ResourceId = @ResourceId;";

		private const string c_strSqlDeleteResource =
			@"delete from Resources where Id = @Id;";

		private const string c_strSqlInsertResourceLanguage =
			@"insert into ResourceLanguages (Resource, Language) values (@Resource, @Language)";

		private const string c_strSqlClearResourceLanguages =
			@"delete from ResourceLanguages where Resource = @Resource";

		private const string c_strSqlInsertResourceReferenceSuperset =
			@"insert into ResourceReferenceSupersets (Resource, StartSortKey, PastEndSortKey) values (@Resource, @StartSortKey, @PastEndSortKey)";

		private const string c_strSqlClearResourceReferenceSupersets =
			@"delete from ResourceReferenceSupersets where Resource = @Resource";

		/// <summary>
		/// Empties every data table but leaves the Info row, so ClearDatabase can then write the
		/// new catalog ID and revision into it.
		/// </summary>
		private const string c_strSqlClearAllData =
			@"
			delete from Resources;
			delete from ResourceLanguages;
			delete from ResourceReferenceSupersets";
        #endregion

        /// <summary>
        /// Must match the version written by the create script and the version set by the last step
        /// in GetUpgradeSql, which is 7 in both places.
        /// </summary>
        private const int c_nSchemaVersion = 7;

        /// <summary>
        /// Run only when the database is first created, followed by inserting the Info row with
        /// c_nSchemaVersion. The unique index on ResourceId keeps the Dictionary.Add in LoadAllData
        /// from ever meeting a duplicate key.
        /// </summary>
        private const string c_strSqlCreateScript =
			@"
			create table Info (
				Version int not null,
				LibraryCatalogId text,
				LastKnownLibraryCatalogRevision integer
			);

			create table Resources (
				Id integer primary key autoincrement,
				ResourceId text not null,
				ResourceVersion text not null,
				AssociatedResourceId text not null,
				SourceTextResourceId text not null,
				DataType text not null
			);
			
			create unique index Resources_ResourceId on Resources(ResourceId);

			create table ResourceLanguages (
				Resource integer not null,
				Language text not null
			);

			create index ResourceLanguages_Resource_Language on ResourceLanguages(Resource,Language);


			create table ResourceReferenceSupersets (
				Resource integer not null,
				StartSortKey blob not null,
				PastEndSortKey blob not null
			);
			
			create index ResourceReferenceSupersets_Resource on ResourceReferenceSupersets(Resource);
			create index ResourceReferenceSupersets_StartSortKey_PastEndSortKey on ResourceReferenceSupersets(StartSortKey, PastEndSortKey);
		";

        /// <summary>
        /// Upper bound on how many catalog revisions one transaction in UpdateFromLibraryCatalog
        /// processes.
        /// </summary>
        private const int c_nLibraryCatalogRevisionBatchSize = 50;

        /// <summary>
        /// Matched as a prefix against a resource's traits. The whole matching trait string is then
        /// used to find the resources that share it.
        /// </summary>
        private const string c_strEquivalentVersionsTrait = "equivalent-version";

        /// <summary>
        /// One cached Resources row together with its languages and reference ranges. LoadAllData
        /// replaces the collection properties as rows arrive and never edits them in place.
        /// </summary>
        private sealed class ReverseInterlinearResourceMetadata
        {
            public string ResourceId { get; set; }
            public string ResourceVersion { get; set; }
            public string AssociatedResourceId { get; set; }
            public string SourceTextResourceId { get; set; }
            /// <summary>
            /// Null when the stored data type name is unknown to DataTypeManager.
            /// </summary>
            public DataType DataType { get; set; }
            public ReadOnlyCollection<ReferenceSuperset> ReferenceSupersets { get; set; }
            public ReadOnlyCollection<LanguageName> Languages { get; set; }
        }

		/// <summary>
		/// A half-open range of sort keys [StartSortKey, PastEndSortKey) that IsContained tests for
		/// overlap. The arrays are stored as given, with no copy.
		/// </summary>
		private struct ReferenceSuperset
		{
			private readonly byte[] m_startSortKey;
			private readonly byte[] m_pastEndSortKey;

			public ReferenceSuperset(byte[] startSortKey, byte[] pastEndSortKey)
			{
				m_startSortKey = startSortKey;
				m_pastEndSortKey = pastEndSortKey;
			}

			public byte[] StartSortKey
			{
				get { return m_startSortKey; }
			}

			public byte[] PastEndSortKey
			{
				get { return m_pastEndSortKey; }
			}
        }

        private readonly string m_strReverseInterlinearManagerFolder;
        /// <summary>
        /// Guards building and clearing the cache fields below so that a reload and an update never
        /// interleave.
        /// </summary>
        private readonly object m_objLock;
        private ResourceManager m_manager;
        private LibraryCatalog m_libraryCatalog;
        private LocalFileDatabase m_db;
        /// <summary>
        /// Set last in LoadAllData, so a non-null value means the two dictionaries are already
        /// filled. The queries use this field as their "cache loaded" check.
        /// </summary>
        private List<ReverseInterlinearResourceMetadata> m_metadata;
        private Dictionary<string, ReverseInterlinearResourceMetadata> m_resourceIdToMetadata;
        /// <summary>
        /// Maps an associated resource ID to the IDs of every reverse interlinear that points at
        /// it.
        /// </summary>
        private Dictionary<string, ReadOnlyCollection<string>> m_dictAssociatedReverseInterlinearResources;

        public ReverseInterlinearManager(string strReverseInterlinearManagerFolder, ResourceManager manager, LibraryCatalog libraryCatalog)
        {
            if (strReverseInterlinearManagerFolder == null) throw new ArgumentNullException("strReverseInterlinearManagerFolder");
            if (manager == null) throw new ArgumentNullException("manager");
            if (libraryCatalog == null) throw new ArgumentNullException("libraryCatalog");

            // The database file is created inside this folder, so the folder has to exist
            // beforehand.
            if (Directory.Exists(strReverseInterlinearManagerFolder) == false)
            {
                throw new InvalidOperationException("ReverseInterlinearManager folder does not exist:" + strReverseInterlinearManagerFolder);
            }

            m_strReverseInterlinearManagerFolder = strReverseInterlinearManagerFolder;
            m_manager = manager;
            m_libraryCatalog = libraryCatalog;
            m_objLock = new object();

            // The first callback upgrades an existing file and the second builds a new one and
            // stamps it with the schema version.
            m_db = SQLiteUtility.CreateLocalFileDatabase(Path.Combine(m_strReverseInterlinearManagerFolder, "reverseinterlinearmanager.db"), conn =>
            {
                return LocalFileDatabaseUtility.UpgradeDatabase(conn, c_nSchemaVersion, c_strSqlGetInfo, GetUpgradeSql);
            }, conn =>
            {
                conn.ExecuteNonQuery(c_strSqlCreateScript);
                conn.ExecuteNonQuery(c_strSqlInsertInfo, "Version", c_nSchemaVersion);
            });

            // Ties this service's lifetime to both dependencies; Dispose removes these handlers
            // again.
            m_manager.Disposing += ResourceManager_Disposing;
            m_libraryCatalog.Disposing += LibraryCatalog_Disposing;
        }

        public ReadOnlyCollection<string> GetAssociatedReverseInterlinearResources(string strResourceId)
        {
            // The check is made without the lock, and LoadAllData checks again under the lock, so
            // concurrent first calls load the data only once.
            if (m_metadata == null)
            {
                LoadAllData();
            }

            // Unknown IDs get an empty collection rather than null.
            return m_dictAssociatedReverseInterlinearResources.GetValueOrDefault(strResourceId, ListUtility.CreateReadOnlyCollection<string>());;
        }

        public string GetAssociatedResourceForReverseInterlinear(string strReverseInterlinearResourceId)
        {
            if (m_metadata == null)
            {
                LoadAllData();
            }

            // An unknown ID falls back to a fresh metadata object whose AssociatedResourceId is
            // unset, so the method returns null.
            return m_resourceIdToMetadata.GetValueOrDefault(strReverseInterlinearResourceId, new ReverseInterlinearResourceMetadata()).AssociatedResourceId;
        }

        public ReadOnlyCollection<string> GetAssociatedResourceForReverseInterlinearLanguage(LanguageName language)
        {
            if (m_metadata == null)
            {
                LoadAllData();
            }

            // Several interlinears may point at the same resource, so Distinct collapses the
            // repeated IDs.
            return m_metadata.Where(x => x.Languages.Contains(language)).Select(x => x.AssociatedResourceId).Distinct().ToReadOnlyCollection();
        }

        public ReadOnlyCollection<string> GetReverseInterlinearsForReference(DataTypeReference reference)
        {
            if (m_metadata == null)
            {
                LoadAllData();
            }

            // The reference is converted into every data type that any cached interlinear uses,
            // and each converted reference is matched separately. The union of the matches is then
            // deduplicated, because one interlinear can match through more than one conversion.
            var datatypes = GetDataTypes();
            var converted = DataTypeUtility.ConvertToDataTypes(reference, datatypes);
            return converted.SelectMany(dtr => GetReverseInterlinearsForReferenceCore(dtr)).Distinct().ToReadOnlyCollection();
        }

        public ReadOnlyCollection<string> GetAssociatedReverseInterlinearResources(string strResourceId, LanguageName language)
        {
            if (m_metadata == null)
            {
                LoadAllData();
            }

			return m_metadata.Where(x => x.AssociatedResourceId == strResourceId && x.Languages.Contains(language)).Select(x=>x.ResourceId).ToReadOnlyCollection();
		}

		public string GetAssociatedReverseInterlinearResource(string strResourceId, DataTypeReference dtrReference)
		{
			if (m_metadata == null)
			{
				LoadAllData();
			}

			// The reference's key range is computed once, outside the filter, and reused for each
			// candidate.
			byte[] startSortKey = dtrReference.GetStartSortKey();
			byte[] pastEndSortKey = dtrReference.GetPastEndSortKey();

			// Returns only the first match in cache order, or null when no interlinear for that
			// resource and data type overlaps the reference.
			return m_metadata.Where(x => x.AssociatedResourceId == strResourceId && x.DataType == dtrReference.DataType && IsContained(x, startSortKey, pastEndSortKey)).Select(x => x.ResourceId).FirstOrDefault();
		}

		/// <summary>
		/// The first reverse interlinear associated with the resource that has the original language (as 021's sections
		/// ask for the interlinear of a source resource), or null when none has it.
		/// </summary>
		public string GetAssociatedReverseInterlinearResource(string strResourceId, LanguageName language)
		{
			return GetAssociatedReverseInterlinearResources(strResourceId, language).FirstOrDefault();
		}

        public DataType GetAssociatedReverseInterlinearResourceDataType(string strResourceId)
        {
            if (m_metadata == null)
            {
                LoadAllData();
            }

            // Returns the data type of the first matching interlinear, or null when none is
            // associated with the resource.
            return m_metadata.Where(x => x.AssociatedResourceId == strResourceId).Select(x => x.DataType).FirstOrDefault();
        }

        public ReadOnlyCollection<ReverseInterlinearInfo> GetReverseInterlinearForSourceTextIdAndReference(string strSourceTextResourceId, DataTypeReference dtrReference)
        {
            if (m_metadata == null)
            {
                LoadAllData();
            }

            var interlinears = new List<ReverseInterlinearInfo>();

            // The query covers the given source text plus any resource that shares its
            // equivalent-version trait. For example, if the source has trait
            // "equivalent-version-x" and two other resources have it too, all three IDs are
            // searched.
            var equivalentResourceIds = new List<string> {strSourceTextResourceId};

            // A source unknown to the catalog yields null here, and the search then covers the
            // given ID alone.
            var resourceInfo = m_libraryCatalog.GetResourceInfo(strSourceTextResourceId, new ResourceFieldSet(ResourceField.Traits));
            var strEquivalentVersionsTrait = resourceInfo == null ? null : resourceInfo.Value.Traits.Where(str => str.StartsWith(c_strEquivalentVersionsTrait)).FirstOrDefault();
            if (strEquivalentVersionsTrait != null)
            {
                var equivResources = m_libraryCatalog.GetResourcesHavingTrait(strEquivalentVersionsTrait, ResourceFieldSet.ResourceId);
                foreach (var equivResource in equivResources)
                {
                    equivalentResourceIds.Add(equivResource.ResourceId);
                }
            }

            // Each equivalent resource is converted only into the data types that its own
            // interlinears use. An ID with no interlinears gets an empty list of data types, so it
            // adds no results.
            foreach (var strResourceId in equivalentResourceIds.Distinct())
            {
                var datatypes = GetDataTypes(strResourceId);
                var converted = DataTypeUtility.ConvertToDataTypes(dtrReference, datatypes);
                interlinears.AddRange(converted.SelectMany(dtr => GetReverseInterlinearForSourceTextIdAndReferenceCore(strResourceId, dtr)));
            }

            // An interlinear found through more than one equivalent resource or data type is kept
            // once, by its ID.
            return interlinears.WhereNotNull().DistinctBy(r => r.ReverseInterlinearId).ToReadOnlyCollection();
        }

		public ReadOnlyCollection<string> GetAllReverseInterlinears()
		{
			if (m_metadata == null)
			{
				LoadAllData();
			}

			return m_metadata.Select(x => x.ResourceId).ToReadOnlyCollection();
		}
        
        /// <summary>
        /// Reads the stored catalog state on a fresh connection and compares it with the live
        /// catalog.
        /// </summary>
        public bool NeedsUpdateFromLibraryCatalog()
        {
            VerifyNotDisposed();

            using (var conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            {
                string strLibraryCatalogId;
                long nLastKnownLibraryCatalogRevision;
                GetLibraryCatalogInfo(conn, out strLibraryCatalogId, out nLastKnownLibraryCatalogRevision);

                // A different catalog ID, or a stored revision that differs from the catalog's
                // latest one, means an update is due.
                return m_libraryCatalog.LibraryCatalogId != strLibraryCatalogId ||
                        (nLastKnownLibraryCatalogRevision != m_libraryCatalog.GetLatestRevisionNumber());
            }
        }
        
        public void UpdateFromLibraryCatalog(IWorkState state)
        {
            VerifyNotDisposed();
            if (state == null) throw new ArgumentNullException("state");

            // The cache is dropped before any writes, so no query can keep reading the old data
            // while the tables change.
            lock (m_objLock)
            {
                m_metadata = null;
                m_resourceIdToMetadata = null;
                m_dictAssociatedReverseInterlinearResources = null;
            }

            bool bChangesMade = false;
            
            // Each pass handles one batch in its own transaction and commits the batch together
            // with the revision number it reached. A stopped run therefore resumes from the last
            // committed batch.
            while (state.Canceled == false)
            {
                using (var conn = m_db.CreateConnector())
                using (conn.OpenConnection())
                using (conn.BeginTransaction())
                {
                    string strLibraryCatalogId;
                    long nLastKnownLibraryCatalogRevision;
                    GetLibraryCatalogInfo(conn, out strLibraryCatalogId, out nLastKnownLibraryCatalogRevision);
                    // A change of catalog wipes all stored data and restarts from revision 0,
                    // because the old revisions mean nothing against the new catalog.
                    if (m_libraryCatalog.LibraryCatalogId != strLibraryCatalogId)
                    {
                        Log.Info("Library Catalog changing from '{0}' to '{1}'; deleting all existing data.", strLibraryCatalogId, m_libraryCatalog.LibraryCatalogId);
                        ClearDatabase(conn, out nLastKnownLibraryCatalogRevision);
                    }

                    ResourceFieldSet fields = new ResourceFieldSet(ResourceField.RevisionNumber, ResourceField.IsAvailable, ResourceField.ResourceId, ResourceField.Version, ResourceField.Type);
                    // Requests up to c_nLibraryCatalogRevisionBatchSize revisions, starting from
                    // the revision number stored in Info.
                    var revisions = m_libraryCatalog.GetRevisions(nLastKnownLibraryCatalogRevision, c_nLibraryCatalogRevisionBatchSize, fields);
                    if (revisions.Count > 0)
                    {
                        var lastRevision = revisions[0];
                        nLastKnownLibraryCatalogRevision = lastRevision.RevisionNumber;
                    }

                    // Only revisions of the reverse-interlinear resource type are applied, but
                    // every fetched revision still moves the stored revision number forward.
                    var reverseInterlinearRevisions = revisions.Where(i => i.Type == "zenmevio.reverse-interlinear").ToList();

                    foreach (var info in reverseInterlinearRevisions)
                    {
                        if (state.Canceled)
                            break;
                        // A revision marked unavailable removes the resource, and any other
                        // revision inserts or refreshes it.
                        if (info.IsAvailable == false)
                        {
                            DeleteResource(conn, info.ResourceId);
                        }
                        else
                        {
                            CreateOrUpdateResource(conn, info);
                        }

                        bChangesMade = true;
                    }

                    // Breaking here skips the commit, so this batch's changes and its revision
                    // number are not saved.
                    if (state.Canceled)
                        break;

                    if (revisions.Count > 0)
                    {
                        // The highest revision number in the batch is stored and replaces the
                        // value taken from the first element above.
                        nLastKnownLibraryCatalogRevision = revisions.Max(i => i.RevisionNumber);
                    }

                    conn.ExecuteNonQuery(c_strSqlSetLastKnownLibraryCatalogRevision, "LastKnownLibraryCatalogRevision", nLastKnownLibraryCatalogRevision);

                    conn.CommitTransaction();

                    // An empty batch means the catalog has no more revisions, so the loop stops
                    // after saving.
                    if (revisions.Any() == false)
                        break;
                }
            }

            // The cache is cleared again after the writes, so that a query run during the update
            // cannot leave a half-updated snapshot behind.
            lock (m_objLock)
            {
                m_metadata = null;
                m_resourceIdToMetadata = null;
                m_dictAssociatedReverseInterlinearResources = null;
            }

            // VACUUM runs only after a finished run that inserted, updated or deleted something,
            // and it runs outside any transaction.
            if (state.Canceled == false)
            {
                if (bChangesMade)
                {
                    using (LogUtility.TimedInfo(Log, "Vacuuming ReverseInterlinearManager database."))
                    using (var conn = m_db.CreateConnector())
                    using (conn.OpenConnection())
                    {
                        conn.ExecuteNonQuery("VACUUM;");
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The m_db null check makes a second Dispose call, such as one from a Disposing
                // event, do nothing.
                if (disposing && m_db != null)
                {
                    m_manager.Disposing -= ResourceManager_Disposing;
                    m_manager = null;
                    m_libraryCatalog.Disposing -= LibraryCatalog_Disposing;
                    m_libraryCatalog = null;

                    DisposableUtility.Dispose(ref m_db);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private ReadOnlyCollection<string> GetReverseInterlinearsForReferenceCore(DataTypeReference reference)
        {
            var startSortKey = reference.GetStartSortKey();
            var pastEndSortKey = reference.GetPastEndSortKey();

            // Matches interlinears of the reference's data type whose stored key ranges overlap
            // the reference's range.
            return m_metadata.Where(x => x.DataType == reference.DataType && IsContained(x, startSortKey, pastEndSortKey)).Select(x => x.ResourceId).ToReadOnlyCollection();
        }

        private ReadOnlyCollection<ReverseInterlinearInfo> GetReverseInterlinearForSourceTextIdAndReferenceCore(string strSourceTextResourceId, DataTypeReference dtrReference)
        {
            var startSortKey = dtrReference.GetStartSortKey();
            var pastEndSortKey = dtrReference.GetPastEndSortKey();

            // Same overlap test as GetReverseInterlinearsForReferenceCore, also limited to one
            // source text. Each result carries the data type of the converted reference.
            return m_metadata.Where(x => x.SourceTextResourceId == strSourceTextResourceId && x.DataType == dtrReference.DataType && IsContained(x, startSortKey, pastEndSortKey))
                                    .Select(x => new ReverseInterlinearInfo(x.ResourceId, x.AssociatedResourceId, dtrReference.DataType))
                                    .ToReadOnlyCollection();
        }

        private ReadOnlyCollection<DataType> GetDataTypes(string strSourceTextResourceId)
        {
            // Null data types, which come from names unknown to DataTypeManager, are dropped so
            // that conversion only sees real types.
            return m_metadata.Where(x => x.SourceTextResourceId == strSourceTextResourceId).Select(x => x.DataType).WhereNotNull().ToReadOnlyCollection();
        }

        private ReadOnlyCollection<DataType> GetDataTypes()
        {
            return m_metadata.Select(m => m.DataType).WhereNotNull().ToReadOnlyCollection();
        }

        /// <summary>
        /// Treats both ranges as half-open and reports any overlap. For example, with single-byte
        /// keys, the superset [10,20) and the reference [15,25) overlap because 10 &lt; 25 and 20
        /// &gt; 15, but the reference [20,30) does not, because 20 &gt; 20 is false.
        /// </summary>
        private static bool IsContained(ReverseInterlinearResourceMetadata metadata, byte[] startSortKey, byte[] pastEndSortKey)
        {
            return metadata.ReferenceSupersets.Any(s => ArrayUtility.Compare(s.StartSortKey, pastEndSortKey) < 0 && ArrayUtility.Compare(s.PastEndSortKey, startSortKey) > 0);
        }

        /// <summary>
        /// Either dependency shutting down disposes this service, which also unsubscribes both
        /// handlers.
        /// </summary>
        private void ResourceManager_Disposing(object sender, EventArgs e)
        {
            Dispose();
        }

        private void LibraryCatalog_Disposing(object sender, EventArgs e)
        {
            Dispose();
        }

        private static void GetLibraryCatalogInfo(IConnector conn, out string strLibraryCatalogId, out long nLastKnownLibraryCatalogRevision)
        {
            using (IDataReader reader = conn.ExecuteReader(c_strSqlGetLibraryCatalogInfo))
            {
                // The Info row is written at creation, so a missing row fails verification rather
                // than reading defaults.
                Verify.IsTrue(reader.Read());

                strLibraryCatalogId = reader.GetValue<string>(0);
                // A null revision, as on a new database, counts as revision 0.
                nLastKnownLibraryCatalogRevision = reader.GetValue<long?>(1) ?? 0;
            }
        }

        private void ClearDatabase(IConnector conn, out long nLastKnownLibraryCatalogRevision)
        {
            // The out value is reset together with the stored one, so the caller fetches revisions
            // from the start.
            nLastKnownLibraryCatalogRevision = 0;

            conn.ExecuteNonQuery(c_strSqlClearAllData);
            conn.ExecuteNonQuery(c_strSqlSetLibraryCatalogId, "LibraryCatalogId", m_libraryCatalog.LibraryCatalogId);
            conn.ExecuteNonQuery(c_strSqlSetLastKnownLibraryCatalogRevision, "LastKnownLibraryCatalogRevision", nLastKnownLibraryCatalogRevision);
        }

        private void CreateOrUpdateResource(IConnector conn, ResourceInfo info)
        {
            // Looks up any existing row for this ID, giving null when there is none, and disposes
            // the reader once the row is read.
            var idAndVersion = conn.ExecuteReader(c_strSqlGetIdAndVersion, "ResourceId", info.ResourceId).DisposeAfter(r => r.Read() == false ? null : new { Id = r.GetValue<long>(0), Version = r.GetValue<string>(1) });

            Resource res;
            IReverseInterlinear resource;
            using (m_manager.OpenResource(info.ResourceId, out res))
            {
                // A resource that cannot be opened leaves the database untouched for this
                // revision.
                if (res == null)
                {
                    return;
                }

                resource = (IReverseInterlinear) res;

                // An existing row is rewritten only when the resource version has changed.
                // Languages and ranges below are rewritten in every case.
                if (idAndVersion != null)
                {
                    if (idAndVersion.Version != resource.Version)
                    {
                        // The stored data type is the type of the first reference superset, so the
                        // resource must supply at least one superset.
                        conn.ExecuteNonQuery(c_strSqlUpdateResource, "ResourceId", info.ResourceId, 
                                                                        "ResourceVersion", resource.Version, 
                                                                        "AssociatedResourceId", resource.GetAssociatedResourceId(), 
                                                                        "SourceTextResourceId", resource.GetSourceTextResourceId(), 
                                                                        "DataType", resource.GetReferenceSupersets().First().DataType.Name);
                    }
                }
                else
                {
                    conn.ExecuteScalar<long>(c_strSqlInsertResource, "ResourceId", info.ResourceId, 
                                                                        "ResourceVersion", resource.Version, 
                                                                        "AssociatedResourceId", resource.GetAssociatedResourceId(), 
                                                                        "SourceTextResourceId", resource.GetSourceTextResourceId(), 
                                                                        "DataType", resource.GetReferenceSupersets().First().DataType.Name);
                }

                // Both helpers clear the old rows for this resource before inserting the current
                // ones, so repeated updates leave no stale entries.
                UpdateResourceLanguages(conn, info, resource);
                UpdateResourceReferenceSupersets(conn, info, resource);
            }

        }

        private static void DeleteResource(IConnector conn, string strResourceId)
        {
            // ExecuteScalar returns the first column of the ID/version query, which is the row Id,
            // or null when the resource is not stored.
            long? idAndVersion = conn.ExecuteScalar<long?>(c_strSqlGetIdAndVersion, "ResourceId", strResourceId);
            if (idAndVersion != null)
            {
                conn.ExecuteNonQuery(c_strSqlDeleteResource, "Id", idAndVersion.Value);
            }
        }

        private static void UpdateResourceLanguages(IConnector conn, ResourceInfo info, IReverseInterlinear resource)
        {
            // The rows are keyed by the resource ID string, which is the same key the joins in
            // LoadAllData use.
            conn.ExecuteNonQuery(c_strSqlClearResourceLanguages, "Resource", info.ResourceId);

            foreach (LanguageName language in resource.OriginalLanguages)
            {
                conn.ExecuteNonQuery(c_strSqlInsertResourceLanguage, "Resource", info.ResourceId, "Language", language.ToString());
            }
        }

        private static void UpdateResourceReferenceSupersets(IConnector conn, ResourceInfo info, IReverseInterlinear resource)
        {
            conn.ExecuteNonQuery(c_strSqlClearResourceReferenceSupersets, "Resource", info.ResourceId);

            // Each superset is stored as its start and past-end sort keys, which LoadAllData later
            // reads back into ReferenceSuperset values.
            foreach (DataTypeReference dtr in resource.GetReferenceSupersets())
            {
                conn.ExecuteNonQuery(c_strSqlInsertResourceReferenceSuperset, "Resource", info.ResourceId, "StartSortKey", dtr.GetStartSortKey(), "PastEndSortKey", dtr.GetPastEndSortKey());
            }
        }

        private void LoadAllData()
        {
            lock (m_objLock)
            {
                // A second check under the lock returns early if another thread finished loading
                // while this one was waiting.
                if (m_metadata != null)
                    return;

                List<ReverseInterlinearResourceMetadata> metadata = new List<ReverseInterlinearResourceMetadata>();
                Dictionary<string, ReverseInterlinearResourceMetadata> dict = new Dictionary<string, ReverseInterlinearResourceMetadata>();

                // All three reads share one transaction, so they see the same state of the
                // database.
                using (var conn = m_db.CreateConnector())
                using (conn.OpenConnection())
                using (conn.BeginTransaction())
                {
                    using (IDataReader reader = conn.ExecuteReader("select ResourceId, ResourceVersion, AssociatedResourceId, SourceTextResourceId, DataType from Resources"))
                    {
                        while (reader.Read())
                        {
                            ReverseInterlinearResourceMetadata data = new ReverseInterlinearResourceMetadata()
                            {
                                ResourceId = reader.GetString(0),
                                ResourceVersion = reader.GetString(1),
                                AssociatedResourceId = reader.GetString(2),
                                SourceTextResourceId = reader.GetString(3),
                                DataType = DataTypeManager.Instance.DataTypes.GetValueOrDefault(reader.GetString(4)),
                                ReferenceSupersets = ListUtility.CreateReadOnlyCollection<ReferenceSuperset>(),
                                Languages = ListUtility.CreateReadOnlyCollection<LanguageName>()
                            };
                            metadata.Add(data);
                            dict.Add(data.ResourceId, data);
                        }
                    }

                    using (IDataReader reader = conn.ExecuteReader("select ResourceId, Language from ResourceLanguages join Resources on ResourceLanguages.Resource = Resources.ResourceId"))
                    {
                        while (reader.Read())
                        {
                            string strResourceId, strLanguage;
                            reader.GetValues(out strResourceId, out strLanguage);
                            ReverseInterlinearResourceMetadata metaData;
                            if (dict.TryGetValue(strResourceId, out metaData))
                            {
                                // Each language row builds a new sorted collection, so Languages
                                // always stays in order however the rows arrive.
                                metaData.Languages = metaData.Languages.Append(new LanguageName(strLanguage)).Order().ToReadOnlyCollection();
                            }
                        }
                    }

                    using (IDataReader reader = conn.ExecuteReader("select ResourceId, StartSortKey, PastEndSortKey from ResourceReferenceSupersets join Resources on ResourceReferenceSupersets.Resource = Resources.ResourceId"))
                    {
                        while (reader.Read())
                        {
                            string strResourceId;
                            byte[] startSortKey, pastEndSortKey;
                            reader.GetValues(out strResourceId, out startSortKey, out pastEndSortKey);
                            ReverseInterlinearResourceMetadata metaData;
                            // Rows whose resource is not in the dictionary are ignored.
                            if (dict.TryGetValue(strResourceId, out metaData))
                            {
                                // Ranges are appended in reader order with no sorting, and
                                // IsContained only needs any one of them to overlap.
                                metaData.ReferenceSupersets = metaData.ReferenceSupersets.Append(new ReferenceSuperset(startSortKey, pastEndSortKey)).ToArray().AsReadOnly();
                            }
                        }
                    }
                }

                m_resourceIdToMetadata = dict;
                // Built from the finished list, so each associated resource maps to all of its
                // interlinears in load order.
                m_dictAssociatedReverseInterlinearResources = metadata.GroupBy(m => m.AssociatedResourceId)
                                                                        .ToDictionary(g => g.Key, g => g.Select(x => x.ResourceId).ToReadOnlyCollection());
                // Assigned after the dictionaries, because the unlocked null checks in the queries
                // rely on this field being set last.
                m_metadata = metadata;
            }
        }

        private static string GetUpgradeSql(int oldVersion)
        {
            // Maps a stored schema version to the SQL that raises it. Only version 6 has a step:
            // it adds the per-resource superset index and stamps version 7, and every other
            // version gets null, which UpgradeDatabase handles.
            switch (oldVersion)
            {
                case 6:
                    return @"
					create index ResourceReferenceSupersets_Resource on ResourceReferenceSupersets(Resource);
					update Info set Version = 7;
					";
                default:
                    return null;
            }
        }
    }
}
