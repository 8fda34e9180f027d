/*
 * Result of asking for the current user, with a UserIdDto in OK.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Responses {
  public sealed class GetCurrentUserResponse : ResponseBase {


    public Dtos.UserIdDto OK { get; private set; }
  }
}
