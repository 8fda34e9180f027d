/*
 * Builds a guide section that lists biblical people for a Bible reference, a Bible-reference
 * sermon theme or a topic key, with up to nine media items per person, drawn from people diagrams
 * and library media. DoWork runs as a coroutine of async actions. It finds the people and ranks
 * their candidate media on the thread pool, then builds models on the sync context and splits them
 * into PrimaryItems and AdditionalItems. Only the primary items are then loaded in detail through
 * LoadPeopleMediaWork and LoadPerson. ShowAll merges the additional items into the primary list
 * and starts LoadAdditionalWork to load them the same way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources.Media;
using Sytato.DigitalLibrary.Resources.People;
using Sytato.DigitalLibrary.Resources.People.Skins;
using Sytato.DigitalLibrary.Resources.ReferentDatabase;
using Sytato.DigitalLibrary.Searching;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.Windows.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public sealed class BiblicalPeopleSection : MediaGuideSectionBase
	{
		/// <summary>
		/// Upper bound on the round-robin selection rounds in DoWork. Each round gives a person at
		/// most one item, so no person gets more than nine.
		/// </summary>
		private const int c_nMaxMediaPerPerson = 9;
		private const double c_fDiagramScale = 1.0;
		/// <summary>
		/// Target size passed to CreateCroppedBitmapSource for diagram bitmaps. Resource thumbnails
		/// instead use s_constraint, built from c_nImageSizeAtPrintDpi.
		/// </summary>
		private const int c_nImageSize = 160;
		private const int c_nImageSizeAtPrintDpi = 500;

		/// <summary>
		/// Passed to SetPropertyField by the setters below as the names of the changed properties.
		/// </summary>
		public static readonly string PrimaryItemsProperty = ExpressionUtility.GetPropertyName((BiblicalPeopleSection x) => x.PrimaryItems);
		public static readonly string AdditionalItemsProperty = ExpressionUtility.GetPropertyName((BiblicalPeopleSection x) => x.AdditionalItems);

		/// <summary>
		/// Passed by ref to DispatcherAsyncWorker.Start in StartAdditionalWork.
		/// </summary>
		private AsyncWorkToken m_workTokenAdditional;
		private ReadOnlyCollection<BiblicalEntityModel> m_collPrimaryItems;
		private ReadOnlyCollection<BiblicalEntityModel> m_collAdditionalItems;
		/// <summary>
		/// Snapshot handed from ShowAll to LoadAdditionalWork. The worker reads it on the sync
		/// context after ShowAll has already cleared AdditionalItems.
		/// </summary>
		private ReadOnlyCollection<BiblicalEntityModel> m_collAdditionalToLoad;

		private static readonly BitmapSizeConstraint s_constraint =
			new BitmapSizeConstraint
			{
				Width = c_nImageSizeAtPrintDpi,
				Height = c_nImageSizeAtPrintDpi,
				Kind = BitmapSizeConstraintKind.Thumbnail,
			};

		private static readonly Logger Log = LogManager.GetLogger("BiblicalPeopleSection");

		public BiblicalPeopleSection(IGuideServices guideServices)
			: base(guideServices, GuideSectionMediaRank.People)
		{
		}

		public override string Name { get { return "BiblicalPeople"; } }
		public override string Title { get { return OurResources.BiblicalPeopleSectionTitle; } }
		public override string Description { get { return OurResources.BiblicalPeopleSectionDescription; } }
		public override string SortTitle { get { return OurResources.BiblicalPeopleSectionTitle; } }
		public override int Version { get { return 1; } }
		public override bool SupportsRefresh { get { return false; } }

		public ReadOnlyCollection<BiblicalEntityModel> PrimaryItems
		{
			get { return m_collPrimaryItems; }
			// The setter calls VerifyAccess, so DoWork assigns it only after switching to the sync
			// context.
			private set { VerifyAccess(); SetPropertyField(PrimaryItemsProperty, value, ref m_collPrimaryItems); }
		}
		public ReadOnlyCollection<BiblicalEntityModel> AdditionalItems
		{
			get { return m_collAdditionalItems; }
			private set { VerifyAccess(); SetPropertyField(AdditionalItemsProperty, value, ref m_collAdditionalItems); }
		}

		/// <summary>
		/// A new Behavior is created on each read. It pairs ShowAll with CanShowAll, which enables
		/// it only while additional items exist.
		/// </summary>
		public Behavior ShowAllBehavior { get { return new Behavior(ShowAll, CanShowAll); } }


		public override bool HasRequiredResources
		(
			ResourceManager resourceManager,
			LibraryCatalog libraryCatalog,
			ResourceLists resourceLists,
			HashSet<string> availableResourceTypes,
			IWorkState workState
		)
		{
			// The section is offered only when both the people resource type and the
			// people-diagrams resource type are available. Neither alone is enough.
			return 
				availableResourceTypes.Contains("zenmevio.biblicalpeople") &&
				availableResourceTypes.Contains("zenmevio.biblicalpeoplediagrams");
		}


		public override IEnumerable<AsyncAction> GetReferenceGroups()
		{
			// Yields one group per person, primary items first, titled with the entity title. A
			// null collection counts as empty, so this also works before DoWork has run or after
			// Clear.
			yield return AsyncActions.Return
			(
				(
					from entity in ListUtility.EmptyIfNull(this.PrimaryItems).Concat(ListUtility.EmptyIfNull(AdditionalItems))
					select new ReferenceGroup(entity.Entity.Title, entity.DataTypeReferences)
				).ToReadOnlyCollection()
			);
		}

		public override bool SupportsSaveAsPassageList { get { return true; } }

		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			// DoWork handles topic keys through the controlled vocabulary and other keys through a
			// BibleReference. Any other reference ends the work without setting items.
			switch(kind)
			{
				case GuideKeyKind.BibleReference:
				case GuideKeyKind.SermonTheme:
				case GuideKeyKind.Topic:
					return true;
				default:
					return false;
			}
		}

		protected override bool OnSupportsKey(SermonThemeGuideKey key)
		{
			// Sermon themes qualify only when they are Bible-reference themes, so DoWork can treat
			// their reference as a BibleReference.
			return key.IsBibleReferenceTheme;
		}

		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			var list = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

			// Only PrimaryItems are exported. After ShowAll the additional items have been merged
			// into PrimaryItems, so they are exported too.
			if(PrimaryItems != null)
				foreach(var item in PrimaryItems)
				{
					// The data-type order and comparer are rebuilt for each item. They order the
					// person's references for GetAllInfo.
					var sortedDataTypes = GuideServices.GetPriorityOrderedBibleDataTypes();
					var comparer = ReferenceComparisonUtility.CreateComparer(sortedDataTypes);
					var elements = BiblicalSectionsUtility.GetAllInfo(item.Entity.Id.Value, item.Entity.Title, Key.Reference, item.DataTypeReferences, comparer, workState).ToReadOnlyCollection();
					list.AddRange(elements);
					this.ExportMediaToRichText(item.Entity.Id, item.Media.Upcast<BiblicalEntityMediaItemModel, MediaItemModel>().ToReadOnlyCollection(), list);
				}

			list.AddRange(GuideSectionExportUtility.CreateNotesSection(this.Notes));

			return list;
		}

		protected override GuideSection OnCopy()
		{
			return new BiblicalPeopleSection(GuideServices);
		}

		protected override void Clear()
		{
			// Clearing AdditionalItems also makes CanShowAll false, which disables
			// ShowAllBehavior.
			PrimaryItems = null;
			AdditionalItems = null;
		}

		private bool CanShowAll()
		{
			return m_collAdditionalItems != null;
		}
		/// <summary>
		/// Starts loading the additional items before they are merged, while m_collAdditionalItems
		/// still holds them. They are kept in m_collAdditionalToLoad, because LoadAdditionalWork
		/// reads them after switching to the sync context, when this method has cleared AdditionalItems.
		/// </summary>
		private void ShowAll()
		{
			if(CanShowAll())
			{
				m_collAdditionalToLoad = m_collAdditionalItems;
				StartAdditionalWork();

				// The concatenation reads m_collAdditionalItems before the next line nulls it, so
				// the additional items keep their order after the primary ones.
				this.PrimaryItems = m_collPrimaryItems.Concat(m_collAdditionalItems).ToReadOnlyCollection();
				this.AdditionalItems = null;
			}
		}

		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		private static IEnumerable<AsyncAction> DoWork(BiblicalPeopleSection section)
		{
			// Assigned inside the used-media block but read later by CreateModel, after the thread
			// switch.
			Dictionary<BibleKnowledgebaseReference, List<MediaReferenceInfo>> dictFinalMedia;
			Dictionary<BibleKnowledgebaseReference, ReadOnlyCollection<DataTypeReference>> entityToReferences;
			var listModels = new List<BiblicalEntityModel>();

			ReadOnlyCollection<BiblicalEntity> entities;
			ReadOnlyCollection<BibleKnowledgebaseReference> referenceIds;
			// Empty by default, so for topic keys GetMedia receives no places or things.
			ReadOnlyCollection<BibleKnowledgebaseReference> locations = ListUtility.CreateReadOnlyCollection<BibleKnowledgebaseReference>();
			ReadOnlyCollection<BibleKnowledgebaseReference> things = ListUtility.CreateReadOnlyCollection<BibleKnowledgebaseReference>();

			using(section.StartWorking())
			{
				var resourceLists = section.GuideServices.ResourceLists;
				var resPeople = resourceLists.OpenBiblicalPeople();
				var resDiagrams = resourceLists.OpenBiblicalPeopleDiagrams();
				// Without both resources the work ends before StartWorking's scope produces any
				// items.
				if(resPeople == null || resDiagrams == null)
					yield break;

				using(var usedMediaProvider = section.GetUsedMediaProvider())
				{
					var resourceManager = section.GuideServices.ResourceManager;
					var libraryCatalog = section.GuideServices.LibraryCatalog;
					var libraryIndex = section.GuideServices.LibraryIndex;
					var applicationFamily = section.GuideServices.ApplicationFamilyProvider.ApplicationFamily;

					// Section state is read here, before the switch to the thread pool. The rest
					// of the body runs off the sync context until SwitchToSyncContext.
					var guideKey = section.Key;
					var reference = guideKey.Reference;
					var bibleReference = reference as BibleReference;

					yield return AsyncActions.SwitchToThreadPool;

					if(guideKey is TopicGuideKey)
					{
						var resControlledVocabulary = resourceLists.OpenControlledVocabulary();
						if(resControlledVocabulary == null)
							yield break;

						var conceptId = (BibleKnowledgebaseReference)guideKey.Reference;
						var conceptRef = resControlledVocabulary.GetConcept(conceptId.Value);
						if(conceptRef == null)
							yield break;

						// Only related concepts whose knowledgebase kind is Person are kept.
						// Places and things stay empty for topics.
						referenceIds =
							conceptRef.RelatedBk.UntilCanceled()
							.Select(r => CommonDataTypes.BibleKnowledgebase.CreateReference(r))
							.Where(r => r.Kind == BibleKnowledgebaseKind.Person)
							.ToReadOnlyCollection();

						entities = resPeople.GetEntities(referenceIds, AsyncWorkItem.Current);
					}
					else if(bibleReference != null)
					{
						// For Bible references, people, places and things are all found by the
						// reference. The places and things then narrow or rank the media search
						// for each person.
						entities = BibleKnowledgebaseResourceUtility.FindPeopleByReference(bibleReference, resourceLists, AsyncWorkItem.Current);
						referenceIds = entities.Select(x => x.Id).ToReadOnlyCollection();

						yield return AsyncActions.AllowCancel;

						locations = BibleKnowledgebaseResourceUtility.FindPlacesByReference(bibleReference, resourceLists, AsyncWorkItem.Current).Select(x => x.Id).ToReadOnlyCollection();

						yield return AsyncActions.AllowCancel;

						things = BibleKnowledgebaseResourceUtility.FindThingsByReference(bibleReference, resourceLists, AsyncWorkItem.Current).Select(x => x.Id).ToReadOnlyCollection();
					}
					else
					{
						yield break;
					}

					yield return AsyncActions.AllowCancel;

					// mapDiagramNameToInfo caches diagram info by name, so a diagram shared by
					// several people is fetched once. Names whose info comes back null are left
					// out and skipped below.
					var mapEntityToDiagramNames = new Dictionary<BibleKnowledgebaseReference, ReadOnlyCollection<string>>();
					var mapDiagramNameToInfo = new Dictionary<string, BiblicalPeopleDiagramInfo>();
					foreach(var referenceId in referenceIds.UntilCanceled())
					{
						Log.Debug("Getting diagrams for {0}", referenceId);

						mapEntityToDiagramNames[referenceId] = PeopleDiagramsResourceUtility.GetDiagramNames(applicationFamily, resDiagrams, referenceId.Value);

						foreach(var diagramName in mapEntityToDiagramNames[referenceId].UntilCanceled())
						{
							if(mapDiagramNameToInfo.ContainsKey(diagramName))
								continue;

							var diagramInfo = resDiagrams.GetDiagramInfo(diagramName, Culture.Current, AsyncWorkItem.Current);
							if(diagramInfo != null)
								mapDiagramNameToInfo[diagramName] = diagramInfo;
						}
					}

					var dictAllMedia = new Dictionary<BibleKnowledgebaseReference, List<MediaReferenceInfo>>();
					foreach(var pairEntityDiagrams in mapEntityToDiagramNames)
						foreach(var diagramName in pairEntityDiagrams.Value)
						{
							BiblicalPeopleDiagramInfo diagramInfo;
							if(!mapDiagramNameToInfo.TryGetValue(diagramName, out diagramInfo))
								continue;

							var people = diagramInfo.PeopleIds;
							var nodeCount = diagramInfo.PeopleNodeCount;
							var significantPeople = diagramInfo.SignificantPeopleIds;
							// Topic keys rank diagrams only by how they relate to the found
							// people. Bible-reference keys also pass the diagram's references and
							// the key's reference.
							var diagramRank =
								(guideKey is TopicGuideKey)
								? MediaRankingUtility.GetDiagramRank(referenceIds, people, nodeCount, significantPeople)
								: MediaRankingUtility.GetDiagramRank
								(
									referenceIds, people, nodeCount, significantPeople,
									diagramInfo.References, bibleReference
								);

							// Each diagram becomes a candidate with no metadata. Its rank decides
							// later when it is picked against other media.
							dictAllMedia.GetOrAddValue(pairEntityDiagrams.Key, () => new List<MediaReferenceInfo>())
								.Add(new MediaReferenceInfo(new BiblicalPeopleDiagramReference(diagramName), null, diagramRank));
						}

					yield return AsyncActions.AllowCancel;

					// GetOrAddValue is called for every id in referenceIds, so dictAllMedia has an
					// entry for each person. The selection loop below relies on that when it
					// indexes by referenceId.
					foreach(var idPerson in referenceIds)
					{
						var query = MediaSearchingUtility.GetMediaQuery(idPerson);
						var media =
							BiblicalSectionsUtility.GetMedia
							(
								query,
								resourceManager,
								libraryCatalog,
								libraryIndex,
								referenceIds, locations, things, reference,
								false, AsyncWorkItem.Current
							);

						dictAllMedia.GetOrAddValue(idPerson, () => new List<MediaReferenceInfo>()).AddRange(media);
						yield return AsyncActions.AllowCancel;
					}

					var stopwatch = Stopwatch.StartNew();
					AsyncAction waitForUsedMedia;
					using
					(
						var usedMedia = section.WaitForUsedMedia
						(
							usedMediaProvider, out waitForUsedMedia
						)
					)
					{
						// Suspends until the used-media set is ready. The elapsed time is logged
						// only for diagnostics.
						yield return waitForUsedMedia;

						stopwatch.Stop();
						Log.Debug("Waited for used media: {0}ms", stopwatch.ElapsedMilliseconds);

						yield return AsyncActions.AllowCancel;

						// Candidates already in usedMedia are dropped, and each list is sorted by
						// descending rank. ToList copies the pairs so the dictionary can be
						// reassigned while it is iterated.
						foreach(var primaryEntityMedia in dictAllMedia.ToList())
							dictAllMedia[primaryEntityMedia.Key] = primaryEntityMedia.Value.Where
							(
								info => !usedMedia.Contains(info.Reference)
							).OrderByDescending
							(
								info => info.Rank
							).ToList();

						dictFinalMedia = new Dictionary<BibleKnowledgebaseReference, List<MediaReferenceInfo>>();
						foreach(var referenceId in referenceIds)
							dictFinalMedia[referenceId] = new List<MediaReferenceInfo>();

						// Round-robin selection: in each round every person in referenceIds order
						// takes one best item, and that reference is then removed from every
						// person's list. For example, if persons A and B both have diagram D and A
						// comes first, A takes D in round one and B never sees it. The loop stops
						// early once all lists are empty.
						for(var i = 0; i < c_nMaxMediaPerPerson; i++)
						{
							if
							(
								dictAllMedia.All
								(
									pair => pair.Value.Count == 0
								)
							)
								break;

							foreach(var referenceId in referenceIds)
							{
								var bestMedia = BiblicalSectionsUtility.GetBestMediaItem(dictAllMedia[referenceId]);
								if(bestMedia == null)
									continue;

								dictFinalMedia[referenceId].Add(bestMedia);

								// Only the first matching entry is removed from each list. When a
								// list has no match, FirstOrDefault yields null and Remove is
								// called with null.
								dictAllMedia.ForEach(pairAllMedia => pairAllMedia.Value.Remove(pairAllMedia.Value.FirstOrDefault(infoFind => infoFind.Reference == bestMedia.Reference)));
							}
						}

						yield return AsyncActions.AllowCancel;

						// The chosen references are added to usedMedia, so the next consumer of
						// that set sees them as taken.
						usedMedia.AddRange
						(
							dictFinalMedia.Values.SelectMany
							(
								list => list.Select
								(
									info => info.Reference
								)
							).ToList()
						);
					}
				}

				entityToReferences = new Dictionary<BibleKnowledgebaseReference, ReadOnlyCollection<DataTypeReference>>();
				foreach(var referenceId in referenceIds)
				{
					// Without a referent database, a person's references fall back to the
					// occurrences of their lemmas. Otherwise the database supplies them directly.
					var resReferentDatabase = resourceLists.OpenReferentDatabase();
					if(resReferentDatabase == null)
						entityToReferences.Add
						(
							referenceId,
							BibleKnowledgebaseResourceUtility.GetLemmas(referenceId, resourceLists)
								.SelectMany(lemma => lemma.Occurrences.Select(x => x.Reference)).Cast<DataTypeReference>().ToReadOnlyCollection()
						);
					else
						entityToReferences.Add
						(
							referenceId,
							resReferentDatabase.GetReferencesForEntity(referenceId, AsyncWorkItem.Current).Cast<DataTypeReference>().ToReadOnlyCollection()
						);
				}

				yield return AsyncActions.SwitchToSyncContext;

				// Looks up dictFinalMedia and entityToReferences by the entity's Id, so it relies
				// on each entity Id appearing in referenceIds.
				BiblicalEntityModel CreateModel(BiblicalEntity person) =>
					new BiblicalEntityModel
					(
						person,
						dictFinalMedia[person.Id]
							.Select(x => new BiblicalEntityMediaItemModel(person, x.Reference, x.Rank))
							.ToReadOnlyCollection(),
						entityToReferences[person.Id]
					);

				listModels.AddRange(entities.Select(CreateModel));

				ReadOnlyCollection<BiblicalEntityModel> primaryItems;
				ReadOnlyCollection<BiblicalEntityModel> additionalItems;
				// Models are built in entity order before the split. HasContent reflects all
				// models, including those put in the additional list.
				SectionResultsUtility.SplitForDisplay
				(
					listModels,
					out primaryItems,
					out additionalItems
				);

				section.PrimaryItems = primaryItems;
				section.AdditionalItems = additionalItems;

				section.HasContent = listModels.Count > 0;

				// When nothing went to the primary list, no detailed loading is started.
				if(primaryItems == null)
					yield break;

				AsyncWorkItem asyncWork;
				// Only primary items are loaded now. Additional items wait until ShowAll starts
				// LoadAdditionalWork. Verify is called once the nested work has finished.
				yield return AsyncActions.Execute(LoadPeopleMediaWork(section, primaryItems, resPeople, resDiagrams), out asyncWork);
				asyncWork.Verify();
			} 
		}

		private void StartAdditionalWork()
		{
			DispatcherAsyncWorker.Start(this.Parent.WorkGroup, LoadAdditionalWork(this), ref m_workTokenAdditional);
		}
		private static IEnumerable<AsyncAction> LoadAdditionalWork(BiblicalPeopleSection section)
		{
			using(section.StartWorking())
			{
				// m_collAdditionalToLoad and GuideServices are read on the sync context. The
				// resources are opened after the switch to the thread pool.
				yield return AsyncActions.SwitchToSyncContext;

				var listItems = section.m_collAdditionalToLoad;

				var resourceLists = section.GuideServices.ResourceLists;

				yield return AsyncActions.SwitchToThreadPool;

				var resPeople = resourceLists.OpenBiblicalPeople();
				var resDiagrams = resourceLists.OpenBiblicalPeopleDiagrams();

				if(resPeople == null || resDiagrams == null)
					yield break;

				AsyncWorkItem asyncWork;
				yield return AsyncActions.Execute(LoadPeopleMediaWork(section, listItems, resPeople, resDiagrams), out asyncWork);
				asyncWork.Verify();
			} 
		}

		private static IEnumerable<AsyncAction> LoadPeopleMediaWork
		(
			BiblicalPeopleSection section,
			ReadOnlyCollection<BiblicalEntityModel> listItems,
			PeopleResource resPeople,
			PeopleDiagramsResource resDiagrams
		)
		{
			// GuideServices is read on the sync context before the work moves to the thread pool.
			yield return AsyncActions.SwitchToSyncContext;

			var resourceManager = section.GuideServices.ResourceManager;

			yield return AsyncActions.SwitchToThreadPool;

			using(Log.TimedDebug("Loading people media"))
			{
				AsyncWorkItem workItem;

				// People are loaded one after another, each as its own nested async work that is
				// verified before the next starts.
				foreach(var modelPerson in listItems)
				{
					yield return AsyncActions.Execute(LoadPerson(section, modelPerson, resourceManager, resPeople, resDiagrams), out workItem);
					workItem.Verify();
				}
			}
		}

		private static IEnumerable<AsyncAction> LoadPerson
		(
			BiblicalPeopleSection section,
			BiblicalEntityModel modelPerson,
			ResourceManager resourceManager,
			PeopleResource resPeople,
			PeopleDiagramsResource resDiagrams
		)
		{
			// Key, model values and the data-type order are read on the sync context. GetInfo then
			// runs on the thread pool, and SetInfo is applied back on the sync context.
			yield return AsyncActions.SwitchToSyncContext;

			var key = section.Key;
			var reference = key.Reference;
			var person = modelPerson.Entity;
			var references = modelPerson.DataTypeReferences;

			var dataTypes = section.GuideServices.GetPriorityOrderedBibleDataTypes();

			using(Log.TimedDebug("Loading entity id={0}", person.Id))
			{
				yield return AsyncActions.SwitchToThreadPool;

				var comparer = ReferenceComparisonUtility.CreateComparer(dataTypes);
				var info = BiblicalSectionsUtility.GetInfo(person.Id.Value, person.Title, reference, references, comparer, AsyncWorkItem.Current).ToReadOnlyCollection();

				yield return AsyncActions.SwitchToSyncContext;

				modelPerson.SetInfo(info);

				// Each media item repeats the same pattern: read the model on the sync context,
				// load on the thread pool, and apply the result on the sync context.
				foreach(var itemMedia in modelPerson.Media)
				{
					yield return AsyncActions.SwitchToSyncContext;

					var rank = itemMedia.Rank;
					var mediaReference = itemMedia.Reference;

					yield return AsyncActions.SwitchToThreadPool;

					var diagramReference = mediaReference as BiblicalPeopleDiagramReference;
					MediaItem mediaItem = null;

					if(diagramReference != null)
					{
						using(Log.TimedDebug("Loading diagram: Id={0}", diagramReference.DiagramId))
						{
							// The diagram is loaded with the person's id, and that id is also
							// passed to the crop. Bitmap creation happens on the sync context,
							// while building the media item runs back on the thread pool.
							var lemmaDiagram = resDiagrams.GetDiagram(diagramReference.DiagramId, Culture.Current, resPeople.GetPreferredName, AsyncWorkItem.Current, person.Id.Value);

							yield return AsyncActions.SwitchToSyncContext;
							var skin = new CompressedDiagramSkin();
							var bitmap = lemmaDiagram.CreateCroppedBitmapSource(skin, BiblicalPeopleSection.c_fDiagramScale, BiblicalPeopleSection.c_nImageSize, person.Id.Value);
							
							yield return AsyncActions.SwitchToThreadPool;

							// Falls back to the diagram id when the diagram has no title.
							var title = lemmaDiagram.Title ?? diagramReference.DiagramId;
							mediaItem = new BiblicalPeopleDiagramMedia(title, bitmap);
						}
					}
					else
					{
						// Any reference that isn't a diagram is cast to a resource media
						// reference. If its resource can't be opened or has no metadata, mediaItem
						// stays null.
						var resourceReference = (ResourceMediaReference)mediaReference;
						var resource = resourceManager.OpenResource(resourceReference.ResourceId);
						if(resource != null)
						{
							var metadata = MediaResourceUtility.GetMediaMetadataForName(resource, resourceReference.MediaPath, AsyncWorkItem.Current);

							yield return AsyncActions.AllowCancel;

							if(metadata != null)
							{
								var fullMediaReference = new MediaReferenceInfo(mediaReference, metadata, rank);

								using(Log.TimedDebug("Loading resource image: ResourceId={0}, Name={1}", resourceReference.ResourceId, resourceReference.MediaPath))
									mediaItem = BiblicalSectionsUtility.GetResourceMediaThumbnailItem(section.Dispatcher, resourceManager, fullMediaReference, s_constraint, AsyncWorkItem.Current);

								yield return AsyncActions.AllowCancel;
							}
						}
					}

					// A media item that failed to load is skipped without SetLoaded, while the
					// loop goes on with the others.
					if(mediaItem == null)
						continue;

					yield return AsyncActions.SwitchToSyncContext;

					itemMedia.SetMediaItem(mediaItem);
					itemMedia.SetLoaded();
				}

				yield return AsyncActions.SwitchToSyncContext;

				// The person is marked loaded only after all of its media has been tried.
				modelPerson.SetLoaded();
			}
		}
	}
}
