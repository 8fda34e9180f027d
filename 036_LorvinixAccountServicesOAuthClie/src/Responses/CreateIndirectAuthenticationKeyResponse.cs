/*
 * Result of creating an indirect authentication key, with its DTO in OK.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Responses {
  public sealed class CreateIndirectAuthenticationKeyResponse : ResponseBase {


    public Dtos.IndirectAuthenticationKeyDto OK { get; set; }
  }
}
