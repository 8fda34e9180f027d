/*
 * Result of signing a user out; NoContent is a flag only.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Responses {
  public sealed class SignOutUserResponse : ResponseBase {


    public bool NoContent { get; private set; }
  }
}
