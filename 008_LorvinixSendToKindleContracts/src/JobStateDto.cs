namespace Lorvinix.SendToKindle.Contracts
{
    /// <summary>
    /// The state of a job, in the same form as JobDto.State.
    /// </summary>
    public sealed class JobStateDto
    {
        public string State { get; set; }
    }
}
