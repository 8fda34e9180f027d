/*
 * A serializable pair of a resource id and a text range saved as a string, carried as drop data.
 * The parameterless constructor and setters let it be filled field by field.
 */
using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    [Serializable]
    [ObjectiveCVisible]
    public sealed class ResourceTextRangeDropData
    {
        private string m_strResourceId;
        /// <summary>
        /// Kept in its saved string form. Nothing here parses or checks it.
        /// </summary>
        private string m_strTextRange;

        public ResourceTextRangeDropData(string strResourceId, string strTextRange)
        {
            ResourceId = strResourceId;
            SavedTextRange = strTextRange;
        }

        public ResourceTextRangeDropData() { }

        public string ResourceId
        {
            get { return m_strResourceId; }
            set { m_strResourceId = value; }
        }

        public string SavedTextRange
        {
            get { return m_strTextRange; }
            set { m_strTextRange = value; }
        }
    }
}
