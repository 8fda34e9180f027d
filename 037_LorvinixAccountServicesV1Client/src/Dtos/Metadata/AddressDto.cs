namespace Lorvinix.AccountServices.V1.Client.Dtos.Metadata
{
    /// <summary>
    /// A metadata item of the Address kind.
    /// </summary>
    public sealed class AddressDto
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
    }
}
