namespace Lorvinix.SendToKindle.Contracts
{
    /// <summary>
    /// The state of an asynchronous task
    /// </summary>
    public sealed class TaskStateDto
    {
        /// <summary>
        /// The task state as a string, in the same form as TaskDto.State.
        /// </summary>
        public string State { get; set; }
    }
}
