namespace AccountServices.Models.Metadata
{
    /// <summary>
    /// A metadata item of the Denomination kind.
    /// </summary>
    public sealed class DenominationDto
    {
        public string Name { get; set; }
    }
}
