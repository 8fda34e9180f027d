/*
 * Reads migrated pronunciation preferences from XML into a read-only list of preferred resource
 * ids, which PronunciationPreferencesMigrationStrategy then writes into the current store.
 */
using System.Collections.Generic;
using System.Xml;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary.Resources.Pronunciations
{
    public sealed class PronunciationPreferencesMigrationData : IMigrationData
    {
        public ReadOnlyCollection<string> PreferredResourceIds { get; private set; }

        public void LoadFromXml(XmlReader reader)
        {
            var resourceIds = new List<string>();

            // Walks two levels below the reader's node and collects the value of every grandchild,
            // whatever its element name; with no children the result is an empty list, not null.
            XmlUtility.ForEachChildNode(reader, readerData =>
            {
                // <PreferredResourceIds>
                XmlUtility.ForEachChildNode(readerData, readerResourceId =>
                {
                    resourceIds.Add(readerResourceId.Value);
                });
            });

            PreferredResourceIds = new ReadOnlyCollection<string>(resourceIds);
        }
    }
}
