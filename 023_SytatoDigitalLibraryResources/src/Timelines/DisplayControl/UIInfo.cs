/*
 * Base layout record shared by timeline tree items: the parent group, the deepest child among
 * siblings and the first sibling date. These are plain fields with no validation or change
 * notification. They stay at their defaults, null or zero, until set.
 */
namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Base class for layout information about an item in the timeline tree.
    /// </summary>
    public abstract class UIInfo
    {
        #region Fields

        private UIGroupInfo m_uigParentGroup;
        private int m_nDeepestSiblingChild;
        private BiblicalDate m_bdtFirstSiblingDateDate;

        #endregion

        #region Properties

        public UIGroupInfo ParentGroup
        {
            get { return m_uigParentGroup; }
            set { m_uigParentGroup = value; }
        }

        public int DeepestSiblingChild
        {
            get { return m_nDeepestSiblingChild; }
            set { m_nDeepestSiblingChild = value; }
        }

        public BiblicalDate FirstSiblingDate
        {
            get { return m_bdtFirstSiblingDateDate; }
            set { m_bdtFirstSiblingDateDate = value; }
        }

        #endregion
    }
}
