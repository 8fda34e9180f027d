/*
 * Holds the code string returned with an unavailable response.
 */
namespace Lorvinix.CustomDictionaryServices.Client.Dtos
{
    public sealed class UnavailableResponseDto
    {
        public string Code { get; set; }
    }
}
