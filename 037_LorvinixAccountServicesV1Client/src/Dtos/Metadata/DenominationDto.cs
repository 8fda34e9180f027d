namespace Lorvinix.AccountServices.V1.Client.Dtos.Metadata
{
    /// <summary>
    /// A metadata item of the Denomination kind.
    /// </summary>
    public sealed class DenominationDto
    {
        public string Name { get; set; }
    }
}
