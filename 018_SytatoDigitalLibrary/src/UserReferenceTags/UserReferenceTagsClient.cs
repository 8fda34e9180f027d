/*
 * Wraps a remote user-tagging web service for the library, converting between UserReferenceTag
 * objects and the service's DTOs. Every service call catches WebServiceException and logs it as a
 * warning, so failures show up as null tags, empty or partial collections, or silently finished
 * deletes rather than exceptions. The list methods page through results by offset and limit until
 * the server stops reporting partial results. Each tag DTO is turned back into a tag by opening
 * its resource through the ResourceManager. Tag counts are checked against the LibraryCatalog so
 * that hidden or unknown resources are dropped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Lorvinix.UserTaggingServices.Client;
using Lorvinix.UserTaggingServices.Client.Dtos;

namespace Sytato.DigitalLibrary.UserReferenceTags
{
	public sealed class UserReferenceTagsClient
	{
		public static readonly string CommerceId = "FEATURE:USER-TAGGING";

		private static readonly Logger Log = LogManager.GetLogger("UserReferenceTagsClient");

		private readonly UserTaggingClient m_client;

		private readonly ResourceManager m_resourceManager;

		private readonly LibraryCatalog m_libraryCatalog;

		public UserReferenceTagsClient(
			[NotNull] WebServiceRequestSettings requestSettings,
			[NotNull] ResourceManager resourceManager,
			[NotNull] LibraryCatalog libraryCatalog)
		{
			if (requestSettings == null)
			{
				throw new ArgumentNullException("requestSettings");
			}

			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}

			if (libraryCatalog == null)
			{
				throw new ArgumentNullException("libraryCatalog");
			}

			// Ignoring extra properties lets responses that carry fields not declared on the DTOs
			// still deserialize.
			var settings = new JsonWebServiceClientSettings
			{
				JsonInputSettings = new JsonInputSettings { IgnoresExtraProperties = true },
				RequestSettings = requestSettings
			};

			// The service endpoint is read from configuration under the "UserTaggingServiceUri"
			// key rather than being passed in.
			m_client = new UserTaggingClient(ServiceEndpointUtility.GetConfigurationUri("UserTaggingServiceUri"), settings);
			m_resourceManager = resourceManager;
			m_libraryCatalog = libraryCatalog;
		}

		/// <summary>
		/// The task's result is the created tag, built from the server-assigned id plus the
		/// caller's own reference and text range. It is null when the call threw, when there was no
		/// OK body, or when the returned id was null or empty.
		/// </summary>
		[NotNull]
		public async Task<UserReferenceTag> CreateTagAsync([NotNull] UserReferenceTag tag)
		{
			if (tag == null)
			{
				throw new ArgumentNullException("tag");
			}
			
			UserTaggingClient.CreateTagResponse response = null;
			try
			{
				response = await m_client.CreateTagAsync(ConvertToCreateTagDto(tag)).ConfigureAwait(false);
			}
			catch (WebServiceException e)
			{
				Log.Warn(e.Message);
			}

			UserReferenceTag createdTag = null;
			// A null response here means a WebServiceException was already caught and logged, so
			// only non-null, non-OK responses go to LogResponse.
			if (response != null && response.OK != null)
			{
				if (StringUtility.IsNullOrEmpty(response.OK.TagId))
				{
					Log.Warn("Invalid tagId.");
				}
				else
				{
					createdTag = new UserReferenceTag(response.OK.TagId, tag.Reference, tag.TextRange);
				}	
			}
			else if (response != null)
			{
				LogResponse(response, "CreateTagAsync");
			}

			return createdTag;
		}

		/// <summary>
		/// Only a NoContent response counts as success; any other response is logged, and the
		/// caller cannot tell from the completed task whether the delete happened.
		/// </summary>
		[NotNull]
		public async Task DeleteTagAsync([NotNull] string tagId)
		{
			if (tagId == null)
			{
				throw new ArgumentNullException("tagId");
			}

			UserTaggingClient.DeleteTagReponse response = null;
			try
			{
				response = await m_client.DeleteTagAsync(tagId).ConfigureAwait(false);
			}
			catch (WebServiceException e)
			{
				Log.Warn(e.Message);
			}

			if (response != null && !response.NoContent)
			{
				LogResponse(response, "DeleteTagAsync");
			}
		}

		/// <summary>
		/// Sends all ids in one batch request wrapped in a TagIdsDto; results are handled the same
		/// way as for a single delete.
		/// </summary>
		[NotNull]
		public async Task DeleteTagsAsync([NotNull] ReadOnlyCollection<string> tagIds)
		{
			if (tagIds == null)
			{
				throw new ArgumentNullException("tagIds");
			}

			UserTaggingClient.DeleteTagReponse response = null;
			try
			{
				response = await m_client.DeleteTagsAsync(new TagIdsDto { TagIds = tagIds }).ConfigureAwait(false);
			}
			catch (WebServiceException e)
			{
				Log.Warn(e.Message);
			}

			if (response != null && !response.NoContent)
			{
				LogResponse(response, "DeleteTagsAsync");
			}
		}

		[NotNull, ItemCanBeNull]
		public async Task<UserReferenceTag> GetTagAsync([NotNull] string tagId, [NotNull] string resourceId)
		{
			if (tagId == null)
			{
				throw new ArgumentNullException("tagId");
			}

			if (resourceId == null)
			{
				throw new ArgumentNullException("resourceId");
			}

			UserTaggingClient.GetTagResponse response = null;
			try
			{
				response = await m_client.GetTagAsync(tagId).ConfigureAwait(false);
			}
			catch (WebServiceException e)
			{
				Log.Warn(e.Message);
			}

			UserReferenceTag tag = null;
			if (response != null && response.OK != null)
			{
				// The opened resource only decides whether a tag is returned. The conversion opens
				// the resource named in the tag DTO, not resourceId.
				var resource = m_resourceManager.OpenResource(resourceId);
				if (resource != null)
				{
					tag = ConvertToUserReferenceTag(response.OK, m_resourceManager);
				}
			}
			else if (response != null)
			{
				LogResponse(response, "GetTagAsync");
			}

			return tag;
		}

		/// <summary>
		/// Collects tags page by page. Tags whose DTOs fail conversion are left out, so the
		/// collection can hold fewer items than the server returned.
		/// </summary>
		[NotNull, ItemNotNull]
		public async Task<ReadOnlyCollection<UserReferenceTag>> GetTagsAsync(
			[NotNull] string resourceId,
			[NotNull] string resourceVersion,
			[CanBeNull] int? indexedOffset = null,
			[CanBeNull] int? indexedLength = null,
			[CanBeNull] string reference = null,
			[CanBeNull] int? resultOffset = null,
			[CanBeNull] int? resultLimit = null)
		{
			if (resourceId == null)
			{
				throw new ArgumentNullException("resourceId");
			}

			if (resourceVersion == null)
			{
				throw new ArgumentNullException("resourceVersion");
			}

			var tags = new List<UserReferenceTag>();
			var hasMoreResults = true;
			// With no offset or limit given, paging starts at 0 and the limit is effectively
			// unbounded.
			var currentOffset = resultOffset ?? 0;
			int? lastCount = null;
			var currentLimit = resultLimit ?? Int32.MaxValue;

			// The loop stops when the server reports no more results, when the limit is used up,
			// or when the last page returned nothing. lastCount holds the offset before the
			// previous page, so it equals currentOffset only after an empty page. Example: a
			// partial page of 50 at offset 0 sets lastCount to 0 and currentOffset to 50; an empty
			// partial page then sets lastCount to 50 while the offset stays at 50, which ends the
			// loop.
			while(hasMoreResults && currentLimit > 0 && !(lastCount.HasValue && lastCount.Value == currentOffset))
			{
				UserTaggingClient.GetTagsResponse response = null;
				try
				{
					response = await m_client.GetTagsAsync(resourceId, resourceVersion, indexedOffset, indexedLength, reference, currentOffset, currentLimit).ConfigureAwait(false);
				}
				catch (WebServiceException e)
				{
					Log.Warn(e.Message);
				}
	
				if (response != null && response.OK != null && response.OK.Tags != null)
				{
					tags.AddRange(response.OK.Tags.Select(x => ConvertToUserReferenceTag(x, m_resourceManager)).WhereNotNull());
					hasMoreResults = response.OK.Partial;
					lastCount = currentOffset;
					// The offset and limit advance by the raw page size, not by the number of tags
					// that converted, so dropped DTOs are not fetched again.
					currentOffset += response.OK.Tags.Count;
					// Example: with resultLimit 10 and a page of 10 items, currentLimit drops to 0
					// and the loop stops even if the page was partial.
					currentLimit -= response.OK.Tags.Count;
				}
				else
				{
					if (response != null)
					{
						LogResponse(response, "GetTagsAsync");
					}
					// Any failure ends paging, and the pages already gathered are still returned.
					hasMoreResults = false;
				}
			}

			return EnumerableUtility.ToReadOnlyCollection(tags);
		}

		[NotNull]
		public async Task<UserReferenceTagCountCollection> GetTagCountsAsync(
			[NotNull] string reference,
			[CanBeNull] ISet<string> resourceIds = null,
			[CanBeNull] int? resultOffset = null,
			[CanBeNull] int? resultLimit = null)
		{
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}
			
			var tagCounts = new List<UserReferenceTagCount>();
			var hasMoreResults = true;
			var currentOffset = resultOffset ?? 0;
			int? lastCount = null;
			var currentLimit = resultLimit ?? Int32.MaxValue;

			while(hasMoreResults && currentLimit > 0 && !(lastCount.HasValue && lastCount.Value == currentOffset))
			{
				UserTaggingClient.GetTagCountsResponse response = null;
				try
				{
					response = await m_client.GetTagCountsAsync(reference, resourceIds, currentOffset, currentLimit).ConfigureAwait(false);
				}
				catch (WebServiceException e)
				{
					Log.Warn(e.Message);
				}
	
				if (response != null && response.OK != null && response.OK.TagCounts != null)
				{
					var tagCountCollection = response.OK;
					tagCounts.AddRange(tagCountCollection.TagCounts.Select(x => new UserReferenceTagCount(x.ResourceId, x.Count)));
					hasMoreResults = response.OK.Partial;
					lastCount = currentOffset;
					currentOffset += response.OK.TagCounts.Count;
					currentLimit -= response.OK.TagCounts.Count;
				}
				else
				{
					if (response != null)
					{
						LogResponse(response, "GetTagCountsAsync");
					}
					hasMoreResults = false;
				}
			}

			var filteredTagCounts = FilterResources(EnumerableUtility.ToReadOnlyCollection(tagCounts), m_libraryCatalog);
			// The total is summed after filtering. With counts A:3 and B:2 where B is hidden, the
			// collection holds only A and the total is 3.
			var totalCount = filteredTagCounts.Sum(tagCount => tagCount.Count);
			
			return new UserReferenceTagCountCollection(EnumerableUtility.ToReadOnlyCollection(filteredTagCounts), totalCount);
		}

		
		/// <summary>
		/// Keeps a count only if the catalog returns its resource with fields and not marked
		/// hidden. Resources the catalog does not return are dropped, and the original order is
		/// kept.
		/// </summary>
		private static ReadOnlyCollection<UserReferenceTagCount> FilterResources(
			ReadOnlyCollection<UserReferenceTagCount> tagCounts,
			LibraryCatalog libraryCatalog)
		{
			var resourceFieldSet = new ResourceFieldSet(ResourceField.ResourceId, ResourceField.IsHidden);
			var resourceInfos =
				libraryCatalog.GetResourceInfos(tagCounts.Select(x => x.ResourceId), resourceFieldSet)
					.Where(x => x.HasFields && !x.IsHidden)
					.Select(x => x.ResourceId)
					.ToSet();

			return tagCounts.Where(x => resourceInfos.Contains(x.ResourceId)).ToReadOnlyCollection();
		}

		/// <summary>
		/// Returns null when the DTO has no resource id, when the resource cannot be opened, when
		/// the offset, length or reference is missing or malformed, or when the tag id is empty.
		/// Every case except an unopenable resource logs a warning.
		/// </summary>
		[CanBeNull]
		private static UserReferenceTag ConvertToUserReferenceTag([NotNull] TagDto tagDto, [NotNull] ResourceManager resourceManager)
		{
			ResourceTextRange rangeBody = null;
			DataTypeReference typeReference = null;

			Resource resource = null;
			if (StringUtility.IsNullOrEmpty(tagDto.ResourceId))
			{
				Log.Warn("Invalid tag data. Null or empty resource id.");
			}
			else
			{
				resource = resourceManager.OpenResource(tagDto.ResourceId);
			}

			UserReferenceTag tag = null;
			if (resource != null)
			{
				if (tagDto.DataTypeReference != null && tagDto.IndexedOffset != null && tagDto.IndexedLength != null)
				{
					try
					{
						// Only FormatException is caught here; any other exception from building
						// the range or loading the reference propagates to the caller.
						rangeBody = resource.CreateTextRangeFromIndexedOffset(tagDto.IndexedOffset.Value, tagDto.IndexedLength.Value);
						typeReference = DataTypeManager.Instance.LoadReference(tagDto.DataTypeReference);
					}
					catch (FormatException)
					{
						Log.Warn(StringUtility.FormatInvariant("Invalid tag data. Reference: {0}; IndexedOffset: {1}; IndexedLength: {2}",
							tagDto.DataTypeReference, tagDto.IndexedOffset, tagDto.IndexedLength));
					}
				}

				if (rangeBody == null || typeReference == null || StringUtility.IsNullOrEmpty(tagDto.TagId))
				{
					Log.Warn(StringUtility.FormatInvariant("Invalid user reference tag. Text range: {0}; Reference {1}; Tag Id: {2}",
						rangeBody == null ? "null" : rangeBody.SaveToString(), typeReference == null ? "null" : typeReference.ToString(), tagDto.TagId));
				}
				else
				{
					tag = new UserReferenceTag(tagDto.TagId, typeReference, rangeBody);
				}
			}

			return tag;
		}
		
		/// <summary>
		/// No tag id is sent because the server assigns one. The reference is stored with
		/// SaveToString, and ConvertToUserReferenceTag reads that string back with LoadReference.
		/// </summary>
		[NotNull]
		private static CreateTagDto ConvertToCreateTagDto([NotNull] UserReferenceTag tag)
		{
			return new CreateTagDto
				{
					DataTypeName = tag.Reference.DataType.Name, 
					DataTypeReference = tag.Reference.SaveToString(), 
					IndexedLength = tag.TextRange.IndexedLength,
					IndexedOffset = tag.TextRange.IndexedOffset,
					ResourceId = tag.TextRange.Resource.ResourceId,
					ResourceVersion = tag.TextRange.Resource.Version,
				};
		}

		/// <summary>
		/// Different response types are inspected by property name through reflection. Only the
		/// first matching condition is logged, in this order: BadRequest, NotFound, Unauthorized. A
		/// response with none of them set produces no log entry.
		/// </summary>
		private void LogResponse(LorvinixAuthenticationWebServiceResponse response, [CallerMemberName] string methodName = null)
		{
			// Each response passed in is expected to declare all three properties with these exact
			// types, because GetProperty calls GetValue on the lookup result without checking it.
			var badRequestResponse = GetProperty<BadRequestResponseDto>("BadRequest", response);
			var notFound = GetProperty<bool>("NotFound", response);
			var unauthorized = GetProperty<bool>("Unauthorized", response);

			if (badRequestResponse != null)
			{
				Log.Warn(badRequestResponse.Message);
			}
			else if (notFound)
			{
				Log.Warn(StringUtility.FormatInvariant("{0} returned \"Not Found\" response.", methodName ?? ""));
			}
			else if (unauthorized)
			{
				Log.Warn(StringUtility.FormatInvariant("{0} returned \"Unauthorized\" response.", methodName ?? ""));
			}
		}

		/// <summary>
		/// Looks up a public property by name whose type is exactly T. A value that is not a T,
		/// such as a null BadRequest, yields default(T), which is null for DTOs and false for
		/// flags.
		/// </summary>
		private T GetProperty<T>(string propertyName, object obj)
		{
			var property = obj.GetType().GetProperty(propertyName, typeof(T));
			var value = property.GetValue(obj);
			if (value is T)
			{
				return (T)value;
			}

			return default(T);
		}
	}
}
