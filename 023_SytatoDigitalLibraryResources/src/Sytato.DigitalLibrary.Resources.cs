using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources
{
    /// <summary>
    /// Used to specify a resource that contains a custom text link.
    /// </summary>
    /// <remarks>
    /// If a resource does not implement this interface then the 
    /// default action in the UI is to not display a context menu option for
    /// copying a link for the resource in a resource results collection.
    /// </remarks>
    public interface ISupportExactText
    {
        /// <summary>
        /// Gets a string containing an alternate text link for the resource.
        /// </summary>
        string GetExactText();
    }

    /// <summary>
    /// Members carry no explicit values, so Normal is 0 and is what default(ResourceRichTextType)
    /// gives.
    /// </summary>
    internal enum ResourceRichTextType
    {
        Normal,
        LinkedText
    }
}

namespace Sytato.DigitalLibrary.Resources.WordSenses
{
    /// <summary>
    /// Defines the word senses driver
    /// </summary>
    public sealed class WordSensesResourceDriver : EncryptedVolumeResourceDriver
    {
        #region Member Variables
        /// <summary>
        /// Name of word senses resource
        /// </summary>
        private const string DriverName = "WordSenses";

        /// <summary>
        /// Defines the version of the exported metadata.
        /// </summary>
        private const string DriverMetadataVersion = "2012-08-30T00:00:00Z";

        /// <summary>
        /// The file extension for Word Senses.
        /// </summary>
        private const string c_strExtension = "*.lbswsd";

        /// <summary>
        /// List of versions that are supported by this driver.
        /// </summary>
        private readonly string[] DriverVersions = {
			"2013-11-07T00:00:00Z"		// Initial Version
		};
        #endregion

        #region Exposed Member Functions
        /// <summary>
        /// Ctor for the word senses driver.
        /// </summary>
        /// <param name="resourceManager">The resource manager that we are to be hooked up to</param>
        /// <param name="licenseManager">The license manager that we are to be hooked up to</param>
        public WordSensesResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
            : base(resourceManager, licenseManager)
        {
        }
        #endregion

        #region IResourceDriverCore Members
        /// <summary>
        /// Provides the internal name of this driver.
        /// </summary>
        public override string InternalName
        {
            // Keep this in step with Names[0]; both read DriverName.
            get { return DriverName; }
        }

        /// <summary>
        /// Provides a read-only collection of all the names this driver goes by. Note, Name[0] 
        /// provides the canonical name of this driver, with the rest being aliased names.
        /// </summary>
        public override ReadOnlyCollection<string> Names
        {
            // A new collection is built on each get and holds only DriverName, so the canonical
            // name equals InternalName and there are no aliases.
            get { return ListUtility.CreateReadOnlyCollection(DriverName); }
        }

        /// <summary>
        /// Create a custom ResourceCore when the driver doesn't have
        /// access to the volume package in its created form.
        /// </summary>
        /// <param name="volume">Details about the resource resource.</param>
        /// <returns>A resource core of the specific type handled by this driver.</returns>
        protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
        {
            // Every volume this driver opens gets a WordSensesResourceCore, whatever its version
            // string.
            return new WordSensesResourceCore(volume);
        }

        /// <summary>
        /// Provides a string which designates which version of the metadata exported by this driver. It is subject
        /// to the following rules in terms of changing it. The ultimate purpose is to be able to detect, when the
        /// format of the information provided changes (i.e. improves).
        /// 
        /// * Changes are made as-needed.
        /// * Changes to metadata version are prepended with year-month, so YEAR-MONTH-DATETTIME:SECTZ and sorted.
        /// * Changing the metadata contents, changing the semantics so incompatible behavior is shipped, and any
        ///   changes that would cause a hard compatibility also issue an updated metadata version.
        /// </summary>
        public override string ExportedMetadataVersion
        {
            // This value describes the metadata this driver exports, not the volume files it
            // reads, so it can stay the same when DriverVersions gains an entry and the other way
            // round.
            get { return DriverMetadataVersion; }
        }

