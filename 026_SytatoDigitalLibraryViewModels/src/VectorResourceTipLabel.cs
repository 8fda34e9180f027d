using System.Collections.Generic;
using Sytato.DigitalLibrary;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.Utility.ViewModels;
using System.Windows;

namespace Sytato.DigitalLibrary.ViewModels
{
    [Sytato.Utility.ObjectiveCVisible]
    public class VectorResourceTipLabel : NotifyPropertyChangedImmutableBase
    {
        public VectorResourceTipLabel(string strTitle, string strResourceId)
        {
            // The list always starts with exactly one tag built from the constructor arguments.
            // The public setter can later replace it with any list, including null.
            ResourceInformation = new List<VectorResourceTag>()
            {
                new VectorResourceTag(strTitle, strResourceId)
            };
        }

        /// <summary>
        /// Encapsulates information about a resource to be tagged, including
        /// its title and resource ID string.
        /// </summary>
        public List<VectorResourceTag> ResourceInformation
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Contains the resource ID and title of a resource which are annexed to a category
    /// associated with a VectorResourceTag
    /// </summary>
    public class VectorResourceTag : NotifyPropertyChangedImmutableBase
    {
        private readonly string m_strTitle;
        private readonly string m_strResourceId;

        public VectorResourceTag(string strTitle, string strResourceId)
        {
            // Neither value is checked, so Title and ResourceId may be null.
            m_strTitle = strTitle;
            m_strResourceId = strResourceId;
        }

        /// <summary>
        /// Gets the title of the resource associated with its ID.
        /// </summary>
        public string Title
        {
            get
            {
                return m_strTitle;
            }
        }

        /// <summary>
        /// Gets the resource ID associated with a resource annexed to a category
        /// </summary>
        public string ResourceId
        {
            get
            {
                return m_strResourceId;
            }
        }
    }

}
