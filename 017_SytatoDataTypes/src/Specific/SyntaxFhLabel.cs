/*
 * Enumerations for a syntax database's annotations: a coarse category for each unit, a syntactic
 * label (function or role) for each word, a license naming the rule that permits an assignment,
 * and a sub-label that qualifies a label. Every member has an explicit value, so reordering
 * members never renumbers them. The enums are independent: the same name carries a different
 * number in each, so casting a value from one enum to another does not keep the member name.
 */
using System;
using System.Diagnostics.CodeAnalysis;


namespace Sytato.DataTypes.Specific
{
	/// <summary>
    /// Types of syntactic functions or roles, aka "labels."  
	/// The values in first value of each lines correspond with the 
	/// abbreviations used in the A&amp;F Database.  The abbreviations may 
	/// differ than those produced in the discourse algorithm.
	/// </summary>
	public enum AndersenForbesSyntaxCategory
	{
		/// <summary>
		/// No label.
		/// </summary>
		None = 0,

        /// <summary>
        /// The zero value is kept for None, so an unset field of this type reads as None rather
        /// than Unknown; Unknown through Phrase run from 1 to 5.
        /// </summary>
        Unknown = 1,  // U
		SupraClausal = 2,  // Sup
		Clause = 3,  // C
		ClauseIc = 4,  // Cic
		Phrase = 5  // P
	}

    /// <summary>
    /// Types of syntactic functions or roles, aka "labels."  A syntax role
    /// will usually be found for each word in a Bible passage.
    /// </summary>
    public enum AndersenForbesSyntaxLabel
    {
        /// <summary>
        /// No label.
        /// </summary>
        None = 0,

        /// <summary>
        /// None holds 0, so labels start at 1 and then run without gaps to ClosedQuestion at 180;
        /// an array indexed by label value therefore needs 181 slots.
        /// </summary>
        Noun_Noun = 1,
        NounParticiple_Noun = 2,

        /// <summary>
        /// Like every SuppressMessage attribute in these enums, this only silences a code-analysis
        /// naming warning for the member; it changes neither its name nor its value.
        /// </summary>
        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        Accusative_Preposition = 3,
        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepFrom_Preposition = 4,
        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepIn_Preposition = 5,
        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepLike_Preposition = 6,
        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepToL_Preposition = 7,
        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepUnto_Preposition = 8,
        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepUpon_Preposition = 9,
        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepUntil_Preposition = 10,
        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepWith_Preposition = 11,
        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepOther_Preposition = 12,

        Includer = 13,
        Restricter = 14,
        Accompanier = 15,
        Agent = 16,
        AttachesHigher = 17,
        Aim = 18,
        Adjunct = 19,
        Alternate = 20,
        Area = 21,
        Assembly = 22,
        Described = 23,
        Benefactive = 24,
        Description = 25,
        ButRather = 26,
        DiscourseAnd = 27,
        Condition = 28,
        /// <summary>
        /// Clause is 29 here but 3 in AndersenForbesSyntaxCategory, so a value cast from one enum
        /// to the other lands on a different member.
        /// </summary>
        Clause = 29,
        MaterialComposition = 30,
        Concessive = 31,
        Cost = 32,
        Comparison = 33,
        Core = 34,
        Cause = 35,
        DiscourseConsecutive = 36,
        Capacity = 37,
        DiscourseConstituent = 38,
        DefaultSubject = 39,
        Dominion = 40,
        Deprivation = 41,
        DirectSpeech = 42,
        DiscourseUnit = 43,
        DefaultSubjectComplement = 44,
        Exclamation = 45,
        Gam = 46,
        Greeting = 47,
        Heading = 48,
        InfinitiveIntensifier = 49,
        Impermanent = 50,
        Intermediary = 51,
        IndirectSpeech = 52,
        InfinitiveAmplifier = 53,
        InfinitiveConstruct_Predication = 54,
        InfinitiveAbsolute_Predicator = 55,
        Instrument = 56,
        InfinitivalObject = 57,
        CognitiveComplement = 58,
        Interrogative = 59,
        InfinitiveOfUtterance = 60,
        Classified = 61,
        LapsusCalami = 62,
        Class = 63,
        Length = 64,
        Location = 65,
        MovementAim = 66,
        MovementBearing = 67,
        Modal = 68,
        MovementInterval = 69,
        Malefactive = 70,
        Manner = 71,
        MovementOrigin = 72,
        Nebulous = 73,
        NumberCount = 74,
        Negative = 75,
        NumberOfTimes = 76,
        InvolvedOnes = 77,
        SecondObject = 78,
        ObjectOfAddress = 79,
        DirectObject = 80,
        ObjectComplement = 81,
        DistributiveObject = 82,
        IndirectObject = 83,
        DistributiveIndirectObject = 84,
        ScopingOperator = 85,
        NounVerbNounParticiple = 86,
        Predicator = 87,
        FiniteVerb = 88,
        QuasiverbalPredicator = 89,
        NounVerbParticiple = 90,
        Patient = 91,
        PureVerbParticiple = 92,
        Peripheral = 93,
        Therefore = 94,
        CuePhrase = 95,
        Qere = 96,
        Quoter = 97,
        Quantity = 98,
        Remainder = 99,
        Resource = 100,
        Reference = 101,
        RuledOverOne = 102,
        Reason = 103,
        Recipient = 104,
        JanusLabels = 105,
        Result = 106,
        SubjectOfAddress = 107,
        Subject = 108,
        SubjectComplement = 109,
        DistributiveSubject = 110,
        Sentence = 111,
        SyntacticIsolate = 112,
        Stimulus = 113,
        Theme = 114,
        Unit = 115,
        UndesirableOutcome = 116,
        ObjectTwin = 117,
        Volume = 118,
        Vocative = 119,
        WithWho = 120,
        Experiencer = 121,
        Extent = 122,
        ObjectSr = 123,
        TimeAim = 124,
        TimeInterval = 125,
        TimeOrigin = 126,
        TimePoint = 127,
        JanusScSb = 128,
        Exocentric = 129,
        Ablative = 130,

