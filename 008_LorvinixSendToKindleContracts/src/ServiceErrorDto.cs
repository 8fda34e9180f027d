namespace Lorvinix.SendToKindle.Contracts
{
    /// <summary>
    /// An error the service reports, or the message a job is failed with.
    /// </summary>
    public sealed class ServiceErrorDto
    {
        public string Error { get; set; }
        public string ErrorCode { get; set; }
    }
}
