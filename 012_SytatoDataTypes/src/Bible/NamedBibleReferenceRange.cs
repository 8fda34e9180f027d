/*
 * Names groupings of books with values 0 to 38, assigned in alphabetical order of the names; the
 * two names at the end reuse existing values rather than adding new ones.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
    #region NamedBibleData
    [ObjectiveCVisible]
    public enum NamedBibleReferenceRange
    {
        #region Values
        /// <summary>
        /// ApocalypticLiterature is zero, so default(NamedBibleReferenceRange) names that grouping
        /// rather than none.
        /// </summary>
        ApocalypticLiterature = 0,
        Apocrypha = 1,
        Appendix = 2,
        AramaicPortions = 3,
        DeuterocanonicalBooks = 4,
        EntireBible = 5,
        Esther = 6,
        FormerProphets = 7,
        GeneralEpistles = 8,
        Gospels = 9,
        HebrewPortions = 10,
        Histories = 11,
        JohannineEpistles = 12,
        JohannineLiterature = 13,
        Kethuvim = 14,
        LatterProphets = 15,
        Law = 16,
        LukeActs = 17,
        MajorProphets = 18,
        Megilloth = 19,
        MinorProphets = 20,
        Neviim = 21,
        NewTestament = 22,
        OldAndNewTestament = 23,
        OldTestament = 24,
        /// <summary>
        /// OldTestamentWithoutPsalmsProverbs has its own value, 25, apart from OldTestament at 24.
        /// </summary>
        OldTestamentWithoutPsalmsProverbs = 25,
        PastoralEpistles = 26,
        PaulineEpistles = 27,
        PetrineEpistles = 28,
        PoeticBooks = 29,
        PoeticWritings = 30,
        PrayersPsalmsAndOdes = 31,
        PropheticBooks = 32,
        Pseudepigrapha = 33,
        SynopticGospels = 34,
        Tanakh = 35,
        TheTwelve = 36,
        Torah = 37,
        WisdomAndPhilosophicLiterature = 38,

        // The names 020's syntax-search import gives the Hebrew and Aramaic portions.
        BibleHebrew = HebrewPortions, BibleAramaic = AramaicPortions,
        #endregion
    }
    #endregion
}
