/*
 * Loads the per-language compare string versions stored under the "CompareStringVersion" property
 * into the shared m_compareStringVersions dictionary, and clears headword sort keys whenever those
 * versions are missing or stale. VerifyCompareStringVersions reads and parses the property. If the
 * property is absent, it clears the sort keys and then schedules WriteCompareStringVersionsWork.
 * WriteCompareStringVersionsIfChanged checks each stored version against the current culture's
 * version. Every read or replacement of the dictionary happens under m_lock.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	public sealed partial class NotesManager : DocumentKindManager
	{
		IEnumerable<AsyncAction> VerifyCompareStringVersions()
		{
			yield return AsyncActions.SwitchToThreadPool;

			var writeCompareStringVersions = false;
			string properties;

			using (var connector = m_db.CreateConnector())
			using (connector.OpenConnection())
			using (connector.BeginTransaction())
			{
				properties = connector.ExecuteScalar<string>("select Value from Properties where Key = @Key", "@Key", "CompareStringVersion");
				// A missing row means no sort key was built under a known version, so the keys are
				// cleared and committed at once. When the row exists, the transaction ends without
				// a commit.
				if (properties == null)
				{
					properties = "";
					NotesManagerSql.ClearHeadwordSortKeys(connector);
					connector.CommitTransaction();
					writeCompareStringVersions = true;
				}
			}

			lock (m_lock)
			{
				var compareStringVersions = new ParametersDictionary(properties);
				// NumberStyles.None accepts digits only, so "42" gives 42, while "-1" or " 42"
				// throws.
				m_compareStringVersions = compareStringVersions.Select(x => new KeyValuePair<string, int>(x.Key, int.Parse(x.Value, NumberStyles.None, CultureInfo.InvariantCulture))).ToDictionary();
			}

			if (writeCompareStringVersions)
			{
				AsyncWorkItem writeCompareStringVersionsWorkItem;
				yield return AsyncActions.Execute(WriteCompareStringVersionsWork(), out writeCompareStringVersionsWorkItem);
				writeCompareStringVersionsWorkItem.Verify();
			}
		}

		/// <summary>Writes the current compare string versions to the database, if needed.</summary>
		IEnumerable<AsyncAction> WriteCompareStringVersionsIfChanged()
		{
			lock (m_lock)
			{
				// With no stored versions there is nothing to compare, so no database work is
				// started.
				if (m_compareStringVersions.Count == 0)
					yield break;
			}

			yield return AsyncActions.SwitchToThreadPool;

			using (var connector = m_db.CreateConnector())
			using (connector.OpenConnection())
			using (connector.BeginTransaction())
			{
				var headwordSortKeysNeedRebuild = false;

				lock (m_lock)
				{
					foreach (var compareStringVersion in m_compareStringVersions)
					{
						// For example, a stored 5 against a current 6 marks every sort key stale.
						// One mismatch is enough.
						if (compareStringVersion.Value != CompareInfoUtility.GetCompareStringVersion(CultureInfoUtility.CreateSpecificCulture(new LanguageName(compareStringVersion.Key)).CompareInfo))
						{
							headwordSortKeysNeedRebuild = true;

							m_compareStringVersions = new Dictionary<string, int>();
							WriteCompareStringVersions(connector);
							break;
						}
					}
				}

				// Committing only here stores the emptied versions and the cleared keys together,
				// or neither.
				if (headwordSortKeysNeedRebuild)
				{
					NotesManagerSql.ClearHeadwordSortKeys(connector);
					connector.CommitTransaction();
				}
			}
		}

		/// <summary>Writes the current compare string versions to the database.</summary>
		IEnumerable<AsyncAction> WriteCompareStringVersionsWork()
		{
			yield return AsyncActions.SwitchToNewThread;
			using (var connector = m_db.CreateConnector())
			using (connector.OpenConnection())
			using (connector.BeginTransaction())
			{
				lock (m_lock)
					WriteCompareStringVersions(connector);
				connector.CommitTransaction();
			}
		}
	}
}
