/*
 * Keeps per-resource usage counts in the ResourceUsage table, where UseCount is cumulative and
 * LatestUseCount counts uses since the last reset. MarkResourceUse raises both counters on a
 * connector supplied by the caller, and ResetStatistics zeroes only LatestUseCount. GetStatistics
 * writes the nonzero LatestUseCount values as XML. The remaining queries rank or read resources by
 * UseCount, each opening its own connector from the provider.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Xml;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Statistics
{
	public class ResourceStatistics : IStatisticsItem
	{
		private const string c_strSqlGetResourceUsage = @"
			select ResourceId, LatestUseCount from ResourceUsage where LatestUseCount > 0;
			";
		
		private const string c_sqlGetCurrentUseCount = @"
			select ResourceId, UseCount from ResourceUsage where UseCount > 0;
		";

		private const string c_strSqlResetResourceUsage = @"
			update ResourceUsage set LatestUseCount = 0 where LatestUseCount > 0;
			";

		/// <summary>
		/// New rows take their Id from KeyTable.NextId, then advance it so the next insert gets a
		/// fresh Id. A first use starts both counters at 1.
		/// </summary>
		private const string c_strSqlCreateResourceUsage = @"
			insert into ResourceUsage (Id, ResourceId, UseCount, LatestUseCount) values ((select NextId from KeyTable), @ResourceId, 1, 1);
			update KeyTable set NextId = NextId + 1;
			";

		private const string c_strSqlIncrementResourceUsage = @"
			update ResourceUsage set LatestUseCount = LatestUseCount + 1, UseCount = UseCount + 1 where ResourceId = @ResourceId;
			";

		private const string c_strCountResourceUsage = @"
			select count(ResourceId) from ResourceUsage where ResourceId = @ResourceId;
			";

		private const string c_strSqlGetMostUsedResources = @"
			select ResourceId from ResourceUsage order by UseCount desc limit @MaxResults;
			";

		private const string c_strSqlGetLeastUsedResources = @"
			select ResourceId from ResourceUsage order by UseCount asc limit @MaxResults;
			";

		private readonly IConnectorProvider m_provider;

		public ResourceStatistics(IConnectorProvider provider)
		{
			m_provider = provider;
		}

		public void GetStatistics(XmlWriter writer)
		{
			// The resource-usage element is opened before the query, so it is written even when no
			// resource has a nonzero LatestUseCount.
			using (XmlWriterUtility.WriteScopedElement(writer, "resource-usage"))
			using (IConnector connector = m_provider.CreateConnector())
			using (connector.OpenConnection())
			using (IDataReader reader = connector.ExecuteReader(c_strSqlGetResourceUsage))
			{
				while (reader.Read())
				{
					XmlWriterUtility.WriteElement(writer, "resource-use", "resource-id",
						reader.GetString(0), XmlConvert.ToString(reader.GetInt32(1)));
				}
			}
		}

		public void ResetStatistics()
		{
			using (IConnector connector = m_provider.CreateConnector())
			using (connector.OpenConnection())
			{
				connector.ExecuteNonQuery(c_strSqlResetResourceUsage);
			}
		}

		/// <summary>
		/// Runs inside one transaction: each id is counted, then inserted if absent or incremented
		/// if present. A repeated id in the array is counted twice, because the second lookup finds
		/// the row created for its first occurrence.
		/// </summary>
		internal void MarkResourceUse(IConnector conn, string[] astrResourceIds)
		{
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				foreach (string strResourceId in astrResourceIds)
				{
					if (conn.ExecuteScalar<long>(c_strCountResourceUsage, "ResourceId", strResourceId) == 0)
						conn.ExecuteNonQuery(c_strSqlCreateResourceUsage, "ResourceId", strResourceId);
					else
						conn.ExecuteNonQuery(c_strSqlIncrementResourceUsage, "ResourceId", strResourceId);
				}
				conn.CommitTransaction();
			}
		}
		
		public ReadOnlyDictionary<string, long> GetCurrentUseCount()
		{
			using (IConnector connector = m_provider.CreateConnector())
			using (connector.OpenConnection())
			{
				// UseCount is read as a 32-bit value and widened to long for the dictionary.
				return connector.ExecuteReader(c_sqlGetCurrentUseCount)
					.DisposeAfter(r => {
						return r.ReadToEnd(reader => {
							return new KeyValuePair<string, long>(reader.GetString(0), reader.GetInt32(1));
						});
					})
					.ToDictionary()
					.AsReadOnly();
			}
		}
		
		public ReadOnlyCollection<string> GetMostUsedResources(int nMaxResults)
		{
			using (IConnector connector = m_provider.CreateConnector())
			using (connector.OpenConnection())
			{
				IDataReader reader = connector.ExecuteReader(c_strSqlGetMostUsedResources, "MaxResults", nMaxResults);
				return reader.DisposeAfter(r => {
					return r.ReadToEnd(rdr => rdr.GetString(0));
				});
			}
		}

		public ReadOnlyCollection<string> GetRarelyUsedResources(int nMaxResults)
		{
			return GetRarelyUsedResources(nMaxResults, 0);
		}

		public ReadOnlyCollection<string> GetRarelyUsedResources(int nMaxResults, int nSkip)
		{
			using (IConnector connector = m_provider.CreateConnector())
			using (connector.OpenConnection())
			{
				// Skipping is done in memory. With nMaxResults 5 and nSkip 10, the query fetches
				// the 15 least used ids and the first 10 are dropped, leaving at most 5.
				IDataReader reader = connector.ExecuteReader(c_strSqlGetLeastUsedResources, "MaxResults", nMaxResults + nSkip);
				return reader.DisposeAfter(r => {
					return r.ReadToEnd(rdr => rdr.GetString(0));
				})
				.Skip(nSkip)
				.ToList()
				.AsReadOnly();
			}
		}
	}
}
