using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Orders resources as the key-link manager prefers them.
	/// </summary>
	public static class KeyLinkManagerUtility
	{
		/// <summary>
		/// The resources in the order the key-link manager prefers them for the data type; those it does not name
		/// follow in their given order.
		/// </summary>
		public static ReadOnlyCollection<ResourceInfo> PrioritizeResources(KeyLinkManager keyLinkManager, DataType dataType, IEnumerable<ResourceInfo> resources, IWorkState state)
		{
			if (keyLinkManager == null)
				throw new ArgumentNullException("keyLinkManager");
			if (dataType == null)
				throw new ArgumentNullException("dataType");
			if (resources == null)
				throw new ArgumentNullException("resources");

			var dictRanks = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
			foreach (KeyLinkPrioritizedResourceId preferred in keyLinkManager.GetPreferredResourcesForDataType(state, new KeyLinkPriorityQuery(dataType)))
			{
				if (!dictRanks.ContainsKey(preferred.ResourceId))
					dictRanks.Add(preferred.ResourceId, dictRanks.Count);
			}

			int nRank;
			return resources
				.Select((info, nIndex) => new { Info = info, Index = nIndex, Rank = dictRanks.TryGetValue(info.ResourceId, out nRank) ? nRank : int.MaxValue })
				.OrderBy(x => x.Rank)
				.ThenBy(x => x.Index)
				.Select(x => x.Info)
				.ToList()
				.AsReadOnly();
		}
	}
}
