/*
 * Result of signing a user in, with the credentials in OK.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Responses {
  public sealed class SignInUserResponse : ResponseBase {


    public Dtos.UserAccessCredentialsDto OK { get; private set; }
  }
}
