using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Sytato.Globalization;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The catalog of the resources in the library: one record per resource (titles, authors, type,
	/// traits, milestone indexes, user tags and ratings, …), numbered by revision as it changes, kept
	/// up to date from a <see cref="ResourceManager"/> and searchable through its <see cref="LibraryCatalogIndex"/>.
	/// </summary>
	public sealed class LibraryCatalog : IDisposable
	{
		/// <summary>
		/// Creates an empty catalog whose search index lives in the specified folder.
		/// </summary>
		public LibraryCatalog(string strLibraryCatalogFolder, DeviceResourceManager deviceResourceManager = null)
		{
			m_lock = new object();
			m_recordsById = new Dictionary<long, LibraryCatalogRecord>();
			m_recordsByResourceId = new Dictionary<string, LibraryCatalogRecord>(StringComparer.OrdinalIgnoreCase);
			m_strLibraryCatalogId = GuidUtility.ToLowerNoDashString(Guid.NewGuid());
			System.IO.Directory.CreateDirectory(strLibraryCatalogFolder);
			m_index = new LibraryCatalogIndex(this, deviceResourceManager, strLibraryCatalogFolder);
			m_index.IndexModified += (sender, e) => EventHandlerUtility.Raise(IndexModified, this);
		}

		/// <summary>
		/// Identifies this catalog; a different id means stored revision numbers mean nothing.
		/// </summary>
		public string LibraryCatalogId
		{
			get { return m_strLibraryCatalogId; }
		}

		/// <summary>
		/// Raised when records are added, changed or removed.
		/// </summary>
		public event EventHandler<LibraryCatalogRecordsModifiedEventArgs> RecordsModified;

		/// <summary>
		/// Raised when the search index has been rebuilt.
		/// </summary>
		public event EventHandler IndexModified;

		/// <summary>
		/// Raised when the catalog is disposed.
		/// </summary>
		public event EventHandler Disposing;

		/// <summary>
		/// True if the resource manager has changed since the catalog was last updated from it.
		/// </summary>
		public bool NeedsUpdateFromResourceManager(ResourceManager resourceManager)
		{
			lock (m_lock)
				return resourceManager.ResourceManagerId != m_strResourceManagerId || resourceManager.GetLatestRevisionNumber() != m_nResourceManagerRevision;
		}

		/// <summary>
		/// Submits a record for each resource the resource manager added or changed since the last update,
		/// and removes the records of the resources it removed.
		/// </summary>
		public void UpdateFromResourceManager(ResourceManager resourceManager, IWorkState state)
		{
			string strResourceManagerId = resourceManager.ResourceManagerId;
			long nKnownRevision;
			lock (m_lock)
				nKnownRevision = strResourceManagerId == m_strResourceManagerId ? m_nResourceManagerRevision : 0;

			var listModified = new List<long>();
			while (!state.Canceled)
			{
				ReadOnlyCollection<ResourceManagerRevision> revisions = resourceManager.GetRevisions(nKnownRevision, c_nRevisionBatchSize);
				if (revisions.Count == 0)
					break;
				foreach (ResourceManagerRevision revision in revisions)
				{
					Resource resource = revision.ResourceVersion == null ? null : resourceManager.OpenResource(revision.ResourceId);
					long? nRecordId = resource == null ? RemoveRecord(revision.ResourceId) : SubmitRecordCore(resource.GetLibraryCatalogInfo(), ResourceAvailability.Available);
					if (nRecordId.HasValue)
						listModified.Add(nRecordId.Value);
					nKnownRevision = Math.Max(nKnownRevision, revision.Revision);
				}
			}

			lock (m_lock)
			{
				m_strResourceManagerId = strResourceManagerId;
				m_nResourceManagerRevision = nKnownRevision;
			}

			if (listModified.Count != 0)
				OnRecordsModified(listModified, LibraryCatalogRecordsModifiedSource.ResourceManager);
		}

		/// <summary>
		/// Adds or replaces the record of a resource; returns its record id.
		/// </summary>
		public long SubmitRecord(LibraryCatalogSubmitRecordInfo info, ResourceAvailability availability)
		{
			long nRecordId = SubmitRecordCore(info, availability);
			OnRecordsModified(new[] { nRecordId }, LibraryCatalogRecordsModifiedSource.ResourceManager);
			return nRecordId;
		}

		// UpdateFromResourceManager reports its records in one batch.
		private long SubmitRecordCore(LibraryCatalogSubmitRecordInfo info, ResourceAvailability availability)
		{
			Verify.IsNotNull(info, "info");
			Verify.IsTrue(!string.IsNullOrEmpty(info.ResourceId), "info");
			lock (m_lock)
			{
				LibraryCatalogRecord recordOld;
				m_recordsByResourceId.TryGetValue(info.ResourceId, out recordOld);
				var record = new LibraryCatalogRecord(recordOld != null ? recordOld.RecordId : ++m_nLastRecordId, info)
				{
					Availability = availability,
					IsAvailable = availability == ResourceAvailability.Available,
					RevisionNumber = ++m_nRevision,
					Added = recordOld != null ? recordOld.Added : DateTimeOffset.Now,
					LastUpdated = DateTimeOffset.Now,
				};
				if (recordOld != null)
				{
					// what the user set stays with the record
					record.UserTitle = recordOld.UserTitle;
					record.UserAbbreviatedTitle = recordOld.UserAbbreviatedTitle;
					record.UserSeries = recordOld.UserSeries;
					record.UserRating = recordOld.UserRating;
					record.UserTags = recordOld.UserTags;
					record.CommunityRating = recordOld.CommunityRating;
					record.CommunityRatingCount = recordOld.CommunityRatingCount;
					record.CommunityTags = recordOld.CommunityTags;
					record.PurchaseDate = recordOld.PurchaseDate;
					record.LicenseStatus = recordOld.LicenseStatus;
				}
				m_recordsById[record.RecordId] = record;
				m_recordsByResourceId[record.ResourceId] = record;
				return record.RecordId;
			}
		}

		/// <summary>
		/// Marks the record of a resource unavailable; returns its record id, or null if there is none.
		/// </summary>
		public long? RemoveRecord(string strResourceId)
		{
			lock (m_lock)
			{
				LibraryCatalogRecord record;
				if (!m_recordsByResourceId.TryGetValue(strResourceId, out record) || !record.IsAvailable)
					return null;
				record.IsAvailable = false;
				record.Availability = ResourceAvailability.Unavailable;
				record.RevisionNumber = ++m_nRevision;
				return record.RecordId;
			}
		}

		public ResourceInfo? GetResourceInfo(string strResourceId, ResourceFieldSet fields)
		{
			lock (m_lock)
			{
				LibraryCatalogRecord record;
				if (strResourceId == null || !m_recordsByResourceId.TryGetValue(NormalizeResourceId(strResourceId), out record))
					return null;
				return new ResourceInfo(record, fields);
			}
		}

		/// <summary>
		/// Gets the current record of the info's resource (by its record id) with all fields.
		/// </summary>
		public ResourceInfo? GetResourceInfo(string strResourceId, ResourceField field)
		{
			return GetResourceInfo(strResourceId, new ResourceFieldSet(field));
		}

		public ResourceInfo GetResourceInfo(ResourceInfo info)
		{
			return GetResourceInfo(info.RecordId, ResourceFieldSet.All);
		}

		/// <summary>
		/// Gets the current record of the info's resource (by its record id) with the fields.
		/// </summary>
		public ResourceInfo GetResourceInfo(ResourceInfo info, ResourceFieldSet fields)
		{
			return GetResourceInfo(info.RecordId, fields);
		}

		public ResourceInfo GetResourceInfo(long nRecordId)
		{
			return GetResourceInfo(nRecordId, ResourceFieldSet.All);
		}

		public ResourceInfo GetResourceInfo(long nRecordId, ResourceFieldSet fields)
		{
			lock (m_lock)
			{
				LibraryCatalogRecord record;
				m_recordsById.TryGetValue(nRecordId, out record);
				return record == null ? default(ResourceInfo) : new ResourceInfo(record, fields);
			}
		}

		/// <summary>
		/// Gets the records of the resources, in the order given; unknown ids are skipped.
		/// </summary>
		public ReadOnlyCollection<ResourceInfo> GetResourceInfos(IEnumerable<string> seqResourceIds, ResourceFieldSet fields)
		{
			return seqResourceIds.Select(x => GetResourceInfo(x, fields)).Where(x => x.HasValue).Select(x => x.Value).ToList().AsReadOnly();
		}

		public ReadOnlyCollection<ResourceInfo> GetResourceInfos(IEnumerable<long> seqRecordIds, ResourceFieldSet fields)
		{
			return seqRecordIds.Select(x => GetResourceInfo(x, fields)).Where(x => x.IsInitialized).ToList().AsReadOnly();
		}

		public ReadOnlyCollection<ResourceInfo> GetResourceInfos(IEnumerable<ResourceInfo> seqInfos, ResourceFieldSet fields)
		{
			return GetResourceInfos(seqInfos.Select(x => x.RecordId), fields);
		}

		public ReadOnlyCollection<ResourceInfo> GetResourcesHavingTrait(string strTrait, ResourceFieldSet fields)
		{
			return FindRecords(x => x.Traits.Contains(strTrait), fields);
		}

		public ReadOnlyCollection<ResourceInfo> GetResourcesByResourceType(string strType, ResourceFieldSet fields)
		{
			return FindRecords(x => x.Type == strType, fields);
		}

		/// <summary>
		/// Gets the distinct resource types of the resources in the library (datasets included), which sections check
		/// for the resources they need.
		/// </summary>
		public ReadOnlyCollection<string> GetAvailableResourceTypes()
		{
			lock (m_lock)
				return m_recordsById.Values.Where(x => x.IsAvailable && x.Type != null).Select(x => x.Type).Distinct().ToList().AsReadOnly();
		}

		public ReadOnlyCollection<ResourceInfo> GetResourcesBySeries(string strSeries, ResourceFieldSet fields)
		{
			return FindRecords(x => (x.UserSeries ?? x.Series) == strSeries, fields);
		}

		/// <summary>
		/// Gets the records matching a library catalog query (e.g. "title:genesis"), searched in the catalog index.
		/// </summary>
		public ReadOnlyCollection<ResourceInfo> GetResourcesMatchingQuery(IWorkState state, string strQuery, ResourceFieldSet fields, LibraryCatalogQueryOptions options)
		{
			QueryNode query = m_index.ParseQuery(strQuery, null, QueryTermFieldMatch.RequireAny);
			LibraryCatalogRecordOptions recordOptions = (options & LibraryCatalogQueryOptions.IncludeUnavailable) != 0 ? LibraryCatalogRecordOptions.All : LibraryCatalogRecordOptions.Default;
			IList<long> recordIds = m_index.GetRecordIdsMatchingQuery(query, null, null, SearchResultOrder.Relevance, recordOptions, null, state);
			return GetResourceInfos(recordIds, fields);
		}

		/// <summary>
		/// Gets the records the options allow, sorted.
		/// </summary>
		public ReadOnlyCollection<ResourceInfo> GetSortedResourceInfos(IEnumerable<LibraryCatalogSortDescription> sortDescriptions, ResourceFieldSet fields, LibraryCatalogRecordOptions options)
		{
			return Sort(sortDescriptions, FindRecords(x => IsIncluded(x, options), fields));
		}

		/// <summary>
		/// Sorts the given records.
		/// </summary>
		public ReadOnlyCollection<ResourceInfo> GetSortedResourceInfos(IEnumerable<LibraryCatalogSortDescription> sortDescriptions, IEnumerable<ResourceInfo> infos)
		{
			return Sort(sortDescriptions, infos.Where(x => x.IsInitialized));
		}

		/// <summary>
		/// Gets a page of the sorted records (of the given ids, or of all visible ones); a count of 0 means all.
		/// </summary>
		public ReadOnlyCollection<ResourceInfo> GetSortedResourceInfos(IEnumerable<LibraryCatalogSortDescription> sortDescriptions, IEnumerable<long> recordIds, ResourceFieldSet fields, int nStart, int nCount)
		{
			IEnumerable<ResourceInfo> infos = recordIds == null ? FindRecords(x => IsIncluded(x, LibraryCatalogRecordOptions.Visible), fields) : GetResourceInfos(recordIds, fields);
			IEnumerable<ResourceInfo> sorted = Sort(sortDescriptions, infos).Skip(nStart);
			return (nCount > 0 ? sorted.Take(nCount) : sorted).ToList().AsReadOnly();
		}

		/// <summary>
		/// Gets the records of the filter (current, by record id), or all visible records when it is null, sorted.
		/// </summary>
		public ReadOnlyCollection<ResourceInfo> GetSortedResourceInfos(IEnumerable<LibraryCatalogSortDescription> sortDescriptions, IEnumerable<ResourceInfo> filter, ResourceFieldSet fields)
		{
			IEnumerable<ResourceInfo> infos = filter == null ? FindRecords(x => IsIncluded(x, LibraryCatalogRecordOptions.Visible), fields) : GetResourceInfos(filter, fields);
			return Sort(sortDescriptions, infos);
		}

		/// <summary>
		/// Groups the records of the filter (or all visible records when it is null), less the excluded ones, by the
		/// values of the grouping's field: a record is in the group of each of its values (each author, subject,
		/// language…), or in the group "--" when it has none. Groups are in the grouping's direction by value, and
		/// each group's records in the order of the further sorts.
		/// </summary>
		public ReadOnlyCollection<LibraryCatalogGroup> GetGroupedRecordIds(LibraryCatalogSortDescription grouping, IEnumerable<LibraryCatalogSortDescription> sortDescriptions,
			IEnumerable<ResourceInfo> filter, ICollection<long> excludedRecordIds)
		{
			IEnumerable<ResourceInfo> infos = GetSortedResourceInfos(sortDescriptions, filter, ResourceFieldSet.All);
			if (excludedRecordIds != null)
				infos = infos.Where(x => !excludedRecordIds.Contains(x.RecordId));

			var groups = infos.SelectMany(info => GetGroupValues(info, grouping.Field).EmptyIfNull().Where(x => !string.IsNullOrEmpty(x)).DefaultIfEmpty("--").Distinct().Select(value => new { value, info.RecordId }))
				.GroupBy(x => x.value, x => x.RecordId);
			var ordered = grouping.Direction == LibraryCatalogSortDirection.Ascending ?
				groups.OrderBy(x => x.Key, StringComparer.CurrentCultureIgnoreCase) : groups.OrderByDescending(x => x.Key, StringComparer.CurrentCultureIgnoreCase);
			return ordered.Select(x => new LibraryCatalogGroup(grouping.Field, x.Key, x)).ToList().AsReadOnly();
		}

		public IList<long> GetAllRecordIds(LibraryCatalogRecordOptions options)
		{
			lock (m_lock)
				return m_recordsById.Values.Where(x => IsIncluded(x, options)).Select(x => x.RecordId).OrderBy(x => x).ToList();
		}

		public ReadOnlyCollection<string> GetAllResourceIds(LibraryCatalogRecordOptions options)
		{
			lock (m_lock)
				return m_recordsById.Values.Where(x => IsIncluded(x, options)).OrderBy(x => x.RecordId).Select(x => x.ResourceId).ToList().AsReadOnly();
		}

		public LicenseStatus GetLicenseStatus(ResourceInfo info)
		{
			lock (m_lock)
				return m_recordsById[info.RecordId].LicenseStatus;
		}

		public ReadOnlyCollection<long> GetRecordIdsByRating(double fRating)
		{
			lock (m_lock)
				return m_recordsById.Values.Where(x => x.UserRating == fRating).Select(x => x.RecordId).OrderBy(x => x).ToList().AsReadOnly();
		}

		public ReadOnlyCollection<long> GetRecordIdsByUserTag(string strTag)
		{
			lock (m_lock)
				return m_recordsById.Values.Where(x => x.UserTags.Contains(strTag)).Select(x => x.RecordId).OrderBy(x => x).ToList().AsReadOnly();
		}

		/// <summary>
		/// Gets the record ids of each user tag.
		/// </summary>
		public Dictionary<string, ReadOnlyCollection<long>> GetRecordIdsByUserTag()
		{
			return GetUserTags().ToDictionary(x => x, GetRecordIdsByUserTag);
		}

		public ReadOnlyCollection<string> GetUserTags()
		{
			lock (m_lock)
				return m_recordsById.Values.SelectMany(x => x.UserTags).Distinct().OrderBy(x => x, StringComparer.CurrentCultureIgnoreCase).ToList().AsReadOnly();
		}

		public ReadOnlyCollection<double> GetUserRatings()
		{
			lock (m_lock)
				return m_recordsById.Values.Where(x => x.UserRating.HasValue).Select(x => x.UserRating.Value).Distinct().OrderBy(x => x).ToList().AsReadOnly();
		}

		public ReadOnlyCollection<string> GetAllSeries()
		{
			lock (m_lock)
				return m_recordsById.Values.Select(x => x.UserSeries ?? x.Series).Where(x => !string.IsNullOrEmpty(x)).Distinct().OrderBy(x => x, StringComparer.CurrentCultureIgnoreCase).ToList().AsReadOnly();
		}

		/// <summary>
		/// Sets (or with null clears) the user's rating of a resource.
		/// </summary>
		public void SetUserRating(string strResourceId, double? fRating)
		{
			ModifyRecord(strResourceId, record => record.UserRating = fRating);
		}

		/// <summary>
		/// Sets (or with null clears) the user's rating of the resource of the info.
		/// </summary>
		public void SetUserRating(ResourceInfo info, double? fRating)
		{
			SetUserRating(info.ResourceId, fRating);
		}

		/// <summary>
		/// Sets the user's tags of a resource.
		/// </summary>
		public void SetUserTags(string strResourceId, IEnumerable<string> seqTags)
		{
			ModifyRecord(strResourceId, record => record.UserTags = seqTags.Distinct().ToList().AsReadOnly());
		}

		/// <summary>
		/// Sets the user's tags of the resource of the info.
		/// </summary>
		public void SetUserTags(ResourceInfo info, IEnumerable<string> seqTags)
		{
			SetUserTags(info.ResourceId, seqTags);
		}

		/// <summary>
		/// Sets (or with null clears) the user's own title of the resource of the info.
		/// </summary>
		public void SetResourceUserTitle(ResourceInfo info, string strUserTitle)
		{
			ModifyRecord(info.ResourceId, record => record.UserTitle = strUserTitle.NullIfEmpty());
		}

		/// <summary>
		/// Sets (or with null clears) the user's own abbreviated title of the resource of the info.
		/// </summary>
		public void SetResourceUserAbbreviatedTitle(ResourceInfo info, string strUserAbbreviatedTitle)
		{
			ModifyRecord(info.ResourceId, record => record.UserAbbreviatedTitle = strUserAbbreviatedTitle.NullIfEmpty());
		}

		/// <summary>
		/// Sets (or with null clears) the user's own series of the resource of the info.
		/// </summary>
		public void SetUserSeries(ResourceInfo info, string strUserSeries)
		{
			ModifyRecord(info.ResourceId, record => record.UserSeries = strUserSeries.NullIfEmpty());
		}

		/// <summary>
		/// Applies what the user set on another device (rating, own title, abbreviation, tags, series);
		/// a resource not in the catalog is skipped.
		/// </summary>
		public void UpdateFromSync(string strResourceId, double? userRating, string strUserTitle, string strUserAbbreviatedTitle, IEnumerable<string> userTags, string strUserSeries)
		{
			long nRecordId;
			lock (m_lock)
			{
				LibraryCatalogRecord record;
				if (!m_recordsByResourceId.TryGetValue(NormalizeResourceId(strResourceId), out record))
					return;
				record.UserRating = userRating;
				record.UserTitle = strUserTitle;
				record.UserAbbreviatedTitle = strUserAbbreviatedTitle;
				record.UserTags = userTags.Distinct().ToList().AsReadOnly();
				record.UserSeries = strUserSeries;
				record.RevisionNumber = ++m_nRevision;
				nRecordId = record.RecordId;
			}
			OnRecordsModified(new[] { nRecordId }, LibraryCatalogRecordsModifiedSource.CloudSync);
		}

		/// <summary>
		/// Gets the records changed after a revision: the oldest batch of them, newest first.
		/// </summary>
		public ReadOnlyCollection<ResourceInfo> GetRevisions(long nOldestKnownRevision, int nMaxRevisions, ResourceFieldSet fields)
		{
			lock (m_lock)
			{
				return m_recordsById.Values.Where(x => x.RevisionNumber > nOldestKnownRevision).OrderBy(x => x.RevisionNumber).Take(nMaxRevisions)
					.Reverse().Select(x => new ResourceInfo(x, fields)).ToList().AsReadOnly();
			}
		}

		public long GetLatestRevisionNumber()
		{
			lock (m_lock)
				return m_nRevision;
		}

		/// <summary>
		/// Gets the id of the resource that a resource URI (e.g. "LLS:1.0.71" or one of its alternate ids) names, or null.
		/// </summary>
		public string GetAlternateResourceIdForUri(string strUri)
		{
			if (string.IsNullOrEmpty(strUri))
				return null;
			string strResourceId = NormalizeResourceId(strUri);
			lock (m_lock)
				return m_recordsByResourceId.ContainsKey(strResourceId) ? m_recordsByResourceId[strResourceId].ResourceId : null;
		}

		/// <summary>
		/// Normalizes a resource id: trimmed and upper-case prefix ("lls:1" → "LLS:1").
		/// </summary>
		public string NormalizeResourceId(string strResourceId)
		{
			strResourceId = strResourceId.Trim();
			int nColon = strResourceId.IndexOf(':');
			return nColon < 0 ? strResourceId : strResourceId.Substring(0, nColon).ToUpperInvariant() + strResourceId.Substring(nColon);
		}

		/// <summary>
		/// The other sort direction.
		/// </summary>
		public static LibraryCatalogSortDirection ToggleSortDirection(LibraryCatalogSortDirection direction)
		{
			return direction == LibraryCatalogSortDirection.Ascending ? LibraryCatalogSortDirection.Descending : LibraryCatalogSortDirection.Ascending;
		}

		/// <summary>
		/// The edition's display name ("Lorvinix Reader Edition").
		/// </summary>
		public static string GetBookEditionDisplayName(BookEdition edition)
		{
			return OurResources.ResourceManager.GetString("CatalogInfoBookEdition" + edition, Culture.Current.ResourceCultureInfo);
		}

		public static string GetResourceTypeDisplayName(string strType)
		{
			return GetResourceTypeDisplayName(strType, Culture.Current.ResourceCultureInfo);
		}

		/// <summary>
		/// Gets the display name of a resource type ("text.monograph.bible" → "Bible"): the last part of
		/// the type, title-cased; types are not localized.
		/// </summary>
		public static string GetResourceTypeDisplayName(string strType, CultureInfo culture)
		{
			if (string.IsNullOrEmpty(strType))
				return "";
			string strLast = strType.Substring(strType.LastIndexOf('.') + 1).Replace('-', ' ');
			return culture.TextInfo.ToTitleCase(strLast);
		}

		/// <summary>
		/// Gets the display name of a resource type followed by its language in parentheses ("Bible (Greek)");
		/// the neutral language adds nothing.
		/// </summary>
		public static string GetResourceTypeWithLanguageDisplayName(string strType, LanguageName language)
		{
			string strTypeName = GetResourceTypeDisplayName(strType);
			if (language == LanguageName.Neutral)
				return strTypeName;
			CultureInfo culture = language.CreateSpecificCulture();
			string strLanguage = culture.Equals(CultureInfo.InvariantCulture) ? language.ToString() : culture.Parent.DisplayName;
			return Culture.Current.Format("{0} ({1})", strTypeName, strLanguage);
		}

		public void Dispose()
		{
			if (m_index != null)
			{
				EventHandlerUtility.Raise(Disposing, this);
				DisposableUtility.Dispose(ref m_index);
			}
		}

		internal ReadOnlyCollection<ResourceInfo> FindRecords(Func<LibraryCatalogRecord, bool> predicate, ResourceFieldSet fields)
		{
			lock (m_lock)
				return m_recordsById.Values.Where(predicate).OrderBy(x => x.RecordId).Select(x => new ResourceInfo(x, fields)).ToList().AsReadOnly();
		}

		private void ModifyRecord(string strResourceId, Action<LibraryCatalogRecord> modify)
		{
			long nRecordId;
			lock (m_lock)
			{
				LibraryCatalogRecord record = m_recordsByResourceId[NormalizeResourceId(strResourceId)];
				modify(record);
				record.RevisionNumber = ++m_nRevision;
				nRecordId = record.RecordId;
			}
			OnRecordsModified(new[] { nRecordId }, LibraryCatalogRecordsModifiedSource.User);
		}

		private void OnRecordsModified(IEnumerable<long> recordIds, LibraryCatalogRecordsModifiedSource source)
		{
			EventHandlerUtility.Raise(RecordsModified, this, new LibraryCatalogRecordsModifiedEventArgs(recordIds, source));
		}

		private static bool IsIncluded(LibraryCatalogRecord record, LibraryCatalogRecordOptions options)
		{
			return options.IncludeAvailabilities.Contains(record.IsAvailable ? record.Availability : ResourceAvailability.Unavailable) &&
				(options.IncludeDatasets || !record.IsDataset) && !record.IsHidden;
		}

		private static ReadOnlyCollection<ResourceInfo> Sort(IEnumerable<LibraryCatalogSortDescription> sortDescriptions, IEnumerable<ResourceInfo> infos)
		{
			IOrderedEnumerable<ResourceInfo> ordered = null;
			foreach (LibraryCatalogSortDescription sort in sortDescriptions.EmptyIfNull())
			{
				Func<ResourceInfo, object> key = GetSortKey(sort.Field);
				bool bAscending = sort.Direction == LibraryCatalogSortDirection.Ascending;
				ordered = ordered == null ?
					(bAscending ? infos.OrderBy(key, s_sortComparer) : infos.OrderByDescending(key, s_sortComparer)) :
					(bAscending ? ordered.ThenBy(key, s_sortComparer) : ordered.ThenByDescending(key, s_sortComparer));
			}
			return (ordered ?? infos).ToList().AsReadOnly();
		}

		private static IEnumerable<string> GetGroupValues(ResourceInfo info, ResourceField field)
		{
			switch (field)
			{
			case ResourceField.Type:
				return new[] { info.Type };
			case ResourceField.Series:
				return new[] { info.Series };
			case ResourceField.Authors:
				return info.Authors;
			case ResourceField.Subjects:
				return info.Subjects;
			case ResourceField.Publishers:
				return info.Publishers;
			case ResourceField.UserTags:
				return info.UserTags;
			case ResourceField.Language:
			case ResourceField.Languages:
				return info.Languages.EmptyIfNull().Select(x => x.ToString());
			default:
				return Enumerable.Empty<string>();
			}
		}

		private static Func<ResourceInfo, object> GetSortKey(ResourceField field)
		{
			switch (field)
			{
			case ResourceField.Title:
			case ResourceField.TitleSortKey:
				return x => x.Title;
			case ResourceField.AbbreviatedTitle:
				return x => x.AbbreviatedTitle;
			case ResourceField.Authors:
				return x => x.Authors.FirstOrDefault();
			case ResourceField.Type:
				return x => x.Type;
			case ResourceField.Series:
				return x => x.Series;
			case ResourceField.PublicationDate:
				return x => x.PublicationDate;
			case ResourceField.UserRating:
				return x => x.UserRating;
			case ResourceField.CommunityRating:
				return x => x.CommunityRating;
			case ResourceField.EffectiveRating:
				return x => x.EffectiveRating;
			case ResourceField.LastUpdated:
				return x => x.LastUpdated;
			case ResourceField.Added:
				return x => x.Added;
			case ResourceField.ResourceId:
				return x => x.ResourceId;
			default:
				return x => x.RecordId;
			}
		}

		private sealed class SortComparer : IComparer<object>
		{
			public int Compare(object x, object y)
			{
				if (x is string || y is string)
					return StringComparer.CurrentCultureIgnoreCase.Compare((string) x, (string) y);
				return Comparer<object>.Default.Compare(x, y);
			}
		}

		const int c_nRevisionBatchSize = 100;

		static readonly SortComparer s_sortComparer = new SortComparer();
		static readonly Logger Log = LogManager.GetLogger("LibraryCatalog");

		readonly object m_lock;
		readonly Dictionary<long, LibraryCatalogRecord> m_recordsById;
		readonly Dictionary<string, LibraryCatalogRecord> m_recordsByResourceId;
		readonly string m_strLibraryCatalogId;
		LibraryCatalogIndex m_index;
		long m_nLastRecordId;
		long m_nRevision;
		string m_strResourceManagerId;
		long m_nResourceManagerRevision;
	}

	public enum LibraryCatalogSortDirection
	{
		Ascending,
		Descending,
	}

	/// <summary>
	/// Sort by one field, in one direction.
	/// </summary>
	public sealed class LibraryCatalogSortDescription
	{
		public LibraryCatalogSortDescription(ResourceField field, LibraryCatalogSortDirection direction)
		{
			Field = field;
			Direction = direction;
		}

		public ResourceField Field { get; }

		public LibraryCatalogSortDirection Direction { get; }
	}

	[Flags]
	public enum LibraryCatalogQueryOptions
	{
		None = 0,
		IncludeUnavailable = 1,
	}

	/// <summary>
	/// What changed the records.
	/// </summary>
	public enum LibraryCatalogRecordsModifiedSource
	{
		ResourceManager,
		User,
		CloudSync,
	}

	public sealed class LibraryCatalogRecordsModifiedEventArgs : EventArgs
	{
		public LibraryCatalogRecordsModifiedEventArgs(IEnumerable<long> recordIds, LibraryCatalogRecordsModifiedSource source)
		{
			RecordIds = recordIds.ToList().AsReadOnly();
			Source = source;
		}

		public ReadOnlyCollection<long> RecordIds { get; }

		public LibraryCatalogRecordsModifiedSource Source { get; }
	}
}
