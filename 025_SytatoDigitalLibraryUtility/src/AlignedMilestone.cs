/*
 * Holds a resource milestone together with a data type reference. Both values are set once by the
 * constructor and are only read back through properties.
 */
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Utility
{
    public sealed class AlignedMilestone
    {
        #region Fields

        private readonly ResourceMilestone m_Milestone;
        private readonly DataTypeReference m_Dtr;

        #endregion

        #region Construction

        /// <summary>
        /// Neither argument is checked, so either property may return null.
        /// </summary>
        public AlignedMilestone(ResourceMilestone milestone, DataTypeReference dtr)
        {
            m_Milestone = milestone;
            m_Dtr = dtr;
        }

        #endregion

        #region Properties

        public DataTypeReference Reference
        {
            get { return m_Dtr; }
        }

        public ResourceMilestone Milestone
        {
            get { return m_Milestone; }
        }

        #endregion
    }
}
