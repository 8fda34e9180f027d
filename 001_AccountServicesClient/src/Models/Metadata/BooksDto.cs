namespace AccountServices.Models.Metadata
{
    /// <summary>
    /// A metadata item of the Books kind.
    /// </summary>
    public sealed class BooksDto
    {
        public string Titles { get; set; }
    }
}
