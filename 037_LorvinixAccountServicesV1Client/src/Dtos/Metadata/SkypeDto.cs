namespace Lorvinix.AccountServices.V1.Client.Dtos.Metadata
{
    /// <summary>
    /// A metadata item of the Skype kind.
    /// </summary>
    public sealed class SkypeDto
    {
        public string Name { get; set; }
    }
}
