/*
 * Flat record for one sync-down exchange, keyed by user, client and registration. It shares its
 * user agent, location, payload size, elapsed time and date fields with SyncUpEventDto, and adds
 * milestones and item and upload-result counts.
 */
using Lorvinix.TouchPoints.Models;
using System;
namespace Lorvinix.TouchPoints.Models.LogV2
{
    public sealed class SyncDownEventDto
    {
        public string Kind { get; set; }

        public int UserId { get; set; }

        public string ClientId { get; set; }

        public string RegistrationId { get; set; }

        public bool Partial { get; set; }
    
        public string ClientMilestone { get; set; }

        public string ResponseMilestone { get; set; }

        public int ItemCount { get; set; }

        public int UploadResultCount { get; set; }

        public string UserAgent { get; set; }

        public string Location { get; set; }

        public int PayloadSize { get; set; }

        public long ElapsedMilliseconds { get; set; }

        /// <summary>
        /// This is a plain DateTime rather than the DateTimeOffset used by the event DTOs, so no
        /// offset is stored.
        /// </summary>
        public DateTime Date { get; set; }
    }
}
