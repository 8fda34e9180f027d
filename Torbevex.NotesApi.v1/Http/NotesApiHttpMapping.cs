using System.Net;
using System.Net.Http;
using Facility.Core.Http;

namespace Torbevex.NotesApi.v1.Http
{
	/// <summary>
	/// The HTTP mapping of the notes API: every method is a POST of its request DTO to its path, answered with 200 and
	/// the response DTO. HttpClientNotesApi and NotesApiHttpHandler both use it.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public static class NotesApiHttpMapping
	{
		public static readonly HttpMethodMapping<GetNotesRequestDto, GetNotesResponseDto> GetNotesMapping = new HttpMethodMapping<GetNotesRequestDto, GetNotesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notes/get",
			RequestBodyType = typeof(GetNotesRequestDto),
			ResponseMappings = { new HttpResponseMapping<GetNotesResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(GetNotesResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<FindNotesRequestDto, FindNotesResponseDto> FindNotesMapping = new HttpMethodMapping<FindNotesRequestDto, FindNotesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notes/find",
			RequestBodyType = typeof(FindNotesRequestDto),
			ResponseMappings = { new HttpResponseMapping<FindNotesResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(FindNotesResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<CreateNotesRequestDto, CreateNotesResponseDto> CreateNotesMapping = new HttpMethodMapping<CreateNotesRequestDto, CreateNotesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notes/create",
			RequestBodyType = typeof(CreateNotesRequestDto),
			ResponseMappings = { new HttpResponseMapping<CreateNotesResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(CreateNotesResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<EditNotesRequestDto, EditNotesResponseDto> EditNotesMapping = new HttpMethodMapping<EditNotesRequestDto, EditNotesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notes/edit",
			RequestBodyType = typeof(EditNotesRequestDto),
			ResponseMappings = { new HttpResponseMapping<EditNotesResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(EditNotesResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<GetNotebooksRequestDto, GetNotebooksResponseDto> GetNotebooksMapping = new HttpMethodMapping<GetNotebooksRequestDto, GetNotebooksResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notebooks/get",
			RequestBodyType = typeof(GetNotebooksRequestDto),
			ResponseMappings = { new HttpResponseMapping<GetNotebooksResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(GetNotebooksResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<FindNotebooksRequestDto, FindNotebooksResponseDto> FindNotebooksMapping = new HttpMethodMapping<FindNotebooksRequestDto, FindNotebooksResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notebooks/find",
			RequestBodyType = typeof(FindNotebooksRequestDto),
			ResponseMappings = { new HttpResponseMapping<FindNotebooksResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(FindNotebooksResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<CreateNotebooksRequestDto, CreateNotebooksResponseDto> CreateNotebooksMapping = new HttpMethodMapping<CreateNotebooksRequestDto, CreateNotebooksResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notebooks/create",
			RequestBodyType = typeof(CreateNotebooksRequestDto),
			ResponseMappings = { new HttpResponseMapping<CreateNotebooksResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(CreateNotebooksResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<EditNotebooksRequestDto, EditNotebooksResponseDto> EditNotebooksMapping = new HttpMethodMapping<EditNotebooksRequestDto, EditNotebooksResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notebooks/edit",
			RequestBodyType = typeof(EditNotebooksRequestDto),
			ResponseMappings = { new HttpResponseMapping<EditNotebooksResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(EditNotebooksResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<GetNotesMarkupRequestDto, GetNotesMarkupResponseDto> GetNotesMarkupMapping = new HttpMethodMapping<GetNotesMarkupRequestDto, GetNotesMarkupResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notes/markup",
			RequestBodyType = typeof(GetNotesMarkupRequestDto),
			ResponseMappings = { new HttpResponseMapping<GetNotesMarkupResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(GetNotesMarkupResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<GetNoteStyleStatusesRequestDto, GetNoteStyleStatusesResponseDto> GetNoteStyleStatusesMapping = new HttpMethodMapping<GetNoteStyleStatusesRequestDto, GetNoteStyleStatusesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notestyles/statuses",
			RequestBodyType = typeof(GetNoteStyleStatusesRequestDto),
			ResponseMappings = { new HttpResponseMapping<GetNoteStyleStatusesResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(GetNoteStyleStatusesResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<ChangeNoteStylesRequestDto, ChangeNoteStylesResponseDto> ChangeNoteStylesMapping = new HttpMethodMapping<ChangeNoteStylesRequestDto, ChangeNoteStylesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notestyles/change",
			RequestBodyType = typeof(ChangeNoteStylesRequestDto),
			ResponseMappings = { new HttpResponseMapping<ChangeNoteStylesResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(ChangeNoteStylesResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<AutocompleteTagsRequestDto, AutocompleteTagsResponseDto> AutocompleteTagsMapping = new HttpMethodMapping<AutocompleteTagsRequestDto, AutocompleteTagsResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/tags/autocomplete",
			RequestBodyType = typeof(AutocompleteTagsRequestDto),
			ResponseMappings = { new HttpResponseMapping<AutocompleteTagsResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(AutocompleteTagsResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<GetSyncServerInfoRequestDto, GetSyncServerInfoResponseDto> GetSyncServerInfoMapping = new HttpMethodMapping<GetSyncServerInfoRequestDto, GetSyncServerInfoResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/sync/info",
			RequestBodyType = typeof(GetSyncServerInfoRequestDto),
			ResponseMappings = { new HttpResponseMapping<GetSyncServerInfoResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(GetSyncServerInfoResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<CreateSyncItemsRequestDto, CreateSyncItemsResponseDto> CreateSyncItemsMapping = new HttpMethodMapping<CreateSyncItemsRequestDto, CreateSyncItemsResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/sync/items/create",
			RequestBodyType = typeof(CreateSyncItemsRequestDto),
			ResponseMappings = { new HttpResponseMapping<CreateSyncItemsResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(CreateSyncItemsResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<GetSyncItemsRequestDto, GetSyncItemsResponseDto> GetSyncItemsMapping = new HttpMethodMapping<GetSyncItemsRequestDto, GetSyncItemsResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/sync/items/get",
			RequestBodyType = typeof(GetSyncItemsRequestDto),
			ResponseMappings = { new HttpResponseMapping<GetSyncItemsResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(GetSyncItemsResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<SyncUpRequestDto, SyncUpResponseDto> SyncUpMapping = new HttpMethodMapping<SyncUpRequestDto, SyncUpResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/sync/up",
			RequestBodyType = typeof(SyncUpRequestDto),
			ResponseMappings = { new HttpResponseMapping<SyncUpResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(SyncUpResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<SyncDownRequestDto, SyncDownResponseDto> SyncDownMapping = new HttpMethodMapping<SyncDownRequestDto, SyncDownResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/sync/down",
			RequestBodyType = typeof(SyncDownRequestDto),
			ResponseMappings = { new HttpResponseMapping<SyncDownResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(SyncDownResponseDto) }.Build() },
		}.Build();
	}
}
