using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Questions about catalog records that the indexes and views ask.
	/// </summary>
	public static class LibraryCatalogUtility
	{
		/// <summary>
		/// The trait of a personal book that only its owner may see ("pbb:private").
		/// </summary>
		public const string PrivatePersonalBookTrait = "pbb:private";

		/// <summary>
		/// The prefix of the trait an audio resource has for each text resource it narrates ("audio-for:" + resource id).
		/// </summary>
		public const string AudioForTraitPrefix = "audio-for:";

		public const string BibleResourceType = "text.monograph.bible";

		/// <summary>
		/// The resource's abbreviated title, else one made from its title; null when the catalog does not have the resource.
		/// </summary>
		public static string GetShortTitle(this LibraryCatalog catalog, string strResourceId)
		{
			ResourceInfo? info = catalog.GetResourceInfo(strResourceId, new ResourceFieldSet(ResourceField.Title, ResourceField.AbbreviatedTitle));
			if (!info.HasValue)
				return null;
			return string.IsNullOrEmpty(info.Value.AbbreviatedTitle) ? ResourceUtility.SimulateAbbreviatedTitleIfNecessary(info.Value.Title) : info.Value.AbbreviatedTitle;
		}

		public static bool IsResourceAvailable(LibraryCatalog catalog, string strResourceId)
		{
			ResourceInfo? info = catalog.GetResourceInfo(strResourceId, new ResourceFieldSet(ResourceField.IsAvailable));
			return info.HasValue && info.Value.IsAvailable;
		}

		public static bool IsPrivatePersonalBook(LibraryCatalog catalog, string strResourceId)
		{
			return HasTrait(catalog, strResourceId, PrivatePersonalBookTrait);
		}

		/// <summary>
		/// True for Bibles (the resource type "text.monograph.bible" and its subtypes).
		/// </summary>
		public static bool IsBible(LibraryCatalog catalog, string strResourceId)
		{
			ResourceInfo? info = catalog.GetResourceInfo(strResourceId, new ResourceFieldSet(ResourceField.Type));
			return info.HasValue && info.Value.Type != null &&
				(info.Value.Type == BibleResourceType || info.Value.Type.StartsWith(BibleResourceType + ".", StringComparison.Ordinal));
		}

		/// <summary>
		/// True for resources with morphology: they support lemma searches, or a reverse interlinear
		/// aligns them.
		/// </summary>
		public static bool IsMorphResource(LibraryCatalog catalog, string strResourceId, ReverseInterlinearManager reverseInterlinearManager)
		{
			return HasTrait(catalog, strResourceId, CommonResourceTraits.SupportsLemma) ||
				(reverseInterlinearManager != null && reverseInterlinearManager.GetAssociatedReverseInterlinearResources(strResourceId).Count != 0);
		}

		/// <summary>
		/// Gets the audio resources that narrate the resource.
		/// </summary>
		public static ReadOnlyCollection<ResourceInfo> GetAssociatedAudioResources(LibraryCatalog catalog, string strResourceId)
		{
			return catalog.GetResourcesHavingTrait(AudioForTraitPrefix + strResourceId, ResourceFieldSet.All);
		}

		private static bool HasTrait(LibraryCatalog catalog, string strResourceId, string strTrait)
		{
			ResourceInfo? info = catalog.GetResourceInfo(strResourceId, new ResourceFieldSet(ResourceField.Traits));
			return info.HasValue && info.Value.Traits.Contains(strTrait);
		}
	}

	/// <summary>
	/// A narrator the user can pick to read a resource aloud: an audio resource, or (with no resource
	/// id) the built-in text-to-speech narrator.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ResourceNarratorInfo
	{
		/// <summary>
		/// Creates the narrator of an audio resource (null for the built-in one); null if that audio
		/// can't be played now or doesn't cover the reference.
		/// </summary>
		public static ResourceNarratorInfo TryCreate(ResourceInfo? audioResource, LibraryCatalog libraryCatalog, DataTypeReference reference, bool bWorkingOnline)
		{
			if (audioResource == null)
				return new ResourceNarratorInfo(null, OurResources.ReadAloudBuiltInNarrator);

			ResourceInfo info = audioResource.Value;
			if (!info.IsAvailable && !bWorkingOnline)
				return null;
			if (reference != null && info.ReferenceSupersets.Count != 0 && !info.ReferenceSupersets.Any(x => DataTypeUtility.IntersectsWithConversion(x, reference)))
				return null;
			return new ResourceNarratorInfo(info.ResourceId, info.Title);
		}

		public string ResourceId { get; }

		public string Title { get; }

		public override string ToString()
		{
			return Title;
		}

		private ResourceNarratorInfo(string strResourceId, string strTitle)
		{
			ResourceId = strResourceId;
			Title = strTitle;
		}
	}
}
