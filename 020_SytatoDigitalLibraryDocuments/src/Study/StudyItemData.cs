/*
 * Holds the data of one named study item: its rich text, notes, resource links, document infos and
 * important words data. Each collection is copied into a read-only list when set and is replaced
 * as a whole, never edited in place. Notes, resource links and document infos change only through
 * their Set methods, which raise change notifications under the matching property name constants.
 * The important words data goes through the base class's SetPropertyField, and the item rich text
 * changes without any notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Documents.Study
{
    /// <summary>
    /// Concrete container for study item data.
    /// </summary>
    public class StudyItemData : NotifyPropertyChangedBase
    {        
        /// <summary>
        /// The names come from lambda expressions, so these strings follow the properties if they
        /// are renamed and match what RaisePropertyChanged is given below.
        /// </summary>
        public static readonly string NotesProperty = ExpressionUtility.GetPropertyName<StudyItemData, ReadOnlyCollection<RichTextElement>>(n => n.Notes);
        public static readonly string ResourceLinksProperty = ExpressionUtility.GetPropertyName<StudyItemData, ReadOnlyCollection<StudyResourceLink>>(x => x.ResourceLinks);
        public static readonly string DocumentInfosProperty = ExpressionUtility.GetPropertyName<StudyItemData, ReadOnlyCollection<DocumentInfo>>(x => x.DocumentInfos);
        public static readonly string StudyImportantWordsContainerDataProperty = ExpressionUtility.GetPropertyName<StudyItemData, StudyImportantWordsContainerData>(x => x.StudyImportantWordsContainerData);

        private readonly string m_strName;
        /// <summary>
        /// These collections stay null until set: the rich text only once the constructor or
        /// SetItemRichText gets a non-null sequence, and the others until their Set method runs.
        /// </summary>
        private ReadOnlyCollection<RichTextElement> m_collItemRichText;
        private ReadOnlyCollection<RichTextElement> m_collNotes;
        private ReadOnlyCollection<StudyResourceLink> m_collResourceLinks;
        private ReadOnlyCollection<DocumentInfo> m_collDocumentInfos;
        private StudyImportantWordsContainerData m_studyImportantWordsContainerData;

        #region Public Interface

          #region Constructors

        public StudyItemData(string strName)
            : this(strName, null)
        {
        }

        public StudyItemData(string strName, IEnumerable<RichTextElement> seqItemRichText)
        {
            m_strName = strName;
            // ToList copies the sequence, so later changes to the caller's source do not show
            // here; a null sequence leaves the field null.
            m_collItemRichText = (seqItemRichText == null) ? null : seqItemRichText.ToList().AsReadOnly();
        }

        #endregion Constructors

        #region Properties

            #region Name

        /// <summary>
        /// Gets the name of the item.
        /// </summary>
        public string Name
        {
            get { return m_strName; }
        }

            #endregion Name

            #region RichText

        public ReadOnlyCollection<RichTextElement> ItemRichText
        {
            get { return m_collItemRichText; }
        }

            #endregion RichText

            #region Notes

        /// <summary>
        /// Gets the collection of notes associated with this top level item.
        /// </summary>
        public ReadOnlyCollection<RichTextElement> Notes
        {
            get { return m_collNotes; }
        }

            #endregion Notes

            #region ResourceLinks

        /// <summary>
        /// Gets the collection of resource links associated with this top level item.
        /// </summary>
        public ReadOnlyCollection<StudyResourceLink> ResourceLinks
        {
            get { return m_collResourceLinks; }
        }

            #endregion ResourceLinks

            #region DocumentInfos

        /// <summary>
        /// Gets the collection of document infos.
        /// </summary>
        public ReadOnlyCollection<DocumentInfo> DocumentInfos
        {
            get { return m_collDocumentInfos; }
        }

            #endregion DocumentInfos

            #region StudyImportantWordsContainerData

        /// <summary>
        /// Gets or sets the study important words container data.
        /// </summary>
        public StudyImportantWordsContainerData StudyImportantWordsContainerData
        {
            get { return m_studyImportantWordsContainerData; }
            set
            {
                // Unlike the collections, this value is assigned directly through the base helper,
                // keyed by its property name constant.
                SetPropertyField<StudyImportantWordsContainerData>(StudyImportantWordsContainerDataProperty, value, ref m_studyImportantWordsContainerData);
            }
        }

            #endregion StudyImportantWordsContainerData


        #endregion Properties

        #region Methods

        public void SetNotes(IEnumerable<RichTextElement> seqNotes)
        {
            // A null seqNotes makes ToList throw ArgumentNullException before anything changes;
            // listeners are told only after the new list is in place, and the same holds for the
            // two setters below.
            m_collNotes = seqNotes.ToList().AsReadOnly();
            RaisePropertyChanged(NotesProperty);
        }

        /// <summary>
        /// Sets the resource links.
        /// </summary>
        /// <param name="seqResourceLinks">The collection of resource links to be set.</param>
        public void SetResourceLinks(IEnumerable<StudyResourceLink> seqResourceLinks)
        {
            m_collResourceLinks = seqResourceLinks.ToList().AsReadOnly();
            RaisePropertyChanged(ResourceLinksProperty);
        }

        /// <summary>
        /// Sets the document infos.
        /// </summary>
        /// <param name="seqDocumentInfos">The collection of document infos to be set.</param>
        public void SetDocumentInfos(IEnumerable<DocumentInfo> seqDocumentInfos)
        {
            m_collDocumentInfos = seqDocumentInfos.ToList().AsReadOnly();
            RaisePropertyChanged(DocumentInfosProperty);
        }

        /// <summary>
        /// Unlike the other setters, a null sequence is ignored and the previous rich text is kept,
        /// and no property change is raised.
        /// </summary>
        public void SetItemRichText(IEnumerable<RichTextElement> seqRichText)
        {
            if (seqRichText != null)
            {
                m_collItemRichText = seqRichText.ToList().AsReadOnly();
            }
        }

        #endregion Methods

        #endregion Public Interface

    }
}
