/*
 * Flat record for one sync-up exchange, keyed by user, client and registration. It holds submit,
 * success, conflict and error counts with the same payload size, elapsed time and date fields as
 * SyncDownEventDto.
 */
using System;
namespace Lorvinix.TouchPoints.Models.LogV2
{
    public sealed class SyncUpEventDto
    {
        public string Kind { get; set; }

        public int UserId { get; set; }

        public string ClientId { get; set; }

        public string RegistrationId { get; set; }

        public int SubmitCount { get; set; }

        public int SuccessCount { get; set; }

        public int ConflictCount { get; set; }

        public int ErrorCount { get; set; }

        public string UserAgent { get; set; }

        public string Location { get; set; }

        public int PayloadSize { get; set; }

        public long ElapsedMilliseconds { get; set; }

        public DateTime Date { get; set; }
    }
}
