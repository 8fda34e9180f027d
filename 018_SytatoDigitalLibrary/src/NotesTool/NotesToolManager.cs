/*
 * Hands a database provider callbacks to create, upgrade, back up and corruption-check a local
 * SQLite notes file, then builds a connector pool, a repository and a client notes API over it,
 * with helpers for highlights, labels and notebooks on top. Connections flow from the file
 * database through DbConnectorPool into the repository, which the client API and any sync client
 * made here share. API data-change events are forwarded as DataChanged, but non-local changes
 * during a sync are merged and raised once when it finishes. Anchor updates and word-number cache
 * saves run on BackgroundWork instances that fold repeated requests into one more pass. A lazily
 * built, semaphore-guarded count of label names backs the distinct-label list and is adjusted
 * after label saves and highlight creation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Torbevex.FacilitySync.LorvinixSync;
using Torbevex.NotesApi.v1;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientData;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1.Http;
using Facility.Core;
using Facility.Core.Http;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.SQLite;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.NotesTool
{
	/// <summary>
	/// Owns every object its constructor builds and releases them in Dispose; callers reach notes
	/// data through ClientNotesApi or the helpers below.
	/// </summary>
	public sealed class NotesToolManager : DisposableService
	{
		public NotesToolManager(NotesToolManagerSettings settings)
		{
			const string dataFileName = "notestool.db";
			var subDirectoryName = "NotesToolManager";
			var connectorProviderFactory = settings.ConnectorProviderFactory;
			// Null when the factory has no base path; then the upgrade step returns false and the
			// corruption check reports false. With BasePath "/data" this is
			// "/data/NotesToolManager/notestool.db".
			var databaseFilePath = connectorProviderFactory.BasePath is not null ?
				Path.Combine(connectorProviderFactory.BasePath, Path.Combine(subDirectoryName, dataFileName)) : null;
			// The cast requires the provider for this path to be a LocalFileDatabase; the same
			// relative path is given here so it matches databaseFilePath.
			m_database = (LocalFileDatabase) connectorProviderFactory.GetProviderForPath(
				Path.Combine(subDirectoryName, dataFileName), SQLiteUtility.CreateDefaultConnection,
				connector =>
				{
					if (databaseFilePath is not null)
					{
						// Each version read or upgrade wraps the provider's connector with
						// AdaptConnector so repository code runs inside the provider's
						// transaction, and DisposeAfter releases only that wrapper after the call.
						return connector.UpgradeDatabase(
							SqliteNotesClientRepository.DatabaseVersion,
							x => AdaptConnector(x).DisposeAfter(x => SqliteNotesClientRepository.GetCurrentDatabaseVersion(x)),
							(x, n) => AdaptConnector(x).DisposeAfter(x => SqliteNotesClientRepository.UpgradeDatabase(x, n, settings.NotesDigitalLibraryService)),
							version => LocalFileDatabaseUtility.BackUpDatabaseFile(databaseFilePath, version.ToString(CultureInfo.InvariantCulture)));
					}

					return false;
				},
				CreateSqliteDatabase,
				path => databaseFilePath is not null && SQLiteUtility.IsDatabaseCorrupt(path));

			// AutoOpen lets a newly created connector open its connection on first use rather than
			// requiring an explicit open.
			var connectorSettings = new DbConnectorSettings { AutoOpen = true };
			// The factory runs only when the pool has no idle connector, so the log line marks
			// each new physical connection.
			m_connectorPool = new DbConnectorPool(() =>
			{
				Log.Info("Creating connection to notes database.");
				return DbConnector.Create(m_database.CreateNewConnection(), connectorSettings);
			});

			// The repository gets OpenConnector, so each operation borrows a pooled connector and
			// returns it to the pool when it disposes it.
			m_clientRepository = new SqliteNotesClientRepository(new SqliteNotesClientRepositorySettings
			{
				OpenConnector = OpenConnector,
				DigitalLibraryService = settings.NotesDigitalLibraryService,
				UserId = settings.UserId,
			});

			m_clientNotesApi = new ClientNotesApi(new ClientNotesApiSettings
			{
				Repository = m_clientRepository,
				LocaleManager = CreateLocaleManager(),
				DigitalLibraryService = settings.NotesDigitalLibraryService,
			});
			// Both handlers are removed again in Dispose before the repository and database go
			// away.
			m_clientNotesApi.DataChanged += ClientNotesApi_DataChanged;
			m_clientNotesApi.NeedsCacheSave += ClientNotesApi_NeedsCacheSave;
			m_getResourceLabels = settings.GetResourceLabels;

			m_dataChangeLock = new object();
			m_updateAnchorsWork = new BackgroundWork(UpdateAnchorsAsync);
			m_saveWordNumberCacheWork = new BackgroundWork(SaveWordNumberCacheAsync);
			m_labelNameCountsSemaphore = new SemaphoreSlim(1, 1);
			m_guideSectionTitles = new Dictionary<string, string>();
		}

		public bool IsOnline { get; set; }

		public ClientNotesApi ClientNotesApi => m_clientNotesApi;

		/// <summary>
		/// The sync client shares m_clientRepository with the client API, and its start and finish
		/// events switch DataChanged into and out of buffering mode.
		/// </summary>
		public SyncV3Client CreateSyncClient(HttpClientServiceSettings facilityClientSettings, UserEventManager userEventManager)
		{
			var client = FacilitySyncClient.Create<SyncItemDto>(m_clientRepository,
				new NotesApiSyncClient(new HttpClientNotesApi(facilityClientSettings)), userEventManager);
			client.SyncStarted += SyncClient_SyncStarted;
			client.SyncFinished += SyncClient_SyncFinished;
			return client;
		}

		public event EventHandler<NotesToolDataChangeEventArgs> DataChanged;

		public event EventHandler AnchorsUpdated;

		/// <summary>
		/// If a pass is already running, this only requests one more pass after it ends.
		/// </summary>
		public void UpdateAnchors() => m_updateAnchorsWork.Run();

		public void SaveWordNumberCache() => m_saveWordNumberCacheWork.Run();

		/// <summary>
		/// Cancels the token that running passes observe.
		/// </summary>
		public void CancelBackgroundWork()
		{
			m_updateAnchorsWork.Cancel();
			m_saveWordNumberCacheWork.Cancel();
		}

		/// <summary>
		/// Dictionary.Add throws if the name is already present or is null; the null-forgiving
		/// operator only silences the compiler warning.
		/// </summary>
		public void AddGuideSectionTitle(string? name, string title) => m_guideSectionTitles.Add(name!, title);

		public string? GetGuideSectionTitle(string? name) => m_guideSectionTitles.GetValueOrDefault(name!);

		/// <summary>
		/// Reads only the Labels field; a failed lookup or a note without labels gives an empty
		/// list. Each Id is the label's position in the note's list, which SaveLabelAsync later
		/// uses as the index to replace.
		/// </summary>
		public async Task<IReadOnlyList<LabelInstance>> GetLabelsForNoteAsync(Guid noteId, CancellationToken cancellationToken)
		{
			return (await Torbevex.NotesApi.v1.NotesApiUtility.GetNoteAsync(ClientNotesApi, noteId.ToLowerNoDashString(),
				new NoteField[] { NoteField.Labels }, cancellationToken).ConfigureAwait(false)).GetValueOrDefault()?.Labels?
				.Select((label, index) => new LabelInstance { Id = index, Name = label.Name, Attributes = label.Attributes?
				.Select(x => LabelEntryAttributeTypeHelper.CreateTypedAttribute(x.Name,
					LabelEntryAttributeTypeHelper.ToLabelEntryAttributeType(x.Type),
					x.Values?.ToReadOnlyCollection(),
					x.IsRequired is true,
					LabelEntryAttributeTypeHelper.ParseValidValues(x.ValidValues))).ToReadOnlyCollection(),
					NoteSyncId = noteId })
				.ToList() ?? new List<LabelInstance>();
		}

		public async Task<ServiceResult<NoteDto>> CreateCustomHighlightAsync(
			IReadOnlyList<ResourceTextRange> textRanges,
			string? stylePath,
			string? notebookId,
			LabelInstance label,
			IReadOnlyList<NoteField> noteFields,
			CancellationToken cancellationToken)
		{
			// NoteKind, Anchors and Style are always set; Labels is added below only when a label
			// is given, so an absent label leaves that field untouched.
			var fields = new List<NoteField>
			{
				Torbevex.NotesApi.v1.NoteField.NoteKind,
				Torbevex.NotesApi.v1.NoteField.Anchors,
				Torbevex.NotesApi.v1.NoteField.Style,
			};
			var noteLabel = MapToNoteLabel(label);
			if (noteLabel is not null)
				fields.Add(NoteField.Labels);

			var noteOperation = new NoteOperationDto
			{
				Note = new NoteDto
				{
					NoteKind = NoteKind.Highlight,
					Anchors = textRanges.Select(textRange =>
					{
						// Personal resources are anchored by the range's saved string, while other
						// resources use version, offset and length, never both.
						var isPersonal = NotesCoreUtility.IsPersonalResourceId(textRange.Resource.ResourceId);
						return new NoteAnchorDto
						{
							TextRange = new NoteAnchorTextRangeDto
							{
								ResourceId = textRange.Resource.ResourceId,
								Version = isPersonal ? null : textRange.Resource.Version,
								Offset = isPersonal ? null : textRange.IndexedOffset,
								Length = isPersonal ? null : textRange.IndexedLength,
								Saved = isPersonal ? textRange.SaveToString() : null,
							},
						};
					}).ToList(),
					Style = new NoteStyleDto
					{
						Indicator = NoteIndicator.Hidden,
						Color = NoteColor.Yellow,
						Highlight = NoteHighlight.Custom,
						MarkupStyle = stylePath,
					},
					Labels = noteLabel is not null ? new[] { noteLabel } : null,
				},
				FieldsToSet = fields,
				Move = notebookId is null ? null : new NoteMoveOperationDto
				{
					NotebookId = notebookId,
					ToEnd = true,
				},
			};
			var result = await Torbevex.NotesApi.v1.NotesApiUtility.CreateNoteAsync(
				ClientNotesApi, noteOperation, cancellationToken: cancellationToken).ConfigureAwait(false);
			// The label count cache changes only after the note was created, so a failed create
			// leaves it as it was.
			if (noteLabel is not null && result.IsSuccess)
				UpdateLabelNameCache(noteLabel.Name, labelNameToReplace: null);
			return result;
		}

		public async Task<ServiceResult> SaveLabelAsync(LabelInstance label, CancellationToken cancellationToken)
		{
			// Reads the note's current labels, replaces or appends this one, then writes the whole
			// list back, so the edit depends on the read's result.
			var noteId = label.NoteSyncId.ToLowerNoDashString();

			var getResult = await Torbevex.NotesApi.v1.NotesApiUtility.GetNoteAsync(ClientNotesApi, noteId,
				new NoteField[] { NoteField.Labels }, cancellationToken).ConfigureAwait(false);

			if (getResult.IsFailure)
				return getResult.AsFailure();

			// label is non-null here, so MapToNoteLabel cannot return null.
			var noteLabel = MapToNoteLabel(label)!;

			var oldLabels = getResult.Value.Labels.EmptyIfNull().ToList();
			string? labelNameToReplace = null;
			// A null, negative or out-of-range Id appends instead. With two labels, Id 1 replaces
			// the second one; Id 5 appends and sets label.Id to 2 so the caller sees the new
			// position.
			if (label.Id >= 0 && label.Id < oldLabels.Count)
			{
				labelNameToReplace = oldLabels[(int) label.Id!.Value].Name;
				oldLabels[(int) label.Id!.Value] = noteLabel;
			}
			else
			{
				label.Id = oldLabels.Count;
				oldLabels.Add(noteLabel);
			}

			var noteOperation = new NoteOperationDto
			{
				Note = new NoteDto
				{
					Labels = oldLabels,
				},
				FieldsToSet = new[] { NoteField.Labels },
			};

			var editResult = await Torbevex.NotesApi.v1.NotesApiUtility.EditNoteAsync(ClientNotesApi,
				noteId, noteOperation, cancellationToken: cancellationToken).ConfigureAwait(false);

			if (editResult.IsFailure)
				return editResult.AsFailure();
			// Replacing label "A" with "B" moves one count from A to B; an append passes null and
			// only increments.
			UpdateLabelNameCache(noteLabel.Name, labelNameToReplace);
			return ServiceResult.Success();
		}

		public async Task<ServiceResult<IReadOnlyList<string>>> GetDistinctLabelNamesAsync(CancellationToken cancellationToken)
		{
			// The semaphore serializes the scan with UpdateLabelNameCache, so counts are never
			// adjusted while being built.
			await m_labelNameCountsSemaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
			using (Scope.Create(() => m_labelNameCountsSemaphore.Release()))
			{
				// The counts are built once from every note and then kept current by
				// UpdateLabelNameCache; a failed or canceled scan leaves no cache, so a later
				// call scans again.
				if (m_labelNameCounts is null)
				{
					var labelNameCounts = new Dictionary<string, int>();
					// Notes are fetched in pages of up to 10000 with only their labels, starting
					// from an empty start key.
					var request = new FindNotesRequestDto
					{
						NoteLimit = 10000, 
						NoteFields = new NoteField[]{ NoteField.Labels },
						Start = new FindNotesStartDto(),
					};
					while (!cancellationToken.IsCancellationRequested)
					{
						var response = await ClientNotesApi.FindNotesAsync(request, cancellationToken).ConfigureAwait(false);
						if (response.IsFailure)
							return response.AsFailure();
						// A name is counted once for each label occurrence, so a name used on
						// three notes gets a count of 3.
						foreach (var labelName in response.Value.Notes.Where(x => x.Labels is not null).SelectMany(x => x.Labels!).Select(x => x.Name))
							labelNameCounts[labelName] = labelNameCounts.GetValueOrDefault(labelName) + 1;
						if (!response.Value.MoreNotes.GetValueOrDefault())
							break;
						// The next page starts after the key returned by this one.
						request.Start.NoteKey = response.Value.NextNoteKey;
					}
					// A loop ended by cancellation throws here, so partial counts are never
					// stored.
					cancellationToken.ThrowIfCancellationRequested();
					m_labelNameCounts = labelNameCounts;
				}
				return ServiceResult.Success(m_labelNameCounts.Select(x => x.Key).AsReadOnlyList());
			}
		}

		/// <summary>
		/// Deleting a notebook only marks it trashed by setting the single isTrashed field.
		/// </summary>
		public async Task DeleteNotebookAsync(string? notebookId, CancellationToken cancellationToken)
		{
			var request = new EditNotebooksRequestDto
			{
				Ids = new List<string> { notebookId }.ToReadOnlyCollection(),
				Operation = new NotebookOperationDto
				{
					FieldsToSet = new List<NotebookField> { new NotebookField("isTrashed") }.ToReadOnlyCollection(),
					Notebook = new NotebookDto
					{
						IsTrashed = true,
					},
				},
			};
			await m_clientNotesApi.EditNotebooksAsync(request, cancellationToken);
		}

		/// <summary>
		/// Background work is canceled and awaited first so no pass touches the API after teardown;
		/// the database goes last because pooled connections come from it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					m_updateAnchorsWork.Dispose();
					m_saveWordNumberCacheWork.Dispose();
					m_clientNotesApi.DataChanged -= ClientNotesApi_DataChanged;
					m_clientNotesApi.NeedsCacheSave -= ClientNotesApi_NeedsCacheSave;
					m_clientRepository.Dispose();
					m_connectorPool.Dispose();
					m_database.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Keeps m_labelNameCounts in step after a label write. Equal names leave counts unchanged,
		/// and when no scan has run yet nothing is tracked, since a later scan will see the new
		/// data. The synchronous Wait blocks the caller while a scan holds the semaphore.
		/// </summary>
		private void UpdateLabelNameCache(string labelName, string? labelNameToReplace)
		{
			if (labelName == labelNameToReplace)
				return;

			m_labelNameCountsSemaphore.Wait();
			using (Scope.Create(() => m_labelNameCountsSemaphore.Release()))
			{
				if (m_labelNameCounts is not null)
				{
					if (labelNameToReplace is not null)
					{
						var count = m_labelNameCounts.GetValueOrDefault(labelNameToReplace);
						// With counts {A:1, B:2}, renaming A to B removes A and sets B to 3; a
						// count above 1 is only decremented.
						if (count <= 1)
							m_labelNameCounts.Remove(labelNameToReplace);
						else
							m_labelNameCounts[labelNameToReplace] = count - 1;
					}
					m_labelNameCounts[labelName] = m_labelNameCounts.GetValueOrDefault(labelName) + 1;
				}
			}
		}

		/// <summary>
		/// A null label maps to null, which callers use to mean no label field to set.
		/// </summary>
		private static NoteLabelDto? MapToNoteLabel(LabelInstance? label) => label is null ? null : new NoteLabelDto
		{
			Name = label.Name,
			Attributes = label.Attributes?.Select(attribute => new NoteLabelAttributeDto
			{
				Name = attribute.Name,
				Type = LabelEntryAttributeTypeHelper.ToLabelAttributeType(attribute.Type),
				Values = attribute.GetStringValues(),
				IsRequired = attribute.IsRequired,
				ValidValues = LabelEntryAttributeTypeHelper.GetValidValues(attribute),
			}).ToList(),
		};

		private DbConnector OpenConnector() => m_connectorPool.CreateConnector();

		private static void CreateSqliteDatabase(IConnector connector) => SqliteNotesClientRepository.CreateDatabase(AdaptConnector(connector));

		/// <summary>
		/// NoDispose keeps the connection owned by the provider, and CurrentTransaction makes
		/// repository commands join the provider's open transaction.
		/// </summary>
		private static DbConnector AdaptConnector(IConnector connector) => DbConnector.Create(connector.Connection,
			new DbConnectorSettings { NoDispose = true, CurrentTransaction = connector.Transaction });

		/// <summary>
		/// Refreshes current resources, marks anchors that need updating, then updates them in
		/// batches until a batch reports zero. AnchorsUpdated is raised only when at least one
		/// anchor changed.
		/// </summary>
		private async Task UpdateAnchorsAsync(CancellationToken cancellationToken)
		{
			var currentResourceCount = await m_clientNotesApi.UpdateCurrentResourcesAsync(cancellationToken).ConfigureAwait(false);
			Log.Info("Updated {0} current resources.", currentResourceCount);

			var neededCount = await m_clientNotesApi.DetectAnchorsNeedingUpdateAsync(noteIds: null, cancellationToken: cancellationToken).ConfigureAwait(false);
			Log.Info("Detected {0} anchors needing update.", neededCount);

			var anchorCount = 0;
			while (true)
			{
				var count = await m_clientNotesApi.UpdateAnchorsAsync(settings: null, cancellationToken: cancellationToken).ConfigureAwait(false);
				if (count == 0)
					break;
				anchorCount += count;
			}
			Log.Info("Updated {0} anchors.", anchorCount);
			if (anchorCount != 0)
				AnchorsUpdated.Raise(this);
		}

		private async Task SaveWordNumberCacheAsync(CancellationToken cancellationToken)
		{
			await m_clientNotesApi.SaveWordNumberCacheAsync(cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Local changes are always raised at once; non-local changes that arrive during a sync are
		/// merged into one pending event raised by SyncClient_SyncFinished.
		/// </summary>
		private void ClientNotesApi_DataChanged(object? sender, NotesApiDataChangeEventArgs e)
		{
			// IsLocal is only ever set to true and field lists are appended, so merging several
			// changes keeps every field named by any of them.
			void applyEventArgs(NotesToolDataChangeEventArgs eventArgs)
			{
				if (e.IsLocal)
					eventArgs.IsLocal = true;
				if (e.NoteFields is not null)
					eventArgs.NoteFields.AddRange(e.NoteFields);
				if (e.NotebookFields is not null)
					eventArgs.NotebookFields.AddRange(e.NotebookFields);
			}

			var raiseNow = true;
			if (!e.IsLocal)
			{
				// m_isSyncing is read under the same lock the sync handlers use, so a change
				// cannot be buffered after the finish handler has taken the pending event.
				lock (m_dataChangeLock)
				{
					if (m_isSyncing)
					{
						if (m_dataChangeEventArgs is null)
							m_dataChangeEventArgs = new NotesToolDataChangeEventArgs();
						applyEventArgs(m_dataChangeEventArgs);
						raiseNow = false;
					}
				}
			}

			// The event is raised outside the lock so handlers cannot block sync start or finish.
			if (raiseNow)
			{
				var eventArgs = new NotesToolDataChangeEventArgs();
				applyEventArgs(eventArgs);
				DataChanged.Raise(this, eventArgs);
			}
		}

		private void ClientNotesApi_NeedsCacheSave(object? sender, EventArgs e) => SaveWordNumberCache();

		private void SyncClient_SyncStarted(object? sender, EventArgs e)
		{
			lock (m_dataChangeLock)
				m_isSyncing = true;
		}

		private void SyncClient_SyncFinished(object? sender, EventArgs e)
		{
			NotesToolDataChangeEventArgs dataChangeEventArgs;
			// The pending event is swapped out under the lock and raised outside it, so changes
			// arriving afterwards start a new buffer or are raised directly.
			lock (m_dataChangeLock)
			{
				m_isSyncing = false;
				dataChangeEventArgs = m_dataChangeEventArgs;
				m_dataChangeEventArgs = null;
			}

			if (dataChangeEventArgs is not null)
				DataChanged.Raise(this, dataChangeEventArgs);
		}

		/// <summary>
		/// Adapts the app's culture and data-type services to the locale manager. Unparseable
		/// languages fall back to English US, and the string comparer created from the culture is
		/// case-sensitive.
		/// </summary>
		private NotesApiLocaleManager CreateLocaleManager() => new NotesApiLocaleManager(new NotesApiLocaleManagerSettings
		{
			CreateCulture = language =>
			{
				var cultureName = LanguageName.TryCreate(language);
				var cultureInfo = CultureInfoUtility.CreateSpecificCulture(cultureName ?? Culture.EnglishUS.LanguageName);
				return (cultureInfo, StringComparer.Create(cultureInfo, false));
			},
			GetLanguageTitles = (languages, userLanguage) =>
			{
				var userCulture = LanguageName.TryCreate(userLanguage, out var userLanguageName)
					? Culture.Create(userLanguageName) : Culture.EnglishUS;
				// Languages whose names do not parse are left out of the resulting dictionary
				// rather than given a fallback title.
				return languages.Select(language => (language, LanguageName: LanguageName.TryCreate(language)))
					.Where(x => x.Item2 is not null)
					.ToDictionary(x => x.language, x => userCulture.GetLanguageTitle(x.Item2!.Value));
			},
			GetDataTypeTitlesAsync = async (dataTypeNames, userLanguage, cancellationToken) =>
			{
				// Data types not registered with DataTypeManager map to a null title.
				return dataTypeNames
					.Select(dataTypeName => (dataTypeName, DataTypeManager.Instance.DataTypes.GetValueOrDefault(dataTypeName)))
					.ToDictionary(x => x.dataTypeName, x => GetDataTypeFormatInfo(x.Item2, userLanguage)?.Title);
			},
			RenderReferencesAsync = async (references, userLanguage, cancellationToken) => references
				.Select(reference => (reference, dataTypeReference: DataTypeUtility.TryLoadReference(reference)))
				.ToDictionary(x => x.reference, x => GetDataTypeFormatInfo(x.dataTypeReference?.DataType, userLanguage)?.RenderReference(x.dataTypeReference, DataTypeRenderStyle.Block)),
			GetResourceLabelsAsync = async (resourceIds, userLanguage, cancellationToken) => m_getResourceLabels(resourceIds),
			GetGuideSectionTitles = (guideSections, userLanguage) => guideSections.ToDictionary(x => x, x => m_guideSectionTitles!.GetValueOrDefault(x)),
		});

		/// <summary>
		/// A null, empty or unparseable language uses English US; a null data type yields null.
		/// </summary>
		static DataTypeFormatInfo? GetDataTypeFormatInfo(DataType? dataType, string? language)
		{
			var culture = !string.IsNullOrEmpty(language) && LanguageName.TryCreate(language, out var languageName)
				? Culture.Create(languageName) : Culture.EnglishUS;
			return dataType?.GetFormatInfo(culture);
		}

		static Logger Log { get; } = LogManager.GetLogger(nameof(NotesToolManager));

		/// <summary>
		/// Runs one delegate on the thread pool with at most one task at a time. Calls to Run while
		/// a pass is active set a flag, so any number of them cause exactly one extra pass.
		/// </summary>
		private sealed class BackgroundWork : IDisposable
		{
			public BackgroundWork(Func<CancellationToken, Task> runAsync)
			{
				m_lock = new object();
				m_cancellationTokenSource = new CancellationTokenSource();
				m_runAsync = runAsync;
			}

			public void Run()
			{
				lock (m_lock)
				{
					if (m_task is null)
					{
						m_task = Task.Run(async () => { await RunAsync(m_cancellationTokenSource.Token).ConfigureAwait(false); });
						// Any exception other than one from an awaited cancellation ends the
						// process, since nothing else observes this task.
						m_task.ContinueWith(t => ApplicationUtility.FailFast("Unhandled exception in background work.", t.Exception.Flatten().InnerExceptions.First()),
							TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
					}
					else
					{
						m_again = true;
					}
				}
			}

			public void Cancel() => m_cancellationTokenSource.Cancel();

			/// <summary>
			/// Cancels, waits for the current pass to finish, then disposes the token source.
			/// </summary>
			public void Dispose()
			{
				if (m_cancellationTokenSource is not null)
				{
					m_cancellationTokenSource.Cancel();
					Wait();

					DisposableUtility.Dispose(ref m_cancellationTokenSource);
				}
			}

			/// <summary>
			/// m_again is checked and m_task cleared under the lock Run uses, so a request made
			/// just as a pass ends either triggers another pass or starts a new task.
			/// </summary>
			private async Task RunAsync(CancellationToken cancellationToken)
			{
				while (true)
				{
					await m_runAsync(cancellationToken).ConfigureAwait(false);

					lock (m_lock)
					{
						if (m_again)
						{
							m_again = false;
							continue;
						}

						m_task = null;
					}
					break;
				}
			}

			/// <summary>
			/// m_task is cleared under the lock before waiting; cancellation is swallowed as the
			/// expected result of Dispose, while other exceptions are rethrown.
			/// </summary>
			private void Wait()
			{
				Task task;
				lock (m_lock)
				{
					task = m_task;
					m_task = null;
				}
				if (task is not null)
				{
					try
					{
						task.GetAwaiter().GetResult();
					}
					catch (OperationCanceledException)
					{
					}
				}
			}

			private readonly object m_lock;
			private readonly Func<CancellationToken, Task> m_runAsync;
			/// <summary>
			/// Non-null while a pass is queued or running; Run uses it to decide between starting a
			/// task and setting m_again.
			/// </summary>
			private Task m_task;
			private CancellationTokenSource m_cancellationTokenSource;
			private bool m_again;
		}

		/// <summary>
		/// Reuses connectors through a stack, so the most recently returned connector is handed out
		/// first.
		/// </summary>
		private sealed class DbConnectorPool : IDisposable
		{
			public DbConnectorPool(Func<DbConnector> createConnector)
			{
				m_createConnector = createConnector;
				m_lock = new object();
				m_idleConnectors = new Stack<DbConnector>();
			}

			public DbConnector CreateConnector()
			{
				DbConnector innerConnector = null;
				lock (m_lock)
				{
					if (m_idleConnectors.Count != 0)
						innerConnector = m_idleConnectors.Pop();
				}
				innerConnector ??= m_createConnector();
				// Every connector handed out is wrapped so that disposing it returns the inner
				// connector here instead of closing it.
				return new PooledDbConnector(this, innerConnector ?? m_createConnector());
			}

			/// <summary>
			/// Only connectors idle at this moment are disposed.
			/// </summary>
			public void Dispose()
			{
				Stack<DbConnector> idleConnectors;
				lock (m_lock)
				{
					idleConnectors = m_idleConnectors;
					m_idleConnectors = null;
				}
				if (idleConnectors is not null)
				{
					foreach (var connector in idleConnectors)
						connector.Dispose();
				}
			}

			internal void ReturnInnerConnector(DbConnector innerConnector)
			{
				lock (m_lock)
					m_idleConnectors.Push(innerConnector);
			}

			private readonly Func<DbConnector> m_createConnector;
			private readonly object m_lock;
			private Stack<DbConnector> m_idleConnectors;
		}

		/// <summary>
		/// Disposal returns the inner connector to the pool; clearing m_pool makes a second Dispose
		/// do nothing, so a connector is never pushed twice.
		/// </summary>
		private sealed class PooledDbConnector : DelegatingDbConnector
		{
			public PooledDbConnector(DbConnectorPool pool, DbConnector inner)
				: base(inner)
			{
				m_pool = pool;
			}

			public override void Dispose()
			{
				m_pool?.ReturnInnerConnector(Inner);
				m_pool = null;
			}

			/// <summary>
			/// Returning to the pool involves no I/O, so the async form completes synchronously.
			/// </summary>
			public override ValueTask DisposeAsync()
			{
				Dispose();
				return default;
			}

			private DbConnectorPool m_pool;
		}

		private readonly LocalFileDatabase m_database;
		private readonly DbConnectorPool m_connectorPool;
		private readonly SqliteNotesClientRepository m_clientRepository;
		private readonly ClientNotesApi m_clientNotesApi;
		/// <summary>
		/// Supplies labels for resource ids to the locale manager's GetResourceLabelsAsync.
		/// </summary>
		private readonly Func<IReadOnlyList<string>, Dictionary<string, string>> m_getResourceLabels;
		private readonly object m_dataChangeLock;
		private readonly BackgroundWork m_updateAnchorsWork;
		private readonly BackgroundWork m_saveWordNumberCacheWork;
		private readonly Dictionary<string, string> m_guideSectionTitles;
		private bool m_isSyncing;
		/// <summary>
		/// Holds non-local changes merged while m_isSyncing is true; null when nothing is pending.
		/// </summary>
		private NotesToolDataChangeEventArgs m_dataChangeEventArgs;
		private readonly SemaphoreSlim m_labelNameCountsSemaphore;
		/// <summary>
		/// Null until the first successful scan in GetDistinctLabelNamesAsync; read and changed
		/// only while holding m_labelNameCountsSemaphore.
		/// </summary>
		private Dictionary<string, int> m_labelNameCounts;
	}
}
