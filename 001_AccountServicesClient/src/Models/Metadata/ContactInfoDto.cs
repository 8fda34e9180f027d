namespace AccountServices.Models.Metadata
{
    /// <summary>
    /// A metadata item of the ContactInfo kind.
    /// </summary>
    public sealed class ContactInfoDto
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
    }
}
