/*
 * Kinds of media item: people diagram, places map or resource media.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisible]
    public enum MediaItemType
    {
        PeopleDiagram, PlacesMap, ResourceMedia
    }
}
