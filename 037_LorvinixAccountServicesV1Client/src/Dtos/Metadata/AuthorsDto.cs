namespace Lorvinix.AccountServices.V1.Client.Dtos.Metadata
{
    /// <summary>
    /// A metadata item of the Authors kind.
    /// </summary>
    public sealed class AuthorsDto
    {
        public string Names { get; set; }
    }
}
