/*
 * Gives each book a fixed number: Genesis to Malachi run 1 to 39, Tobit to EpistleToTheLaodiceans
 * 40 to 60, Matthew to Revelation 61 to 87, the books from Enoch on 88 to 103, then 104 and 105.
 * Alternate spellings reuse their main name's number, so parsing either name gives the same value.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
    #region NumericData
    public enum CanonicalBibleBookNumber
    {
        #region Values
        
        /// <summary>
        /// Numbering starts at one, so zero, the default value, matches no member.
        /// </summary>
        Genesis = 1,
        Exodus = 2,
        Leviticus = 3,
        Numbers = 4,
        Deuteronomy = 5,
        Joshua = 6,
        Judges = 7,
        Ruth = 8,
        FirstSamuel = 9,
        SecondSamuel = 10,
        FirstKings = 11,
        SecondKings = 12,
        FirstChronicles = 13,
        SecondChronicles = 14,
        Ezra = 15,
        Nehemiah = 16,
        Esther = 17,
        Job = 18,
        Psalms = 19,
        Proverbs = 20,
        Ecclesiastes = 21,
        SongOfSolomon = 22,
        Isaiah = 23,
        Jeremiah = 24,
        Lamentations = 25,
        Ezekiel = 26,
        Daniel = 27,
        Hosea = 28,
        Joel = 29,
        Amos = 30,
        Obadiah = 31,
        Jonah = 32,
        Micah = 33,
        Nahum = 34,
        Habakkuk = 35,
        Zephaniah = 36,
        Haggai = 37,
        Zechariah = 38,
        Malachi = 39,
        Tobit = 40,
        Judith = 41,
        AdditionsToEsther = 42,
        WisdomOfSolomon = 43,
        Sirach = 44,
        Baruch = 45,
        LetterOfJeremiah = 46,
        SongOfThreeYouths = 47,
        Susanna = 48,
        BelAndTheDragon = 49,
        FirstMaccabees = 50,
        SecondMaccabees = 51,
        FirstEsdras = 52,
        PrayerOfManasseh = 53,
        AdditionalPsalm = 54,
        ThirdMaccabees = 55,
        SecondEsdras = 56,
        FourthMaccabees = 57,
        Ode = 58,
        PsalmsOfSolomon = 59,
        EpistleToTheLaodiceans = 60,
        /// <summary>
        /// Matthew through Revelation hold 61 to 87, but the books from 88 on also sort after
        /// Revelation, so a test such as value &gt;= 61 takes them in too.
        /// </summary>
        Matthew = 61,
        Mark = 62,
        Luke = 63,
        John = 64,
        Acts = 65,
        Romans = 66,
        FirstCorinthians = 67,
        SecondCorinthians = 68,
        Galatians = 69,
        Ephesians = 70,
        Philippians = 71,
        Colossians = 72,
        FirstThessalonians = 73,
        SecondThessalonians = 74,
        FirstTimothy = 75,
        SecondTimothy = 76,
        Titus = 77,
        Philemon = 78,
        Hebrews = 79,
        James = 80,
        FirstPeter = 81,
        SecondPeter = 82,
        FirstJohn = 83,
        SecondJohn = 84,
        ThirdJohn = 85,
        Jude = 86,
        Revelation = 87,
        Enoch = 88,
        PleaForDeliverance = 89,
        ApostropheToZion = 90,
        EschatologicalHymn = 91,
        ApostropheToJudah = 92,
        HymnToTheCreator = 93,
        DavidsCompositions = 94,
        ApocryphalPsalms = 95,
        ApocalypseOfBaruch = 96,
        EpistleOfBaruch = 97,
        AdditionsToDaniel = 98,
        SecondBaruch = 99,
        FourthEzra = 100,
        DssPsalmsCatena = 101,
        Psalm151A = 102,
        /// <summary>
        /// Psalm151A and Psalm151B are 102 and 103, while the Psalm151 alias below resolves to
        /// AdditionalPsalm, 54.
        /// </summary>
        Psalm151B = 103,
        
        
        // Other names callers give these books.
        OneSamuel = FirstSamuel, TwoSamuel = SecondSamuel, OneKings = FirstKings, TwoKings = SecondKings,
        /// <summary>
        /// Each alias shares its target's value, so ToString or Enum.GetName on that value may
        /// return either name.
        /// </summary>
        OneChronicles = FirstChronicles, TwoChronicles = SecondChronicles, SongofSolomon = SongOfSolomon,
        Wisdom = WisdomOfSolomon, JeremiahLetter = LetterOfJeremiah, FifthPartOfEsther = AdditionsToEsther,
        /// <summary>
        /// These three map to 47, 48 and 49, apart from AdditionsToDaniel at 98.
        /// </summary>
        ThirdPartOfDaniel = SongOfThreeYouths, FourthPartOfDaniel = Susanna, FifthPartOfDaniel = BelAndTheDragon,
        PrayerofManasses = PrayerOfManasseh, Psalm151 = AdditionalPsalm, OdeofSolomon = Ode, PsalmOfSolomon = PsalmsOfSolomon,
        Laodiceans = EpistleToTheLaodiceans, OneCorinthians = FirstCorinthians, TwoCorinthians = SecondCorinthians,
        OneThessalonians = FirstThessalonians, TwoThessalonians = SecondThessalonians, OneTimothy = FirstTimothy,
        TwoTimothy = SecondTimothy, OnePeter = FirstPeter, TwoPeter = SecondPeter, OneJohn = FirstJohn,
        /// <summary>
        /// Revelations and Apocalypse both resolve to 87, so three names share that value.
        /// </summary>
        TwoJohn = SecondJohn, ThreeJohn = ThirdJohn, Revelations = Revelation, Apocalypse = Revelation,

        // Books a caller's division table lists beside FirstEsdras and SecondEsdras, with no number of their own
        // here: they take numbers past the last.
        Asch = 104,
        /// <summary>
        /// FirstEsdrasDeut is 105, apart from FirstEsdras at 52, so the two never compare equal.
        /// </summary>
        FirstEsdrasDeut = 105,
        #endregion
    } ;
    #endregion
}
