/*
 * Wraps a reading-plans JSON web service. Each public method names a relative route and packs its
 * parameters into an anonymous object for the inherited CreateRequest, which may switch the HTTP
 * method and attach a JSON body before GetResponse returns a typed response class. Plan and
 * session reads first pass their three include-field flags through GetPathWithIncludeQueryString,
 * which appends them to the route as a query string. Session and schedule routes format the id
 * with ToUriGuid and the date with ToUriDate. OnRequestCreated adds an auth-version header to the
 * requests it is given.
 */
using System;
using System.Globalization;
using System.Net;
using Sytato.Utility;
using Sytato.Utility.Net;
using Sytato.Utility.Json.Web;
using Lorvinix.Documents.ReadingPlans.Contracts;

namespace Lorvinix.Documents.ReadingPlans.Client
{
	public partial class ReadingPlansClient : JsonWebServiceClientBase
	{
		/// <summary>
		/// The quoted hyphens are literal, so the output is a four-digit year, two-digit month and
		/// two-digit day joined by '-', with the time of day dropped.
		/// </summary>
		const string c_dateOnlyFormat = "yyyy'-'MM'-'dd";

		/// <summary>
		/// Takes the base address from the application's default settings; the other constructor
		/// lets a caller supply it instead.
		/// </summary>
		public ReadingPlansClient( JsonWebServiceClientSettings clientSettings )
		: base( Properties.Settings.Default.BaseUri, clientSettings )
		{
		}

		public ReadingPlansClient( Uri baseUri, JsonWebServiceClientSettings clientSettings )
		: base( baseUri, clientSettings )
		{
		}

		public GetReadingPlansResponse GetReadingPlans(
			int? offset = null,
			int? limit = null,
			bool? showStatus = null,
			int? sessionsOffset = null,
			int? sessionsLimit = null,
			bool? skipReadSessions = null,
			bool? noLibApi = null,
			string groupId = null,
			ReferenceFieldsDto? refInclude = null,
			NonReferenceFieldsDto? contentsEntryInclude = null,
			NonReferenceFieldsDto? displayArticleInclude = null,
			ReferenceStyleDto? refStyle = null,
			string refCulture = null)
		{
			// The three include flags are folded into the path here rather than passed in the
			// anonymous object below, so with no flags set the path stays plain "plans".
			string path = GetPathWithIncludeQueryString("plans", refInclude, contentsEntryInclude, displayArticleInclude);

			// Null-valued properties are still present on the anonymous object, while refInclude
			// and the other include flags are left out because they are already in the path.
			return CreateRequest<GetReadingPlansResponse>( path,
				new
				{
					offset,
					limit,
					showStatus,
					sessionsOffset,
					sessionsLimit,
					skipReadSessions,
					noLibApi,
					groupId,
					refStyle,
					refCulture
				} ).GetResponse();
		}

		public GetReadingPlanResponse GetReadingPlan(
			Guid id,
			bool? showStatus = null,
			int? sessionsOffset = null,
			int? sessionsLimit = null,
			bool? skipReadSessions = null,
			bool? noLibApi = null,
			ReferenceFieldsDto? refInclude = null,
			NonReferenceFieldsDto? contentsEntryInclude = null,
			NonReferenceFieldsDto? displayArticleInclude = null,
			ReferenceStyleDto? refStyle = null,
			string refCulture = null)
		{
			// Unlike the session and schedule calls, the id is passed as a raw Guid rather than
			// through ToUriGuid.
			string path = GetPathWithIncludeQueryString("plans/{id}", refInclude, contentsEntryInclude, displayArticleInclude);

			return CreateRequest<GetReadingPlanResponse>( path,
				new
				{
					id,
					showStatus,
					sessionsOffset,
					sessionsLimit,
					skipReadSessions,
					noLibApi,
					refStyle,
					refCulture
				} ).GetResponse();
		}

