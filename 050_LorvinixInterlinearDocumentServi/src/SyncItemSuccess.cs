/*
 * Records a successful sync of one item as its id, version and epoch, validated when the object is
 * built.
 */
using System;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class SyncItemSuccess
    {
        private readonly String m_id;
        private readonly Int64 m_version;
        private readonly Int32 m_epoch;

        public SyncItemSuccess(String id, Int64 version, Int32 epoch)
        {
            if (id == null)
                throw new ArgumentNullException("id");
            if (id.Length == 0)
                throw new ArgumentException("id must not be empty.", "id");
            // Zero is accepted for both version and epoch, and only negative values throw.
            if (version < 0)
                throw new ArgumentOutOfRangeException("version");
            if (epoch < 0)
                throw new ArgumentOutOfRangeException("epoch");

            m_id = id;
            m_version = version;
            m_epoch = epoch;
        }

        public String Id { get { return m_id; } }

        public Int64 Version { get { return m_version; } }

        public Int32 Epoch { get { return m_epoch; } }
    }
}
