/*
 * Looks up the diagram names for one person in a people-diagrams resource, with the diagram
 * variant chosen by the user's preference for deuterocanonical books.
 */
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.People;
using Sytato.Utility;
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary.Utility
{
    public static class PeopleDiagramsResourceUtility
    {
        public static ReadOnlyCollection<string> GetDiagramNames(ResourceManager resourceManager, PreferencesSource userPreferences,
                                                                 PeopleDiagramsResource resource, string personId)
        {
            var userPrefs = new DigitalLibraryPreferences(userPreferences);
            bool fIncludeDeuteros = userPrefs.GetIncludeDeuterocanonicalBooks(resourceManager);
            // One variant name is passed as an array: "Epiphanian" when deuterocanonical books are
            // included, "Helvidian" otherwise.
            return resource.GetDiagramNames(personId, fIncludeDeuteros ? new[] {"Epiphanian"} : new[] {"Helvidian"});
        }
    }
}
