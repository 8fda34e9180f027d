/*
 * Typed client for a JSON notes web service. Each call builds a request relative to the base URI,
 * sends a JSON body by POST and returns a wrapper whose OK property carries the payload.
 * NotesSubmitErrorDetails describes the details that come with a "notesSubmitError" error.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V1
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
			// Unlike the fetch, the create request also turns on content compression before the
			// JSON body is attached.
			var request = this.CreateRequest<CreateNotesItemsResponse>("items")
				.WithPostMethod()
				.WithContentCompression()
				.WithJsonContent(createNotesItemsRequest);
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
	}

	public sealed class NotesSubmitErrorDetails
	{
		public const string ErrorCode = "notesSubmitError";

		/// <summary>
		/// Left out of the JSON when null.
		/// </summary>
		[JsonProperty("missing", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<NotesItemRevisionId> MissingNotesItemRevisions { get; set; }
	}
}
