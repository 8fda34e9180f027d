/*
 * Lists the statuses a fragment can have, from NotStarted through Approved.
 */
namespace Lorvinix.InterlinearDocumentServices
{
    public enum FragmentStatus
    {
        NotStarted,
        InProgress,
        Complete,
        Approved
    }
}