        NominalizedInfinitive = 131,  // NomInf
        /// <summary>
        /// CA1720 is the analysis rule against identifiers that contain type names, and it is
        /// suppressed for this member only.
        /// </summary>
        [SuppressMessage( "Microsoft.Naming", "CA1720" )]
        NominalizedParticiple = 132,  // NomPtcp
        NominalizedRelative = 133,  // NomR

        CardinalNumber = 134,  // NCARD
        OrdinalNumber = 135,  // NORD
        Adjective = 136,  // ADJ
        PersonalPronoun = 137,  // PPRO
        DemonstrativePronoun = 138,  // DMPRO
        SuffixedPronoun = 139,  // SPRO

        CoordinatingConjunction = 140,  // CC
        AndOfSequentialW = 141,  // CCSW  
        TightlyCoordinatingConjunction = 142,  // CCT
        SubordinatingConjunction = 143,  // CS
        BecauseConjunction = 144,  // CSB
        OtherConjunctions = 145,  // UC

        CohortativeSequential = 146,
        Jussive = 147,
        PerfectSequential = 148,
        ImperfectSequential = 149,
        Preterit = 150,

        Cohortative = 151,
        Imperative = 152,
        InsistentImperative = 153,
        Perfect = 154,
        Imperfect = 155,
        InfinitiveAbsolute = 156,
        InfinitiveConstruct = 157,
        Quasiverbal = 158,

        AdverbOfManner = 159,
        SpatialAdverb = 160,
        TemporalAdverb = 161,

        /// <summary>
        /// The second preposition series, 162 to 171, names the same prepositions as 3 to 12 but in
        /// another order, so no fixed offset links them: PrepFrom is 4 and 162, a gap of 158, while
        /// PrepWith is 11 and 170, a gap of 159.
        /// </summary>
        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepFrom = 162,

        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepIn = 163,

        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepLike = 164,

        /// <summary>
        /// Accusative is fourth in this series but first in the earlier one, so its gap is 165
        /// minus 3, which is 162; converting between the series needs a lookup for each member.
        /// </summary>
        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        Accusative = 165,

        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepUntil = 166,

        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepUnto = 167,

        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepToL = 168,

        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepUpon = 169,

        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        PrepWith = 170,

        /// <summary>
        /// CompoundPreposition (171) has no _Preposition twin, just as PrepOther_Preposition (12)
        /// has no plain twin, so a conversion between the two series must handle one unmatched
        /// member on each side.
        /// </summary>
        [SuppressMessage( "Microsoft.Naming", "CA1702" )]
        CompoundPreposition = 171,

        AllNoun = 172,
        Article = 173,
        AlsoGam = 174,
        Possessive = 175,
        WhichReason = 176,
        Very = 177,

