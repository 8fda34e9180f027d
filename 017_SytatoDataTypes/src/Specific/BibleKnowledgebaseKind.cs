using System.Collections.Generic;

namespace Sytato.DataTypes.Specific
{
    /// <summary>
    /// Person is the default value. No value is reserved to mean unset.
    /// </summary>
    public enum BibleKnowledgebaseKind
    {
        Person,
        Place,
        Thing,
        Concept,
        Event,
        UniversalTimelineEvent,
        PreachingTheme,
        ThematicOutline,
        List,
        Era
    }
}
