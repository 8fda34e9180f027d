/*
 * Result of creating a consumer, with the new ConsumerDto in OK.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Responses {
  public sealed class CreateConsumerResponse : ResponseBase {


    public Dtos.ConsumerDto OK { get; private set; }
  }
}
