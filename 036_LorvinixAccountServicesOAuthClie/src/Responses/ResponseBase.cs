/*
 * Error slots inherited by the response classes here, each named for an HTTP status and holding a
 * ServiceErrorDto. Subclasses add their own success property beside them.
 */
using Sytato.Utility.Json.Web;

namespace Lorvinix.AccountServices.OAuth.Client.Responses {
  public abstract class ResponseBase : LorvinixAuthenticationWebServiceResponse {
    public Dtos.ServiceErrorDto BadRequest { get; protected set; }


    public Dtos.ServiceErrorDto Conflict { get; protected set; }


    public Dtos.ServiceErrorDto Forbidden { get; protected set; }


    /// <summary>
    /// A bool flag only, so this status carries no error body.
    /// </summary>
    public bool InternalServerError { get; protected set; }


    public Dtos.ServiceErrorDto MethodNotAllowed { get; protected set; }


    public Dtos.ServiceErrorDto NotFound { get; protected set; }


    public Dtos.ServiceErrorDto ServiceUnavailable { get; protected set; }
  }
}
