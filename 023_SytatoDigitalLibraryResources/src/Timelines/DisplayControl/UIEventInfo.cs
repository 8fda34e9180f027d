/*
 * Layout record for one event control in the timeline tree. It adds the event's depth in the tree,
 * its position among its siblings and the TimelineEventControl it describes to the shared UIInfo
 * fields.
 */
namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Layout information about an event in the timeline tree.
    /// </summary>
    public class UIEventInfo : UIInfo
    {
        #region Fields

        private int m_nTreeDepth;
        private int m_nSiblingIndex;
        private TimelineEventControl m_tecItem;

        #endregion

        #region Properties

        public int TreeDepth
        {
            get { return m_nTreeDepth; }
            set { m_nTreeDepth = value; }
        }

        public int SiblingIndex
        {
            get { return m_nSiblingIndex; }
            set { m_nSiblingIndex = value; }
        }

        public TimelineEventControl Item
        {
            get { return m_tecItem; }
            set { m_tecItem = value; }
        }

        #endregion
    }
}
