namespace Lorvinix.SendToKindle.Contracts
{
    /// <summary>
    /// The Kindle email address to link to a user.
    /// </summary>
    public sealed class EmailDto
    {
        public string Email { get; set; }
    }
}
