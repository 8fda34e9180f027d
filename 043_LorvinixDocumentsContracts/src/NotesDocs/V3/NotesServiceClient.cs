/*
 * Typed client for the V3 notes service. It fetches and creates note revisions and reads upgrade
 * data; each request is built by the base class and answered by a wrapper whose OK property
 * carries the payload. NotesSubmitErrorDetails carries the missing revisions reported under the
 * "notesSubmitError" code.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
	public sealed class NotesServiceClient : JsonWebServiceClientBase
	{
		public NotesServiceClient(Uri baseUri, JsonWebServiceClientSettings settings)
			: base(baseUri, settings)
		{
		}

		public GetNotesItemsResponse GetNotesItems(GetNotesItemsRequest getItemsRequest, IWorkState state)
		{
			var request = this.CreateRequest<GetNotesItemsResponse>("items/get")
				.WithPostMethod()
				.WithJsonContent(getItemsRequest);
			return request.GetResponse(state);
		}

		public CreateNotesItemsResponse CreateNotesItems(CreateNotesItemsRequest createNotesItemsRequest, IWorkState state)
		{
			// Create requests also enable content compression before the JSON body is attached.
			var request = this.CreateRequest<CreateNotesItemsResponse>("items")
				.WithPostMethod()
				.WithContentCompression()
				.WithJsonContent(createNotesItemsRequest);
			return request.GetResponse(state);
		}

		public GetUpgradeDataResponse GetUpgradeData(string milestone, IWorkState state)
		{
			// Unlike the other two calls, this one sets no POST method and no body; the milestone
			// is passed to CreateRequest in an anonymous object.
			var request = this.CreateRequest<GetUpgradeDataResponse>("docs/sync/upgradedata", new
				{
					milestone
				});
			return request.GetResponse(state);
		}

		public sealed class GetNotesItemsResponse
		{
			public GetNotesItemsResult OK { get; set; }
		}

		public sealed class CreateNotesItemsResponse
		{
			public bool OK { get; set; }
		}

		public sealed class GetUpgradeDataResponse
		{
			public NotesUpgradeData OK { get; set; }
		}
	}

	public sealed class NotesSubmitErrorDetails
	{
		public const string ErrorCode = "notesSubmitError";

		[JsonProperty("missing", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<NotesItemRevisionId> MissingNotesItemRevisions { get; set; }
	}
}