        /// <summary>
        /// Returns a collection of file extensions supported by the driver.
        /// </summary>
        protected override IEnumerable<string> Extensions
        {
            get
            {
                // The value is a wildcard pattern rather than a bare extension, and it is the only
                // one this driver yields, so only files matching it are offered to this driver.
                yield return c_strExtension;
            }
        }

        /// <summary>
        /// List of volume versions supported by the driver.
        /// </summary>
        protected override String[] ValidDriverVersions
        {
            // These are the volume versions this driver accepts; they are separate from
            // ExportedMetadataVersion, and adding a newer volume format means appending to
            // DriverVersions, not changing the metadata version.
            get { return DriverVersions; }
        }
        #endregion
    }
}

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
    /// <summary>
    /// Every member has an explicit number, so reordering members keeps their values, while
    /// changing a number changes what an existing stored value maps to.
    /// </summary>
    public enum BiblicalEntityIcon
    {
        Man = 0,
        Woman = 1,
        SupernaturalBeing = 2,
        People = 3,
        City = 4,
        NaturalPlace = 5,
        ManMadePlace = 6,
        OtherPlace = 7,
        Thing = 8
    }

    public enum BiblicalEntityKind
    {
        /// <summary>
        /// None is 0, so an unset or default BiblicalEntityKind reads as None rather than as a real
        /// kind.
        /// </summary>
        None = 0,

        Agent = 1,
        Place = 2,
        Thing = 3,
        Artifact = 4,
        Measure = 5
    }

    public enum BiblicalEntityRelativeRelation
    {
        /// <summary>
        /// Relative is 0 and is what default(BiblicalEntityRelativeRelation) gives, the least
        /// specific relation.
        /// </summary>
        Relative = 0,

        // These are the only relationship kinds that get inferred.
        // All of the other inferred relationship kinds have a more
        // specific kind that makes sense for the context in which
        // they are present.
        Parent = 1,
        Father = 2,
        Mother = 3,

        // In laws
        FatherInLaw = 4,
        MotherInLaw = 5,
        Husband = 6,
        HusbandOfConcubine = 7,
        Wife = 8,
        Concubine = 9,

        // Children
        Child = 10,
        Son = 11,
        Daughter = 12,

        // Children in law
        SonInLaw = 13,
        DaughterInLaw = 14,

        // Grandchildren
        Grandson = 15,
        Granddaughter = 16,

        // Grandparents
        Grandfather = 17,
        Grandmother = 18,

        // Siblings
        Sibling = 19,
        Brother = 20,
        Sister = 21,

        // Siblings in law
        BrotherInLaw = 22,
        SisterInLaw = 23,

        // Paternal or maternal sibling
        Uncle = 24,
        Aunt = 25,

        // Paternal or maternal sibling's child
        Nephew = 26,
        Niece = 27,

        // Paternal or maternal sibling's son or daugher
        Cousin = 28
    }

    /// <summary>
    /// The kind of "see also" to indicate to the user.
    /// For digital resources, see enum members for expected interaction.
    /// </summary>
    public enum BiblicalEntitySeeAlsoRelation
    {
        /// <summary>
        /// Undefined is 0, so a default value means no see-also relation was set.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// One or more of this entity's other names
        /// is the same as the name of the other
        /// entity or one or more of its other names.
        /// Click to switch to the other entity.
        /// </summary>
        SameName = 1,

        /// <summary>
        /// It is possible that this entity is the same
        /// as the other entity, but there is no conclusion.
        /// Click to switch to the other entity.
        /// </summary>
        PossiblySameAs = 2,

        /// <summary>
        /// This entity is a subregion of the other entity,
        /// and the other entity has subregions.
        /// Click to display. (May not be an entity.)
        /// </summary>
        SubregionOf = 3,

        /// <summary>
        /// This entity has subregions. Click to display.
        /// (May not actually be an entity.)
        /// </summary>
        Subregion = 4,

        /// <summary>
        /// This entity describes what the other entity
        /// is, is more generic.
        /// Click to display the more-specific entity
        /// that has a kind of this thing.
        /// </summary>
        RootThing = 5,

        /// <summary>
        /// This entity describes an artifact,
        /// the other entity is an artifact kind.
        /// Click to switch to the entity for
        /// the other artifact kind.
        /// </summary>
        Artifact = 6
    }

    [Sytato.Utility.ObjectiveCVisible]
    public interface IBibleKnowledgebaseEntity
    {
        BibleKnowledgebaseReference Id { get; }
        string Title { get; }
        double Rank { get; }
        ReadOnlyCollection<RichTextElement> Description { get; }
    }
}

