/*
 * View modes for resource words; Tags, zero, is the default.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisible]
    public enum ResourceWordsSectionViewMode
    {
        Tags,
        Cloud,
        List
    }
}
