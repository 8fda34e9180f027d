using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Sytato.DataTypes;
using Sytato.Utility.Logging;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Documents.ReadingPlan;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Json;
using Sytato.Utility.Threading;
using Lorvinix.Documents.Contracts.ReadingPlans;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Documents.ReadingPlan
{
	public sealed class ReadingPlanDocument : Document
	{
		public static readonly DocumentKind DocumentKind = new StandardDocumentKind(
			kindName: "ReadingPlan",
			managerTypeFactory: dm => new ReadingPlanManager(dm),
			syncable: true,
			stubProxy: true);

		public static readonly string ReadingPlanKindProperty = "ReadingPlanKind";

		public static readonly string ReadingPlanSettingsProperty = "PlanSettings";

		public static readonly string UserModifiedResourceProperty = "UserModified";

		public static readonly string SessionNextToBeReadProperty = "SessionNextToBeRead";
		public static readonly string IsBehindProperty = "IsBehind";
		public static readonly string HasUserEditedTitleProperty = "HasUserEditedTitle";
		public static readonly string DocumentSyncStateProperty = "DocumentSyncState";

		private bool m_bIsNew;

		private static readonly Logger Log = LogManager.GetLogger("ReadingPlanDocument");

		private static readonly int s_sentinelYearEnd = 1970;

		private static readonly ResourceReferenceLoader s_rrLoader = new ResourceReferenceLoader();

		private readonly Dictionary<DateTime, Reading> m_dictReadings;

		private readonly ResourceManager m_resourceManager;

		private string m_groupId;

		private bool m_bHasUserEditedTitle;

		/// <summary>
		/// True if the document has been modified by the user (not modified by a sync system)
		/// </summary>
		private bool m_bUserModified;

		private Int64? m_documentRevisionNumber;

		private Int64? m_statusRevisionNumber;

		/// <summary>
		/// The ID of the generated scheduleid from the reading plan data.
		/// </summary>
		private Guid? m_scheduleId;

		private SyncClientItemState m_documentSyncState;

		/// <summary>
		/// Indicates whether the plan is a custom plan, otherwise it has a plan resource
		/// </summary>
		private ReadingPlanKind m_readingPlanKind;

		private PlanSettings m_settings;

		// To establish a consistent boundary type for all sessions even when the date range settings change
		private string m_readingPlanSettingsResourceId;

		static ReadingPlanDocument()
		{
			s_rrLoader.Register(DataTypeResourceReference.LoadFromSessionReading);
			s_rrLoader.Register(DataTypePreferredResourceReference.LoadFromSessionReading);
		}

		private bool IsNew
		{
			set
			{
				m_bIsNew = value;
			}
		}

		private bool UserModified
		{
			set
			{
				VerifyNotDisposed();
				SetPropertyField<bool>(UserModifiedResourceProperty, value, ref m_bUserModified);
			}
		}

		public void ClearSessions()
		{
			foreach (Reading reading in m_dictReadings.Values)
			{
				DetachReading(reading);
			}
			m_dictReadings.Clear();
		}

		/// <summary>
		/// The resource the plan's settings name; null when the plan has none.
		/// </summary>
		public string ResourceId
		{
			get
			{
				VerifyNotDisposed();
				return m_settings.ResourceId;
			}
		}

		/// <summary>
		/// The dates that hold a reading, in no particular order.
		/// </summary>
		public IEnumerable<DateTime> GetDatesWithReadings()
		{
			VerifyNotDisposed();
			return m_dictReadings.Keys.ToList();
		}

		/// <summary>
		/// The reading of the date; null when the date has none.
		/// </summary>
		public Reading GetSession(DateTime date)
		{
			VerifyNotDisposed();
			Reading reading;
			return m_dictReadings.TryGetValue(date, out reading) ? reading : null;
		}

		/// <summary>
		/// Adds the reading of a date (each date holds one reading: a second one throws).
		/// </summary>
		public void AddSession(DateTime date, ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> references, string title = null)
		{
			VerifyNotDisposed();
			Reading reading = new Reading(date, references, title);
			m_dictReadings.Add(date, reading);
			AttachReading(reading);
			SetUserModified();
		}

		/// <summary>
		/// Gives the schedule a new id after its sessions were rebuilt, so the next save writes the new
		/// schedule and a new status (the old status is saved as deleted).
		/// </summary>
		public void BumpScheduleId()
		{
			VerifyNotDisposed();
			m_scheduleId = Guid.NewGuid();
			SetUserModified();
		}

		public bool HasUserEditedTitle
		{
			set
			{
				VerifyNotDisposed();
				SetPropertyField<bool>(HasUserEditedTitleProperty, value, ref m_bHasUserEditedTitle);
			}
		}

		/// <summary>
		/// This indicates the sync state of the document. This property is used
		/// by clients within the application to know and respond to the sync state
		/// of the document. This property CANNOT be added to the syncitem because 
		/// it includes things like pending changes and conflicts.
		/// </summary>
		public SyncClientItemState DocumentSyncState
		{
			set
			{
				VerifyNotDisposed();
				SetPropertyField<SyncClientItemState>(DocumentSyncStateProperty, value, ref m_documentSyncState);
			}
		}

		/// <summary>
		/// Returns null when the stored group id is missing or is not an integer.
		/// </summary>
		public int? GroupId
		{
			get
			{
				int parseResult;
				if (Int32.TryParse(m_groupId, out parseResult))
				{
					return parseResult;
				}

				return null;
			}
		}

		private ReadingPlanManager ReadingPlanManager => (ReadingPlanManager)Info.DocumentManager.GetDocumentKindManager(ReadingPlanDocument.DocumentKind);

		/// <summary>
		/// Only documents that are not shared may write their document item. Shared documents write
		/// status only.
		/// </summary>
		private bool AllowUserToSyncDocumentItem()
		{
			// A shared document is one with a group id
			return m_groupId == null;
		}

		public ReadingPlanDocument(DocumentInfo info) : this(info, info.DocumentManager.ResourceManager)
		{
		}

		public ReadingPlanDocument(DocumentInfo info, ResourceManager resourceManager)
			: base(info)
		{
			this.IsNew = true;

			m_dictReadings = new Dictionary<DateTime, Reading>();
			m_resourceManager = resourceManager;
			m_readingPlanKind = ReadingPlanKind.Custom;
			m_settings = new PlanSettings();
			m_settings.PropertyChanged += this.OnSettingsUpdated;
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					// Readings are detached on dispose so they stop calling back into this
					// document.
					this.ClearSessions();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		protected override void LoadCore(IWorkState state)
		{
			string documentId = Info.DocumentId;

			ReadingPlanSyncItem documentItem;
			ReadingPlanStatusSyncItem statusItem;
			ReadingPlanManager.Load(documentId, out documentItem, out statusItem);
			DocumentSyncState = ReadingPlanManager.ReadSyncState(documentId);

			if (documentItem != null)
			{
				LoadDocumentFromSyncItem(documentItem);

				if (statusItem != null)
				{
					LoadStatusFromSyncItem(statusItem);
				}

				LoadSettings(documentItem.Settings, statusItem);
				LoadSchedule(documentItem.Schedule);

				if (statusItem != null)
				{
					LoadReadSessions(statusItem.ReadSessions);
				}

				// Loading a document that exists marks it as not new and flags it as not user
				// modified.
				IsNew = false;
				UserModified = false;
			}
		}

		protected override void SaveCore()
		{
			// Saving is skipped entirely when nothing has changed since the last save.
			if (!IsModified)
			{
				return;
			}

			// The settings object is unioned with the prebuilt plan and stored in either the doc or status stores
			// Plan based documents that have been syncronized will store the setting object in the status
			// The custom and documents that haven't been synced stores the settings in the document settings object

			ReadingPlanSyncItem documentItem = SaveDocumentToSyncItem();

			// A status resource id is written only for a shared plan whose current resource
			// differs from the resource id stored in the document settings. In every other case it
			// stays null, and the stored settings are the source.
			ReadingPlanStatusSyncItem statusItem = SaveStatusToSyncItem(GroupId.HasValue && documentItem.Settings != null && documentItem.Settings.ResourceId != m_settings.ResourceId ? m_settings.ResourceId : null);

			string documentId = Info.DocumentId;

			ReadingPlanSyncItem existingDocumentResult;
			ReadingPlanStatusSyncItem existingStatusResult;
			ReadingPlanManager.Load(documentId, out existingDocumentResult, out existingStatusResult);

			// Don't sync documents that are part of a reading plan group and don't suppliment the schedule by only writing the status
			if (!AllowUserToSyncDocumentItem() || documentItem.IsEquivalentTo(existingDocumentResult, SyncItem.EquivalenceOptions.ModificationDateDifferent))
			{
				documentItem = null;
			}

			bool wasPlanDateRangeChanged = false;
			if (statusItem != null)
			{
				// Without an existing status, the status is treated as new. A changed status id
				// means a new schedule id, so the old status is sent along marked as deleted.
				wasPlanDateRangeChanged = true;

				if (existingStatusResult != null)
				{
					wasPlanDateRangeChanged = false;

					// Skip saving the status when it is unchanged
					if (statusItem.IsEquivalentTo(existingStatusResult, SyncItem.EquivalenceOptions.ModificationDateDifferent))
					{
						statusItem = null;
					}
					// The schedule id changed, so mark the existing status as deleted and save it along with the new one.
					else if (statusItem.Id != existingStatusResult.Id)
					{
						existingStatusResult.IsDeleted = true;
						wasPlanDateRangeChanged = true;
					}
				}
			}

			if (wasPlanDateRangeChanged)
			{
				// Nothing worth writing to a new status
				if (string.IsNullOrEmpty(statusItem.ResourceId) && string.IsNullOrEmpty(statusItem.ReadSessions))
				{
					statusItem = null;
				}
			}

			// The existing status is passed only when the status is new or replaced, so the
			// manager can store its deleted flag.
			this.ReadingPlanManager.Save(documentId, documentItem, statusItem, wasPlanDateRangeChanged ? existingStatusResult : null);

			DocumentSyncState = ReadingPlanManager.ReadSyncState(documentId);
		}

		private void LoadDocumentFromSyncItem(ReadingPlanSyncItem item)
		{
			Verify.IsTrue(item.Id == Info.DocumentId);
			m_documentRevisionNumber = item.RevisionNumber;
			Title = item.Title;
			m_groupId = item.GroupId;
			HasUserEditedTitle = item.HasUserEditedTitle;
		}

		private ReadingPlanSyncItem SaveDocumentToSyncItem()
		{
			// Custom plans store no settings. A premade plan's settings are saved with the
			// resource id recorded at load time or on an unshared change, not with whatever
			// resource is currently selected.
			ReadingPlanSettings settings = m_readingPlanKind != ReadingPlanKind.Custom ? m_settings.SaveSettings() : null;

			// Saving the ResourceId will allow the end user to change the resource id to another resource if they want.
			// If the resource no longer contains the entire prebuilt plan it will switch the the custom plan
			if (settings != null)
			{
				settings.ResourceId = m_readingPlanSettingsResourceId;
			}

			ReadingPlanSyncItem item = new ReadingPlanSyncItem();
			item.Id = Info.DocumentId;
			item.RevisionNumber = m_documentRevisionNumber;
			item.ModifiedDate = DateTimeOffset.Now;
			item.Title = Title;
			item.GroupId = m_groupId;
			item.HasUserEditedTitle = this.m_bHasUserEditedTitle;
			item.Settings = settings;
			item.Schedule = SaveSchedule();
			return item;
		}

		private void LoadSettings(ReadingPlanSettings settings, ReadingPlanStatusSyncItem statusSyncItem)
		{
			if (settings != null)
			{
				PlanSettings newSettings = new PlanSettings();

				ReadingPlanBoundaryKind boundaryKind = ReadingPlanBoundaryKind.Unspecified;
				if (settings.BoundaryKind == ReadingPlanSettingsBoundaryKind.Chapter)
				{
					boundaryKind = ReadingPlanBoundaryKind.Chapter;
				}
				else if (settings.BoundaryKind == ReadingPlanSettingsBoundaryKind.Pericope)
				{
					boundaryKind = ReadingPlanBoundaryKind.Pericope;
				}

				// Keep track of what the original boundary is so as to not mess up readings if they
				// accidentally select a new plan that has different boundaries
				m_readingPlanSettingsResourceId = settings.ResourceId;

				// If resource has already been loaded then override it with the status object
				// This enables Reading plans from other apps
				string resourceId = statusSyncItem == null || statusSyncItem.ResourceId == null
					? settings.ResourceId
					: statusSyncItem.ResourceId;

				newSettings.LoadSettings(
					resourceId,
					boundaryKind,
					settings.Range,
					settings.Frequency,
					settings.StartDate,
					settings.Timeframe);

				// The plan counts as premade only when the loaded settings name a prebuilt plan.
				m_readingPlanKind = newSettings.PrebuiltCustomName == null ? ReadingPlanKind.Custom : ReadingPlanKind.Premade;

				// The handler is moved to the new settings object, so the old one no longer marks
				// this document modified.
				m_settings.PropertyChanged -= this.OnSettingsUpdated;
				m_settings = newSettings;
				m_settings.PropertyChanged += this.OnSettingsUpdated;
			}
			else
			{
				m_readingPlanKind = ReadingPlanKind.Custom;
				m_readingPlanSettingsResourceId = null;
			}
		}

		private void OnSettingsUpdated(object sender, PropertyChangedEventArgs e)
		{
			// Verify a user modification occurred
			if (e == null || e.HasChanged(PlanSettings.EntireResourceProperty, PlanSettings.BoundaryKindProperty, PlanSettings.RangeProperty, PlanSettings.FrequencyOptionsProperty, PlanSettings.WeekdayOptionsProperty, PlanSettings.TimeFrameModeProperty, PlanSettings.StartDateProperty, PlanSettings.EndDateProperty, PlanSettings.WeeksProperty, PlanSettings.SessionsProperty, PlanSettings.VersesProperty))
			{
				SetUserModified();
			}

			// Verify the resource id has changed
			if (e == null || e.HasChanged(PlanSettings.ResourceIdProperty))
			{
				OnSettingsResourceIdChanged();
			}
		}

		private void OnSettingsResourceIdChanged()
		{
			VerifyNotDisposed();

			bool wasResourceIdChanged;
			// For a shared plan, only the resource used by the readings is swapped, and only when
			// the references can be converted. The recorded settings resource id stays the same.
			if (GroupId.HasValue)
			{
				// This is a shared read plan, the user can only change the resource so long as the boundaries are the same
				wasResourceIdChanged = UpdateSessionsToNewResource();
			}
			else
			{
				// The user can change the resource id of the update so long as the resource contains the prebuilt plan ids
				m_readingPlanSettingsResourceId = m_settings.ResourceId;
				wasResourceIdChanged = true;
			}

			if (wasResourceIdChanged)
			{
				SetUserModified();
			}
		}

		private void LoadSchedule(ReadingPlanSchedule schedule)
		{
			// Clear out any existing readings that may have been loaded outside of a Load() call.
			ClearSessions();

			if (schedule != null)
			{
				m_scheduleId = schedule.ScheduleId;
				Dictionary<string, Resource> resourceIdToResource;
				if (m_readingPlanKind == ReadingPlanKind.Custom)
				{
					// Custom plans open every distinct resource named in the readings. Premade
					// plans open only the settings resource, since every reading is loaded against
					// it below.
					resourceIdToResource = schedule.Sessions.SelectMany(x => x.Readings.SelectMany(y => y.Select(z => z.ResourceId).WhereNotNull())).Distinct().ToDictionary(x => x, x => m_resourceManager.OpenResource(x));
				}
				else
				{
					// state of plan could be missing resource id if ids were generated from other platform like iOS
					resourceIdToResource = new Dictionary<string, Resource>
					{
						[m_settings.ResourceId] = m_resourceManager.OpenResource(m_settings.ResourceId)
					};
				}

				foreach (ReadingPlanSession session in schedule.Sessions.EmptyIfNull())
				{
					Reading scheduleReading = LoadScheduleSession(session, resourceIdToResource);
					AttachReading(scheduleReading);
					// Add throws if two sessions share the same date. Each date holds exactly one
					// reading.
					m_dictReadings.Add(session.Date, scheduleReading);
				}
			}
			else
			{
				m_scheduleId = null;
			}
		}

		private bool UpdateSessionsToNewResource()
		{
			if (m_readingPlanKind == ReadingPlanKind.Custom)
			{
				throw new InvalidOperationException("cannot change resource id on custom plan");
			}

			// Verify that we can convert everything in the plan to references in the new resource
			var oldDataType = (from r in m_dictReadings.SelectMany(x => x.Value.References).SelectMany(x => x).OfType<DataTypeResourceReference>()
							   select r.Reference.DataType).FirstOrDefault();
			if (oldDataType == null)
			{
				// Then maybe there was no plan, so just return out
				return false;
			}
			Resource resource = m_resourceManager.OpenResource(m_settings.ResourceId);
			if (resource == null)
			{
				// If the new resource cannot be opened, the schedule id is cleared. After that,
				// saving writes no schedule and no status.
				m_scheduleId = null;
				return false;
			}

			// The switch is refused unless some visible milestone index in the new resource can
			// convert references from the old data type.
			if (resource.MilestoneIndexes.All(x => x.DataType == null || x.DataType.IsHidden || !x.DataType.CanConvertReferencesTo(oldDataType)))
			{
				return false;
			}

			// Create a new set of readings containing the same data but now using the new resource
			foreach (KeyValuePair<DateTime, Reading> reading in m_dictReadings.ToReadOnlyCollection())
			{
				this.DetachReading(reading.Value);
				// References that are not data-type references are dropped from the converted
				// readings.
				ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> references = reading.Value.References.Select(x => x.OfType<DataTypeResourceReference>().Select(y => new DataTypeResourceReference(resource, y.Reference)).Cast<ResourceReference>().ToReadOnlyCollection()).ToReadOnlyCollection();
				Reading newReading = new Reading(reading.Value.Date, references, reading.Value.SessionTitle);
				AttachReading(newReading);
				// The read flag is set after attaching, so copying it also raises change
				// notifications and marks the document modified.
				newReading.IsRead = reading.Value.IsRead;
				m_dictReadings[reading.Value.Date] = newReading;
			}

			RaisePropertyChanged(UserModifiedResourceProperty);
			return true;
		}

		private ReadingPlanSchedule SaveSchedule()
		{
			// With no schedule id or no readings, no schedule is saved.
			if (!m_scheduleId.HasValue || m_dictReadings.Count == 0)
			{
				return null;
			}

			return new ReadingPlanSchedule()
				{
					ScheduleId = m_scheduleId.Value,
					Sessions = m_dictReadings.Values.OrderBy(x => x.Date).Select(SaveScheduleSession).ToList().AsReadOnly()
				};
		}

		private Reading LoadScheduleSession(ReadingPlanSession session, Dictionary<string, Resource> resourceIdToResource)
		{
			string settingsResourceId = m_readingPlanKind == ReadingPlanKind.Custom
				? null
				: m_settings.ResourceId;

			ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> sessionContent = session.Readings
				.Select(
					referenceList => referenceList.WhereNotNull().Select(
						x =>
						{
							// Premade plans resolve every reading against the settings resource,
							// whatever resource id the stored reading carries. A reading with no
							// resource id under a custom plan is loaded with a null resource.
							string resourceId = settingsResourceId ?? x.ResourceId;
							Resource resource = resourceId == null ? null : resourceIdToResource[resourceId];

							return LoadScheduleSessionReading(x, resource);
						}).WhereNotNull().ToReadOnlyCollection())
				.Where(reference => reference.Count != 0)
				.ToReadOnlyCollection();

			return new Reading(session.Date, sessionContent.AsReadOnly(), session.Title);
		}

		private ReadingPlanSession SaveScheduleSession(Reading reading)
		{
			return new ReadingPlanSession()
			{
				Date = reading.Date,
				Readings = reading.References.Select(outer => outer.Select(x => x.IfNotNull(r => SaveScheduleSessionReading(r))).ToList().AsReadOnly()).Where(r => r.Any()).Where(x => x.Any()).ToReadOnlyCollection(),
				Title = reading.SessionTitle
			};
		}

		private ResourceReference LoadScheduleSessionReading(ReadingPlanSessionReading sessionReading, Resource resource)
		{
			return s_rrLoader.LoadFromSessionReading(sessionReading, resource);
		}

		private ReadingPlanSessionReading SaveScheduleSessionReading(ResourceReference resourceReference)
		{
			return resourceReference.SaveToSessionReading();
		}

		private void LoadStatusFromSyncItem(ReadingPlanStatusSyncItem statusSyncItem)
		{
			m_statusRevisionNumber = statusSyncItem.RevisionNumber;
		}

		private ReadingPlanStatusSyncItem SaveStatusToSyncItem(string overrideResourceId)
		{
			// Status is keyed by the schedule id, so a plan without a schedule has no status to
			// save.
			if (!m_scheduleId.HasValue)
			{
				return null;
			}

			ReadingPlanStatusSyncItem statusItem = new ReadingPlanStatusSyncItem();
			// The status id is the schedule id written in lowercase without dashes. The comparison
			// in SaveCore relies on this to spot a schedule change.
			statusItem.Id = m_scheduleId.Value.ToLowerNoDashString();
			statusItem.RevisionNumber = m_statusRevisionNumber;
			statusItem.ModifiedDate = DateTimeOffset.Now;
			statusItem.ReadSessions = SaveReadSessions();

			// Only write a custom resource id in the status when the document being synced to might not have a schedule defined
			statusItem.ResourceId = overrideResourceId;

			return statusItem;
		}

		/// <summary>
		/// Read progress is a comma-separated list of zero-based indexes into the readings sorted
		/// by date, where "a-b" marks an inclusive run. For example, "0,2-4" marks the first,
		/// third, fourth and fifth readings as read. Ranges that fall past either end are logged
		/// and then clamped to the existing readings, so extra indexes are ignored.
		/// </summary>
		private void LoadReadSessions(string readSessions)
		{
			List<Reading> orderedReadings = this.m_dictReadings.Values.OrderBy(x => x.Date).ToList();
			if (string.IsNullOrEmpty(readSessions) == false)
			{
				string[] readSessionsArray = readSessions.Split(new[] { "," }, StringSplitOptions.None);
				foreach (string readSession in readSessionsArray)
				{
					// The limit of 2 keeps everything after the first dash in the second part.
					// RemoveEmptyEntries means a bare "5" gives one part and is treated as the
					// single index 5.
					string[] indexes = readSession.Split(new[] { "-" }, 2, StringSplitOptions.RemoveEmptyEntries);
					int firstIndex = Int32.Parse(indexes[0]);
					int lastIndex = indexes.Length == 2 ? Int32.Parse(indexes[1]) : firstIndex;
					// Only a range that runs forward is logged. A reversed range such as "5-3" is
					// not logged, and the loop below marks nothing for it.
					if (firstIndex <= lastIndex && (firstIndex < 0 || lastIndex >= orderedReadings.Count))
					{
						Log.Error("Read session range {0}-{1} out of range for reading count {2}.", firstIndex, lastIndex,
							orderedReadings.Count);
					}

					int startIndex = Math.Max(firstIndex, 0);
					int endIndex = Math.Min(lastIndex, orderedReadings.Count - 1);
					for (int sessionIndex = startIndex; sessionIndex <= endIndex; ++sessionIndex)
					{
						orderedReadings[sessionIndex].IsRead = true;
					}
				}
			}
		}

		private string SaveReadSessions()
		{
			// The plain text on the status item is in the format
			// 1,3-5,13,34

			StringBuilder readSessionsString = new StringBuilder();

			List<Reading> orderedReadings = m_dictReadings.Values.OrderBy(x => x.Date).ToList();
			int? readSessionRangeFirstIndex = null;
			// This loops one step past the last reading, so a read run that ends the list still
			// gets written out at the final step.
			for (int index = 0; index <= orderedReadings.Count; ++index)
			{
				if (index == orderedReadings.Count || orderedReadings[index].IsRead == false)
				{
					// Write out any saved range
					if (readSessionRangeFirstIndex != null)
					{
						if (readSessionsString.Length != 0)
						{
							readSessionsString.Append(",");
						}

						int firstIndex = readSessionRangeFirstIndex.Value;
						// The run ends just before the first unread reading, or at the last
						// reading. For example, if the readings are read, read, unread, read, the
						// result is "0-1,3".
						int lastIndex = index - 1;
						readSessionsString.AppendInvariant(firstIndex);
						if (firstIndex != lastIndex)
						{
							readSessionsString.Append("-");
							readSessionsString.AppendInvariant(lastIndex);
						}
						readSessionRangeFirstIndex = null;
					}
					// continue to next session
				}
				else // isRead == true
				{
					if (readSessionRangeFirstIndex == null)
					{
						readSessionRangeFirstIndex = index;
					}
					// continue to next session and delay new list writing until we
					// see an entry that is not read.
				}
			}

			// When nothing has been read, this returns null rather than an empty string.
			return readSessionsString.ToString().NullIfEmpty();
		}

		private void Reading_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Read changes also refresh the derived progress properties. Any change to a reading
			// marks the document user modified.
			if (e.HasChanged(Reading.IsReadProperty))
			{
				RaisePropertyChanged(SessionNextToBeReadProperty, IsBehindProperty);
			}

			this.SetUserModified();
		}

		private void AttachReading(Reading reading)
		{
			reading.PropertyChanged += Reading_PropertyChanged;
		}

		private void DetachReading(Reading reading)
		{
			reading.PropertyChanged -= Reading_PropertyChanged;
		}

		private void SetUserModified()
		{
			SetModified();
			UserModified = true;
		}
	}
}