        /// <summary>
        /// ClosedQuestion at 180 is the highest label value; adding a label after it leaves every
        /// existing number unchanged.
        /// </summary>
        Utterance = 178,  // Utter
        OpenQuestion = 179,  // IntQ
        ClosedQuestion = 180  // AuxIntQ
    }

    /// <summary>
    /// Various rules or logic that determine how labels are assigned to 
    /// sentence elements and/or how they are related on a macrosyntactic
    /// scope.  We say "licensed" because they are not definitive.  For
    /// example, apposition may be permitted by a nominal juxtaposition,
    /// but it also may not be.
    /// </summary>
    public enum AndersenForbesSyntaxLicense
    {
        /// <summary>
        /// License values run from 0 to 31 without gaps, and None at 0 is what an unset license
        /// field holds.
        /// </summary>
        None = 0,
        Apposition = 1,
        BondedCorrelation = 2,
        Construct = 3,
        DistributedApposition = 4,
        Echo = 5,
        FirstInCoordinatingConjunction = 6,
        Grammar = 7,
        Discourse = 8,
        InvertedModification = 9,
        Juxtaposition = 10,
        OpenInterrogative = 11,
        LexicalClass = 12,
        Modification = 13,
        Nominalization = 14,
        Obliqueness = 15,
        Preposition = 16,
        /// <summary>
        /// CuePhrasePresent (17) and LacksCuePhrase (31) are two distinct members, so a license
        /// holding any other value, None included, carries neither.
        /// </summary>
        CuePhrasePresent = 17,
        Resumption = 18,
        Suspension = 19,
        Distributive = 20,
        UnionDisjunction = 21,
        Nested = 22,
        Waived = 23,
        StrictlySubsetting = 24,
        StrictlySupersetting = 25,
        MixedList = 26,
        Subordination = 27,
        Definite = 28,
        Suffixation = 29,

        /// <summary>
        /// Suffixation_8 (30) is a separate member from Suffixation (29); its two suppressions
        /// cover the CA1720 and CA1709 naming rules for its name.
        /// </summary>
        [SuppressMessage( "Microsoft.Naming", "CA1720" )]
        [SuppressMessage( "Microsoft.Naming", "CA1709" )]
        Suffixation_8 = 30,
        LacksCuePhrase = 31
    }

    /// <summary>
    /// Qualifications for the types of syntactic functions or roles, aka
    /// "labels."
    /// </summary>
    public enum AndersenForbesSyntaxSubLabel
    {
        /// <summary>
        /// None, at 0, is the sub-label that an unset field holds; its two suppressions affect only
        /// code analysis.
        /// </summary>
        [SuppressMessage( "Microsoft.Naming", "CA1720" )]
        [SuppressMessage( "Microsoft.Naming", "CA1709" )]
        None = 0,

        Particle = 1,
        Appliance = 2,
        Building = 3,
        Creature = 4,
        Deity = 5,
        Event = 6,
        Food = 7,
        GeographicName = 8,
        Human = 9,
        Thing = 10,
        Color = 11,
        Livery = 12,
        Medical = 13,
        NaturalSubstance = 14,
        MentalState = 15,
        Part = 16,
        NounOfQuality = 17,
        SpatialAndDirectional = 18,
        TimeSeason = 19,
        Utensil = 20,
        Vegetation = 21,
        Work = 22,
        Document = 23,
        WarTerm = 24,
        AbstractConcept = 25,
        /// <summary>
        /// Quantity is 26 here but 98 in AndersenForbesSyntaxLabel, and sub-label values stop at
        /// 40, so casting label 98 to a sub-label yields a value with no named member.
        /// </summary>
        Quantity = 26,
        Riches = 27,
        Vocable = 28,
        UnknownSemantics = 29,
        /// <summary>
        /// Values 30 to 40 form the Prep-prefixed group, so a range check of 30 to 40 inclusive
        /// selects exactly these eleven members.
        /// </summary>
        PrepAll = 30,
        PrepInfinitiveConstruct = 31,
        PrepParticiple = 32,
        PrepInterrogative = 33,
        PrepPronoun = 34,
        PrepQuasiverbal = 35,
        PrepRelative = 36,
        PrepMannerAdverb = 37,
        PrepSpatialAdverb = 38,
        PrepTemporalAdverb = 39,
        PrepInfinitiveAbsolute = 40
    }
}
