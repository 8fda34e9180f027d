namespace AccountServices.Models.Metadata
{
    /// <summary>
    /// A metadata item of the BandMembers kind.
    /// </summary>
    public sealed class BandMembersDto
    {
        public string Names { get; set; }
    }
}
