/*
 * Result of revoking a consumer's access; NoContent is a flag only.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Responses {
  public sealed class RevokeConsumerAccessResponse : ResponseBase {


    public bool NoContent { get; private set; }
  }
}
