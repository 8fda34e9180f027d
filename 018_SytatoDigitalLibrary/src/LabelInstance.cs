/*
 * Plain data holder for a label, with its name, its attributes, a NoteSyncId Guid and a nullable
 * Id, and no logic.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary
{
    public class LabelInstance
    {
        public Guid NoteSyncId { get; set; }

        public string Name { get; set; }

        public ReadOnlyCollection<LabelEntryAttribute> Attributes { get; set; }

        public long? Id { get; set; }
    }
}
