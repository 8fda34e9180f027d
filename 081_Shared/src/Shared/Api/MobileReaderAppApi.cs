/*
 * Keeps one process-wide instance that holds five shared service references. Callers get it
 * through Shared, then call Initialize once to fill the properties, which stay null until then.
 */
using Sytato.DigitalLibrary.Documents;
using Sytato.Utility.Logging;
using Lorvinix.DocumentSharing.Client;
using Lorvinix.SermonWriterApi.Client;

namespace Shared.Api {
    public sealed class MobileReaderAppApi {
        private static MobileReaderAppApi s_instance;
        private static readonly object s_lock = new object();

        private MobileReaderAppApi() {
            // The instance records itself here, and Shared also stores the returned object, so
            // both point at the same instance.
            s_instance = this;
        }

        private static Logger Log { get; } = LogManager.GetLogger("MobileReaderAppApi");

        public static MobileReaderAppApi Shared {
            get {
                // The lock makes simultaneous first calls create only one instance; every later
                // call finds the field set and skips creation.
                lock (s_lock) {
                    if (s_instance == null) {
                        s_instance = new MobileReaderAppApi();
                    }
                }

                return s_instance;
            }
        }

        public DocumentManager DocumentManager { get; private set; }
        public DocumentSharingClient DocumentSharingClient { get; private set; }
        public ISermonsApiDataTypeReferenceMapper ReferenceMapper { get; private set; }
        public IPlatformLibraryCatalog LibraryCatalog { get; private set; }
        public SermonWriterClient SermonWriterClient { get; private set; }

        /// <summary>
        /// Stores each argument as given, with no null checks; calling it again replaces all five
        /// references.
        /// </summary>
        public void Initialize(
            DocumentManager documentManager,
            DocumentSharingClient documentSharingClient,
            ISermonsApiDataTypeReferenceMapper referenceMapper,
            IPlatformLibraryCatalog libraryCatalog,
            SermonWriterClient sermonWriterClient
        ) {
            DocumentManager = documentManager;
            DocumentSharingClient = documentSharingClient;
            ReferenceMapper = referenceMapper;
            LibraryCatalog = libraryCatalog;
            SermonWriterClient = sermonWriterClient;
        }
    }
}