namespace Sytato.DigitalLibrary.Resources.ClauseSearch
{
    /// <summary>
    /// Represents the grammatical role of a clause argument
    /// </summary>
    public enum ClauseArgumentKind
    {
        /// <summary>
        /// Values follow member order from 0, so inserting or reordering members shifts the numbers
        /// of all later members.
        /// </summary>
        Subject,
        Object,
        IndirectObject,
        Adverbial,
        Location,
        Participant,
        Related
    }
    /// <summary>
    /// Represents the polarity of a clause
    /// </summary>
    public enum ClausePolarity
    {
        /// <summary>
        /// Positive is 0 and is what default(ClausePolarity) gives.
        /// </summary>
        Positive,
        Negative
    }
    /// <summary>
    /// Represents the specific set of fields that can be used in the clause builder,
    /// the currently supported fields are mentioned
    /// </summary>
    public enum ClauseSearchFieldKind
    {
        /// <summary>
        /// Numbers are implicit and follow member order from 0, with Adverbial as the default;
        /// insert new fields only at the end if the numeric values are kept anywhere.
        /// </summary>
        Adverbial,
        AdverbialSurface,
        AdverbialLemma,
        IndirectObject,
        IndirectObjectSurface,
        IndirectObjectLemma,
        Object,
        ObjectSurface,
        ObjectLemma,
        Subject,
        SubjectSurface,
        SubjectLemma,
        Participant,
        ParticipantLemma,
        Location,
        LocationLemma,
        Related,
        RelatedLemma,
        Entity,
        Polarity,
        Verb,
        VerbLemma,
        VerbMorph,
        VerbSurface,
        VerbLouwNida,
        VerbRoot,
        VerbSense,
    }
    public enum ClauseSearchFieldValueType
    {
        /// <summary>
        /// Values are implicit by position, so String is 0 and is the default; reordering changes
        /// every later number.
        /// </summary>
        String,
        BibleKnowledgebaseReference,
        MorphReference,
        LemmaReference,
        LouwNidaReference,
        RootReference,
        WordSenseReference,
        ClausePolarity
    }
}

namespace Sytato.DigitalLibrary.Resources.Events
{
    /// <summary>
    /// Identifies the relationship a row in the
    /// EventAssociation table has to the event itself.
    /// </summary>
    public enum EventAssociationKind
    {
        /// <summary>
        /// ReferenceAssociation: Some other entity
        /// that may or may not be the same as the event.
        /// </summary>
        PossiblySameAs,

        /// <summary>
        /// ReferenceAssociation: Something that participated
        /// in an event as an actor, giver, or receiver.
        /// </summary>
        Participant,

        /// <summary>
        /// ReferenceAssociation: A place associated with the event.
        /// </summary>
        Place,

        /// <summary>
        /// ReferenceAssociation: A thing associated with the event, such as mentioned by a verb.
        /// </summary>
        Thing,

        /// <summary>
        /// ReferenceAssociation: Any other concept associated with the event.
        /// </summary>
        Concept,

