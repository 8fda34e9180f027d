namespace Lorvinix.AccountServices.V1.Client.Dtos.Metadata
{
    /// <summary>
    /// A metadata item of the Church kind.
    /// </summary>
    public sealed class ChurchDto
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }
}
