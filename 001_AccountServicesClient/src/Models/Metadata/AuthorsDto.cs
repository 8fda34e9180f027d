namespace AccountServices.Models.Metadata
{
    /// <summary>
    /// A metadata item of the Authors kind.
    /// </summary>
    public sealed class AuthorsDto
    {
        public string Names { get; set; }
    }
}
