/*
 * Discovers resources among a set of files. Per-file results are kept in a SQLite database,
 * "Discovered.db", in the cache folder, so unchanged files need not be opened by the driver again.
 * DiscoverResourcesCore is a lazy iterator that works inside one transaction. For each file whose
 * extension matches, it either reuses the stored row, when size, write time, license state and
 * metadata version all agree, or asks the driver, rewrites the row and yields the result.
 * Afterwards it rewrites the license record and deletes rows for files not seen. The transaction
 * commits only if the caller enumerates to the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using Logger = Sytato.Utility.Logging.Logger;
using LogManager = Sytato.Utility.Logging.LogManager;

namespace Sytato.DigitalLibrary.Resources.Core
{
	public class LocalFileResourceDiscoverer : ResourceDiscoverer
	{
		/// <summary>
		/// Both sequences are copied to lists here, so later changes to them do not affect
		/// discovery.
		/// </summary>
		public LocalFileResourceDiscoverer(ResourceDriver driver, IEnumerable<string> seqDiscoveryPaths, IEnumerable<string> seqExtensions, string strCacheFolder, LicenseManager licenseManager)
		{
			if (driver == null)
				throw new ArgumentNullException("driver");

			m_driver = driver;
			m_listPaths = seqDiscoveryPaths.ToList();
			m_listExtensions = seqExtensions.ToList();
			m_strCacheFolder = strCacheFolder;
			m_licenseManager = licenseManager;
		}

		protected override IEnumerable<DiscoveredResourceInfo> DiscoverResourcesCore(IWorkState state, IEnumerable<ResourceFileInfo> fileInfos)
		{
			// For example, a server version "3" and a local version "5" give "3/5". This is
			// compared with the stored Licenses row to detect a license change.
			var strVersion = m_licenseManager.ServerLicensesVersion + "/" + m_licenseManager.LocalLicensesVersion;
			var strRemovedVersion = m_licenseManager.LicensesLastRemovedDate;
			// Patterns such as "*.lbsrvi" become ".lbsrvi" and are matched against each file's
			// extension, ignoring case.
			var setExtensions = new HashSet<string>(m_listExtensions.Select(x => x.TrimStart('*')), StringComparer.OrdinalIgnoreCase);

			using (var database = OpenDiscoveredDatabase())
			using (var conn = database.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				using (var enumerator = fileInfos.GetEnumerator())
				{
					// Empty input clears every ResourceFiles row but leaves the Licenses row
					// unchanged.
					if (!enumerator.MoveNext())
					{
						conn.ExecuteNonQuery("delete from ResourceFiles;");
					}
					else
					{
						// A new database has no Licenses row, so loginfo is null and both flags
						// below become true, which forces full rediscovery.
						var loginfo = conn.ExecuteReader("select Version, RemovedVersion from Licenses limit 1;")
							.DisposeAfter(reader => reader.ReadToEnd(r => new { Version = r.GetValue<string>(0), RemovedVersion = r.GetValue<string>(1) }))
							.FirstOrDefault();

						// A license change only retries files stored without a resource id. A
						// change to the removed-licenses date disqualifies every stored row.
						bool bLicensesChanged = loginfo == null || loginfo.Version != strVersion;
						bool bRemovedLicensesChanged = loginfo == null || loginfo.RemovedVersion != strRemovedVersion;

						var dictExistingFiles = new Dictionary<string, OurResourceFileInfo>();
						using (var reader = conn.ExecuteReader("select FilePath, FileDate, FileSize, ResourceId, ResourceVersion, ExportedMetadataVersion from ResourceFiles;"))
						{
							while (reader.Read() && !state.Canceled)
							{
								string strFilePath;
								string strFileDate;
								string strResourceId;
								string strResourceVersion;
								string strMetadataVersion;
								long nFileSize;
								reader.GetValues(out strFilePath, out strFileDate, out nFileSize, out strResourceId, out strResourceVersion, out strMetadataVersion);
								// FilePath is the table's primary key, so Add never meets a
								// duplicate key here.
								dictExistingFiles.Add(strFilePath, new OurResourceFileInfo(strFileDate, nFileSize, strResourceId, strResourceVersion, strMetadataVersion));
							}
						}

						// A do-while is needed because the first MoveNext above already moved to
						// the first file.
						do
						{
							PausableWorkStateUtility.WaitWhilePaused(state);
							if (state.Canceled)
								break;

							ResourceFileInfo fi = enumerator.Current;
							// Skipped files stay in dictExistingFiles, so any stored row for them
							// is deleted during the final cleanup.
							if (!setExtensions.Contains(fi.Extension))
								continue;

							string strFile = fi.FullName;

							OurResourceFileInfo existingFile;

							DiscoveredResourceInfo? ret = null;

							// The write time is compared as an ISO 8601 string, the same form in
							// which it is stored.
							if ((!bRemovedLicensesChanged) && dictExistingFiles.TryGetValue(strFile, out existingFile) &&
								existingFile.FileSize == fi.Length && existingFile.FileDate == fi.LastWriteTimeUtc.ToIso8601())
							{
								if (bLicensesChanged == false || existingFile.ResourceId != null)
								{
									// A null stored metadata version, as written for files that
									// are not resources, is always accepted.
									if (existingFile.ExportedMetadataVersion == null || (existingFile.ExportedMetadataVersion == m_driver.ExportedMetadataVersion))
									{
										if (existingFile.ResourceId == null || IsResourceReady(existingFile.ResourceId, existingFile.ResourceVersion))
										{
											// ResourceId may be null here, which records that the
											// file is known not to be a resource.
											ret = new DiscoveredResourceInfo(existingFile.ResourceId, existingFile.ResourceVersion, strFile, existingFile.ExportedMetadataVersion);
										}
									}
								}
							}

							// Removing the entry marks the file as still present, so its row
							// survives the final cleanup.
							dictExistingFiles.Remove(strFile);

							if (ret != null)
							{
								// Reused rows are not rewritten. Known non-resources are skipped
								// without being yielded.
								if (ret.Value.ResourceId != null)
									yield return ret.Value;
								continue;
							}

							try
							{
								Resource res;
								// res is null when the file is not discoverable or is locked. The
								// returned handle is disposed as soon as the id and version are
								// read.
								using (m_driver.DiscoverResource(strFile, state, out res))
								{
									if (res != null)
									{
										ret = new DiscoveredResourceInfo(res.ResourceId, res.Version, strFile, m_driver.ExportedMetadataVersion);
										Log.Info("Discovered resource at {0}: {1} ({2})", ret.Value.Location, ret.Value.ResourceId, ret.Value.Version);
									}
									else if (!state.Canceled)
									{
										Log.Debug("Resource at {0} is not discoverable (or is locked).", strFile);
									}
								}
							}
							catch (ResourceFailureException e)
							{
								// ret stays null, so a row with a null id is stored. The file is
								// then treated as a non-resource until its size or date changes or
								// the licenses change.
								Log.Error("Error opening resource at {0}: {1}", strFile, e.Message);
							}

							// After cancellation the result is neither stored nor yielded, so the
							// file is tried again on the next pass.
							if (state.Canceled)
								continue;

							// The delete and insert pair replaces any existing row for this path.
							conn.ExecuteNonQuery(@"
			delete from ResourceFiles where FilePath = @FilePath;
			insert into ResourceFiles(FilePath, FileDate, FileSize, ResourceId, ResourceVersion, ExportedMetadataVersion)
			values (@FilePath, @FileDate, @FileSize, @ResourceId, @ResourceVersion, @ExportedMetadataVersion);",
												"FilePath", strFile,
												"FileDate", fi.LastWriteTimeUtc.ToIso8601(),
												"FileSize", fi.Length,
												"ResourceId", ret != null ? ret.Value.ResourceId : null,
												"ResourceVersion", ret != null ? ret.Value.Version : null,
												"ExportedMetadataVersion", ret != null ? ret.Value.ResourceDriverMetadataVersion : null);

							if (ret != null)
								yield return ret.Value;
						}
						while (enumerator.MoveNext());

						// dictExistingFiles is complete only after every file has been visited, so
						// cleanup is skipped when the pass was cancelled.
						if (!state.Canceled)
						{
							if (bLicensesChanged)
							{
								conn.ExecuteNonQuery(@"
			delete from Licenses;
			insert into Licenses(Version, RemovedVersion) values(@Version, @RemovedVersion);",
									"Version", strVersion,
									"RemovedVersion", strRemovedVersion);
							}

							// Any path still left here was not among the input files, so its row
							// is deleted.
							foreach (string strFilePath in dictExistingFiles.Keys)
							{
								conn.ExecuteNonQuery("delete from ResourceFiles where FilePath = @FilePath;", "FilePath", strFilePath);
							}
						}
					}
				}

				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// By default every stored resource counts as ready. Subclasses override this to force
		/// rediscovery.
		/// </summary>
		protected virtual bool IsResourceReady(string strResourceId, string strResourceVersion)
		{
			return true;
		}

		private LocalFileDatabase OpenDiscoveredDatabase()
		{
			string strPath = Path.Combine(m_strCacheFolder, "Discovered.db");

			// The first callback upgrades an existing database to schema version 4 using the Info
			// table. The second creates the schema in a new file.
			return SQLiteUtility.CreateLocalFileDatabase(strPath,
													conn => conn.UpgradeDatabase(4,
																					"select Version from Info limit 1;",
																					LocalFileResourceDiscovererSql.GetUpgradeSql),
													conn =>
													{
														conn.ExecuteNonQuery(
															@"
			create table Info
			(
				Version int not null
			);

			create table ResourceFiles
			(
				FilePath text primary key not null,
				FileDate text not null,
				FileSize integer not null,
				ResourceId text,
				ResourceVersion text,
				ExportedMetadataVersion text
			);

			create table Licenses
			(
				Version text,
				RemovedVersion text
			);
			");

														// This must match the version 4 target passed to
														// UpgradeDatabase above.
														conn.ExecuteNonQuery("insert into Info(Version) values(@Version);", "Version", 4);
													});
		}

		private readonly ResourceDriver m_driver;

		private readonly List<string> m_listPaths;
		private readonly List<string> m_listExtensions;
		private readonly string m_strCacheFolder;
		private readonly LicenseManager m_licenseManager;

		private static readonly Logger Log = LogManager.GetLogger("LocalFileResourceDiscoverer");

		/// <summary>
		/// Holds one stored ResourceFiles row. The file path is not a field because it is used as
		/// the dictionary key.
		/// </summary>
		private struct OurResourceFileInfo
		{
			public OurResourceFileInfo(string strFileDate, long nFileSize, string strResourceId, string strResourceVersion, string strExportedMetadataVersion)
			{
				m_strFileDate = strFileDate;
				m_nFileSize = nFileSize;
				m_strResourceId = strResourceId;
				m_strResourceVersion = strResourceVersion;
				m_strExportedMetadataVersion = strExportedMetadataVersion;
			}

			public string FileDate { get { return m_strFileDate; } }
			public long FileSize { get { return m_nFileSize; } }
			public string ResourceId { get { return m_strResourceId; } }
			public string ResourceVersion { get { return m_strResourceVersion; } }
			public string ExportedMetadataVersion { get { return m_strExportedMetadataVersion; } }

			private readonly string m_strFileDate;
			private readonly long m_nFileSize;
			private readonly string m_strResourceId;
			private readonly string m_strResourceVersion;
			private readonly string m_strExportedMetadataVersion;
		}
	}
}
