/*
 * Converts between stored link elements and resource links that carry a starred flag.
 * CreateFromXml reads each link element's resource, start, end and rating attributes into
 * RatedRange values. SaveLinksToXml writes ResourceLink objects back in the same attribute layout.
 * DoCreateResourceLinksWork turns RatedRange values into ResourceLink objects as an async step
 * sequence: resources and milestones are loaded on the thread pool, then the links are built on
 * the synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// To standardize rating of sections and verses for ResourceLink persistence
	/// </summary>
	internal sealed class RatedRange
	{
		private const string      c_strLink = "link";
		private const string      c_strStart = "start";
		private const string      c_strEnd = "end";
		private const string      c_strResource = "resource";
		private const string      c_strRating = "rating";
		
		private readonly string m_strResourceId;
		private readonly string m_strRangeStart;
		private readonly string m_strRangeEnd;
		private readonly bool m_bRating;

		/// <summary>
		/// Carries what the thread-pool phase loaded across the switch back to the synchronization
		/// context, where the ResourceLink is built.
		/// </summary>
		private class ResourceLinkInfo
		{
			public ResourceLinkInfo(ResourceMilestoneRange resourceRange,  string title, bool rating)
			{
				ResourceRange = resourceRange;
				Title = title;
				Rating = rating;
			}

			public ResourceMilestoneRange ResourceRange { get; private set; }
			public string Title { get; private set; }
			public bool Rating { get; private set; }
		}

		public RatedRange(string strResourceId, string strRangeStart, string strRangeEnd, bool bRating)
		{
			m_strResourceId = strResourceId;
			m_strRangeStart = strRangeStart;
			m_strRangeEnd = strRangeEnd;
			m_bRating = bRating;
		}

		public string ResourceId
		{
			get
			{
				return m_strResourceId;
			}
		}

		public string RangeStart
		{
			get
			{
				return m_strRangeStart;
			}
		}

		public string RangeEnd
		{
			get
			{
				return m_strRangeEnd;
			}
		}

		public bool Rating
		{
			get
			{
				return m_bRating;
			}
		}

		/// <summary>
		/// Get enumeration from Xml for start, end, and resource.
		/// </summary>
		/// <param name="results">Xml container which contains link elements</param>
		/// <returns>Returns an enumeration of RatedRange objects from a result</returns>
		public static ReadOnlyCollection<RatedRange> CreateFromXml(XContainer results)
		{
			// A missing attribute casts to a null string. A missing or empty rating counts as
			// false, while a value other than true or false, in any case, makes bool.Parse throw.
			IEnumerable<RatedRange> seqLinks =
				from elemLink in results.Elements(c_strLink)
				let resourceId = (string)elemLink.Attribute(c_strResource)
				let start = (string)elemLink.Attribute(c_strStart)
				let end = (string)elemLink.Attribute(c_strEnd)
				let strRating = (string)elemLink.Attribute(c_strRating)
				let rating = !string.IsNullOrEmpty(strRating) && bool.Parse(strRating)
				select new RatedRange(resourceId, start, end, rating);

			// ToList runs the query now, so a bad rating throws here rather than later.
			return seqLinks.ToList().AsReadOnly();
		}

		/// <summary>
		/// Saves the resource links to the xml writer.
		/// </summary>
		/// <param name="seqLinks">The enumeration of non-null resource links.</param>
		public static void SaveLinksToXml(IEnumerable<ResourceLink> seqLinks, XmlWriter writer)
		{
			// Null links are skipped. The rating is written as True or False, which bool.Parse in
			// CreateFromXml reads back because it ignores case.
			seqLinks.WhereNotNull().ForEach(item =>
				XmlWriterUtility.WriteElement(
					writer, c_strLink,
					c_strResource, item.Range.Resource.ResourceId,
					c_strStart, item.Range.First.SaveToString(),
					c_strEnd, item.Range.Last.SaveToString(),
					c_strRating, item.IsStarred.ToString(CultureInfo.InvariantCulture), string.Empty)
				);
		}

		public static IEnumerable<AsyncAction> DoCreateResourceLinksWork(IEnumerable<RatedRange> seqRanges, LibraryCatalog libraryCatalog, ResourceManager resourceManager)
		{
			// Catalog lookups and resource loading run off the UI thread.
			yield return AsyncActions.SwitchToThreadPool;

			// Returns null if the catalog has no entry, the resource cannot be opened, or either
			// milestone fails to load, so such ranges are silently dropped below.
			ResourceLinkInfo LoadResource(RatedRange range)
			{
				var maybeResource = libraryCatalog.GetResourceInfo(range.ResourceId, new ResourceFieldSet(ResourceField.Title));
				if (!maybeResource.HasValue)
					return null;

				var resource = resourceManager.OpenResource(range.ResourceId);
				if (resource == null)
					return null;

				var firstMilestone = resource.TryLoadMilestone(range.RangeStart);
				if (firstMilestone == null)
					return null;

				var lastMilestone = resource.TryLoadMilestone(range.RangeEnd);
				if (lastMilestone == null)
					return null;

				var resourceRange = firstMilestone.Index.CreateMilestoneRange(firstMilestone, lastMilestone);
				return new ResourceLinkInfo(resourceRange, maybeResource.Value.Title, range.Rating);
			}

			// ToList forces every LoadResource call to run now, on the thread pool; a lazy
			// sequence would instead run after the switch below.
			var listRange = seqRanges.Select(LoadResource).WhereNotNull().ToList();

			yield return AsyncActions.SwitchToSyncContext;

			ReadOnlyCollection<ResourceLink> resourceLinks = listRange.Select(range =>
			{
				ResourceDisplayArticle startSection, endSection;
				// Each link's section title is taken from the start display article at the range's
				// first milestone.
				range.ResourceRange.First.GetDisplayArticles(out startSection, out endSection);
				return ResourceLink.Create(range.ResourceRange, range.Title, startSection.Title, range.Rating);
			}).ToReadOnlyCollection();

			yield return AsyncActions.Return(resourceLinks);
		}
	}
}
