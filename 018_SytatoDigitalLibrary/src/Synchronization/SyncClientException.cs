using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.DigitalLibrary.Synchronization
{
    /// <summary>
    /// This exception is intended to be thrown from an ISyncClient when there is a problem performing the synchronization.
    /// Clients of the ISyncClient should avoid catching this exception if possible, and instead just allow the exception
    /// to propagate up, as the items that have been successfully sent to server have been rolled back, and the client can just
    /// perform synchronization again later.
    /// </summary>
    public class SyncClientException : Exception
    {
        /// <summary>
        /// Set only by the constructor taking invalid items; null otherwise.
        /// </summary>
        readonly List<ISyncItemResponse> m_listInvalidSyncItems;

        /// <summary>
        /// Constructs a new exception with a default message.
        /// </summary>
        public SyncClientException()
        {
        }

        /// <summary>
        /// Constructs a new exception with the message specified.
        /// </summary>
        /// <param name="strMessage">The message to associate with this exception.</param>
        public SyncClientException(string strMessage) : base(strMessage)
        {
        }

        /// <summary>
        /// Constructs a new exception with the message specified.
        /// </summary>
        /// <param name="strMessage">The message to associate with this exception.</param>
        /// <param name="listInvalidSyncItems">The list of SyncItems that was returned as invalid and need to be presented
        /// to the user and potentially deleted.</param>
        public SyncClientException(string strMessage, IEnumerable<ISyncItemResponse> listInvalidSyncItems) : base(strMessage)
        {
            // Rejecting null here keeps "no invalid items" distinct from misuse; pass an empty
            // sequence instead.
            if (listInvalidSyncItems == null) throw new ArgumentNullException("listInvalidSyncItems");
            // ToList enumerates the caller's sequence once, here, and keeps its own list, so later
            // changes to the source or deferred re-evaluation cannot alter what InvalidSyncItems
            // reports.
            this.m_listInvalidSyncItems = listInvalidSyncItems.ToList();
        }

        /// <summary>
        /// Creates an exception indicating that some sort of error occurred during the sync process.
        /// </summary>
        /// <param name="innerException">They inner exception with a real stack trace that indicates the original failure.</param>
        public SyncClientException(Exception innerException) : base("Exception during synchronization.", innerException)
        {
        }

        /// <summary>
        /// Constructs a new exception with the message and inner exception specified.
        /// </summary>
        /// <param name="strMessage">The message to associate with this exception.</param>
        /// <param name="innerException">They inner exception with a real stack trace that indicates the original failure.</param>
        public SyncClientException(string strMessage, Exception innerException) : base(strMessage, innerException)
        {
        }

        /// <summary>
        /// Gets the sequence of <see cref="ISyncItemResponse"/> instances that the server has deemed invalid and need
        /// to be removed from the client. Additionally, the client should rollback the currently unsaved sequence IDs 
        /// and should not attempt to perform a sync until the UI has resolved the invalid SyncItem responses by removing
        /// them from the client. The sync client should be ready to sync again once the UI performs this removal operation.
        /// </summary>
        public IEnumerable<ISyncItemResponse> InvalidSyncItems
        {
            // Every constructor except the one taking invalid items leaves the field null, so this
            // substitutes an empty sequence; callers can always enumerate without a null check,
            // and an empty result means the server rejected nothing.
            get { return m_listInvalidSyncItems ?? Enumerable.Empty<ISyncItemResponse>(); }
        }
    }
}
