using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility
{
    /// <summary>
    /// <see cref="DataTypeReference"/> wrapped collection. Includes all references without category.
    /// </summary>
    public sealed class RichTextContentUnitReference
    {
        #region Private Fields

        private readonly DataTypeReference m_reference;
        private readonly ReadOnlyCollection<string> m_listFields;
        private readonly string m_strText;
        private readonly LanguageName m_language;
        
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the referenced entity, or null if none exists.
        /// </summary>
        public DataTypeReference Reference
        {
            get { return m_reference; }
        }

        /// <summary>
        /// Gets the reference text, or null if none exists.
        /// </summary>
        public string Text
        {
            get { return m_strText; }
        }

        /// <summary>
        /// Gets the text's language, or <see cref="LanguageName.Unknown"/> if not available.
        /// </summary>
        public LanguageName Language
        {
            get { return m_language; }
        }

        /// <summary>
        /// Gets a list of string fields associated with the entity. May be empty or null. 
        /// </summary>
        public ReadOnlyCollection<string> Fields
        {
            get { return m_listFields; }
        }
        #endregion

        #region Construction

        /// <summary>
        /// Each instance holds either a reference or text with a language, never both; the two
        /// constructors keep them apart.
        /// </summary>
        internal RichTextContentUnitReference(DataTypeReference reference, ReadOnlyCollection<string> listFields)
        {
            m_reference = reference;
            m_listFields = listFields;
        }

        /// <summary>
        /// Reference stays null here, which ToString relies on to pick the text branch.
        /// </summary>
        internal RichTextContentUnitReference(string strText, LanguageName language, ReadOnlyCollection<string> listFields)
        {
            m_strText = strText;
            m_language = language;
            m_listFields = listFields;
        }
        #endregion

        public override string ToString()
        {
            // For example fields "gloss" and "x" render as " (gloss; x)"; a null or empty list
            // adds nothing.
            string strFields = (m_listFields != null && m_listFields.Count != 0) ? " (" + StringUtility.Join(m_listFields, "; ") + ")" : string.Empty;

            // Reference is checked before Text; with neither set the default object name is
            // returned.
            if (Reference != null)
                return m_reference.DataType.CurrentCultureFormatInfo.PrimaryAlias + ": " + DataTypeUtility.RenderCurrentCulture(m_reference, DataTypeRenderStyle.QuietReferenceAndLink) + strFields;
            else if (Text != null)
                return Language + ": " + Text + strFields;
            else
                return base.ToString();
        }
    }
}
