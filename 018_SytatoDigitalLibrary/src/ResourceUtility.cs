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
		public static IEnumerable<ResourceTextRange> CreateTextRangesFromReference(Resource resource, DataTypeReference reference)
		{
			return ResourceMilestoneUtility.FindMilestones(resource, reference, WorkState.None).Select(x => x.TextRange).Where(x => x != null);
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
