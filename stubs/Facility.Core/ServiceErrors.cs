// Stand-in for Facility.Core's ServiceErrors (the maker's package, not served): the common errors, and the HTTP
// status that carries each code.
using System.Net;

namespace Facility.Core
{
	/// <summary>
	/// Creates the common service errors.
	/// </summary>
	public static class ServiceErrors
	{
		internal const string InvalidRequest = "InvalidRequest";
		internal const string NotAuthenticated = "NotAuthenticated";
		internal const string NotAuthorized = "NotAuthorized";
		internal const string NotFound = "NotFound";
		internal const string Conflict = "Conflict";
		internal const string InternalError = "InternalError";
		internal const string ServiceUnavailable = "ServiceUnavailable";
		internal const string InvalidResponse = "InvalidResponse";

		public static ServiceErrorDto CreateInvalidRequest(string message) => new ServiceErrorDto(InvalidRequest, message);

		public static ServiceErrorDto CreateRequestFieldRequired(string fieldName) => CreateInvalidRequest("The request field '" + fieldName + "' is required.");

		public static ServiceErrorDto CreateNotFound(string message) => new ServiceErrorDto(NotFound, message);

		public static ServiceErrorDto CreateNotAuthorized(string message) => new ServiceErrorDto(NotAuthorized, message);

		public static ServiceErrorDto CreateConflict(string message) => new ServiceErrorDto(Conflict, message);

		/// <summary>
		/// The status a server answers with for an error code (500 for codes it does not know).
		/// </summary>
		internal static HttpStatusCode GetHttpStatusCode(string code)
		{
			switch (code)
			{
			case InvalidRequest:
				return HttpStatusCode.BadRequest;
			case NotAuthenticated:
				return HttpStatusCode.Unauthorized;
			case NotAuthorized:
				return HttpStatusCode.Forbidden;
			case NotFound:
				return HttpStatusCode.NotFound;
			case Conflict:
				return HttpStatusCode.Conflict;
			case ServiceUnavailable:
				return HttpStatusCode.ServiceUnavailable;
			default:
				return HttpStatusCode.InternalServerError;
			}
		}

		/// <summary>
		/// The error a client reports for an error status that has no error body.
		/// </summary>
		internal static ServiceErrorDto CreateFromHttpStatusCode(HttpStatusCode statusCode)
		{
			string message = "HTTP " + (int) statusCode + " " + statusCode + ".";
			switch (statusCode)
			{
			case HttpStatusCode.BadRequest:
				return new ServiceErrorDto(InvalidRequest, message);
			case HttpStatusCode.Unauthorized:
				return new ServiceErrorDto(NotAuthenticated, message);
			case HttpStatusCode.Forbidden:
				return new ServiceErrorDto(NotAuthorized, message);
			case HttpStatusCode.NotFound:
				return new ServiceErrorDto(NotFound, message);
			case HttpStatusCode.Conflict:
				return new ServiceErrorDto(Conflict, message);
			case HttpStatusCode.ServiceUnavailable:
				return new ServiceErrorDto(ServiceUnavailable, message);
			case HttpStatusCode.InternalServerError:
				return new ServiceErrorDto(InternalError, message);
			default:
				return new ServiceErrorDto(InvalidResponse, message);
			}
		}
	}
}
