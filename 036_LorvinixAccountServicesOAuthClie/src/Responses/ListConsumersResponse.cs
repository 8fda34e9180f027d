/*
 * Result of listing consumers, with a ConsumerCollectionDto in OK.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Responses {
  public sealed class ListConsumersResponse : ResponseBase {


    public Dtos.ConsumerCollectionDto OK { get; private set; }
  }
}