        /// <summary>
        /// TimelineAssociation: A timeline for which the event is on the timeline.
        /// </summary>
        TimelineEvent
    }

    /// <summary>
    /// Classifies the type of a resource reference
    /// resource that links to an event resource.
    /// </summary>
    enum EventReferenceKind
    {
        /// <summary>
        /// The source resource defines or overrides information about the event.
        /// </summary>
        DefiningText,

        /// <summary>
        /// The source resource normally just mentions the event, but is not going to override the event descriptions.
        /// </summary>
        MentionText
    }
}

namespace Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary
{
    /// <summary>
    /// Represents the conceptual types.
    /// </summary>
    public enum ConceptKind
    {
        /// <summary>
        /// None is not the first member here: default(ConceptKind) is Animal (0), while None is 5,
        /// so an unset value does not read as None.
        /// </summary>
        Animal,
        Belief,
        Deity,
        Language,
        Measure,
        None,
        Object,
        Person,
        People,
        Place,
        Plant,
        Writing
    }

    /// <summary>
    /// Represents the conceptual subtypes.
    /// </summary>
    public enum ConceptSubkind
    {
        /// <summary>
        /// As with ConceptKind, None is not 0 here: default(ConceptSubkind) is Acts, and None is 13
        /// by position.
        /// </summary>
        Acts,
        Apocalypse,
        Apocryphon,
        Book,
        Books,
        Discourse,
        Epistle,
        Gospel,
        History,
        Instruction,
        Lamentations,
        Letter,
        Letters,
        None,
        Odes,
        Protoevangelium,
        Psalms,
        Testament,
        Wisdom,
        Brook,
        City,
        Fortress,
        Mount,
        River,
        Valley
    }
}

namespace Sytato.DigitalLibrary.Resources.PericopeTextIndex
{
    /// <summary>
    /// Boolean operators used in parsed queries
    /// </summary>
    public enum BooleanOperator { And, Or }
}

namespace Sytato.DigitalLibrary.Resources.Places
{
    /// <summary>
    /// Defines what happens when user clicks on Hotspot.
    /// </summary>
    public enum MapHotspotAction
    {
        /// <summary>
        /// The hotspot acts as a link. When hotspot is clicked it will launch
        /// bible reference, library link, web page, etc.
        /// </summary>
        Link,

        /// <summary>
        /// The hotspot will display a popup. The popup content comes from a
        /// XAML map layer placed over the main map image.
        /// </summary>
        Popup,

        /// <summary>
        /// The hotspot will queue the map back against the MapIndex for another
        /// index of resources found for this point.
        /// </summary>
        Index
    }

    /// <summary>
    /// Defines the map layer content type.
    /// </summary>
    public enum MapLayerContentType
    {
        /// <summary>
        /// The layer content is an image.
        /// </summary>
        Image,
        /// <summary>
        /// The layer content is XAML.
        /// </summary>
        Xaml,
        /// <summary>
        /// The layer content is a (binary) image.
        /// </summary>
        BinaryImage = Image
    }
}

namespace Sytato.DigitalLibrary.Resources.PreachingThemes
{
    /// <summary>
    /// Preaching theme relevance type.
    /// </summary>
    public enum ResourceRelevance
    {
        /// <summary>
        /// Primary matches are important.
        /// </summary>
        Primary = 1,

        /// <summary>
        /// Alternate matches are inferred matches.
        /// </summary>
        Alternate = 2
    }
}

namespace Sytato.DigitalLibrary.Resources.ReferentDatabase
{
    /// <summary>
    /// Represents the syntactic form of referential mentions.
    /// </summary>
    public enum ReferentMentionKind
    {
        /// <summary>
        /// Pronoun is 0 by position and is what default(ReferentMentionKind) gives.
        /// </summary>
        Pronoun,
        Verb,
        Lemma,
        Label
    }
}

