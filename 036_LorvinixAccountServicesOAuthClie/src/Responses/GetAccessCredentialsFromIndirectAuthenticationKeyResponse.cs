/*
 * Result of exchanging an indirect authentication key for credentials, held in Ok.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Responses {
  public sealed class GetAccessCredentialsFromIndirectAuthenticationKeyResponse : ResponseBase {


    public Dtos.IndirectAuthenticationDto Ok { get; set; }
  }
}