		public GetReadingPlanSessionsResponse GetReadingPlanSessions(
			Guid id,
			int? offset = null,
			int? limit = null,
			bool? skipReadSessions = null,
			bool? noLibApi = null,
			ReferenceFieldsDto? refInclude = null,
			NonReferenceFieldsDto? contentsEntryInclude = null,
			NonReferenceFieldsDto? displayArticleInclude = null,
			ReferenceStyleDto? refStyle = null,
			string refCulture = null)
		{
			string path = GetPathWithIncludeQueryString("plans/{id}/sessions", refInclude, contentsEntryInclude, displayArticleInclude);

			return CreateRequest<GetReadingPlanSessionsResponse>( path,
				new
				{
					id,
					offset,
					limit,
					skipReadSessions,
					noLibApi,
					refStyle,
					refCulture
				} ).GetResponse();
		}

		/// <summary>
		/// Shares its response type and parameter set with GetReadingPlanUserStatuses, and the two
		/// differ only in route. Here limit and offset default to 10 and 0 instead of being
		/// nullable, so they always carry a value.
		/// </summary>
		public GetReadingPlanSessionsBehindResponse GetReadingPlanStatusSummary(
			Guid id,
			DateTime today,
			int limit = 10,
			int offset = 0)
		{
			return CreateRequest<GetReadingPlanSessionsBehindResponse>( "plans/{id}/statussummary",
				new
				{
					id,
					today,
					limit,
					offset
				} ).GetResponse();
		}

		public GetReadingPlanSessionsBehindResponse GetReadingPlanUserStatuses(
			Guid id,
			DateTime today,
			int limit = 10,
			int offset = 0 )
		{
			return CreateRequest<GetReadingPlanSessionsBehindResponse>( "plans/{id}/statuses", new { id, today, limit, offset } ).GetResponse();
		}

		public CreateReadingPlanResponse CreateReadingPlan(CreateReadingPlanRequestDto plan)
		{
			// POSTs the DTO serialized as JSON to the plans collection; no id appears in the route
			// because the plan does not exist yet.
			return CreateRequest<CreateReadingPlanResponse>( "plans" )
				.WithPostMethod()
				.WithJsonContent( plan )
				.GetResponse();
		}

		public DeleteReadingPlanResponse DeleteReadingPlan(Guid id)
		{
			return CreateRequest<DeleteReadingPlanResponse>( "plans/{id}", new { id } )
				.WithDeleteMethod()
				.GetResponse();
		}

		public ChangeResourceToReadResponse ChangeResourceToRead(Guid id, ReadingPlanResourceDto resource)
		{
			// PUT sends the resource DTO as the body, and the id is the raw Guid rather than the
			// ToUriGuid form.
			return CreateRequest<ChangeResourceToReadResponse>( "plans/{id}/resource", new { id } )
				.WithPutMethod()
				.WithJsonContent(resource)
				.GetResponse();
		}


		/// <summary>
		/// Sets a session's read state from the body with PUT, whereas MarkSessionRead and
		/// MarkSessionUnread below fix the state by route and send no body.
		/// </summary>
		public MarkSessionResponse MarkSession(Guid id, DateTime date, MarkSessionRequestDto session)
		{
			return CreateRequest<MarkSessionResponse>(
				"plans/{id}/sessions/{date}/isRead",
				new { id = ToUriGuid(id), date = ToUriDate(date) } )
				.WithPutMethod()
				.WithJsonContent( session )
				.GetResponse();
		}

		public MarkSessionResponse MarkSessionRead(Guid id, DateTime date)
		{
			return CreateRequest<MarkSessionResponse>(
				"plans/{id}/sessions/{date}/read",
				new { id = ToUriGuid(id), date = ToUriDate(date) } )
				.WithPostMethod()
				.GetResponse();
		}


		public MarkSessionResponse MarkSessionUnread(Guid id, DateTime date)
		{
			return CreateRequest<MarkSessionResponse>(
				"plans/{id}/sessions/{date}/unread",
				new { id = ToUriGuid(id), date = ToUriDate(date) } )
				.WithPostMethod()
				.GetResponse();
		}

