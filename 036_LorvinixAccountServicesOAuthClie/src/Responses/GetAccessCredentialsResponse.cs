/*
 * Result of fetching access credentials, with a UserAccessCredentialsDto in Ok.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Responses {
  public sealed class GetAccessCredentialsResponse : ResponseBase {


    public Dtos.UserAccessCredentialsDto Ok { get; set; }
  }
}
