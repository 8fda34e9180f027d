using System;
using System.ComponentModel;
using System.Linq;
using Sytato.DigitalLibrary.Documents;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents.PrayerList
{
    /// <summary>
    /// Document wrapper whose load and save go through the PrayerListManager registered for
    /// DocumentKind.
    /// </summary>
    public class PrayerListDocument : Document
    {
		public static readonly DocumentKind DocumentKind =
			new StandardDocumentKind("PrayerList", dm => new PrayerListManager(dm), supportsListPreviews: false, supportsSearch: true)
			{
				SupportsSearchResultPreviews = true
			};

		/// <summary>
		/// This is really helpful for debugging and realizing where the core save/load happened.
		/// </summary>
	    private static readonly Logger Log = LogManager.GetLogger("PrayerListDocument");
		
		public static readonly string PrayerListProperty = "PrayerList";
		public static readonly string PrayerListChildProperty = "PrayerListChild";
		private PrayerList m_prayerList;
	    private string m_groupId;

        public PrayerListDocument(DocumentInfo info)
            : base(info)
        {
            PrayerList = new PrayerList();
        }

        public PrayerList PrayerList
        {
            get
            {
                Verify.IsNotNull(m_prayerList);
                return m_prayerList;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                // Remove the old ones
                if (m_prayerList != null)
                {
                    m_prayerList.PropertyChanged -= PrayerList_PropertyChanged;
                }

                SetPropertyField(PrayerListProperty, value, ref m_prayerList);

                // Update to the new ones
                value.PropertyChanged += PrayerList_PropertyChanged;
            }
        }

	    public string GroupId
	    {
	        get
	        {
	            return m_groupId;
	        }
	    }

	    public bool PrayerListChild
        {
            get
            {
                return false;
            }
        }

		/// <summary>
		/// There is an issue where the SinglePrayerEditor refetches the doc after saving.  This causes a merge, which in the case of 
		/// of a new document, can collide with changes in the import database, importing the same document again from the import database.
		/// Until the editor refresh issue is dealt with, this is the next best solution.
		/// </summary>
	    public void ClearImportId ()
	    {
			// With a null import id the next merge cannot match this document to its import record
			// again.
			Log.Info("Clearing ImportId for DocumentId={0}, Title={1}", Info.DocumentId, this.Title);
	        this.SetImportId(null);
	    }

		/// <summary>
		/// This is a temp/estimate calculation used to help determine storage space on the iPhone. DO NOT MODIFY this to have a real use.
		/// </summary>
		public int GetTextLength(Prayer prayer)
		{
			// Sum of normalized lengths. Null fields count as 0, but a null Tags collection would
			// throw.
			return 0
				+ NormalizeText(prayer.Title).Length
				+ NormalizeText(prayer.Notes).Length
				+ NormalizeText(prayer.Answer).Length
				+ prayer.Tags.Sum(strTag => NormalizeText(strTag).Length)
				;
		}

		protected override void LoadCore(IWorkState state)
		{
			PrayerList prayerListLoaded;
			string strTitle;
			string strGroupId;
			this.PrayerListManager.LoadPrayerDocumentFromDatabase(Info.DocumentId, out prayerListLoaded, out strTitle, out strGroupId);

			// Null results from the database leave the current title, list, and group id in place
			// instead of clearing them.
			if (strTitle != null)
			{
				Title = strTitle;
			}

			if (prayerListLoaded != null)
			{
			    PrayerList = prayerListLoaded;
			}

			if (strGroupId != null)
			{
				m_groupId = strGroupId;
			}
		}

		protected override void SaveCore()
		{
            // Only the prayers and the title are saved. GroupId is load-only.
            PrayerListManager.SavePrayerDocumentToDatabase(this.PrayerList.Prayers, Info.DocumentId, this.Title);
		}

		/// <summary>
		/// Don't actually "Normalize" unicode chars with the goal of being able to match the unicode chars in another document.
		/// We don't want that, but we do want to return an empty string for the null input.
		/// </summary>
		/// <param name="strText"></param>
		/// <returns></returns>
		private static string NormalizeText(string strText)
		{
			if (!strText.IsNullOrEmpty())
			{
				// Needed on iPhone! In particular, you can break the editor wwith multiple, nested, unclosed italics without this line (because smart quotes are not single bytes).
				// This is probably a problem on other platforms (Win, Mac), but will likely be masked by a different issue (someone forgot to close too many nested italic, underline, bold).
				return strText.Replace('’', '\'');
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Any list change marks the document modified. Swapping the list raises
		/// PrayerListProperty, and every other change is raised as a child change.
		/// </summary>
		private void PrayerList_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetModified();

            if (e.HasChanged(Sytato.DigitalLibrary.Documents.PrayerList.PrayerList.PrayersProperty))
                RaisePropertyChanged(PrayerListProperty);
            else
                RaisePropertyChanged(PrayerListChildProperty);
        }

        /// <summary>
        /// Looked up on each access rather than cached, so it follows the document's current
        /// manager.
        /// </summary>
        private PrayerListManager PrayerListManager
        {
            get { return (PrayerListManager)Info.DocumentManager.GetDocumentKindManager(DocumentKind); }
        }
    }
}
