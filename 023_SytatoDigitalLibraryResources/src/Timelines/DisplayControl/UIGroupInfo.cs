/*
 * Layout record for a group in the timeline tree: the Expander that shows it, the brick panels
 * holding its children, its deepest child and its first child's date. GetSmallestOffset scans
 * those panels for the first child placed earliest.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Layout information about a group in the timeline tree.
    /// </summary>
    public class UIGroupInfo : UIInfo
    {
        #region Fields

        private Expander m_xprItem;
        private int m_nDeepestChild;
        private BiblicalDate m_bdtFirstChildDate;
        /// <summary>
        /// Starts as an empty list so GetSmallestOffset works before any panel is added. Replacing
        /// it with null through the setter makes that scan throw.
        /// </summary>
        private List<BrickPanel> m_listBrickPanels = new List<BrickPanel>();

        #endregion

        #region Properties

        public Expander Item
        {
            get { return m_xprItem; }
            set { m_xprItem = value; }
        }

        public List<BrickPanel> BrickPanels
        {
            get { return m_listBrickPanels; }
            set { m_listBrickPanels = value; }
        }

        public int DeepestChild
        {
            get { return m_nDeepestChild; }
            set { m_nDeepestChild = value; }
        }

        public BiblicalDate FirstChildDate
        {
            get { return m_bdtFirstChildDate; }
            set { m_bdtFirstChildDate = value; }
        }

        #endregion

        /// <summary>
        /// Finds the first child with the smallest offset across all brick panels of this group.
        /// </summary>
        /// <returns>The element with the smallest offset; null if none.</returns>
        public UIElement GetSmallestOffset()
        {
            // A panel without a first child gets infinity and never wins. With no panels, or none
            // with children, null is returned. Strict less-than keeps the earlier panel on ties,
            // so offsets 40, 25, 25 return the second panel's child.
            double fSmallestOffset = double.PositiveInfinity;
            UIElement elemSmallest = null;

            foreach (BrickPanel brickPanel in BrickPanels)
            {
                UIElement elemFirstChild = brickPanel.GetFirstChildOffset();
                double fOffset = elemFirstChild != null ? AlignedOffsetPanel.GetOffset(elemFirstChild) : double.PositiveInfinity;
                if (fOffset < fSmallestOffset)
                {
                    fSmallestOffset = fOffset;
                    elemSmallest = elemFirstChild;
                }
            }

            return elemSmallest;
        }
    }
}
