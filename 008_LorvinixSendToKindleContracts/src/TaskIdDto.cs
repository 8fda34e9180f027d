namespace Lorvinix.SendToKindle.Contracts
{
    /// <summary>
    /// An identifier for an asynchronous task.
    /// </summary>
    public sealed class TaskIdDto
    {
        /// <summary>
        /// The task identifier
        /// </summary>
        public string TaskId { get; set; }
    }
}
