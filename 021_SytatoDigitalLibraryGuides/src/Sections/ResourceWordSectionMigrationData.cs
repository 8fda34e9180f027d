/*
 * Holds a section view mode read from XML so ResourceWordSectionMigrationStrategy can carry it
 * into current preferences. LoadFromXml reads one attribute, and LoadViewModeFromString turns its
 * text into an enum value or null.
 */
using System.Xml;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Xml;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    public class ResourceWordSectionMigrationData : IMigrationData
    {
        #region Constants (4)

        private const string c_tagsName = "tags";
        private const string c_cloudName = "cloud";
        private const string c_listName = "list";
        private const string c_viewModeElementName = "ViewMode";
        #endregion Constants

        #region Constructors (1)

        public ResourceWordSectionMigrationData()
        {
        }
        #endregion Constructors

        #region Properties (1)

        public ResourceWordsSectionViewMode? ViewMode { get; set; }

        #endregion Properties

        #region Interface Implementations (1)

        #region IMigrationData Members

        public void LoadFromXml( XmlReader reader )
        {
            // GetAttribute returns null when the current element has no ViewMode attribute, and
            // that null goes through IfNotNull rather than into the mapping.
            ViewMode = reader.GetAttribute( c_viewModeElementName ).IfNotNull( strMode => LoadViewModeFromString( strMode ) );
        }

        #endregion
        #endregion Interface Implementations

        #region Methods (1)

        // Private Methods (1) 

        private static ResourceWordsSectionViewMode? LoadViewModeFromString( string kindString )
        {
            // A string switch compares exactly and case-sensitively, so "Tags" or " list" reach
            // default and give null, the same as an unknown mode.
            switch( kindString )
            {
                case c_tagsName:
                    return ResourceWordsSectionViewMode.Tags;
                case c_cloudName:
                    return ResourceWordsSectionViewMode.Cloud;
                case c_listName:
                    return ResourceWordsSectionViewMode.List;
                default:
                    return null;
            }
        }
        #endregion Methods

    }
}
