using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.SearchEngine;

namespace Sytato.SearchEngine {
    /// <summary>
    /// Container for the fields read from the global document header.
    /// This object is created as an intermediate step during initialization of the DocumentMetadataManager object
    /// </summary>
    internal sealed class DocumentMetadataHeaderData {

        public Dictionary<string, int> DocumentIdDictionary { get; set; }

        public List<DocumentMetadata> MetadataList { get; set; }

        /// <summary>
        /// Typed only as Array, so the element type is not fixed by this class.
        /// </summary>
        public Array MetadataHeaders { get; set; }


        public Dictionary<string, int> SectionTypeDictionary { get; set; }

        /// <summary>
        /// A non-generic list, so its elements come back as object and must be cast.
        /// </summary>
        public System.Collections.IList SectionTypeMetadataList { get; set; }

        public int DocumentCount { get; set; }
    }
}
