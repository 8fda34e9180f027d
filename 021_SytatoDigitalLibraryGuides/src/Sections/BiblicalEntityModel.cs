using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.Media;
using Sytato.Utility.Threading;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// A person, place or thing a biblical section shows: the entity, its media and the references it is found at are
	/// known when the section finds it; its information arrives when it is loaded, after which the model is locked.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class BiblicalEntityModel : NotifyPropertyChangedDispatcherBase
	{
		public static readonly string InfoProperty = ExpressionUtility.GetPropertyName((BiblicalEntityModel x) => x.Info);
		public static readonly string IsLoadedProperty = ExpressionUtility.GetPropertyName((BiblicalEntityModel x) => x.IsLoaded);

		public BiblicalEntityModel(BiblicalEntity entity, ReadOnlyCollection<BiblicalEntityMediaItemModel> media, ReadOnlyCollection<DataTypeReference> dataTypeReferences)
		{
			m_entity = entity;
			m_media = media;
			m_dataTypeReferences = dataTypeReferences;
		}

		/// <summary>
		/// The entities of the kind a guide key names: a topic's related entities (from the controlled vocabulary), or those
		/// of a passage; with the ids of the passage's people, places and things (for a topic, only its own kind's). Null
		/// for any other key, or when the topic's concept is not found.
		/// </summary>
		internal static ReadOnlyCollection<BiblicalEntity> FindKeyEntities(GuideKey key, BibleKnowledgebaseKind kind, ResourceLists resourceLists,
			Func<IEnumerable<BibleKnowledgebaseReference>, IWorkState, ReadOnlyCollection<BiblicalEntity>> getEntities,
			out ReadOnlyCollection<BibleKnowledgebaseReference> people, out ReadOnlyCollection<BibleKnowledgebaseReference> places,
			out ReadOnlyCollection<BibleKnowledgebaseReference> things)
		{
			people = places = things = ListUtility.CreateReadOnlyCollection<BibleKnowledgebaseReference>();
			var found = new Dictionary<BibleKnowledgebaseKind, ReadOnlyCollection<BiblicalEntity>>();
			var bibleReference = key.Reference as BibleReference;
			if (key is TopicGuideKey)
			{
				var resControlledVocabulary = resourceLists.OpenControlledVocabulary();
				var conceptRef = resControlledVocabulary == null ? null : resControlledVocabulary.GetConcept(((BibleKnowledgebaseReference) key.Reference).Value);
				if (conceptRef == null)
					return null;

				var ids = conceptRef.RelatedBk.UntilCanceled()
					.Select(r => CommonDataTypes.BibleKnowledgebase.CreateReference(r))
					.Where(r => r.Kind == kind)
					.ToReadOnlyCollection();
				found[kind] = getEntities(ids, AsyncWorkItem.Current);
			}
			else if (bibleReference != null)
			{
				found[BibleKnowledgebaseKind.Person] = BibleKnowledgebaseResourceUtility.FindPeopleByReference(bibleReference, resourceLists, AsyncWorkItem.Current);
				found[BibleKnowledgebaseKind.Place] = BibleKnowledgebaseResourceUtility.FindPlacesByReference(bibleReference, resourceLists, AsyncWorkItem.Current);
				found[BibleKnowledgebaseKind.Thing] = BibleKnowledgebaseResourceUtility.FindThingsByReference(bibleReference, resourceLists, AsyncWorkItem.Current);
			}
			else
			{
				return null;
			}

			Func<BibleKnowledgebaseKind, ReadOnlyCollection<BibleKnowledgebaseReference>, ReadOnlyCollection<BibleKnowledgebaseReference>> getIds =
				(k, none) => found.ContainsKey(k) ? found[k].Select(x => x.Id).ToReadOnlyCollection() : none;
			people = getIds(BibleKnowledgebaseKind.Person, people);
			places = getIds(BibleKnowledgebaseKind.Place, places);
			things = getIds(BibleKnowledgebaseKind.Thing, things);
			return found[kind];
		}

		/// <summary>
		/// Each entity in turn takes its best media item not used by other sections (media sorted best first), which no
		/// other entity may take then, until each has the most it may have or no media is left; the media taken are marked
		/// used.
		/// </summary>
		internal static Dictionary<BibleKnowledgebaseReference, List<MediaReferenceInfo>> TakeBestUnusedMedia(IEnumerable<BibleKnowledgebaseReference> ids,
			Dictionary<BibleKnowledgebaseReference, List<MediaReferenceInfo>> dictAllMedia, LockedUsedMediaSet usedMedia, int nMaxMediaPerEntity)
		{
			foreach (var pair in dictAllMedia.ToList())
				dictAllMedia[pair.Key] = pair.Value.Where(info => !usedMedia.Contains(info.Reference)).OrderByDescending(info => info.Rank).ToList();

			var dictFinalMedia = ids.Distinct().ToDictionary(x => x, x => new List<MediaReferenceInfo>());
			for (int i = 0; i < nMaxMediaPerEntity && dictAllMedia.Any(pair => pair.Value.Count != 0); i++)
			{
				foreach (var id in dictFinalMedia.Keys)
				{
					var bestMedia = BiblicalSectionsUtility.GetBestMediaItem(dictAllMedia[id]);
					if (bestMedia == null)
						continue;
					dictFinalMedia[id].Add(bestMedia);
					dictAllMedia.ForEach(pair => pair.Value.RemoveAll(info => info.Reference == bestMedia.Reference));
				}
			}
			usedMedia.AddRange(dictFinalMedia.Values.SelectMany(list => list.Select(info => info.Reference)).ToList());
			return dictFinalMedia;
		}

		/// <summary>
		/// The references each entity is found at: from the referent database, else from the occurrences of its lemmas.
		/// </summary>
		internal static Dictionary<BibleKnowledgebaseReference, ReadOnlyCollection<DataTypeReference>> GetEntityReferences(IEnumerable<BibleKnowledgebaseReference> ids, ResourceLists resourceLists)
		{
			var resReferentDatabase = resourceLists.OpenReferentDatabase();
			return ids.Distinct().ToDictionary(id => id, id => resReferentDatabase == null
				? BibleKnowledgebaseResourceUtility.GetLemmas(id, resourceLists).SelectMany(lemma => lemma.Occurrences.Select(x => x.Reference)).Cast<DataTypeReference>().ToReadOnlyCollection()
				: resReferentDatabase.GetReferencesForEntity(id, AsyncWorkItem.Current).Cast<DataTypeReference>().ToReadOnlyCollection());
		}

		/// <summary>
		/// The models of the entities that kept media, with their media and references.
		/// </summary>
		internal static List<BiblicalEntityModel> CreateModels(IEnumerable<BiblicalEntity> entities, Dictionary<BibleKnowledgebaseReference, List<MediaReferenceInfo>> dictFinalMedia,
			Dictionary<BibleKnowledgebaseReference, ReadOnlyCollection<DataTypeReference>> entityToReferences)
		{
			return entities.Where(entity => dictFinalMedia.ContainsKey(entity.Id))
				.Select(entity => new BiblicalEntityModel(entity,
					dictFinalMedia[entity.Id].Select(x => new BiblicalEntityMediaItemModel(entity, x.Reference, x.Rank)).ToReadOnlyCollection(),
					entityToReferences[entity.Id]))
				.ToList();
		}

		/// <summary>Gets the entity.</summary>
		public BiblicalEntity Entity
		{
			get { return m_entity; }
		}

		/// <summary>Gets the media of the entity.</summary>
		public ReadOnlyCollection<BiblicalEntityMediaItemModel> Media
		{
			get { return m_media; }
		}

		/// <summary>Gets the references at which the entity is found.</summary>
		public ReadOnlyCollection<DataTypeReference> DataTypeReferences
		{
			get { return m_dataTypeReferences; }
		}

		/// <summary>Gets the information on the entity, or null until it is loaded.</summary>
		public ReadOnlyCollection<RichTextElement> Info
		{
			get
			{
				VerifyAccess();
				return m_info;
			}
		}

		/// <summary>Gets whether the entity has been loaded.</summary>
		public bool IsLoaded
		{
			get
			{
				VerifyAccess();
				return m_bIsLoaded;
			}
		}

		/// <summary>Gets whether the model is locked (loaded: nothing more is set on it).</summary>
		public bool Locked
		{
			get { return IsLoaded; }
		}

		/// <summary>Sets the information on the entity.</summary>
		public void SetInfo(ReadOnlyCollection<RichTextElement> info)
		{
			VerifyAccess();
			SetPropertyField(InfoProperty, info, ref m_info);
		}

		/// <summary>Marks the entity as loaded.</summary>
		public void SetLoaded()
		{
			VerifyAccess();
			SetPropertyField(IsLoadedProperty, true, ref m_bIsLoaded);
		}

		readonly BiblicalEntity m_entity;
		readonly ReadOnlyCollection<BiblicalEntityMediaItemModel> m_media;
		readonly ReadOnlyCollection<DataTypeReference> m_dataTypeReferences;
		ReadOnlyCollection<RichTextElement> m_info;
		bool m_bIsLoaded;
	}
}
