/*
 * Holds one task's identifier, its state as plain text, and when it was last modified.
 */
using System;

namespace Lorvinix.SendToKindle.Contracts
{
    public sealed class LatestTaskDto
    {
        public string TaskId { get; set; }
        public string State { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}
