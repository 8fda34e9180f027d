namespace Lorvinix.AccountServices.V1.Client.Dtos.Metadata
{
    /// <summary>
    /// A metadata item of the BandMembers kind.
    /// </summary>
    public sealed class BandMembersDto
    {
        public string Names { get; set; }
    }
}
