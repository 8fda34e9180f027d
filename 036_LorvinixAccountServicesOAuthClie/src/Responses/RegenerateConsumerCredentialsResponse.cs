/*
 * Result of regenerating consumer credentials, with the new CredentialsDto in OK.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Responses {
  public sealed class RegenerateConsumerCredentialsResponse : ResponseBase {


    public Dtos.CredentialsDto OK { get; private set; }
  }
}
