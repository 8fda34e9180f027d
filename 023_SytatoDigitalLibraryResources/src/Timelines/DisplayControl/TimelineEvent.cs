/*
 * Bindable data for one timeline entry: its date range, optional color, group name, rich-text
 * title and description, and a header flag. Every settable property stores the new value and then
 * raises PropertyChanged with its own name, even when the value is unchanged. The text conversion
 * settings are fixed at construction and can't be replaced.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    public class TimelineEvent : INotifyPropertyChanged
    {
        #region Fields

        private bool m_bIsHeader;
        private TimelineDate m_tdtEventDate;
        private Color? m_clrColor;
        private string m_strGroupName;
        private ReadOnlyCollection<RichTextElement> m_collTitle;
        private ReadOnlyCollection<RichTextElement> m_collDescription;
        private readonly RichTextToTextElementsSettings m_settings;

        #endregion


        #region Constructor

        /// <summary>
        /// Starts with empty title and description, no color, an empty group name and no date.
        /// EventDate must therefore be set before EventDuration is read.
        /// </summary>
        public TimelineEvent(RichTextToTextElementsSettings settings)
        {
            m_tdtEventDate = null;
            m_collTitle = ListUtility.CreateReadOnlyCollection<RichTextElement>();
            m_collDescription = ListUtility.CreateReadOnlyCollection<RichTextElement>();
            m_bIsHeader = false;
            m_clrColor = null;
            m_strGroupName = "";
            m_settings = settings;
        }

        #endregion


        #region Properties

        public bool IsHeader
        {
            get
            {
                return m_bIsHeader;
            }
            set
            {
                m_bIsHeader = value;
                FirePropertyChanged("IsHeader");
            }
        }

        public TimelineDate EventDate
        {
            get
            {
                return m_tdtEventDate;
            }
            set
            {
                m_tdtEventDate = value;
                FirePropertyChanged("EventDate");
            }
        }

        /// <summary>
        /// Read from the current EventDate, with no notification of its own. Setting EventDate does
        /// not raise PropertyChanged for EventDuration, and reading this while EventDate is null
        /// throws NullReferenceException.
        /// </summary>
        public double EventDuration
        {
            get
            {
                return m_tdtEventDate.Duration;
            }
        }

        public Color? Color
        {
            get
            {
                return m_clrColor;
            }
            set
            {
                m_clrColor = value;
                FirePropertyChanged("Color");
            }
        }

        public string GroupName
        {
            get 
            {
                return m_strGroupName;
            }
            set
            {
                m_strGroupName = value;
                FirePropertyChanged("GroupName");
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<Sytato.RichText.RichTextElement> Title
        {
            get { return m_collTitle; }
            set
            {
                m_collTitle = value;
                FirePropertyChanged("Title");
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<Sytato.RichText.RichTextElement> Description
        {
            get { return m_collDescription; }
            set
            {
                m_collDescription = value;
                FirePropertyChanged("Description");
            }
        }

        public RichTextToTextElementsSettings Settings
        {
            get { return m_settings; }
        }

        #endregion

        #region Event Helpers

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when a handler is attached. Bindings pick up the change only if
        /// the string matches the property name exactly.
        /// </summary>
        private void FirePropertyChanged(string strProperty)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strProperty));
            }
        }

        #endregion

    }
}
