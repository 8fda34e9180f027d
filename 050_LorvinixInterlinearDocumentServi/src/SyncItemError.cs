/*
 * Describes a sync item error by id, code and message. SyncItemErrorCode supplies the code string
 * used for an invalid item.
 */
using System;

namespace Lorvinix.InterlinearDocumentServices
{
    public static class SyncItemErrorCode
    {
        public const String InvalidItem = "invalidItem";
    }

    public sealed class SyncItemError
    {
        private readonly String m_id;
        private readonly String m_code;
        private readonly String m_message;

        /// <summary>
        /// No argument checks are made here, so any of the three values may be null or empty.
        /// </summary>
        public SyncItemError(String id, String code, String message)
        {
            m_id = id;
            m_code = code;
            m_message = message;
        }

        public String Id { get { return m_id; } }

        public String Code { get { return m_code; } }

        public String Message { get { return m_message; } }
    }
}
