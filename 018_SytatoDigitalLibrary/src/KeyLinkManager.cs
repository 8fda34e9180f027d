using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Finds where a reference or headword can be opened ("KeyLink"): the resources whose milestone
	/// indexes hold it, in the user's order of preference (the rules, ranked, that
	/// <see cref="KeyLinkSyncManager"/> keeps), then the other resources by title.
	/// </summary>
	public class KeyLinkManager : DisposableService
	{
		public KeyLinkManager(string strKeyLinkManagerFolder, IConnectorProviderFactory documentsConnectorProviderFactory, ResourceManager manager,
			ResourceCollectionManager collectionManager, LibraryCatalog catalog)
		{
			m_strFolder = strKeyLinkManagerFolder;
			m_resourceManager = manager;
			m_collectionManager = collectionManager;
			m_catalog = catalog;
			m_lock = new object();
			m_rules = new List<RankedRule>();
			m_candidates = new List<ResourceInfo>();
			m_nCatalogRevision = -1;
		}

		/// <summary>
		/// Gets the rules in rank order.
		/// </summary>
		public ReadOnlyCollection<KeyLinkRule> GetRules()
		{
			lock (m_lock)
				return m_rules.OrderBy(x => x.Rank).Select(x => x.Rule).ToList().AsReadOnly();
		}

		/// <summary>
		/// Adds the rule, or replaces the one with its id.
		/// </summary>
		public void CreateOrUpdateRule(long rank, Guid guidId, string strResourceId, string strCollectionName, string strDataType,
			string strLanguage, string strReference, string strSourceResourceId)
		{
			VerifyNotDisposed();
			if (strResourceId == null && strCollectionName == null)
				throw new ArgumentException("A rule needs a resource or a collection.");

			var rule = new KeyLinkRule(guidId, strResourceId != null ? KeyLinkRuleKind.Resource : KeyLinkRuleKind.Collection, strResourceId ?? strCollectionName)
			{
				Constraints = new KeyLinkRuleConstraints
				{
					DataType = strDataType.IfNotNull(s => DataTypeManager.Instance.DataTypes[s]),
					Language = strLanguage.IfNotNull(s => (LanguageName?) new LanguageName(s)),
					Reference = strReference.IfNotNull(s => DataTypeManager.Instance.LoadReference(s)),
					SourceResourceId = strSourceResourceId,
				},
			};
			lock (m_lock)
			{
				m_rules.RemoveAll(x => x.Rule.Id == guidId);
				m_rules.Add(new RankedRule(rank, rule));
			}
			EventHandlerUtility.Raise(RulesChanged, this);
		}

		public void DeleteRule(Guid guidId)
		{
			VerifyNotDisposed();
			lock (m_lock)
				m_rules.RemoveAll(x => x.Rule.Id == guidId);
			EventHandlerUtility.Raise(RulesChanged, this);
		}

		/// <summary>
		/// Raised when a rule is added, replaced or deleted.
		/// </summary>
		public event EventHandler RulesChanged;

		/// <summary>
		/// True if the library catalog has changed since the resources that can be linked to were last read.
		/// </summary>
		public bool NeedsUpdateFromLibraryCatalog()
		{
			lock (m_lock)
				return m_strCatalogId != m_catalog.LibraryCatalogId || m_nCatalogRevision != m_catalog.GetLatestRevisionNumber();
		}

		/// <summary>
		/// Reads the resources that can be linked to (those with milestone indexes) from the library catalog.
		/// </summary>
		public void UpdateFromLibraryCatalog(IWorkState state)
		{
			VerifyNotDisposed();
			string strCatalogId = m_catalog.LibraryCatalogId;
			long nRevision = m_catalog.GetLatestRevisionNumber();
			var fields = new ResourceFieldSet(ResourceField.ResourceId, ResourceField.Title, ResourceField.MilestoneIndexes, ResourceField.IsAvailable);
			ReadOnlyCollection<ResourceInfo> infos = m_catalog.GetSortedResourceInfos(new[] { new LibraryCatalogSortDescription(ResourceField.Title, LibraryCatalogSortDirection.Ascending) },
				fields, LibraryCatalogRecordOptions.Default);
			if (state.Canceled)
				return;

			lock (m_lock)
			{
				m_candidates = infos.Where(x => x.MilestoneIndexes.Count != 0).ToList();
				m_strCatalogId = strCatalogId;
				m_nCatalogRevision = nRevision;
			}
			Log.Info("{0} resources can be linked to.", m_candidates.Count);
		}

		/// <summary>
		/// Gets the first place the query can be opened, or null.
		/// </summary>
		public ResourceMilestoneRange GetPrimaryKeyLinkDestination(IWorkState state, KeyLinkQuery query)
		{
			KeyLinkQuery queryOne = query.Clone();
			queryOne.ResultLimit = 1;
			return GetKeyLinkDestinations(state, queryOne).FirstOrDefault();
		}

		/// <summary>
		/// Enumerates the places the query can be opened, as <see cref="GetKeyLinkDestinations"/> finds them.
		/// </summary>
		public IEnumerable<ResourceMilestoneRange> EnumerateKeyLinkDestinations(IWorkState state, KeyLinkQuery query)
		{
			return GetKeyLinkDestinations(state, query);
		}

		/// <summary>
		/// Gets the places the query can be opened, one per resource, the preferred first.
		/// </summary>
		public ReadOnlyCollection<ResourceMilestoneRange> GetKeyLinkDestinations(IWorkState state, KeyLinkQuery query)
		{
			VerifyNotDisposed();
			if (query == null)
				throw new ArgumentNullException("query");
			if (NeedsUpdateFromLibraryCatalog())
				UpdateFromLibraryCatalog(state);

			var results = new List<ResourceMilestoneRange>();
			foreach (string strResourceId in GetCandidateResourceIds(state, query))
			{
				if (state.Canceled || (query.ResultLimit.HasValue && results.Count >= query.ResultLimit.Value))
					break;
				ResourceMilestoneRange range = FindInResource(strResourceId, query);
				if (range != null)
					results.Add(range);
			}
			return results.AsReadOnly();
		}

		/// <summary>
		/// Gets the resources preferred for the query's data type (or headword language), the most preferred
		/// first: the resources that the rules which apply name, in rank order, then the other resources that can
		/// be linked to, by title; at most the query's result limit.
		/// </summary>
		public ReadOnlyCollection<KeyLinkPrioritizedResourceId> GetPreferredResourcesForDataType(IWorkState state, KeyLinkPriorityQuery query)
		{
			VerifyNotDisposed();
			if (query == null)
				throw new ArgumentNullException("query");
			if (NeedsUpdateFromLibraryCatalog())
				UpdateFromLibraryCatalog(state);

			List<ResourceInfo> candidates;
			List<RankedRule> rules;
			lock (m_lock)
			{
				candidates = m_candidates.Where(x => x.IsAvailable && CanLinkTo(x, query.DataType, query.HeadwordLanguage)).ToList();
				rules = m_rules.OrderBy(x => x.Rank).ToList();
			}
			if (query.ResourceLimit != null && m_collectionManager != null)
			{
				var setRecordIds = new HashSet<long>(m_collectionManager.EvaluateResourceFilter(state, query.ResourceLimit));
				candidates = candidates.Where(x => setRecordIds.Contains(x.RecordId)).ToList();
			}

			return OrderByRules(state, candidates, rules.Where(x => RuleApplies(x.Rule, query)))
				.Take(query.ResultLimit ?? int.MaxValue).Select(x => new KeyLinkPrioritizedResourceId(x)).ToList().AsReadOnly();
		}

		/// <summary>
		/// Gets the resources preferred for the query's headword language as <see cref="GetPreferredResourcesForDataType"/>
		/// orders them, each marked when one of the user's rules that apply names it.
		/// </summary>
		public ReadOnlyCollection<KeyLinkPrioritizedResourceId> GetPreferredResourcesForHeadwordLanguage(IWorkState state, KeyLinkPriorityQuery query)
		{
			ReadOnlyCollection<KeyLinkPrioritizedResourceId> preferred = GetPreferredResourcesForDataType(state, query);
			List<RankedRule> rules;
			lock (m_lock)
				rules = m_rules.Where(x => RuleApplies(x.Rule, query)).ToList();
			var setNamed = new HashSet<string>(rules.SelectMany(x => GetRuleResourceIds(state, x.Rule)), StringComparer.OrdinalIgnoreCase);
			return preferred.Select(x => new KeyLinkPrioritizedResourceId(x.ResourceId, setNamed.Contains(x.ResourceId))).ToList().AsReadOnly();
		}

		/// <summary>
		/// Lets a subclass add to the milestone query for a resource (e.g. an override reference for a
		/// headword); called only when the query has no override reference. The resource is null when
		/// the query is not yet tied to one.
		/// </summary>
		protected virtual void EnhanceResourceMilestoneQueryCore(Resource resource, ResourceMilestoneQuery query)
		{
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					lock (m_lock)
					{
						m_rules.Clear();
						m_candidates.Clear();
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		private IEnumerable<string> GetCandidateResourceIds(IWorkState state, KeyLinkQuery query)
		{
			if (query.OverrideResourceIds != null)
				return query.OverrideResourceIds;

			List<ResourceInfo> candidates;
			List<RankedRule> rules;
			lock (m_lock)
			{
				candidates = m_candidates.Where(x => x.IsAvailable && CanLinkTo(x, query)).ToList();
				rules = m_rules.OrderBy(x => x.Rank).ToList();
			}

			HashSet<string> setAllowed = null;
			if (query.ResourceIdLimit != null)
				setAllowed = new HashSet<string>(query.ResourceIdLimit, StringComparer.OrdinalIgnoreCase);
			if (query.ResourceLimit != null && m_collectionManager != null)
			{
				var setRecordIds = new HashSet<long>(m_collectionManager.EvaluateResourceFilter(state, query.ResourceLimit));
				candidates = candidates.Where(x => setRecordIds.Contains(x.RecordId)).ToList();
			}
			if (setAllowed != null)
				candidates = candidates.Where(x => setAllowed.Contains(x.ResourceId)).ToList();

			return OrderByRules(state, candidates, rules.Where(x => RuleApplies(x.Rule, query)));
		}

		/// <summary>
		/// The candidates' ids, the resources the matching rules name first, in rank order; then the rest by title.
		/// </summary>
		private List<string> OrderByRules(IWorkState state, List<ResourceInfo> candidates, IEnumerable<RankedRule> rulesThatApply)
		{
			var ordered = new List<string>();
			var setCandidates = new HashSet<string>(candidates.Select(x => x.ResourceId), StringComparer.OrdinalIgnoreCase);
			foreach (RankedRule ranked in rulesThatApply)
			{
				foreach (string strResourceId in GetRuleResourceIds(state, ranked.Rule))
				{
					if (setCandidates.Contains(strResourceId) && !ordered.Contains(strResourceId, StringComparer.OrdinalIgnoreCase))
						ordered.Add(strResourceId);
				}
			}
			ordered.AddRange(candidates.Select(x => x.ResourceId).Where(x => !ordered.Contains(x, StringComparer.OrdinalIgnoreCase)));
			return ordered;
		}

		private IEnumerable<string> GetRuleResourceIds(IWorkState state, KeyLinkRule rule)
		{
			if (rule.Kind == KeyLinkRuleKind.Resource)
				return new[] { rule.ResourceId };

			ResourceCollectionInfo collection = m_collectionManager == null ? null : m_collectionManager.GetResourceCollection(rule.CollectionName);
			if (collection == null)
				return Enumerable.Empty<string>();
			return m_catalog.GetResourceInfos(m_collectionManager.EvaluateResourceFilter(state, collection.GetResourceFilter()), ResourceFieldSet.ResourceId)
				.Select(x => x.ResourceId);
		}

		/// <summary>
		/// The library catalog whose resources can be linked to.
		/// </summary>
		protected LibraryCatalog LibraryCatalog
		{
			get { return m_catalog; }
		}

		/// <summary>
		/// The resource manager that opens the resources linked to.
		/// </summary>
		protected ResourceManager ResourceManager
		{
			get { return m_resourceManager; }
		}

		/// <summary>
		/// Finds the first milestones of the query in the resource's index that best matches the query's
		/// reference (or headword language); null if the resource has no such index or no such milestone.
		/// </summary>
		public ResourceMilestoneQueryResult FindBestMilestoneRange(Resource resource, ResourceMilestoneQuery query)
		{
			if (resource == null)
				throw new ArgumentNullException("resource");
			if (query == null)
				throw new ArgumentNullException("query");

			ResourceMilestoneIndex index = query.Reference != null ?
				DataTypeUtility.FindBestMatch(query.Reference.DataType, resource.MilestoneIndexes.Where(x => x.DataType != null), x => x.DataType) :
				resource.MilestoneIndexes.FirstOrDefault(x => x.Kind == ResourceMilestoneIndexKind.Headword && x.HeadwordLanguage == query.HeadwordLanguage);
			if (index == null)
				return null;

			if (query.OverrideReference == null)
				EnhanceResourceMilestoneQueryCore(resource, query);
			return index.FindMilestones(query).FirstOrDefault();
		}

		private ResourceMilestoneRange FindInResource(string strResourceId, KeyLinkQuery query)
		{
			Resource resource;
			using (m_resourceManager.OpenResource(strResourceId, out resource))
			{
				if (resource == null)
					return null;

				ResourceMilestoneIndex index = query.Reference != null ?
					DataTypeUtility.FindBestMatch(query.Reference.DataType, resource.MilestoneIndexes.Where(x => x.DataType != null), x => x.DataType) :
					resource.MilestoneIndexes.FirstOrDefault(x => x.Kind == ResourceMilestoneIndexKind.Headword && x.HeadwordLanguage == query.HeadwordLanguage.Value);
				if (index == null)
					return null;

				ResourceMilestoneQuery queryMilestones = query.Reference != null ?
					new ResourceMilestoneQuery(query.Reference) :
					new ResourceMilestoneQuery(query.Headword, query.HeadwordLanguage.Value);
				queryMilestones.OverrideReference = query.OverrideReference;
				queryMilestones.MaxResults = 1;
				if (queryMilestones.OverrideReference == null)
					EnhanceResourceMilestoneQueryCore(resource, queryMilestones);

				ResourceMilestoneQueryResult result = index.FindMilestones(queryMilestones).FirstOrDefault();
				return result == null ? null : result.Range;
			}
		}

		private static bool CanLinkTo(ResourceInfo info, KeyLinkQuery query)
		{
			if (query.Reference != null)
			{
				string strDataType = query.Reference.DataType.Name;
				return info.MilestoneIndexes.Any(x => x.Kind == ResourceMilestoneKind.Reference && (x.DataTypeName == strDataType ||
					DataTypeManager.Instance.DataTypes.GetValueOrDefault(x.DataTypeName).IfNotNull(dt => DataTypeUtility.FindBestMatch(query.Reference.DataType, new[] { dt }) != null)));
			}
			return info.MilestoneIndexes.Any(x => x.Kind == ResourceMilestoneKind.Headword && x.HeadwordLanguage == query.HeadwordLanguage.Value);
		}

		private static bool CanLinkTo(ResourceInfo info, DataType dataType, LanguageName? headwordLanguage)
		{
			if (dataType != null)
			{
				return info.MilestoneIndexes.Any(x => x.Kind == ResourceMilestoneKind.Reference && (x.DataTypeName == dataType.Name ||
					DataTypeManager.Instance.DataTypes.GetValueOrDefault(x.DataTypeName).IfNotNull(dt => DataTypeUtility.FindBestMatch(dataType, new[] { dt }) != null)));
			}
			return info.MilestoneIndexes.Any(x => x.Kind == ResourceMilestoneKind.Headword && x.HeadwordLanguage == headwordLanguage.Value);
		}

		/// <summary>
		/// A rule limited to a reference applies to that reference only, so it sets no preference for a whole data type.
		/// </summary>
		private static bool RuleApplies(KeyLinkRule rule, KeyLinkPriorityQuery query)
		{
			KeyLinkRuleConstraints constraints = rule.Constraints;
			if (constraints == null)
				return true;
			if (constraints.DataType != null && constraints.DataType != query.DataType)
				return false;
			if (constraints.Language.HasValue && (!query.HeadwordLanguage.HasValue || constraints.Language.Value != query.HeadwordLanguage.Value))
				return false;
			if (constraints.Reference != null)
				return false;
			if (constraints.SourceResourceId != null && constraints.SourceResourceId != query.SourceResourceId)
				return false;
			return true;
		}

		private static bool RuleApplies(KeyLinkRule rule, KeyLinkQuery query)
		{
			KeyLinkRuleConstraints constraints = rule.Constraints;
			if (constraints == null)
				return true;
			if (constraints.DataType != null && (query.Reference == null || constraints.DataType != query.Reference.DataType))
				return false;
			if (constraints.Language.HasValue && (!query.HeadwordLanguage.HasValue || constraints.Language.Value != query.HeadwordLanguage.Value))
				return false;
			if (constraints.Reference != null && (query.Reference == null || !DataTypeUtility.IntersectsWithConversion(constraints.Reference, query.Reference)))
				return false;
			if (constraints.SourceResourceId != null && constraints.SourceResourceId != query.SourceResourceId)
				return false;
			return true;
		}

		private sealed class RankedRule
		{
			public RankedRule(long rank, KeyLinkRule rule)
			{
				Rank = rank;
				Rule = rule;
			}

			public long Rank { get; }

			public KeyLinkRule Rule { get; }
		}

		static readonly Logger Log = LogManager.GetLogger("KeyLinkManager");

		readonly string m_strFolder;
		readonly ResourceManager m_resourceManager;
		readonly ResourceCollectionManager m_collectionManager;
		readonly LibraryCatalog m_catalog;
		readonly object m_lock;
		readonly List<RankedRule> m_rules;
		List<ResourceInfo> m_candidates;
		string m_strCatalogId;
		long m_nCatalogRevision;
	}

	/// <summary>
	/// A preference for where KeyLinks open: a resource, or the resources of a collection, possibly
	/// only for some data type, language, reference or source resource.
	/// </summary>
	public sealed class KeyLinkRule
	{
		public KeyLinkRule(Guid id, KeyLinkRuleKind kind, string strValue)
		{
			Id = id;
			Kind = kind;
			m_strValue = strValue;
		}

		public Guid Id { get; }

		public KeyLinkRuleKind Kind { get; }

		public string ResourceId
		{
			get { return Kind == KeyLinkRuleKind.Resource ? m_strValue : null; }
		}

		public string CollectionName
		{
			get { return Kind == KeyLinkRuleKind.Collection ? m_strValue : null; }
		}

		public KeyLinkRuleConstraints Constraints { get; set; }

		readonly string m_strValue;
	}

	/// <summary>
	/// What a KeyLink rule is limited to; null members don't limit it.
	/// </summary>
	public sealed class KeyLinkRuleConstraints
	{
		public DataType DataType { get; set; }

		public LanguageName? Language { get; set; }

		public DataTypeReference Reference { get; set; }

		public string SourceResourceId { get; set; }
	}
}
