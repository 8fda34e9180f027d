namespace AccountServices.Models.Metadata
{
    /// <summary>
    /// A metadata item of the Skype kind.
    /// </summary>
    public sealed class SkypeDto
    {
        public string Name { get; set; }
    }
}
