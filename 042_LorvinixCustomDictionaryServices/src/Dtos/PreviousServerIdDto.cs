/*
 * Pairs a former server ID string with an integer epoch.
 */
namespace Lorvinix.CustomDictionaryServices.Client.Dtos
{
    public sealed class PreviousServerIdDto
    {
        public string ServerId { get; set; }

        public int Epoch { get; set; }
    }
}
