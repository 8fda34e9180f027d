/*
 * Result of creating access credentials, with an IndirectAuthenticationDto in Ok.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Responses {
  public sealed class CreateAccessCredentialsResponse : ResponseBase {


    public Dtos.IndirectAuthenticationDto Ok { get; set; }
  }
}
