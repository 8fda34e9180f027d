/*
 * Stores study guides and guide templates in a local SQLite database, keeps both in step with a
 * remote sync service, and feeds guide text into a search index. The GuideManager constructor
 * opens or creates the database, upgrading older schemas, and then writes the three built-in
 * templates. Public methods read and write rows in short transactions; each edit sets SyncState to
 * Modified with a fresh SyncDate and raises change events. Each save or delete also fires a
 * private sync-requested event, which the two nested repository classes turn into
 * RaiseItemModified so their sync clients learn of local edits. Deletes only set IsDeleted = 1,
 * and reads filter on that flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.RichText;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Sytato.Utility.With;
using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.Guides;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Database;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.GuideTransactions
{
	/// <summary>
	/// Owns the guides database provider m_db and shares it with the nested sync repositories
	/// through their CreateConnector overrides. All public data access opens its own connector per
	/// call, so no connection state is kept between calls.
	/// </summary>
	[ObjectiveCVisible]
	public class GuideManager : DisposableService
	{
		/// <summary>
		/// Raised after every local guide save or delete and after synced guide changes are
		/// reported; it carries no details, so listeners must reread what they need.
		/// </summary>
		public event EventHandler GuideChanged;
		/// <summary>
		/// Carries the operation, the template name and, when available, the template data;
		/// DeleteTemplate passes no data.
		/// </summary>
		public event EventHandler<GuideTemplateChangedEventArgs> TemplateChanged;
		/// <summary>
		/// Raised from the guide repository's ReportChangingItems with the ids handed to it by the
		/// sync base class.
		/// </summary>
		public event EventHandler<GenericEventArgs<IEnumerable<string>>> GuideSyncChanging;
		/// <summary>
		/// Raised from the guide repository's ReportChangedItems, after any missing templates have
		/// been created and their TemplateChanged events raised.
		/// </summary>
		public event EventHandler<GenericEventArgs<IEnumerable<string>>> GuideSyncChanged;

		/// <summary>
		/// Sync-info table for guides, created with a new database and, by the version-10 upgrade,
		/// seeded with a server id and the highest migrated revision; returned by the guide
		/// repository's SyncInfoTableName.
		/// </summary>
		private const string c_guideDocumentsSyncInfoTableName = "GuideSyncInfo";
		/// <summary>
		/// Same role as the guide sync-info table, but for the template repository.
		/// </summary>
		private const string c_guideTemplateSyncInfoTableName = "TemplateSyncInfo";
		
		/// <summary>Schema for guides database</summary>
		/// <remarks>Version number is saved in db and upgrading is supported using call to UpgradeDatabase</remarks>
		const int c_nSchemaVersion = 11;
		/// <summary>
		/// Values stored in Templates.IsSystem; IsSystemAsBool treats any value other than 0 as a
		/// system template.
		/// </summary>
		const long c_nIsNonSystemTemplate = 0;
		const long c_nIsSystemTemplate = 1;
		
		/// <summary>
		/// The three built-in template names also pick the embedded resource each template's XML is
		/// loaded from.
		/// </summary>
		public static string PassageGuideTemplateName { get { return c_strPassageGuideTemplateName; } }
		public static string ExegeticalGuideTemplateName { get { return c_strExegeticalGuideTemplateName; } }
		public static string BibleWordStudyGuideTemplateName { get { return c_strBibleWordStudyTemplateName; } }

		/// <summary>
		/// Compares by exact ordinal equality, so a name that differs only in case is not a system
		/// name; null gives false.
		/// </summary>
		public static bool IsSystemTemplateName(string strName)
		{
			return strName != null && (strName == c_strPassageGuideTemplateName
				|| strName == c_strExegeticalGuideTemplateName
				|| strName == c_strBibleWordStudyTemplateName);
		}

		/// <summary>Create empty template xml from it's components</summary>
		public static string MakeEmptyTemplateXml(string strName, GuideKeyKind kind)
		{
			// Builds a guide-template element carrying the name, the kind as its enum name and a
			// localized placeholder title, with one empty sections child.
			using (XmlStringWriter xmlWriter = XmlStringWriter.Create())
			{
				// Disposing the scope closes guide-template after the sections child is written,
				// so GetString reads a complete element.
				using (XmlWriterUtility.WriteScopedElement(xmlWriter, "guide-template",
					"name", strName, "kind", kind.ToString(), "title", OurResources.GuidePlaceholderTemplateTitle))
					XmlWriterUtility.WriteElement(xmlWriter, "sections");
				return xmlWriter.GetString();
			}
		}

		/// <summary>
		/// Guide documents in the search index are named "Guide:" plus the guide id, as built in
		/// IndexGuideUserContent. The single-argument StartsWith compares using the current
		/// culture.
		/// </summary>
		public static bool IsGuideIndexedDocumentId(string strDocumentId)
		{
			return strDocumentId != null && strDocumentId.StartsWith(c_strGuideDocumentIdPrefix);
		}

		/// <summary>
		/// Throws ArgumentNullException for a null factory. The provider runs the upgrade callback
		/// for an existing database and the create callback for a new one. Afterwards the three
		/// built-in templates are written on every construction through SaveTemplateCore. Because
		/// that method updates rows that already exist, each start refreshes their XML from the
		/// embedded resources.
		/// </summary>
		public GuideManager(ConnectorProviderFactory factory)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");

			string relativeDatabasePath = Path.Combine("Guides", "guides.db");
			// The upgrade callback reads the stored version from Info and calls UpgradeDatabase.
			// Before upgrading it backs up the file, suffixing the invariant text of the version
			// it receives, but only when the factory has a BasePath to build the full file path
			// from.
			m_db = factory.GetProviderForPath(
				relativeDatabasePath, 
				SQLiteUtility.CreateDefaultConnection,
				conn => LocalFileDatabase.UpgradeDatabase(conn, c_nSchemaVersion,
				                                          c => (int) c.ExecuteScalar<long>(c_strSqlGetInfo),
				                                          UpgradeDatabase,
				                                          version =>
				                                          	{
				                                          		if (factory.BasePath != null)
				                                          			LocalFileDatabase.BackUpDatabaseFile(
				                                          				Path.Combine(factory.BasePath, relativeDatabasePath),
				                                          				version.ToString(CultureInfo.InvariantCulture));
				                                          	}),
				conn => {
					// A new database gets the full current schema and its version row at once, so
					// it never passes through UpgradeDatabase.
					conn.ExecuteNonQuery(c_strSqlCreateTables);
					conn.ExecuteNonQuery(c_strSqlSetInfo, "Version", c_nSchemaVersion);

					// Both sync-info tables must exist before the repositories made by the
					// CreateXxxSyncClient methods first use them.
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn, c_guideDocumentsSyncInfoTableName);
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn, c_guideTemplateSyncInfoTableName);
				});

			// Runs after the provider is ready, because SaveTemplateCore opens connectors through
			// m_db.
			CreateSystemTemplate(c_strPassageGuideTemplateName);
			CreateSystemTemplate(c_strExegeticalGuideTemplateName);
			CreateSystemTemplate(c_strBibleWordStudyTemplateName);
		}

		/// <summary>
		/// Each call makes a new repository that subscribes to GuideSyncRequested, so every client
		/// made this way is told of later local guide edits. The URI comes from the
		/// GuidesSyncBaseUri configuration value with "guides/sync" appended, and request bodies
		/// are compressed.
		/// </summary>
		public SyncClient CreateGuidesSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
		{
			var guideDocumentsSyncClientRepository = new OurGuideSyncClientRepository(this);

			var guideDocumentsSyncUri = ServiceEndpointUtility.GetConfigurationUri("GuidesSyncBaseUri", "guides/sync");
			var syncService = new JsonSyncService<GuideDocumentSyncItem>(guideDocumentsSyncUri, guideDocumentsSyncClientRepository.ClientId, webServiceRequestSettings)
			                  	{CompressesRequestContent = true};
			// Hosts whose name begins with "internal." get indented JSON; the check is ordinal and
			// case-sensitive.
			if (guideDocumentsSyncUri.Host.StartsWith("internal.", StringComparison.Ordinal))
				syncService.IndentsJson = true;

			return new SyncClient(guideDocumentsSyncClientRepository, syncService, new SyncClientSettings
			                                                                           	{UserEventManager = userEventManager, UserEventName = "GuideDocuments"});
		}

		/// <summary>
		/// Mirrors CreateGuidesSyncClient for templates, using "templates/sync" and the template
		/// repository, whose items are keyed by template name.
		/// </summary>
		public SyncClient CreateTemplatesSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
		{
			var guideTemplatesSyncClientRepository = new OurTemplateSyncClientRepository(this);

			var templatesSyncUri = ServiceEndpointUtility.GetConfigurationUri("GuidesSyncBaseUri", "templates/sync");
			var syncService = new JsonSyncService<GuideTemplateSyncItem>(templatesSyncUri, guideTemplatesSyncClientRepository.ClientId, webServiceRequestSettings)
			                  	{CompressesRequestContent = true};
			if (templatesSyncUri.Host.StartsWith("internal.", StringComparison.Ordinal))
				syncService.IndentsJson = true;

			return new SyncClient(guideTemplatesSyncClientRepository, syncService,
			                      new SyncClientSettings {UserEventManager = userEventManager, UserEventName = "GuideTemplates"});
		}

		/// <summary>
		/// Raised for user templates created, modified or deleted (by this client or a sync): the
		/// same events as <see cref="TemplateChanged"/>, which system templates never raise.
		/// </summary>
		public event EventHandler<GuideTemplateChangedEventArgs> UserTemplateChanged
		{
			add { TemplateChanged += value; }
			remove { TemplateChanged -= value; }
		}

		/// <summary>Gets the templates that are not system templates.</summary>
		public IEnumerable<GuideTemplateData> GetUserTemplates()
		{
			// Filters after loading all undeleted templates; ToList makes the result a fixed
			// snapshot.
			return GetAllTemplates().Where(template => !template.IsSystem).ToList();
		}

		public IEnumerable<GuideTemplateData> GetAllTemplates()
		{
			// Reads Name, IsSystem and Xml in that column order; soft-deleted templates are
			// excluded by the query.
			return DoTransaction(
				connection => connection.ExecuteReader(c_strSqlGetTemplates).DisposeAfter(reader => reader.ReadToEnd(record =>
					new GuideTemplateData(record.GetString(0), IsSystemAsBool(record.GetInt32(1)), record.GetString(2)))));
		}

		/// <summary>
		/// System templates are rejected with InvalidOperationException, so only user templates
		/// change through this path. SaveTemplateCore inserts or updates by name and reports
		/// whether it inserted. That choice picks Created or Modified for the event. The sync
		/// request afterwards makes the template repository call RaiseItemModified.
		/// </summary>
		public void SaveTemplate(GuideTemplateData template)
		{
			if (template.IsSystem)
				throw new InvalidOperationException();

			bool created = SaveTemplateCore(template);
			TemplateChanged.Raise(this,
				new GuideTemplateChangedEventArgs(created ? GuideTemplateChangedOperation.Created : GuideTemplateChangedOperation.Modified, template.Name, template));
			RaiseTemplateSyncRequested();
		}
		
		/// <summary>
		/// Rejects system templates. One statement batch soft-deletes every guide using this
		/// template name and then the template itself, all with the same Modified state and
		/// timestamp, so the sync pushes all of them as deleted. The Deleted event carries no
		/// template data.
		/// </summary>
		public void DeleteTemplate(GuideTemplateData template)
		{
			if (template.IsSystem)
				throw new InvalidOperationException();

			DoTransaction(connector => connector.ExecuteNonQuery(c_strSqlDeleteTemplate,
				"SyncState", SyncClientItemState.Modified, "SyncDate", DateTimeOffset.Now.ToIso8601(), "TemplateName", template.Name));
			TemplateChanged.Raise(this, new GuideTemplateChangedEventArgs(GuideTemplateChangedOperation.Deleted, template.Name));
			RaiseTemplateSyncRequested();
		}

		/// <summary>
		/// Tries lookups in a fixed order and returns the first hit, or null. First comes the exact
		/// normalized key. Next, for a Bible reference key, the reference converted into other data
		/// types that this template's guides already use. For a word key it scans every key of the
		/// template and compares normalized forms. Last come the alternate keys.
		/// </summary>
		public GuideDocumentData GetFirstGuideByTemplateAndKey(string strTemplateName, GuideKey key,
			Func<IEnumerable<GuideKey>> fnGetAlternateKeys)
		{
			// SaveGuide stores the normalized key string, so only the normalized form can match
			// the Key column exactly.
			GuideKey keyNormalized = key.NormalizedKey();

			// All steps share one open connection; the helper methods each start their own
			// transaction on it.
			Func<Sytato.Utility.Data.IConnector, GuideDocumentData> fnGetExactMatchGuideFirst = connector =>
			 	{
					var gdd = GetGuideDocumentData(connector, keyNormalized, strTemplateName);
					if (gdd != null)
						return gdd;

					// The conversion starts from the caller's key, not the normalized one.
					if (key is BibleReferenceGuideKey)
					{
						var bk = key as BibleReferenceGuideKey;
						var dtr = bk.Reference;
						var listSavedTemplateDataTypes = GetSavedTemplateDataTypes(connector, strTemplateName);
						// Only data types already present in this template's guides are tried, and
						// only conversions yielding exactly one reference count. With guides
						// stored in two other data types there are at most two candidates, and the
						// first one with a guide wins, in the order the distinct query returns the
						// types.
						var listTemplateDataTypeRefs = GetSingleConversions(dtr, listSavedTemplateDataTypes);
						var gddConverted = listTemplateDataTypeRefs.Select(dtref => GetGuideForReference(connector, dtref, strTemplateName)).WhereNotNull().FirstOrDefault();
						if (gddConverted != null)
							return gddConverted;
					}
					else if (key is WordGuideKey)
					{
						var listGuideKeysForTemplate = GetAllGuideKeysForTemplate(connector, strTemplateName);
						// Pairs hold the guide id first and the parsed key second. Rows come
						// newest SyncDate first, so the most recently synced or saved match wins.
						string strGuideIdFirst = listGuideKeysForTemplate.Where(k => k.Second.NormalizedKey() == keyNormalized).Select(k => k.First).FirstOrDefault();
						if (strGuideIdFirst != null)
							return GetGuideDataFromGuideId(connector, strGuideIdFirst);
					}

					// fnGetAlternateKeys is invoked only when every earlier lookup misses. Each
					// alternate key is normalized and matched exactly, and the first key with a
					// guide ends the search.
					if (fnGetAlternateKeys != null)
					{
						foreach (var altKey in fnGetAlternateKeys())
						{
							var data = GetGuideDocumentData(connector, altKey.NormalizedKey(), strTemplateName);
							if (data != null)
								return data;
						}
					}

					return null;
				};

			using (Sytato.Utility.Data.IConnector connector = m_db.CreateConnector())
			using (connector.OpenConnection())
				return fnGetExactMatchGuideFirst(connector);

		}

		/// <summary>
		/// Returns every undeleted guide touching any of the keys, with no removal of duplicates. A
		/// guide matching two keys, or two converted ranges, is listed twice. Word keys are matched
		/// against the stored key text. Every other key is cast to BibleReferenceGuideKey, so any
		/// other key kind throws InvalidCastException.
		/// </summary>
		public IEnumerable<GuideDocumentData> GetIntersectingGuideLinks(IEnumerable<GuideKey> seqKeys)
		{
			List<GuideDocumentData> listGuideReferences = new List<GuideDocumentData>();

			foreach (GuideKey key in seqKeys)
			{
				if (key is WordGuideKey)
				{
					listGuideReferences.AddRange(DoTransaction(connector =>
					                                           	{
					                                           		// The key text is used as a LIKE pattern, so any %
					                                           		// or _ in it acts as a wildcard. SQLite's default
					                                           		// LIKE also ignores ASCII case.
					                                           		var reader = connector.ExecuteReader(c_strGetIntersectingGuides, "Key", key.SaveToString());
					                                           		return reader.DisposeAfter(r => (IEnumerable<GuideDocumentData>) ReadDocumentData(r));
					                                           	}));
					continue;
				}

				using (IConnector connector = m_db.CreateConnector())
				using (connector.OpenConnection())
				{
					DataTypeReference reference = ((BibleReferenceGuideKey) key).Reference;
					// Uses data types from all guides of any template, so the reference is tried
					// in every type something has been saved in.
					ReadOnlyCollection<DataType> listSavedTemplateDataTypes = GetSavedTemplateDataTypes(connector);
					ReadOnlyCollection<DataTypeReference> listDataReferences = reference.ConvertToDataTypes(listSavedTemplateDataTypes);
					using (connector.BeginTransaction())
						foreach (DataTypeReference dr in listDataReferences)
						{
							// Finds stored ranges that overlap the half-open query range [start,
							// pastEnd). Stored 5..8 against query 7..10 overlaps because 5 < 10
							// and 8 > 7. Stored 5..7 against the same query does not, because 7 >
							// 7 is false. Blobs compare bytewise.
							using (var reader = connector.ExecuteReader(c_strGetIntersectingGuidesWithSortKeys,
							                                                "DataType", dr.DataType,
							                                                "KeyStartSortKey", dr.GetStartSortKey(),
							                                                "KeyPastEndSortKey", dr.GetPastEndSortKey()))
							{
								listGuideReferences.AddRange(ReadDocumentData(reader));
							}
						}
				}
			}
			return listGuideReferences;
		}

		/// <summary>
		/// Gets saved guide based on id
		/// </summary>
		/// <param name="strGuideId">The String GuideId</param>
		/// <returns><see cref="GuideDocumentData"/> corresponding to given <paramref name="strGuideId"/>, or null if no such data exists</returns>
		public GuideDocumentData GetGuideData(string strGuideId)
		{
			// Runs without a transaction; GuideId is the primary key, so SingleOrDefault sees at
			// most one row.
			using (Sytato.Utility.Data.IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				return GetGuideDataFromGuideId(conn, strGuideId);
		}

		/// <summary>
		/// Inserts or updates by GuideId, storing the normalized key along with its DataType and
		/// sort-key range so that range queries and exact-key lookups both find it. Afterwards
		/// GuideChanged is raised and the guide repository is told to sync.
		/// </summary>
		public void SaveGuide(GuideDocumentData guide)
		{
			GuideKey keyNormalized = guide.Key.NormalizedKey();
			string strKey = keyNormalized.SaveToString();
			string strDataType = keyNormalized.DataType;
			byte[] anStartSortKey = keyNormalized.StartSortKey;
			byte[] anPastEndSortKey = keyNormalized.PastEndSortKey;

			bool bCreated = true;
			string strGuideId = guide.GuideId;
			DoTransaction(connector =>
			              	{
			              		var id = connector.ExecuteScalar<string>(c_strSqlGetSingleGuideId, "GuideId", strGuideId);
			              		// The id lookup ignores IsDeleted, so a soft-deleted guide is
			              		// updated rather than inserted; inserting would collide with the
			              		// primary key. The update also resets IsDeleted to 0, so saving a
			              		// deleted guide's id restores it.
			              		bCreated = string.IsNullOrEmpty(id);
			              		if (!bCreated)
			              			connector.ExecuteNonQuery(c_strSqlUpdateGuide,
			              			                          "TemplateName", guide.TemplateName,
			              			                          "Key", strKey,
			              			                          "DataType", strDataType,
			              			                          "KeyStartSortKey", anStartSortKey,
			              			                          "KeyPastEndSortKey", anPastEndSortKey,
			              			                          "Xml", guide.Xml.ToString(),
			              			                          "SyncState", SyncClientItemState.Modified,
			              			                          "SyncDate", DateTimeOffset.Now.ToIso8601(),
			              			                          "GuideId", strGuideId);
			              		else
			              			connector.ExecuteNonQuery(c_strSqlCreateGuide,
			              			                          "GuideId", strGuideId, "TemplateName", guide.TemplateName, "Key",
			              			                          strKey, "DataType", strDataType,
			              			                          "KeyStartSortKey", anStartSortKey,
			              			                          "KeyPastEndSortKey", anPastEndSortKey, "Xml", guide.Xml.ToString(),
			              			                          "SyncState", SyncClientItemState.Modified, "SyncDate", DateTimeOffset.Now.ToIso8601());
			              	});
			RaiseGuideChanged();
			RaiseGuideSyncRequested();
		}

		/// <summary>
		/// Soft-deletes by id and marks the row Modified so the deletion is pushed. The events are
		/// raised whether or not a row matched.
		/// </summary>
		public void DeleteGuide(string strGuideId)
		{
			DoTransaction(connector =>
			              	{
			              		return connector.ExecuteNonQuery(c_strSqlDeleteGuide, "SyncState", SyncClientItemState.Modified,
			              		                                 "SyncDate", DateTimeOffset.Now.ToIso8601(), "GuideId", strGuideId);
			              	});
			RaiseGuideChanged();
			RaiseGuideSyncRequested();
		}

		/// <summary>
		/// Only OurGuideSyncClientRepository subscribes, in its constructor; each handler calls
		/// that repository's RaiseItemModified.
		/// </summary>
		private event EventHandler GuideSyncRequested;

		/// <summary>
		/// Expects the columns GuideId, Key, TemplateName and Xml in that order. Rows whose key
		/// text LoadKeyFromString cannot parse come back as null and are dropped by WhereNotNull.
		/// </summary>
		private static IEnumerable<GuideDocumentData> ReadDocumentData(IDataReader reader)
		{
			return
				reader.ReadToEnd(
						record =>
						{
							var key = GuideKeyUtility.LoadKeyFromString(record.GetString(1));
							if (key == null)
								return null;
							return new GuideDocumentData(record.GetString(0), key, record.GetString(2), record.GetString(3));
						}).WhereNotNull();
		}

		private void RaiseGuideSyncRequested()
		{
			GuideSyncRequested.Raise(this);
		}

		private event EventHandler TemplateSyncRequested;

		private void RaiseTemplateSyncRequested()
		{
			TemplateSyncRequested.Raise(this);
		}

		/// <summary>Upgrade database to current schema version</summary>
		/// <param name="conn"><see cref="IConnector"/> with the database to upgrade</param>
		/// <param name="currentSchemaVersion">Version that could be upgraded by this process</param>
		static bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
		{
			// Versions below 10 run a script only when GetUpgradeSql supplies one; otherwise
			// control falls through to the version-10 check.
			if (currentSchemaVersion < 10)
			{
				string strUpgradeSql = GetUpgradeSql(currentSchemaVersion);
				if (strUpgradeSql != null)
				{
					conn.ExecuteNonQuery(strUpgradeSql);
					return true;
				}
			}

			// Moves version 10 to the current schema in one transaction. It adds SyncRevision
			// columns and rewrites guide ids into lowercase Guid text without dashes. It derives
			// revision numbers from old SyncDates and writes the new version. Finally it creates
			// both sync-info tables, each seeded with the highest revision found.
			if (currentSchemaVersion == 10)
			{
				const string c_strUpdateGuidesTable =
					"alter table Guides add column SyncRevision integer;\r\n"
					+ "alter table Templates add column SyncRevision integer;";
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(c_strUpdateGuidesTable);

					long maxGuideSyncRevisionNumber = 0;
					using (var reader = conn.ExecuteReader("select GuideId, SyncDate from Guides"))
						while (reader.Read())
						{
							string oldGuideId = reader.GetValue<string>(0);
							// new Guid throws FormatException for an id that is not Guid text,
							// which aborts the upgrade before commit.
							Guid guideGuid = new Guid(oldGuideId);

							string syncDate = reader.GetValue<string>(1);
							long? syncRevisionNumber = null;
							// A row with no SyncDate gets the current time and a null revision, so
							// it does not raise the maximum.
							DateTimeOffset syncDateOffset = DateTimeOffset.Now;
							if (syncDate != null)
							{
								DateTime dateTimeOffset = DateTimeUtility.ParseIso8601(syncDate);
								syncRevisionNumber = MigrationUtility.CreateRevisionNumberFromSyncDate(dateTimeOffset);
								maxGuideSyncRevisionNumber = Math.Max(maxGuideSyncRevisionNumber, syncRevisionNumber.Value);
								syncDateOffset = dateTimeOffset;
							}

							conn.ExecuteNonQuery(
								"\r\n"
								+ "\t\t\t\t\t\t\t\tupdate Guides\r\n"
								+ "\t\t\t\t\t\t\t\tset GuideId = @GuideGuid, SyncDate = @SyncDate, SyncRevision = @SyncRevision\r\n"
								+ "\t\t\t\t\t\t\t\twhere GuideId = @OldGuidForm",
								"OldGuidForm", oldGuideId,
								"GuideGuid", guideGuid.ToLowerNoDashString(),
								"SyncDate", syncDateOffset.ToIso8601(),
								"SyncRevision", syncRevisionNumber
							);
						}

					SqliteSyncClientRepositoryUtility.CreateSyncInfoTableWithServerId(conn, c_guideDocumentsSyncInfoTableName,
					                                                                  MigrationUtility.UpgradedSyncServerId,
					                                                                  maxGuideSyncRevisionNumber);

					long maxRevisionNumberFromTemplates = 0;
					// System templates are skipped and keep their SyncDate with a null revision.
					using (var reader = conn.ExecuteReader("select TemplateId, SyncDate from Templates where IsSystem <> 1"))
						while (reader.Read())
						{
							long templateId = reader.GetValue<long>(0);

							string syncDate = reader.GetValue<string>(1);
							long? syncRevisionNumber = null;
							DateTimeOffset syncDateOffset = DateTimeOffset.Now;
							if (syncDate != null)
							{
								DateTime syncDateTime = DateTimeUtility.ParseIso8601(syncDate);
								syncRevisionNumber = MigrationUtility.CreateRevisionNumberFromSyncDate(syncDateTime);
								maxRevisionNumberFromTemplates = Math.Max(maxRevisionNumberFromTemplates, syncRevisionNumber.Value);
								syncDateOffset = syncDateTime;
							}

							conn.ExecuteNonQuery(
								"\r\n"
								+ "\t\t\t\t\t\t\t\tupdate Templates\r\n"
								+ "\t\t\t\t\t\t\t\tset SyncDate = @SyncDate, SyncRevision = @SyncRevision\r\n"
								+ "\t\t\t\t\t\t\t\twhere TemplateId = @Id",
								"Id", templateId,
								"SyncDate", syncDateOffset.ToIso8601(),
								"SyncRevision", syncRevisionNumber
							);
						}

					// Writes c_nSchemaVersion directly, not the old version plus one.
					conn.ExecuteNonQuery("update Info set Version = @Version",
					                     "Version", c_nSchemaVersion);
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTableWithServerId(conn, c_guideTemplateSyncInfoTableName,
					                                                                  MigrationUtility.UpgradedSyncServerId,
					                                                                  maxRevisionNumberFromTemplates);
					conn.CommitTransaction();
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Indexes one guide as the search document "Guide:" plus its id. The key goes first, as a
		/// reference posting or as a lemma posting plus the word as a title. Then come the root
		/// title attribute and the description element. Last, each notes element whose parent is a
		/// section is read as rich text and indexed run by run in the run's own language. The two
		/// offsets are passed by ref throughout so positions stay consecutive. Cancellation is
		/// checked before each notes element, and the early return still disposes the document
		/// indexer.
		/// </summary>
		static void IndexGuideUserContent(string strGuideId, GuideKey key, string strXml, IIndexer indexer, IWorkState state)
		{
			int nCharacterOffset = 0;
			// Character positions start at 0 and word positions at 1.
			int nWordOffset = 1;
			LanguageName languageName = Culture.Current.LanguageName;

			using (IDocumentIndexer docIndex = indexer.BeginDocument(c_strGuideDocumentIdPrefix + strGuideId))
			{
				if (key is BibleReferenceGuideKey)
					IndexReference(((BibleReferenceGuideKey) key).Reference, docIndex, ref nCharacterOffset, ref nWordOffset);
				else if (key is WordGuideKey)
				{
					WordGuideKey wordGuideKey = (WordGuideKey) key;
					if (wordGuideKey.Lemma != null)
						IndexReference(wordGuideKey.Lemma, docIndex, ref nCharacterOffset, ref nWordOffset);
					// Falls back to Render() when the key has no Word.
					docIndex.IndexWord(wordGuideKey.Word ?? wordGuideKey.Render(), wordGuideKey.Language, "title",
					                   ref nCharacterOffset, ref nWordOffset);
				}

				// Malformed XML makes XDocument.Load throw XmlException, which propagates to the
				// caller.
				XDocument xmlDocGuide = XDocument.Load(new StringReader(strXml));

				string strTitle = xmlDocGuide.Root.IfNotNull(root => root.Attribute("title").IfNotNull(attr => attr.Value));
				if (!String.IsNullOrEmpty(strTitle))
					docIndex.IndexWords(strTitle, languageName, "title", ref nCharacterOffset, ref nWordOffset);

				string strDescription =
					xmlDocGuide.Root.IfNotNull(root => root.Elements().Where(xe => xe.Name == "description").FirstOrDefault().IfNotNull(desc => desc.Value));
				if (!String.IsNullOrEmpty(strDescription))
					docIndex.IndexWords(strDescription, languageName, "content", ref nCharacterOffset, ref nWordOffset);

				// Matches notes elements at any depth whose parent element is named section.
				foreach (var nodeNotes in
					xmlDocGuide.Root.IfNotNull(xeGuide => xeGuide.DescendantNodes().Where(
						xn => xn is XElement && ((XElement) xn).Name == "notes" && xn.Parent.IfNotNull(p => p.Name) == "section")))
				{
					if (state.Canceled)
						return;

					ReadOnlyCollection<RichTextElement> listRichTextElements = DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(
						nodeNotes.CreateReader().With(readerNotes => readerNotes.MoveToContent()));
					if (!listRichTextElements.HasContent())
						continue;

					foreach (RichTextRun run in listRichTextElements.EnumerateRunsWithLanguage())
					{
						docIndex.IndexWords(run.Text ?? String.Empty, GetRichTextContentLanguage(run, languageName), "content",
						                    ref nCharacterOffset, ref nWordOffset);
					}
				}
			}
		}

		/// <summary>
		/// Adds one posting spanning the whole rendered reference, then advances both offsets past
		/// it. For a 9-character string the word breaker splits into 3 words, offsets (0, 1) become
		/// (9, 4).
		/// </summary>
		static void IndexReference(DataTypeReference reference, IDocumentIndexer docIndex, ref int nCharacterOffset, ref int nWordOffset)
		{
			string strReference = reference.ToString();
			IEnumerable<StringSegment> seqWords = strReference.GetWords(Culture.Current, WordBreakerOptions.OrphanedTrailingApostrophes);
			int nWordCount = seqWords.Count();

			docIndex.AddPosting(reference, nCharacterOffset, strReference.Length, nWordOffset, nWordCount, "reference",
			                    0, 0, 0, 0);

			nCharacterOffset += strReference.Length;
			nWordOffset += nWordCount;
		}

		/// <summary>
		/// A run with no language becomes the type's default value first; the fallback is used only
		/// when the value equals Neutral.
		/// </summary>
		static LanguageName GetRichTextContentLanguage(RichTextContent run, LanguageName languageDefault)
		{
			LanguageName languageName = run.Language.GetValueOrDefault();
			return languageName != LanguageName.Neutral ? languageName : languageDefault;
		}

		/// <summary>
		/// Inserts or updates by name and returns true only on insert. System templates are stored
		/// with SyncState None so they are not pushed; user templates get Modified. The update path
		/// changes only Xml, SyncState and SyncDate, leaving IsSystem and IsDeleted as stored.
		/// </summary>
		bool SaveTemplateCore(GuideTemplateData template)
		{
			SyncClientItemState state = template.IsSystem ? SyncClientItemState.None : SyncClientItemState.Modified;
			bool created = false;
			DoTransaction(connector =>
			              	{
			              		// The lookup ignores IsDeleted, and Name is unique, so at most one
			              		// id comes back.
			              		var templateId = connector.ExecuteScalar<long?>(c_strSqlGetSingleTemplateId, "Name", template.Name);
			              		created = templateId.HasValue == false;
			              		if (templateId.HasValue)
			              			connector.ExecuteNonQuery(c_strSqlUpdateTemplate,
			              			                          "ID", templateId, "Xml", template.Xml.ToString(),
			              			                          "SyncState", state, "SyncDate", DateTimeOffset.Now.ToIso8601());
			              		else
			              			connector.ExecuteNonQuery(c_strSqlCreateTemplate,
			              			                          "Name", template.Name, "IsSystem", IsSystemAsLong(template.IsSystem),
			              			                          "Xml", template.Xml.ToString(), "SyncState", state,
			              			                          "SyncDate", DateTimeOffset.Now.ToIso8601());
			              	});
			return created;
		}

		/// <summary>
		/// Loads the XML from the embedded resource named after the template.
		/// </summary>
		void CreateSystemTemplate(string strName)
		{
			SaveTemplateCore(new GuideTemplateData(strName, true, GetEmbeddedFileString(strName)));
		}

		/// <summary>
		/// Collects distinct DataType names from every guide row, including deleted ones. Names
		/// that DataTypeManager does not know are dropped.
		/// </summary>
		static ReadOnlyCollection<DataType> GetSavedTemplateDataTypes(IConnector connector)
		{
			using (connector.BeginTransaction())
			using (var reader = connector.ExecuteReader(c_strSqlGetAllDataTypes))
				return reader.ReadToEnd(r => DataReaderUtility.GetValue<string>(r, 0)).Select(
					str => (DictionaryUtility.GetValueOrDefault(DataTypeManager.Instance.DataTypes, str))).WhereNotNull().ToList().AsReadOnly();
		}

		/// <summary>
		/// Same as the overload above, limited to rows with the given template name.
		/// </summary>
		static ReadOnlyCollection<DataType> GetSavedTemplateDataTypes(IConnector connector, string strTemplateName)
		{
			using (connector.BeginTransaction())
			using (var reader = connector.ExecuteReader(c_strSqlGetDataTypesForTemplate, "TemplateName", strTemplateName))
				return reader.ReadToEnd(r => DataReaderUtility.GetValue<string>(r, 0)).Select(
					str => (DictionaryUtility.GetValueOrDefault(DataTypeManager.Instance.DataTypes, str))).WhereNotNull().ToList().AsReadOnly();
		}

		/// <summary>
		/// Needs an exact match on data type and both sort keys; the newest SyncDate comes first
		/// and only that row is returned.
		/// </summary>
		static GuideDocumentData GetGuideForReference(IConnector connector, DataTypeReference reference, string strTemplateName)
		{
			using(connector.BeginTransaction())
			using (var reader = connector.ExecuteReader(c_strSqlGetGuideByReference,
				"TemplateName", strTemplateName, "DataType", reference.DataType.Name,
				"KeyStartSortKey", reference.GetStartSortKey(),
				"KeyPastEndSortKey", reference.GetPastEndSortKey()))
			{
				return ReadDocumentData(reader).FirstOrDefault();
			}
		}

		/// <summary>
		/// Matches the stored key text exactly and returns the caller's normalized key object
		/// instead of reparsing the stored text.
		/// </summary>
		static GuideDocumentData GetGuideDocumentData(IConnector connector, GuideKey keyNormalized, string strTemplateName)
		{
			using(connector.BeginTransaction())
			using (var reader = connector.ExecuteReader(c_strSqlGetGuideForTemplateAndKey,
			                                            "TemplateName", strTemplateName, "Key", keyNormalized.SaveToString()))
			{
				if (reader.Read())
					return new GuideDocumentData(reader.GetString(0), keyNormalized, strTemplateName, reader.GetString(1));
			}
			return null;
		}

		/// <summary>
		/// Returns (guide id, parsed key) pairs, newest SyncDate first, skipping keys that do not
		/// parse.
		/// </summary>
		static ReadOnlyCollection<TupleStruct<string, GuideKey>> GetAllGuideKeysForTemplate(IConnector connector, string strTemplateName)
		{
			using (connector.BeginTransaction())
			using (var reader = connector.ExecuteReader(c_strSqlGetAllGuideKeysForTemplate, "TemplateName", strTemplateName))
			{
				var listGuideTransactions = new List<TupleStruct<string, GuideKey>>();
				while (reader.Read())
				{
					var key = GuideKeyUtility.LoadKeyFromString(reader.GetString(1));
					if (key != null)
						listGuideTransactions.Add(TupleStruct.Create(reader.GetString(0), key));
				}
				return listGuideTransactions.AsReadOnly();
			}
		}

		/// <summary>
		/// Uses the caller's connector and any transaction already open on it.
		/// </summary>
		static GuideDocumentData GetGuideDataFromGuideId(IConnector connector, string strGuideId)
		{
			using (var reader = connector.ExecuteReader(GuideManager.c_strGetGuideById, "GuideId", strGuideId))
				return ReadDocumentData(reader).SingleOrDefault();
		}

		/// <summary>
		/// Skips the reference's own data type by name. A target type is kept only when conversion
		/// yields exactly one reference; a reference that maps to two ranges in some type
		/// contributes nothing for it. Distinct then removes equal results.
		/// </summary>
		static ReadOnlyCollection<DataTypeReference> GetSingleConversions(DataTypeReference reference,
		                                                                  IEnumerable<DataType> listDataTypes)
		{
			List<DataTypeReference> listAllConversions = new List<DataTypeReference>();
			foreach (DataType dataTypeTo in listDataTypes)
			{
				if (reference.DataType.Name == dataTypeTo.Name)
					continue;
				if (reference.CanConvertTo(dataTypeTo))
				{
					var converted = reference.ConvertTo(dataTypeTo);
					if (converted.Count == 1)
						listAllConversions.Add(converted.First());
				}
			}
			return listAllConversions.Distinct().ToList().AsReadOnly();
		}

		/// <summary>
		/// Fills the name into the resource pattern; "PassageGuide" becomes the resource ending in
		/// SystemTemplates.PassageGuide.lbxguide.
		/// </summary>
		static string GetEmbeddedFileString(string strName)
		{
			Stream streamTemplate = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringUtility.FormatInvariant(c_strSystemTemplatePath, strName));
			return streamTemplate.DisposeAfter(stream => new StreamReader(stream).DisposeAfter(reader => reader.ReadToEnd()));
		}

		/// <summary>
		/// Template names are unique. Guides are found by (TemplateName, Key) through the index, or
		/// by DataType with sort-key ranges.
		/// </summary>
		const string c_strSqlCreateTables = @"
			create table Info (
				Version integer not null
				);

			create table Templates (
				TemplateId integer primary key autoincrement,
				Name text not null,
				IsSystem integer not null,
				Xml text not null,
				SyncState int not null,	
				SyncDate text,
				IsDeleted int not null,
				SyncRevision integer,
				unique (Name)
				);

			create table Guides (
				GuideId text not null primary key,
				TemplateName text,
				Key text not null,
				DataType text,
				KeyStartSortKey blob,
				KeyPastEndSortKey blob,
				Xml text not null,
				SyncState int not null,	
				SyncDate text,
				SyncRevision integer,
				IsDeleted int not null
				);

			create index Guides_TemplateName_Key on Guides(TemplateName, Key);
			";

		const string c_strSqlGetInfo = @"select Version from Info;";
		const string c_strSqlSetInfo = @"insert into info (Version) values (@Version);";

		const string c_strSqlGetSingleTemplateId = "select TemplateId from Templates where Name = @Name limit 1;";
		const string c_strSqlGetTemplates = "select Name, IsSystem, Xml from Templates where IsDeleted == 0;";
		const string c_strSqlCreateTemplate = "insert into Templates (Name, IsSystem, Xml, SyncState, SyncDate, IsDeleted) values (@Name, @IsSystem, @Xml, @SyncState, @SyncDate, 0);";
		const string c_strSqlUpdateTemplate = "update Templates set Xml = @Xml, SyncState = @SyncState, SyncDate = @SyncDate where TemplateId == @ID;";

		const string c_strSqlGetSingleGuideId = "select GuideId from Guides where GuideId == @GuideId;";
		const string c_strSqlCreateGuide = @"insert into Guides (GuideId, TemplateName, Key, DataType, KeyStartSortKey, KeyPastEndSortKey, Xml, SyncState, IsDeleted, SyncDate)
				values (@GuideId, @TemplateName, @Key, @DataType, @KeyStartSortKey, @KeyPastEndSortKey, @Xml, @SyncState, 0, @SyncDate);";
		const string c_strSqlUpdateGuide = @"update Guides 
				set TemplateName = @TemplateName, Key = @Key, DataType = @DataType, KeyStartSortKey = @KeyStartSortKey, KeyPastEndSortKey = @KeyPastEndSortKey,
					Xml = @Xml, SyncState = @SyncState, IsDeleted = 0, SyncDate = @SyncDate
				where GuideId == @GuideId;";
		/// <summary>
		/// When several undeleted guides share a template and key, the one with the greatest
		/// SyncDate text wins.
		/// </summary>
		const string c_strSqlGetGuideForTemplateAndKey = @"
			select GuideId, Xml from Guides 
				where TemplateName == @TemplateName 
				and Key == @Key 
				and IsDeleted == 0 
				order by SyncDate desc
				limit 1;";
		const string c_strSqlGetGuideByReference = @"
			select GuideId, Key, TemplateName, Xml from Guides 
				where TemplateName == @TemplateName
				and DataType == @DataType
				and KeyStartSortKey == @KeyStartSortKey
				and KeyPastEndSortKey == @KeyPastEndSortKey
				and IsDeleted == 0 
				order by SyncDate desc;";
		const string c_strSqlGetAllGuideKeysForTemplate = @"
			select GuideId, Key from Guides 
				where TemplateName == @TemplateName
				and IsDeleted == 0 
				order by SyncDate desc;";

		const string c_strGetGuideById = @"
			select GuideId, Key, TemplateName, Xml from Guides 
				where GuideId = @GuideId
				and IsDeleted == 0;";

		const string c_strGetIntersectingGuides = @"
			select GuideId, Key, TemplateName, Xml from Guides 
				where Key like @Key
				and IsDeleted == 0;";
		/// <summary>
		/// The overlap test on half-open sort-key ranges used by GetIntersectingGuideLinks.
		/// </summary>
		const string c_strGetIntersectingGuidesWithSortKeys = @"
			select GuideId, Key, TemplateName, Xml from Guides 
				where DataType = @DataType
				and KeyStartSortKey < @KeyPastEndSortKey
				and KeyPastEndSortKey > @KeyStartSortKey
				and IsDeleted == 0;";

		// Indexing
		const string c_strSqlGetAllGuideUserContent = @"select GuideId, Key, Xml from Guides where IsDeleted == 0;";

		/// <summary>
		/// Has no IsDeleted filter, so data types of deleted guides are still offered for
		/// conversion.
		/// </summary>
		const string c_strSqlGetDataTypesForTemplate = @"select distinct DataType from Guides where TemplateName = @TemplateName and DataType is not NULL";
		const string c_strSqlGetAllDataTypes = @"select distinct DataType from Guides where DataType is not NULL";

		const string c_strSqlDeleteGuide = "update Guides set IsDeleted = 1, SyncState = @SyncState, SyncDate = @SyncDate where GuideId = @GuideId;";
		/// <summary>
		/// Soft-deletes the guides of the template and then the template, in one batch.
		/// </summary>
		const string c_strSqlDeleteTemplate = @"
			update Guides
				set IsDeleted = 1, SyncState = @SyncState, SyncDate = @SyncDate
				where TemplateName = @TemplateName;
			update Templates
				set IsDeleted = 1, SyncState = @SyncState, SyncDate = @SyncDate
				where Name == @TemplateName;";
		
		const string c_strGuideDocumentIdPrefix = "Guide:";
		const string c_strSystemTemplatePath = "Sytato.DigitalLibrary.GuideTransactions.SystemTemplates.{0}.lbxguide";
		const string c_strPassageGuideTemplateName = "PassageGuide";
		const string c_strExegeticalGuideTemplateName = "ExegeticalGuide";
		const string c_strBibleWordStudyTemplateName = "BibleWordStudy";

		/// <summary>
		/// Shared with both nested repositories and disposed in Dispose.
		/// </summary>
		Sytato.Utility.Data.IConnectorProvider m_db;

		/// <summary>
		/// Maps the Guides table onto the SQLite sync repository base, keyed by GuideId. The
		/// constructor subscribes to the manager's GuideSyncRequested, so each local save or delete
		/// calls RaiseItemModified.
		/// </summary>
		sealed class OurGuideSyncClientRepository : SqliteSyncClientRepository<GuideDocumentSyncItem>
		{
			private readonly GuideManager m_manager;

			public OurGuideSyncClientRepository(GuideManager manager)
			{
				m_manager = manager;
				m_manager.GuideSyncRequested += (s, e) => RaiseItemModified();
			}

			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				// Creates a placeholder row with empty Key and Xml and IsDeleted 1, so ordinary
				// reads ignore it until UpdateItem fills it in. Anything other than exactly one
				// inserted row throws.
				int count = Connector.ExecuteNonQuery("insert into Guides " +
				                                      "(GuideId, Key, Xml, SyncState, IsDeleted) values (@GuideId, @Key, @Xml, @SyncState, 1)",
				                                      "GuideId", itemId, "Key", "", "Xml", "", "SyncState", itemState);
				if (count != 1)
					throw new InvalidOperationException("Failed to create Guide Document Sync Item");
			}

			protected override GuideDocumentSyncItem ReadItem(string itemId)
			{
				// Reads deleted rows too, since the sync must be able to report deletions.
				using (var reader = Connector.ExecuteReader(@"
					select TemplateName, Key, Xml, SyncDate, SyncRevision, IsDeleted from Guides
					where GuideId = @GuideId", "GuideId", itemId))
				{
					if (reader.Read())
						return new GuideDocumentSyncItem
						       	{
						       		Id = itemId,
						       		TemplateName = reader.GetValue<string>(0),
						       		Key = reader.GetValue<string>(1),
						       		Xml = reader.GetValue<string>(2),
						       		ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(3)),
						       		RevisionNumber = reader.GetValue<long?>(4),
						       		IsDeleted = reader.GetValue<int>(5) == 1
						       	};
				}
				return null;

			}

			/// <summary>
			/// A key that does not parse makes this return without writing, so the row keeps its
			/// earlier content. Otherwise the key is stored in its parsed and reserialized form,
			/// and DataType and both sort keys are recomputed from it. ModifiedDate.Value throws if
			/// the item has no date.
			/// </summary>
			protected override void UpdateItem(GuideDocumentSyncItem item, SyncClientItemState itemState)
			{
				GuideKey key = GuideKeyUtility.LoadKeyFromString(item.Key);
				if (key == null)
					return;

				int count = Connector.ExecuteNonQuery(@"update Guides
						set Key = @Key,
							TemplateName = @TemplateName,
							Xml = @Xml,
							DataType = @DataType,
							KeyStartSortKey = @KeyStartSortKey,
							KeyPastEndSortKey = @KeyPastEndSortKey,
							SyncState = @SyncState,
							SyncDate = @SyncDate,
							SyncRevision = @SyncRevision,
							IsDeleted	 = @IsDeleted
						where GuideId = @GuideId",
				                    "GuideId", item.Id,
				                    "Key", key.SaveToString(),
				                    "TemplateName", item.TemplateName,
				                    "Xml", item.Xml,
				                    "DataType", key.DataType,
				                    "KeyStartSortKey", key.StartSortKey,
				                    "KeyPastEndSortKey", key.PastEndSortKey,
				                    "SyncState", itemState,
				                    "SyncDate", item.ModifiedDate.Value.ToIso8601(),
				                    "SyncRevision", item.RevisionNumber,
				                    "IsDeleted", item.IsDeleted ? 1 : 0
					);
				if (count != 1)
					throw new InvalidOperationException("Failed to update guide document sync item");
			}

			/// <summary>
			/// Removes the row for good, unlike the soft deletes elsewhere; anything other than
			/// exactly one deleted row throws.
			/// </summary>
			protected override void DeleteItem(string itemId)
			{
				int count = Connector.ExecuteNonQuery("delete from Guides where GuideId = @GuideId", "GuideId", itemId);
				if (count != 1)
					throw new InvalidOperationException("Failed to delete Guide Document Sync Item");
			}

			protected override Sytato.Utility.Data.IConnector CreateConnector()
			{
				return m_manager.m_db.CreateConnector();
			}

			/// <summary>
			/// Tells the base class which columns hold the id, the deletion flag, the revision and
			/// the sync state.
			/// </summary>
			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
			{
				get
				{
					return new SqliteSyncClientRepositoryItemSchema
					       	{
					       		TableName = "Guides",
					       		IdColumnName = "GuideId",
					       		IsDeletedColumnName = "IsDeleted",
					       		RevisionNumberColumnName = "SyncRevision",
					       		StateColumnName = "SyncState",
					       	};
				}
			}

			protected override string SyncInfoTableName
			{
				get { return c_guideDocumentsSyncInfoTableName; }
			}

			protected override bool IsItemDeleted(string itemId)
			{
				int nIsDeleted = Connector.ExecuteScalar<int>("select IsDeleted from Guides where GuideId = @GuideId", "GuideId", itemId);
				return nIsDeleted != 0;
			}

			protected override void ReportChangingItems(ReadOnlyCollection<string> changingItemIds)
			{
				m_manager.GuideSyncChanging.Raise(m_manager, new GenericEventArgs<IEnumerable<string>>(changingItemIds));
			}

			/// <summary>
			/// For each changed guide that exists undeleted and belongs to a non-system template,
			/// creates an empty user template if no row with that name exists. Such a template is
			/// marked Synced so it is not pushed back. Events are raised only after commit, in this
			/// order: TemplateChanged for each created template, then GuideSyncChanged, then
			/// GuideChanged.
			/// </summary>
			protected override void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
			{
				List<GuideTemplateChangedEventArgs> listTemplateChanges = new List<GuideTemplateChangedEventArgs>();
				using (OpenConnection())
				using (Connector.BeginTransaction())
				{
					foreach (string strGuideId in changedItemIds)
					{
						GuideDocumentData data = GetGuideDataFromGuideId(Connector, strGuideId);
						if (data == null || GuideManager.IsSystemTemplateName(data.TemplateName))
							continue;
						// The lookup also finds soft-deleted templates, so a deleted template is
						// not recreated here.
						long? nTemplateId = Connector.ExecuteScalar<long?>(c_strSqlGetSingleTemplateId, "Name", data.TemplateName);
						if (nTemplateId == null)
						{
							string strTemplateXml = MakeEmptyTemplateXml(data.TemplateName, data.Key.Kind);
							Connector.ExecuteNonQuery(c_strSqlCreateTemplate, "Name", data.TemplateName, "IsSystem", 0,
							                          "Xml", strTemplateXml, "SyncState", SyncClientItemState.Synced, "SyncDate",
							                          DateTimeOffset.Now.ToIso8601());

							listTemplateChanges.Add(new GuideTemplateChangedEventArgs(GuideTemplateChangedOperation.Created, data.TemplateName,
							                                                          new GuideTemplateData(data.TemplateName, false, strTemplateXml)));
						}
					}
					Connector.CommitTransaction();
				}

				foreach (var template in listTemplateChanges)
					m_manager.TemplateChanged.Raise(m_manager, template);

				m_manager.GuideSyncChanged.Raise(m_manager, new GenericEventArgs<IEnumerable<string>>(changedItemIds));
				m_manager.RaiseGuideChanged();
			}
		}

		/// <summary>
		/// Maps the Templates table onto the sync repository base, using the template name as the
		/// item id. The constructor subscribes to TemplateSyncRequested so local template edits
		/// call RaiseItemModified.
		/// </summary>
		sealed class OurTemplateSyncClientRepository : SqliteSyncClientRepository<GuideTemplateSyncItem>
		{
			private readonly GuideManager m_manager;

			public OurTemplateSyncClientRepository(GuideManager manager)
			{
				m_manager = manager;
				m_manager.TemplateSyncRequested += (s, e) => RaiseItemModified();
			}

			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				// Placeholder rows are user templates (IsSystem 0) marked deleted until UpdateItem
				// fills them.
				int count = Connector.ExecuteNonQuery("insert into Templates" +
				                                      "(Name, IsSystem, Xml, SyncState, IsDeleted) values (@Name, 0, @Xml, @SyncState, 1)",
				                                      "Name", itemId, "Xml", "", "SyncState", itemState);
				if (count != 1)
					throw new InvalidOperationException("Failed to create Guide Template Sync Item");
			}

			protected override GuideTemplateSyncItem ReadItem(string itemId)
			{
				using (var reader = Connector.ExecuteReader("select Xml, SyncDate, IsDeleted, SyncRevision from Templates where Name = @Name",
				                                            "Name", itemId))
				{
					if (reader.Read())
						return new GuideTemplateSyncItem
						       	{
						       		Id = itemId,
						       		Xml = reader.GetValue<string>(0),
						       		ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(1)),
						       		IsDeleted = reader.GetValue<int>(2) == 1,
						       		RevisionNumber = reader.GetValue<long?>(3),
						       	};
				}
				return null;
			}

			/// <summary>
			/// Updates by name and leaves IsSystem untouched; anything other than exactly one
			/// updated row throws.
			/// </summary>
			protected override void UpdateItem(GuideTemplateSyncItem item, SyncClientItemState itemState)
			{
				int count = Connector.ExecuteNonQuery(@"update Templates
						set Xml = @Xml,
							SyncDate = @SyncDate,
							IsDeleted = @IsDeleted,
							SyncRevision = @SyncRevision,
							SyncState = @SyncState
						where Name = @Name",
				                    "Name", item.Id,
				                    "Xml", item.Xml,
				                    "SyncDate", item.ModifiedDate.Value.ToIso8601(),
				                    "IsDeleted", item.IsDeleted ? 1 : 0,
				                    "SyncRevision", item.RevisionNumber,
				                    "SyncState", itemState
					);
				if (count != 1)
					throw new InvalidOperationException("Fafiled to update guide template sync item");
			}

			protected override void DeleteItem(string itemId)
			{
				int count = Connector.ExecuteNonQuery("delete from Templates where Name = @Name", "Name", itemId);
				if (count != 1)
					throw new InvalidOperationException("Failed to delete Guide Template Sync Item");
			}

			protected override Sytato.Utility.Data.IConnector CreateConnector()
			{
				return m_manager.m_db.CreateConnector();
			}

			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
			{
				get
				{
					return new SqliteSyncClientRepositoryItemSchema
					       	{
					       		TableName = "Templates",
					       		IdColumnName = "Name",
					       		IsDeletedColumnName = "IsDeleted",
					       		RevisionNumberColumnName = "SyncRevision",
					       		StateColumnName = "SyncState",
					       	};
				}
			}

			protected override string SyncInfoTableName
			{
				get { return c_guideTemplateSyncInfoTableName; }
			}

			protected override bool IsItemDeleted(string itemId)
			{
				int nIsDeleted = Connector.ExecuteScalar<int>("select IsDeleted from Templates where Name = @Name", "Name", itemId);
				return nIsDeleted != 0;
			}

			/// <summary>
			/// Maps each change kind to a template operation, and any other kind throws
			/// ArgumentOutOfRangeException. GetSingleTemplate does not filter on IsDeleted, so a
			/// deletion event may still carry the stored data; the data is null only when no row
			/// with that name exists.
			/// </summary>
			protected override void ReportChangedItems(ReadOnlyCollection<SyncItemChange> changes)
			{
				using (OpenConnection())
				using (Connector.BeginTransaction())
				{
					foreach (SyncItemChange change in changes)
					{
						GuideTemplateChangedOperation operation;
						switch (change.Kind)
						{
							case SyncItemChangeKind.Created:
								operation = GuideTemplateChangedOperation.Created;
								break;
							case SyncItemChangeKind.Updated:
								operation = GuideTemplateChangedOperation.Modified;
								break;
							case SyncItemChangeKind.Deleted:
								operation = GuideTemplateChangedOperation.Deleted;
								break;
							default:
								throw new ArgumentOutOfRangeException();
						}

						var template = GetSingleTemplate(Connector, change.ItemId);
						m_manager.TemplateChanged.Raise(m_manager, new GuideTemplateChangedEventArgs(operation, change.ItemId, template));
					}
				}
			}

			/// <summary>
			/// With a stored server id the base behaviour runs. Otherwise every template is marked
			/// Modified with a null revision, except rows in state None (system templates) and
			/// Synced rows with no revision. Templates created by the guide repository's
			/// ReportChangedItems are Synced with a null revision, so they stay as they are.
			/// </summary>
			protected override void ResetAllItemsForNewServer()
			{
				if (!string.IsNullOrEmpty(GetServerId()))
					base.ResetAllItemsForNewServer();
				else
					Connector.ExecuteNonQuery(@"
							update Templates set SyncState = @SyncStateModified, SyncRevision = null
							where SyncState <> @SyncStateNone and not (SyncState = @SyncStateSynced and SyncRevision is null)",
					                          "SyncStateModified", (int) SyncClientItemState.Modified,
					                          "SyncStateNone", (int) SyncClientItemState.None,
					                          "SyncStateSynced", (int) SyncClientItemState.Synced);
			}
		}

		/// <summary>
		/// Returns null when no row has the name. IsSystem counts as true only when the stored
		/// value equals 1.
		/// </summary>
		private static GuideTemplateData GetSingleTemplate(IConnector connector, string templateName)
		{
			using (var reader = connector.ExecuteReader("select IsSystem, Xml from Templates where Name = @Name", "Name", templateName))
			{
				if (reader.Read())
					return new GuideTemplateData(templateName, DataReaderUtility.GetValue<long>(reader, 0) == c_nIsSystemTemplate,
					                             DataReaderUtility.GetValue<string>(reader, 1));
			}
			return null;
		}

		static bool IsSystemAsBool(long nIsSystem)
		{
			return nIsSystem != c_nIsNonSystemTemplate;
		}

		static long IsSystemAsLong(bool bIsSystem)
		{
			return bIsSystem ? c_nIsSystemTemplate : c_nIsNonSystemTemplate;
		}

		/// <summary>
		/// Provides the upgrade SQL that needs to be executed on a schema upgrade
		/// </summary>
		/// <param name="nSchemaVersion">int</param>
		static string GetUpgradeSql(int nSchemaVersion)
		{
			return null;
		}

		/// <summary>
		/// "Guide:abc" gives "abc"; any id without the prefix, or null, gives null.
		/// </summary>
		public static string ExtractGuideIdFromIndexedDocumentId(string strDocumentId)
		{
			if (!IsGuideIndexedDocumentId(strDocumentId))
				return null;
			return strDocumentId.Substring(GuideManager.c_strGuideDocumentIdPrefix.Length);
		}

		#region member functions

		/// <summary>
		/// Public so that callers outside the class can make listeners reread guides.
		/// </summary>
		public void RaiseGuideChanged()
		{
			GuideChanged.Raise(this);
		}

		public void RaiseTemplateChanged(GuideTemplateChangedEventArgs args)
		{
			TemplateChanged.Raise(this, args);
		}

		#endregion member functions

		#region Indexing Functions

		#region public member functions

		/// <remarks>May be called on a background thread</remarks>
		/// <param name="indexer">Indexer will be used to index the content exists in the guides database</param>
		public void IndexAllGuidesUserContent(Indexer indexer, IWorkState state)
		{
			DoTransaction(connector =>
			              	{
								using (IDataReader reader = connector.ExecuteReader(GuideManager.c_strSqlGetAllGuideUserContent))
								{
									while (reader.Read())
									{
										// Returning leaves only the lambda, so DoTransaction still
										// commits its read-only transaction.
										if (state.Canceled)
											return;

										string strGuideId;
										string strKey;
										string strXml;

										reader.GetValues(out strGuideId, out strKey, out strXml);
										GuideKey key = GuideKeyUtility.LoadKeyFromString(strKey);
										if (key == null)
											continue;
										IndexGuideUserContent(strGuideId, key, strXml, indexer, state);
									}
								}
			              	});

		}

		/// <summary>
		/// Releases the database provider; the nested repositories use the same provider and cannot
		/// work after this.
		/// </summary>
		protected override void Dispose(bool bDisposing)
		{
			if(bDisposing)
			{
				DisposableUtility.Dispose(ref m_db);
			}
		}
		#endregion public member functions

		#endregion Indexing Functions

		#region GuideManager Service-Related Functions

		/// <summary>
		/// Creates a <see cref="IConnector"/> with auto-commit off, execute given function, and commits no matter what if not exceptions are thrown.
		/// </summary>
		/// <param name="fn">Function to execute</param>
		void DoTransaction(Action<IConnector> fn)
		{
			// If fn throws, the commit is skipped and the transaction scope is disposed without
			// committing.
			using (IConnector conn = m_db.CreateConnector())
			using (conn.BeginTransaction())
			{
				fn(conn);
				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// Creates a <see cref="IConnector"/> with auto-commit off, execute given function, and commits no matter what if not exceptions are thrown.
		/// </summary>
		/// <typeparam name="T">Return type of given function</typeparam>
		/// <param name="fn">Function to execute</param>
		/// <returns>Value returned by given function</returns>
		T DoTransaction<T>(Func<IConnector, T> fn)
		{
			// As in the void overload, the commit happens only when fn returns normally; its
			// result is returned after the commit.
			using (IConnector conn = m_db.CreateConnector())
			using (conn.BeginTransaction())
			{
				T t = fn(conn);
				conn.CommitTransaction();
				return t;
			}
		}

		#endregion
	}
}
