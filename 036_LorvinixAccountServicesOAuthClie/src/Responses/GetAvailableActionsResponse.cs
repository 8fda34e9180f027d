/*
 * Result of querying available actions, with an AvailableActionsDto in OK.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Responses {
  public sealed class GetAvailableActionsResponse : ResponseBase {


    public Dtos.AvailableActionsDto OK { get; set; }
  }
}
