using Sytato.Utility;
using Sytato.Utility.Threading;
using Lorvinix.Sync.Client.Utility;

using Sytato.SearchEngine;

namespace Sytato.DigitalLibrary.Documents.Code
{
    /// <summary>
    /// Document type used to store code for execution
    /// </summary>
    public sealed class CodeDocument : Document
    {
        /// <summary>
        /// Until LoadCore runs, this holds the sample script set in the constructor.
        /// </summary>
        string m_code;
        /// <summary>
        /// This token from the last load is handed back on save, so an update applies against the
        /// revision that was read.
        /// </summary>
        private SyncRevisionToken m_token;

        /// <summary>
        /// The DocumentKind instance for this type of document
        /// </summary>
        public static readonly DocumentKind DocumentKind =
            new StandardDocumentKind("Code", dm => new CodeDocumentManager(dm))
            {
                CommerceId = "{A71442CF-555C-49B2-8372-4F23C8F2B174}",
                ObsoleteSyncItemTypes = new[] { "Code" },
            };

        /// <summary>
        /// Property name for the Code property.
        /// </summary>
        public static readonly string CodeProperty = ExpressionUtility.GetPropertyName<CodeDocument, string>(x => x.Code);

        /// <summary>
        /// Create a CodeDocument object
        /// </summary>
        /// <param name="info">The DocumentInfo describing this code document</param>
        public CodeDocument(DocumentInfo info)
            : base(info)
        {
            // A new document starts with this sample script: it resolves Ge 1:1 and prints the
            // resource holding it.
            m_code = "var dtBible = DataTypeManager.Instance.DataTypes[\"bible\"];\r\n" +
                     "var dtrGe1_1 = dtBible.CurrentCultureFormatInfo.ParseReference(\"Ge 1:1\");\r\n" +
                     "var query = new KeyLinkQuery(dtrGe1_1);\r\n" +
                     "var milestoneRange = App.KeyLinkManager.GetPrimaryKeyLinkDestination(WorkState.None, query);\r\n\r\n" +
                     "Print(milestoneRange.Resource.ResourceId);";
        }

        /// <summary>
        /// Gets the Code
        /// </summary>
        public string Code
        {
            get
            {
                VerifyNotDisposed();
                return m_code;
            }
        }

        /// <summary>
        /// Set the Code
        /// </summary>
        public void SetCode(string strText)
        {
            VerifyNotDisposed();
            // Null is rejected, so Code is null only if the manager loaded null.
            Verify.IsNotNull(strText);

            // The document is marked modified only when the property setter reports an actual
            // change.
            if (SetPropertyField(CodeProperty, strText, ref m_code))
                SetModified();
        }

        CodeDocumentManager CodeDocumentManager { get { return (CodeDocumentManager)Info.DocumentManager.GetDocumentKindManager(DocumentKind); } }

        protected override void LoadCore(IWorkState state)
        {
            // This replaces the in-memory code and the sync token with the stored content.
            CodeDocumentManager.LoadContent(Info.DocumentId, out m_code, out m_token);
        }

        protected override void SaveCore()
        {
            CodeDocumentManager.UpdateContent(m_token, Info.Title, m_code);
        }

        /// <summary>
        /// Code documents contribute nothing to the search index.
        /// </summary>
        protected override void IndexCore(Indexer indexer, IWorkState state)
        {
        }
    }
}
