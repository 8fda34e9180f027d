/*
 * Result of updating a consumer, with the updated ConsumerDto in OK.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Responses {
  public sealed class UpdateConsumerResponse : ResponseBase {


    public Dtos.ConsumerDto OK { get; private set; }
  }
}
