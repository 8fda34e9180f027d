/*
 * Declares the user-facing Kindle operations (creating and reading jobs, checking availability,
 * and linking, unlinking or reading an account), each returning a response type nested in
 * SendToKindleClient.
 */
namespace Lorvinix.SendToKindle.Client
{
    public interface ISendToKindleClient
    {
        SendToKindleClient.CreateJobResponse CreateJob(string resourceId);
        SendToKindleClient.JobResponse GetJob(string jobId);
        SendToKindleClient.GetLatestJobResponse GetLatestJob(string resourceId);
        SendToKindleClient.KindleAvailabilityResponse CheckKindleAvailability(string resourceId);
        SendToKindleClient.KindleLinkAccountResponse LinkAccount(string email);
        /// <summary>
        /// Takes no user id, unlike the admin client's UnlinkAccount(int).
        /// </summary>
        SendToKindleClient.KindleUnlinkAccountResponse UnlinkAccount();
        SendToKindleClient.KindleAccountResponse GetAccount();
    }
}
