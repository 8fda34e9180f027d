/*
 * An abstract hit model that exposes only a reference, with two variants. This variant is for a
 * hit that was not found. Its constructor checks its arguments and builds its display message
 * once, by formatting a localized template with the resource title.
 */
using System;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisibleAttribute]
    public abstract class GrammaticalHitModel : NotifyPropertyChangedImmutableBase
    {
        public abstract DataTypeReference DataTypeReference
        {
            get;
        }
    }

    [ObjectiveCVisibleAttribute]
    public sealed class GrammaticalHitNotPresent : GrammaticalHitModel
    {
        private readonly DataTypeReference m_dataTypeReference;
        private readonly string m_strDisplayMessage;

        public GrammaticalHitNotPresent(DataTypeReference dataTypeReference, string strResourceTitle)
        {
            // A null reference, a null title, or an empty title each throws before any field is
            // set.
            if (dataTypeReference == null)
            {
                throw new ArgumentNullException("dataTypeReference");
            }
            if (strResourceTitle == null)
            {
                throw new ArgumentNullException("strResourceTitle");
            }
            if (strResourceTitle == String.Empty)
            {
                throw new ArgumentException("strResourceTitle must not be the empty string");
            }

            m_dataTypeReference = dataTypeReference;
            // The message is fixed at construction, in the culture current at that moment.
            m_strDisplayMessage = String.Format(OurResources.GrammaticalHitNotPresent, strResourceTitle);
        }

        public DataTypeReference Reference
        {
            get
            {
                return m_dataTypeReference;
            }
        }

        public string DisplayMessage
        {
            get
            {
                return m_strDisplayMessage;
            }
        }

        /// <summary>
        /// Returns the same reference as Reference.
        /// </summary>
        public override DataTypeReference DataTypeReference
        {
            get
            {
                return m_dataTypeReference;
            }
        }
    }
}
