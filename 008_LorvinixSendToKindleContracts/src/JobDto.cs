using System;

namespace Lorvinix.SendToKindle.Contracts
{
    /// <summary>
    /// A conversion job, as the jobs routes of the service return it.
    /// </summary>
    public sealed class JobDto
    {
        /// <summary>
        /// A unique identifier for the job.
        /// </summary>
        public string JobId { get; set; }

        /// <summary>
        /// The state of the job as a string ("processing", "emailed" or "failed").
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// When the state of the job last changed.
        /// </summary>
        public DateTime ModifiedDate { get; set; }
    }
}
