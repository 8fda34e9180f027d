/*
 * Result of creating a user, with the UserAccessCredentialsDto in Created or in OK.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Responses {
  public sealed class CreateUserResponse : ResponseBase {


    public Dtos.UserAccessCredentialsDto Created { get; private set; }


    public Dtos.UserAccessCredentialsDto OK { get; private set; }
  }
}
