/*
 * Answers a sermon search off the calling thread. It walks every stored sermon document and drops
 * those failing the id set or the title query before loading them. The rest are loaded and checked
 * for the template flag and the key-passage books. With a date range, each kept document becomes
 * one result per occasion inside it. Results are then sorted, optionally reversed and cut to the
 * limit. Facet terms are counted from the `documents` list, which holds every kept document and
 * ignores the limit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Documents.Sermon.Dtos;
using Sytato.Utility;
using Lorvinix.SermonWriterApi;
using TitleUtility = Sytato.Globalization.UserTitleUtility;
using SermonDocumentDto = Lorvinix.SermonWriterApi.Client.Dtos.SermonDocumentDto;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	public sealed partial class SermonDocumentService
	{
		/// <summary>
		/// The sermons the request asks for: those whose title matches the query (every word of it), among the ids given,
		/// templates or not as asked, within the facet filters (key passages: the Bible books their reference tags name);
		/// with a date range, one result per occasion in it. Sorted by "title" or "date" (occasion date), "desc" reversing,
		/// and cut to the limit; the facets asked for are counted over all the matching sermons.
		/// </summary>
		private Task<GetSermonDocumentsResponseDto> DoGetSermonDocuments(GetSermonDocumentsRequestDto request, CancellationToken cancellationToken)
		{
			// The token cancels the task before it starts; once running, cancellation is seen at
			// the top of each document's loop pass.
			return Task.Run(() => GetSermonDocumentsCore(request, cancellationToken), cancellationToken);
		}

		private GetSermonDocumentsResponseDto GetSermonDocumentsCore(GetSermonDocumentsRequestDto request, CancellationToken cancellationToken)
		{
			// The query is normalized once here, and each title is normalized the same way, so the
			// match compares both in one form.
			string normalizedQuery = string.IsNullOrWhiteSpace(request.Query) ? null : TitleUtility.NormalizeTitle(request.Query);
			// A null id list means no id filter, but an empty list matches no document.
			HashSet<string> documentIds = request.DocumentIds == null ? null : new HashSet<string>(request.DocumentIds);
			HashSet<int> keyPassageBooks = GetFilterBooks(request.Filters, SermonDocumentFacetField.KeyPassages);

			var infos = new List<SermonDocumentInfoDto>();
			var documents = new List<SermonDocumentDto>();
			foreach (DocumentInfo info in m_documentManager.GetDocuments(SermonDocument.DocumentKind))
			{
				cancellationToken.ThrowIfCancellationRequested();
				if (documentIds != null && !documentIds.Contains(info.DocumentId))
					continue;
				if (normalizedQuery != null && !TitleUtility.TitleMatchesFilter(TitleUtility.NormalizeTitle(info.Title), normalizedQuery, CultureInfo.CurrentCulture))
					continue;

				SermonDocumentDto document = m_sermonManager.LoadDocumentDto(new LoadDocumentSettings { DocumentId = info.DocumentId, Title = info.Title, IncludeContentBlocks = request.IncludeBlockContent });
				// A document without content or info counts as a non-template.
				bool isTemplate = document.Content?.Info?.IsTemplate ?? false;
				if ((request.ExcludeTemplates && isTemplate) || (request.ExcludeNonTemplates && !isTemplate))
					continue;
				if (keyPassageBooks != null && !GetKeyPassageBooks(document).Overlaps(keyPassageBooks))
					continue;

				string externalId = DocumentSyncUtility.ConvertDocumentIdToGuid(info.DocumentId).ToLowerNoDashString();
				// Documents without occasions get an empty list so that `Count` below is safe.
				var occasions = document.Content?.Info?.Occasions ?? new Lorvinix.SermonWriterApi.Client.Sync.Dtos.OccasionInfoDto[0].AsReadOnly();
				if (request.StartDate == null && request.EndDate == null)
				{
					infos.Add(new SermonDocumentInfoDto { ExternalId = externalId, Document = document });
				}
				else
				{
					bool any = false;
					for (int index = 0; index < occasions.Count; index++)
					{
						DateTime? date = occasions[index].Date;
						// Both ends of the range are inclusive and either may be open. Occasions
						// without a date never match a range.
						if (date == null || (request.StartDate != null && date < request.StartDate) || (request.EndDate != null && date > request.EndDate))
							continue;
						any = true;
						infos.Add(new SermonDocumentInfoDto
						{
							ExternalId = externalId,
							Document = document,
							OccasionDate = date,
							OccasionVenue = occasions[index].Venue,
							OccasionService = occasions[index].Service,
							OccasionIndex = index,
						});
						// Keeps only the first occasion in the range. For example, with three
						// occasions of which the second and third fall in the range, only
						// OccasionIndex 1 is added.
						if (request.UniqueDocumentsOnly)
							break;
					}
					// A document with no occasion in the range is left out of both the results and
					// the facet counts.
					if (!any)
						continue;
				}
				documents.Add(document);
			}

			// With neither field named, the order is the order the documents were enumerated in.
			IEnumerable<SermonDocumentInfoDto> sorted = infos;
			string sortField = request.Sort?.Field;
			if (string.Equals(sortField, "title", StringComparison.OrdinalIgnoreCase))
				sorted = infos.OrderBy(x => x.Document.Title, StringComparer.CurrentCultureIgnoreCase);
			else if (string.Equals(sortField, "date", StringComparison.OrdinalIgnoreCase))
				sorted = infos.OrderBy(x => x.OccasionDate);
			if (string.Equals(request.Sort?.Order, "desc", StringComparison.OrdinalIgnoreCase))
				sorted = sorted.Reverse();
			// The limit is applied after any reversal, so "desc" with a limit of 5 keeps the last
			// five in ascending order.
			if (request.Limit != null)
				sorted = sorted.Take(request.Limit.Value);

			string normalizedFacetFindText = string.IsNullOrWhiteSpace(request.FacetFindText) ? null : TitleUtility.NormalizeTitle(request.FacetFindText);
			var facets = new List<SermonDocumentFacet>();
			foreach (SermonDocumentFacetRequest facetRequest in request.FacetRequests.EmptyIfNull())
			{
				IReadOnlyList<SermonDocumentFacetTerm> terms = GetKeyPassagesFacetTerms(documents, normalizedFacetFindText);
				// A null TermLimit keeps every term. With 12 terms and a limit of 10, the facet
				// gets 10 terms and More is true.
				int limit = facetRequest.TermLimit ?? int.MaxValue;
				facets.Add(new SermonDocumentFacet
				{
					Field = facetRequest.Field,
					Label = OurResources.SermonDocumentFacetKeyPassages,
					Terms = terms.Take(limit).ToList(),
					More = terms.Count > limit,
				});
			}

			return new GetSermonDocumentsResponseDto { Sermons = sorted.ToList(), Facets = facets };
		}

		/// <summary>
		/// The canonical numbers of the Bible books the filter values of the field name (saved references); null without such a filter.
		/// </summary>
		private static HashSet<int> GetFilterBooks(IReadOnlyList<SermonDocumentFacetFilter> filters, SermonDocumentFacetField field)
		{
			var values = filters.EmptyIfNull().Where(x => x.Field == field).SelectMany(x => x.Values.EmptyIfNull()).ToList();
			// Filters for other fields are ignored. If values exist but none loads as a Bible
			// reference, the empty set that results makes every document fail the overlap test.
			if (values.Count == 0)
				return null;
			// A reference that spans books adds every book in its span, not just its first.
			return new HashSet<int>(values.Select(DataTypeUtility.TryLoadReference).OfType<BibleReference>()
				.SelectMany(x => BibleReferenceUtility.EnumerateBooks(x.StartPoint, x.EndPoint)).Select(x => x.StartPoint.Book.CanonicalNumber));
		}

		private static HashSet<int> GetKeyPassageBooks(SermonDocumentDto document)
		{
			// A document with no reference tags yields an empty set, so it fails any key-passage
			// filter.
			var referenceTags = document.Content?.Info?.TagsInfo?.ReferenceTags;
			return new HashSet<int>(referenceTags.EmptyIfNull().Select(x => DataTypeUtility.TryLoadReference(x.Raw)).OfType<BibleReference>()
				.SelectMany(x => BibleReferenceUtility.EnumerateBooks(x.StartPoint, x.EndPoint)).Select(x => x.StartPoint.Book.CanonicalNumber));
		}
	}
}