namespace Sytato.DigitalLibrary.Resources.ReverseInterlinear
{
    /// <summary>
    /// Provides a mechanism for setting up a display, just before there it is created.
    /// </summary>
    public interface IReverseInterlinearResourceDisplay
    {
        /// <summary>
        /// Sets up a delegate for use in collecting source resources
        /// These resources are displayed for linking by this View.
        /// </summary>
        void SetSourceResourcesProvider(Func<IReadOnlyCollection<ReverseInterlinearResource>> getResources);

        /// <summary>
        /// Sets up a deligate to the transliteration providers to be used in rendering.
        /// </summary>
        void SetTransliterationManager(TransliterationManager transliterationManager);
    }

    /// <summary>
    /// Represents the various types of linked groups.
    /// </summary>
    public enum ReverseInterlinearGroupKind
    {
        /// <summary>
        /// None is 0, so a default group kind means the cells are not in a linked group.
        /// </summary>
        None = 0,

        Idiom = 1,
        Excuse = 2,
        Substitution = 3,
        Equivalent = 4,
        Approximation = 5
    }

    /// <summary>
    /// Provides a way of refering the next or previous cell in a relative reference.  (.Before/.After relative to the containing
    /// cell.)
    /// </summary>
    [Sytato.Utility.ObjectiveCVisible]
    public enum TextAlignmentCellReferenceDirection
    {
        /// <summary>
        /// Before is 0 by position and is what default(TextAlignmentCellReferenceDirection) gives.
        /// </summary>
        Before,
        After
    }
}

namespace Sytato.DigitalLibrary.Resources.RichText
{
    /// <summary>
    /// Provides information about a general rich text content unit's subkind if its subkind were 'RichTextContentLineKind.Line'.
    /// </summary>
    [Sytato.Utility.ObjectiveCVisible]
    public enum RichTextContentLineSubKind
    {
        /// <summary>
        /// No 'typical' rich text line sub kind. At most this applies, but is not restricted to user created superscripts.
        /// </summary>
        None,

        /// <summary>
        /// This subkind is particularly useful in the reverse interlinear and interlinear knowledgebase, represents greek and hebrew lines. Originally was 'Hebrew'.
        /// </summary>
        Manuscript,

        /// <summary>
        /// This subkind is particularly useful in the reverse interlinear and interlinear knowledgebase, represents transliterated greek and hebrew lines. Originally was
        /// 'Transliteration'.
        /// </summary>
        ManuscriptTransliteration,
        Lemma,

        /// <summary>
        /// This subkind is particularly useful in the reverse interlinear and interlinear knowledgebase, represents greek and hebrew transliterated lines. Originally was
        /// 'LemmaTransliteration'.
        /// </summary>
        LemmaTransliteration,

        /// <summary>
        /// This subkind is particularly useful in the reverse interlinear and interlinear knowledgebase, represents greek and hebrew lines. Originally was 'English'.
        /// </summary>
        LiteralTranslation,

        /// <summary>
        /// This subkind is particularly useful in the reverse interlinear and interlinear knowledgebase, represents greek and hebrew lines. Originally was 'Morphology'.
        /// </summary>
        Morphology,

        /// <summary>
        /// This subkind is particularly useful in the reverse interlinear and interlinear knowledgebase, represents greek and hebrew lines. Originally was 'Lexical
        /// Analysis'.
        /// </summary>
        LexicalValue,

        /// <summary>
        ///  This subkind is particularly useful in the reverse interlinear and interlinear knowledgebase, represents greek and hebrew lines. Originally was 'Gloss'.
        /// </summary>
        Gloss,

        /// <summary>
        /// This subkind is particularly useful in the verse-in-bible infobase, putting a bible verse reference in the reference line of a rich text infobase.
        /// </summary>
        GenericReference
    }

    /// <summary>
    /// Provides additional information about a general rich text content unit.
    /// </summary>
    public enum RichTextContentUnitKind
    {
        /// <summary>
        /// Regular words and possibly punctuation that's in a run.
        /// </summary>
        Word,

