using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Helpers over the resource model.
	/// </summary>
	public static class ResourceUtility
	{
		/// <summary>
		/// Throws unless the object's resource is the expected one.
		/// </summary>
		public static void VerifyArgumentResource(Resource resource, Resource resourceExpected, string strArgName)
		{
			if (!ReferenceEquals(resource, resourceExpected))
				throw new ArgumentException("The object is from a different resource.", strArgName);
		}

		/// <summary>
		/// Gets the text ranges of the milestones that match the reference.
		/// </summary>
		public static IEnumerable<ResourceTextRange> CreateTextRangesFromReference(this Resource resource, DataTypeReference reference)
		{
			return ResourceMilestoneUtility.FindMilestones(resource, reference, WorkState.None).Select(x => x.TextRange).Where(x => x != null);
		}

		/// <summary>
		/// Gets the text ranges of the milestones that match each of the references, in order.
		/// </summary>
		public static IEnumerable<ResourceTextRange> CreateTextRangesFromReferences(Resource resource, IEnumerable<DataTypeReference> references)
		{
			return references.SelectMany(x => CreateTextRangesFromReference(resource, x));
		}

		/// <summary>
		/// As LoadMilestonesFromIndex, for an index that may be missing (null gives null); the index's
		/// milestone at each position is the one that contains it, whatever the fallback.
		/// </summary>
		public static ResourceMilestoneRange LoadMilestonesFromIndex(ResourceMilestoneIndex index, Resource resource, ResourcePosition positionStart, ResourcePosition positionEnd, ResourceMilestoneFallback fallback)
		{
			return index == null ? null : LoadMilestonesFromIndex(index, resource, positionStart, positionEnd);
		}

		/// <summary>
		/// Gets the milestones of the index from the start position to the end position (or the start
		/// alone); null if there is no start or no milestone there.
		/// </summary>
		public static ResourceMilestoneRange LoadMilestonesFromIndex(ResourceMilestoneIndex index, Resource resource, ResourcePosition positionStart, ResourcePosition positionEnd)
		{
			VerifyArgumentResource(index.Resource, resource, "index");
			if (positionStart == null || !resource.SupportsTextRanges)
				return null;
			ResourceMilestone msFirst = index.GetMilestoneAtPosition(positionStart);
			ResourceMilestone msLast = positionEnd != null ? index.GetMilestoneAtPosition(positionEnd) : msFirst;
			return msFirst == null || msLast == null ? null : index.CreateMilestoneRange(msFirst, msLast);
		}

		/// <summary>
		/// Loads a saved position, or returns null if it is malformed, from another resource or from
		/// another version of this one.
		/// </summary>
		public static ResourcePosition TryLoadPosition(Resource resource, string strSaved)
		{
			try
			{
				return resource.LoadPosition(strSaved);
			}
			catch (FormatException)
			{
				return null;
			}
			catch (ResourceVersionException)
			{
				return null;
			}
		}

		/// <summary>
		/// Loads a saved text range, or returns null if it is malformed, from another resource or from
		/// another version of this one.
		/// </summary>
		public static ResourceTextRange TryLoadTextRange(Resource resource, string strSaved)
		{
			try
			{
				return resource.LoadTextRange(strSaved);
			}
			catch (FormatException)
			{
				return null;
			}
			catch (ResourceVersionException)
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the text that a contents entry covers: from its position up to the position of the entry
		/// that follows it in reading order (its next sibling, or the next sibling of the nearest ancestor
		/// that has one); null if the resource has no text ranges or no entry follows.
		/// </summary>
		public static ResourceTextRange CreateTextRangeFromContentsEntry(ResourceContentsEntry entry)
		{
			Resource resource = entry.Resource;
			int? nStart = entry.Position == null ? null : entry.Position.IndexedOffset;
			if (!resource.SupportsTextRanges || nStart == null)
				return null;
			for (ResourceContentsEntry current = entry; current.Parent != null; current = current.Parent)
			{
				var siblings = current.Parent.Children;
				int nIndex = siblings.IndexOf(current);
				if (nIndex >= 0 && nIndex + 1 < siblings.Count)
				{
					int? nEnd = siblings[nIndex + 1].Position == null ? null : siblings[nIndex + 1].Position.IndexedOffset;
					return nEnd == null || nEnd.Value < nStart.Value ? null : resource.CreateTextRangeFromIndexedOffset(nStart.Value, nEnd.Value - nStart.Value);
				}
			}
			return null;
		}

		/// <summary>
		/// Gets a short title for a resource that has no abbreviated title: a title of at most
		/// <see cref="c_nMaxSimulatedAbbreviatedTitleLength"/> characters is kept; a longer one gives the initials
		/// of its capitalized words ("English Standard Version" gives "ESV"), or its first word when fewer than two
		/// words are capitalized.
		/// </summary>
		public static string SimulateAbbreviatedTitleIfNecessary(string strTitle)
		{
			if (strTitle == null || strTitle.Length <= c_nMaxSimulatedAbbreviatedTitleLength)
				return strTitle;

			string[] astrWords = strTitle.Split(new[] { ' ', '\t', ',', ':', ';' }, StringSplitOptions.RemoveEmptyEntries);
			string strInitials = new string(astrWords.Where(x => char.IsUpper(x[0]) || char.IsDigit(x[0])).Select(x => x[0]).ToArray());
			return strInitials.Length >= 2 ? strInitials : astrWords[0];
		}

		const int c_nMaxSimulatedAbbreviatedTitleLength = 12;

		/// <summary>
		/// Orders headword results best first: the headword equal to the query (case folded), then
		/// those that start with it, then the rest; otherwise in their given order.
		/// </summary>
		public static IEnumerable<ResourceMilestoneQueryResult> OrderByBestMatch(IEnumerable<ResourceMilestoneQueryResult> seqResults, string strQuery, LanguageName language)
		{
			string strFolded = StringUtility.FoldCase(strQuery);
			return seqResults.OrderBy(x => GetMatchRank(StringUtility.FoldCase(x.Headword ?? ""), strFolded));
		}

		private static int GetMatchRank(string strFoldedHeadword, string strFoldedQuery)
		{
			if (strFoldedHeadword == strFoldedQuery)
				return 0;
			return strFoldedHeadword.StartsWith(strFoldedQuery, StringComparison.Ordinal) ? 1 : 2;
		}
	}

	/// <summary>
	/// A resource could not be read (a damaged file, a missing licence, …).
	/// </summary>
	[Serializable]
	public sealed class ResourceFailureException : Exception
	{
		public ResourceFailureException(string strMessage)
			: base(strMessage)
		{
		}

		public ResourceFailureException(string strMessage, Exception innerException)
			: base(strMessage, innerException)
		{
		}

		public ResourceFailureException(string strResourceId, string strFile, string strMessage)
			: this(strResourceId, strFile, strMessage, null)
		{
		}

		public ResourceFailureException(string strResourceId, string strFile, Exception innerException)
			: this(strResourceId, strFile, innerException.Message, innerException)
		{
		}

		/// <summary>
		/// A failure of the specified resource (empty if not yet known) reading the specified file (empty if none).
		/// </summary>
		public ResourceFailureException(string strResourceId, string strFile, string strMessage, Exception innerException)
			: base(strMessage, innerException)
		{
			ResourceId = strResourceId;
			File = strFile;
		}

		public string ResourceId { get; }

		public string File { get; }

		private ResourceFailureException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// A resource whose content goes into the library index.
	/// </summary>
	public interface IIndexable
	{
		void IndexContent(Sytato.SearchEngine.IIndexer indexer, ResourceManager resourceManager, ReverseInterlinearManager reverseInterlinearManager,
			LibraryCatalog libraryCatalog, IWorkState state);
	}
}
