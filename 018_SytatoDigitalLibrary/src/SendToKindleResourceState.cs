using System;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Represents the state of an in-progress or completed Send To Kindle job.
    /// </summary>
    public sealed class SendToKindleResourceState
    {
        /// <summary>
        /// State, date and job id are fixed at construction; a null date means no send date is
        /// recorded.
        /// </summary>
        public SendToKindleResourceState(SendToKindleState state, DateTime? lastSendDate, string jobId)
        {
            m_state = state;
            m_lastSendDate = lastSendDate;
            m_jobId = jobId;
        }

        public SendToKindleState State => m_state;

        public DateTime? LastSendDate => m_lastSendDate;

        public string JobId => m_jobId;

        readonly SendToKindleState m_state;
        readonly DateTime? m_lastSendDate;
        readonly string m_jobId;
    }
}