        /// <summary>
        /// Links.
        /// </summary>
        Link,

        /// <summary>
        /// Inline objects.
        /// </summary>
        InlineObject,

        /// <summary>
        /// Random rich text content units that are unmapped, such as superscripts.
        /// </summary>
        NonWord,

        /// <summary>
        /// Represents a thing that contains interlinear information, such as greek just above its transliteration.
        /// </summary>
        InterlinearRun
    }
}

namespace Sytato.DigitalLibrary.Resources.Timelines
{
    /// <summary>
    /// Defines the kind of information available for position on a timeline.
    /// </summary>
    public enum TimelineResourcePositionType
    {
        /// <summary>
        /// Item has sorting date information and can be positioned on a timeline.
        /// </summary>
        Date,

        /// <summary>
        /// Item does not have sorting date information and should not be positioned on a timeline. 
        /// </summary>
        FitAll
    }
}

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Represents which date format to display.
    /// </summary>
    [Sytato.Utility.ObjectiveCVisible]
    public enum BiblicalDateFormat
    {
        /// <summary>
        /// Standard formatting of date, no month names, no date names.
        /// </summary>
        Standard,

        /// <summary>
        /// Long date formatting.
        /// </summary>
        Long
    }

    /// <summary>
    /// Uniquely describes the duration size of a date.
    /// </summary>
    [Sytato.Utility.ObjectiveCVisible]
    public enum DateGranularity
    {
        /// <summary>
        /// Year is 0, so a default DateGranularity is the coarsest one; the numbers grow as the
        /// unit gets finer, from Year at 0 to Minute at 4.
        /// </summary>
        Year = 0,   // Year is set to the first of January, 12AM of this year.  Cannot have a duration less than 1 year.
        Month = 1,  // Month is set to the first day of the month, 12AM of the day of this month. Cannot have a duration less than one month or greater than one
        //     normalized year (+/- all of December).
        Day = 2,    // Day is set to 12AM of this day. Cannot have a duration less than one day or greater than one month.
        Hour = 3,   // Hour is set to the the start of this hour. Cannot have a duration less than one hour or greater than one day.
        Minute = 4, // Minute is set to the start of this minute. Cannot have a duration less than one minute or greater than one hour.
    }

    /// <summary>
    /// Represents whether a date is a span or a point.
    /// </summary>
    [Sytato.Utility.ObjectiveCVisible]
    public enum DateType
    {
        /// <summary>
        /// Span is 0 by position, so a default DateType is a span, not a point.
        /// </summary>
        Span,
        Point
    }

    /// <summary>
    /// Represents the way a range outside of a parent's is to be positioned.
    /// </summary>
    public enum OffsetAlignment
    {
        /// <summary>
        /// Positions outside of child start where the child borders the earlier portion of the parent.
        /// </summary>
        Near,

        /// <summary>
        /// Positions outside of child start where the child borders the center of the parent.
        /// </summary>
        Center,

        /// <summary>
        /// Positions outside of child start where the child borders the later portion of the parent.
        /// </summary>
        Far
    }

    /// <summary>
    /// Describes the relative size a time range is weighted when positioning out of bounds.
    /// For example. If I have 3 ranges: P, A and B where A.PriorityAlignment == High. P extends
    /// from [ 0, 10 ] = [ start, end ]. A extends from [ 5, 6 ] = [ start, end ]. B extends from
    /// [ 20, 30 ]. So B can not be positioned within P. High priority alignment causes A to be weighted
    /// more strongly than normal. The result is:
    /// |----P---|
    ///    |A|---------B-------|
    /// instead of
    /// |-----P--------|
    ///        |A|-------B-----|
    /// </summary>
    public enum OffsetPriority
    {
        /// <summary>
        /// Rank as a typical task.
        /// </summary>
        Normal,

        /// <summary>
        /// Rank as being of high priority.
        /// </summary>
        High
    }

    /// <summary>
    /// Identifies the directionality of a resizing operation.
    /// </summary>
    public enum StretchDirection
    {
        /// <summary>
        /// Indicates the desire to shrink or grow the range
        /// vertically in its own space.
        /// </summary>
        Vertical,

        /// <summary>
        /// Indicates no change should occur.
        /// </summary>
        None,

        /// <summary>
        /// The name the offset panel uses for the vertical stretch: the range grows downward in its own space.
        /// </summary>
        Down = Vertical
    }

    /// <summary>
    /// Represents which date format to display.
    /// </summary>
    [Sytato.Utility.ObjectiveCVisible]
    public enum TimelineDateFormat
    {
        /// <summary>
        /// Standard formatting of date, no month names, no date names.
        /// </summary>
        Standard,

        /// <summary>
        /// Long date formatting.
        /// </summary>
        Long
    }
}

