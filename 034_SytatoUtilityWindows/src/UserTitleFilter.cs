/*
 * Holds the text of a title filter, keeps its normalized form for matching, and raises Updated
 * through a delayed DispatcherCaller when that form changes. Setting Text schedules the event.
 * UpdateNow, UpdateNowIfPending and Cancel let callers hurry a scheduled update or drop it.
 */
using System;
using Sytato.Globalization;

namespace Sytato.Utility.Windows
{
    public sealed class UserTitleFilter
    {
        /// <summary>
        /// Delay passed to the DispatcherCaller that raises Updated.
        /// </summary>
        const int c_nFilterUpdateMillisecondDelay = 200;

        readonly DispatcherCaller m_callerUpdate;

        string m_strText;
        string m_strNormalizedText;

        EventHandler m_fnUpdated;

        public UserTitleFilter()
        {
            m_strText = "";
            m_strNormalizedText = "";
            m_callerUpdate = new DispatcherCaller(TimeSpan.FromMilliseconds(c_nFilterUpdateMillisecondDelay), RaiseUpdated);
        }

        public event EventHandler Updated
        {
            add { m_fnUpdated += value; }
            remove { m_fnUpdated -= value; }
        }

        public string Text
        {
            get { return m_strText; }
            set
            {
                // The raw text is stored even when its normalized form is unchanged, and in that
                // case no update is scheduled.
                m_strText = value;

                string strNormalizedText = UserTitleUtility.NormalizeTitle(m_strText);
                if (strNormalizedText != m_strNormalizedText)
                {
                    m_strNormalizedText = strNormalizedText;
                    m_callerUpdate.CallSoon();
                }
            }
        }

        /// <summary>
        /// Tested on the normalized text, not on the raw text.
        /// </summary>
        public bool IsEmpty { get { return m_strNormalizedText.Length == 0; } }

        public bool Matches(string strTitle)
        {
            // Matching uses the stored normalized text rather than the raw Text.
            return UserTitleUtility.TitleMatchesFilter(strTitle, m_strNormalizedText);
        }

        public bool PerfectlyMatches(string strTitle)
        {
            return UserTitleUtility.AreTitlesEquivalent(strTitle, m_strNormalizedText);
        }

        public void UpdateNow()
        {
            m_callerUpdate.CallNow();
        }

        public void UpdateNowIfPending()
        {
            // Calls through only when the caller reports a pending update, so nothing fires if no
            // change is waiting.
            if (m_callerUpdate.IsPending)
            {
                m_callerUpdate.CallNow();
            }
        }

        public void Cancel()
        {
            m_callerUpdate.Cancel();
        }

        void RaiseUpdated()
        {
            if (m_fnUpdated != null)
            {
                m_fnUpdated(this, EventArgs.Empty);
            }
        }
    }
}
