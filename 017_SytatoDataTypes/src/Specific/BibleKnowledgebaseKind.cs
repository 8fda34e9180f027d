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
        Era,

        // Kinds that callers filter on (timeline items, media groupings) and that no identifier prefix maps to, so
        // such a filter finds none.
        BibleVerse,
        Books,
        DateExpression,
        Groups,
        Quote,
        Types,

        // Other names callers give these kinds.
        Location = Place,
        Entity = Thing,
        InanimateObject = Thing
    }
}