namespace Sytato.DigitalLibrary.Resources.UniversalTimeline
{
    /// <summary>
    /// Query types supported by the universal timeline.
    /// </summary>
    public enum UniversalTimelineEventQueryType
    {
        /// <summary>
        /// This kind of query uses the provided query reference dates to find events and timelines.
        /// </summary>
        IntersectingDates,

        /// <summary>
        /// A kind of query that will find events and timelines whose dates or date ranges are mostly
        /// in the future, ie: future of all of our events and timelines.
        /// </summary>
        AfterDateEnd,

        /// <summary>
        /// A kind of query that will find events and timelines whose dates or date ranges are mostly
        /// in the future relative to the provided query reference date.
        /// </summary>
        /// <remarks>
        /// An example, we have timelines and events with these dates, (not ranges),
        /// 1 Jan-1
        /// 2 Jan-2
        /// 3 Jan-3
        /// 1 Jan-3
        /// Given a query reference date of '2 Jan-2', this query type will return
        /// 1 Jan-2
        /// 1 Jan-3
        /// </remarks>
        AfterDateStart,

        /// <summary>
        /// A kind of query taht will find timelines and events whose dates or date ranges are mostly
        /// in the past, ie: not relative to the provided queyr reference date as has this query type
        /// but relative to all events and timelines.
        /// </summary>
        BeforeDateStart,

        /// <summary>
        /// A kind of query that will find events and timelines whose dates or date ranges are mostly
        /// in the past relative to the providedy query reference date.
        /// </summary>
        /// <remarks>
        /// An example, we have timelines and events with these dates, (not ranges),
        /// 1 Jan-1
        /// 2 Jan-2
        /// 3 Jan-3
        /// 1 Jan-3
        /// Given a query reference date of '2 Jan-2', this query type will return
        /// 1 Jan-1
        /// 1 Jan-2
        /// </remarks>
        BeforeDateEnd,

        /// <summary>
        /// A kind of query that will find events and timelines that are located after the
        /// provided reference timeline event.
        /// </summary>
        AfterEventInclusive,

        /// <summary>
        /// A Kind of query that will find events and timelines taht are located after the
        /// provided reference timeline event.
        /// </summary>
        AfterEventExclusive,

        /// <summary>
        /// A kind of query that will find events and timelines that are located before the
        /// provided reference timeline event.
        /// </summary>
        BeforeEventInclusive,

        /// <summary>
        /// A kind of query tht will find events and timelines that are located before the provided
        /// reference timeline event.
        /// </summary>
        BeforeEventExclusive
    }
}