		public CatchUpResponse CatchUp(Guid id, DateTime date)
		{
			return CreateRequest<CatchUpResponse>(
				"plans/{id}/sessions/{date}/catchUp",
				new { id = ToUriGuid(id), date = ToUriDate(date) } )
				.WithPostMethod()
				.GetResponse();
		}


		public GetScheduleResponse GetCurrentSchedule(Guid id)
		{
			return CreateRequest<GetScheduleResponse>(
				"plans/{id}/schedules/current",
				new { id = ToUriGuid(id) } )
				.GetResponse();
		}

		public GetScheduleResponse GetSchedule(Guid id, Int64 revisionNumber)
		{
			return CreateRequest<GetScheduleResponse>(
				"plans/{id}/schedules/{revisionNumber}",
				new { id = ToUriGuid(id), revisionNumber } )
				.GetResponse();
		}

		public GetReadingPlanTemplatesResponse GetReadingPlanTemplates( int? offset = null, int? limit = null )
		{
			var request = CreateRequest<GetReadingPlanTemplatesResponse>( "templates", new { offset, limit } );
			return request.GetResponse();
		}

		public GetReadingPlanTemplateResponse GetReadingPlanTemplate( Guid id )
		{
			var request = CreateRequest<GetReadingPlanTemplateResponse>( "templates/{id}", new { id } );
			return request.GetResponse();
		}

		protected override void OnRequestCreated(WebServiceRequestBase request)
		{
			// Each request handed to this hook gets an x-lorvinix-auth-version header of 1.0.
			request.WithAdditionalHeaders(new WebHeaderCollection{ { "x-lorvinix-auth-version", "1.0" }});
		}

		/// <summary>
		/// Converts Guid to the format used when passing guids via URIs
		/// </summary>
		string ToUriGuid(Guid guid)
		{
			return GuidUtility.ToLowerNoDashString(guid);
		}

		/// <summary>
		/// Converts DateTime to the format used when passing dates via URIs
		/// </summary>
		string ToUriDate(DateTime date)
		{
			// InvariantCulture keeps the digits and calendar fixed whatever the thread's culture;
			// the DateTime's Kind is not consulted, so no time-zone conversion happens.
			return date.ToString(c_dateOnlyFormat, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Builds an "&amp;name=value" fragment for each non-null flag, then trims the leading
		/// '&amp;'. For example, with refInclude and displayArticleInclude set and
		/// contentsEntryInclude null, "plans/{id}" becomes
		/// "plans/{id}?refInclude=...&amp;displayArticleInclude=...".
		/// </summary>
		private string GetPathWithIncludeQueryString(
			string basePath,
			ReferenceFieldsDto? refInclude,
			NonReferenceFieldsDto? contentsEntryInclude,
			NonReferenceFieldsDto? displayArticleInclude)
		{
			string includeFieldsQueryString = "";

			if (refInclude != null)
			{
				// The flags value's ToString gives names such as "Title, Verse", which is
				// lower-cased and stripped of spaces to "title,verse". Nothing separates '=' from
				// the value in the emitted query.
				includeFieldsQueryString += "&refInclude=" + refInclude.ToString().ToLower().Replace(" ", "");
			}

			if (contentsEntryInclude != null)
			{
				// Uses the same lower-casing and space stripping as refInclude, so a multi-flag
				// value becomes a comma list with no spaces.
				includeFieldsQueryString += "&contentsEntryInclude=" + contentsEntryInclude.ToString().ToLower().Replace(" ", "");
			}

			if (displayArticleInclude != null)
			{
				includeFieldsQueryString += "&displayArticleInclude=" + displayArticleInclude.ToString().ToLower().Replace(" ", "");
			}

			// With all three flags null nothing was appended, and the path is returned without a
			// '?'.
			if (includeFieldsQueryString.Length == 0)
				return basePath;
			else
				return basePath + "?" + includeFieldsQueryString.TrimStart('&');
		}
	}
}
