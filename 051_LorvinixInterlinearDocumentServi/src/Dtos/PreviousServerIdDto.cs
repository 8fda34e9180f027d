/*
 * A server id used earlier, paired with its epoch number.
 */
namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class PreviousServerIdDto
	{
		public string ServerId { get; set; }
		public int Epoch { get; set; }
	}
}