namespace Sytato.DigitalLibrary.Resources.WordSenses
{
    /// <summary>
    /// Identifies the possible relationships a Word Sense may have with another word sense.
    /// Depending on the Part of Speach of a word sense, it will have different sets of these relationships.
    /// </summary>
    public enum WordSenseHasRelationshipKind
    {
        /// <summary>
        /// If A is the passive of B, B is the active of A.
        /// </summary>
        Passive,
        /// <summary>
        /// If A is the result of B, B results in A.
        /// </summary>
        Result,
        /// <summary>
        /// If A is the causative of B, B is the inceptive of A.
        /// </summary>
        Causative,
        /// <summary>
        /// If A is the characteristic of B, B is the attribute of A.
        /// </summary>
        Characteristic,
        /// <summary>
        /// If A is the passive of B, then A is the passive.
        /// This is the opposite of 'Passive'.
        /// This relation kind never actually gets stored in the database,
        /// it gets derived as needed. This must not be enumerated, or you
        /// will get each relationship twice.
        /// </summary>
        PassiveOf,
        /// <summary>
        /// If A is the result of B, then result is the producer.
        /// This is the opposite of 'Result'.
        /// This relation kind never actually gets stored in the database,
        /// it gets derived as needed. This must not be enumerated, or you
        /// will get each relationship twice.
        /// </summary>
        ResultOf,
        /// <summary>
        /// If A is the causative of B, then causative is the inceptive.
        /// This is the opposite of 'Causative'.
        /// This relation kind never actually gets stored in the database,
        /// it gets derived as needed. This must not be enumerated, or you
        /// will get each relationship twice.
        /// </summary>
        CausativeOf,
        /// <summary>
        /// If A is the characteristic of B, then characteristic is the attribute.
        /// This is the opposite of 'Characteristic'.
        /// This relation kind never actually gets stored in the database,
        /// it gets derived as needed. This must not be enumerated, or you
        /// will get each relationship twice.
        /// </summary>
        CharacteristicOf,
        /// <summary>
        /// If A has relationship pertainym to B, then A pertains to relation B.
        /// </summary>
        Pertainym,
        /// <summary>
        /// If A has relationship attribute to B, then A is characterized by B.
        /// </summary>
        Attribute,
        /// <summary>
        /// If A has relationship attributeOf to B, then B is an attribute of A.
        /// This is the opposite of 'Attribute'.
        /// This relation kind never actually gets stored in the database,
        /// it gets derived as needed. This must not be enumerated, or you
        /// will get each relationship twice.
        /// </summary>
        AttributeOf,
        /// <summary>
        /// If A has relationship similar to b, then A is similar in sense to B.
        /// </summary>
        Similar,
        /// <summary>
        /// If A has relationship similarOf to B, then B is similar in sense to A.
        /// This is the opposite of 'Similar'.
        /// This relation kind never actually gets stored in the database,
        /// it gets derived as needed. This must not be enumerated, or you
        /// will get each relationship twice.
        /// </summary>
        SimilarOf,
        /// <summary>
        /// If A has relationship SeeAlso to B, then B has information relating to a similar concept in other domains.
        /// </summary>
        SeeAlso,
        /// <summary>
        /// If A has relationship SeeAlsoOf to B, then B has information relating to a similar concept in other domains.
        /// This is the opposite of 'SeeAlso'.
        /// This relation kind never actually gets stored in the database,
        /// it gets derived as needed. This must not be enumerated, or you
        /// will get each relationship twice.
        /// </summary>
        SeeAlsoOf,
        /// <summary>
        /// If A has relationship antonym to B, then B has the opposite meaning to A on an orthogonal axis.
        /// This relation kind never actually gets stored in the database,
        /// it gets derived as needed.
        /// </summary>
        Antonym
    }

    /// <summary>
    /// Identifies the Part of Speech (PoS) of a Word Sense.
    /// </summary>
    public enum WordSensePartOfSpeechKind
    {
        /// <summary>
        /// Noun is 0 by position and is what default(WordSensePartOfSpeechKind) gives; reordering
        /// changes every later number.
        /// </summary>
        Noun,
        Adjective,
        AdjectiveSatellite,
        Adverb,
        Verb
    }
}
