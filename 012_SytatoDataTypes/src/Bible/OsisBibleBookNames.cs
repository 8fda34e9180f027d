/*
 * Translates a CanonicalBibleBookNumber into its OSIS book abbreviation using one static lookup
 * table. The table is filled when the class is first used and is not written to afterwards.
 * GetOsisName is the only way in: it reads the table and returns the string stored for the book,
 * so callers get names such as "Gen" or "1Sam" without touching the table. The table covers the
 * Old and New Testament books and the further books listed with them, each keyed by its enum
 * member.
 */
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
    // maps canonical book numbers to their OSIS abbreviations
    public static class OsisBibleBookNames
    {
        /// <summary>
        /// The collection initializer calls Add for each pair. Listing the same book number twice
        /// would therefore throw during type initialization, and every later use of the class would
        /// then fail with TypeInitializationException. Values need not be unique:
        /// ApocalypseOfBaruch and SecondBaruch both map to "2Bar", so a lookup from abbreviation
        /// back to book number cannot tell those two apart. The order of entries has no effect on
        /// lookups, because the dictionary hashes the enum key.
        /// </summary>
        private static readonly Dictionary<CanonicalBibleBookNumber, string> s_osisNames = new Dictionary<CanonicalBibleBookNumber, string>
        {
            { CanonicalBibleBookNumber.Genesis, "Gen" },
            { CanonicalBibleBookNumber.Exodus, "Exod" },
            { CanonicalBibleBookNumber.Leviticus, "Lev" },
            { CanonicalBibleBookNumber.Numbers, "Num" },
            { CanonicalBibleBookNumber.Deuteronomy, "Deut" },
            { CanonicalBibleBookNumber.Joshua, "Josh" },
            { CanonicalBibleBookNumber.Judges, "Judg" },
            { CanonicalBibleBookNumber.Ruth, "Ruth" },
            { CanonicalBibleBookNumber.FirstSamuel, "1Sam" },
            { CanonicalBibleBookNumber.SecondSamuel, "2Sam" },
            { CanonicalBibleBookNumber.FirstKings, "1Kgs" },
            { CanonicalBibleBookNumber.SecondKings, "2Kgs" },
            { CanonicalBibleBookNumber.FirstChronicles, "1Chr" },
            { CanonicalBibleBookNumber.SecondChronicles, "2Chr" },
            { CanonicalBibleBookNumber.Ezra, "Ezra" },
            { CanonicalBibleBookNumber.Nehemiah, "Neh" },
            { CanonicalBibleBookNumber.Esther, "Esth" },
            { CanonicalBibleBookNumber.Job, "Job" },
            { CanonicalBibleBookNumber.Psalms, "Ps" },
            { CanonicalBibleBookNumber.Proverbs, "Prov" },
            { CanonicalBibleBookNumber.Ecclesiastes, "Eccl" },
            { CanonicalBibleBookNumber.SongOfSolomon, "Song" },
            { CanonicalBibleBookNumber.Isaiah, "Isa" },
            { CanonicalBibleBookNumber.Jeremiah, "Jer" },
            { CanonicalBibleBookNumber.Lamentations, "Lam" },
            { CanonicalBibleBookNumber.Ezekiel, "Ezek" },
            { CanonicalBibleBookNumber.Daniel, "Dan" },
            { CanonicalBibleBookNumber.Hosea, "Hos" },
            { CanonicalBibleBookNumber.Joel, "Joel" },
            { CanonicalBibleBookNumber.Amos, "Amos" },
            { CanonicalBibleBookNumber.Obadiah, "Obad" },
            { CanonicalBibleBookNumber.Jonah, "Jonah" },
            { CanonicalBibleBookNumber.Micah, "Mic" },
            { CanonicalBibleBookNumber.Nahum, "Nah" },
            { CanonicalBibleBookNumber.Habakkuk, "Hab" },
            { CanonicalBibleBookNumber.Zephaniah, "Zeph" },
            { CanonicalBibleBookNumber.Haggai, "Hag" },
            { CanonicalBibleBookNumber.Zechariah, "Zech" },
            { CanonicalBibleBookNumber.Malachi, "Mal" },
            { CanonicalBibleBookNumber.Tobit, "Tob" },
            { CanonicalBibleBookNumber.Judith, "Jdt" },
            { CanonicalBibleBookNumber.AdditionsToEsther, "AddEsth" },
            { CanonicalBibleBookNumber.WisdomOfSolomon, "Wis" },
            { CanonicalBibleBookNumber.Sirach, "Sir" },
            { CanonicalBibleBookNumber.Baruch, "Bar" },
            { CanonicalBibleBookNumber.LetterOfJeremiah, "EpJer" },
            { CanonicalBibleBookNumber.SongOfThreeYouths, "SgThree" },
            { CanonicalBibleBookNumber.Susanna, "Sus" },
            { CanonicalBibleBookNumber.BelAndTheDragon, "Bel" },
            { CanonicalBibleBookNumber.FirstMaccabees, "1Macc" },
            { CanonicalBibleBookNumber.SecondMaccabees, "2Macc" },
            { CanonicalBibleBookNumber.FirstEsdras, "1Esd" },
            { CanonicalBibleBookNumber.PrayerOfManasseh, "PrMan" },
            { CanonicalBibleBookNumber.AdditionalPsalm, "Ps151" },
            { CanonicalBibleBookNumber.ThirdMaccabees, "3Macc" },
            { CanonicalBibleBookNumber.SecondEsdras, "2Esd" },
            { CanonicalBibleBookNumber.FourthMaccabees, "4Macc" },
            { CanonicalBibleBookNumber.Ode, "Odes" },
            { CanonicalBibleBookNumber.PsalmsOfSolomon, "PssSol" },
            { CanonicalBibleBookNumber.EpistleToTheLaodiceans, "EpLao" },
            { CanonicalBibleBookNumber.Matthew, "Matt" },
            { CanonicalBibleBookNumber.Mark, "Mark" },
            { CanonicalBibleBookNumber.Luke, "Luke" },
            { CanonicalBibleBookNumber.John, "John" },
            { CanonicalBibleBookNumber.Acts, "Acts" },
            { CanonicalBibleBookNumber.Romans, "Rom" },
            { CanonicalBibleBookNumber.FirstCorinthians, "1Cor" },
            { CanonicalBibleBookNumber.SecondCorinthians, "2Cor" },
            { CanonicalBibleBookNumber.Galatians, "Gal" },
            { CanonicalBibleBookNumber.Ephesians, "Eph" },
            { CanonicalBibleBookNumber.Philippians, "Phil" },
            { CanonicalBibleBookNumber.Colossians, "Col" },
            { CanonicalBibleBookNumber.FirstThessalonians, "1Thess" },
            { CanonicalBibleBookNumber.SecondThessalonians, "2Thess" },
            { CanonicalBibleBookNumber.FirstTimothy, "1Tim" },
            { CanonicalBibleBookNumber.SecondTimothy, "2Tim" },
            { CanonicalBibleBookNumber.Titus, "Titus" },
            { CanonicalBibleBookNumber.Philemon, "Phlm" },
            { CanonicalBibleBookNumber.Hebrews, "Heb" },
            { CanonicalBibleBookNumber.James, "Jas" },
            { CanonicalBibleBookNumber.FirstPeter, "1Pet" },
            { CanonicalBibleBookNumber.SecondPeter, "2Pet" },
            { CanonicalBibleBookNumber.FirstJohn, "1John" },
            { CanonicalBibleBookNumber.SecondJohn, "2John" },
            { CanonicalBibleBookNumber.ThirdJohn, "3John" },
            { CanonicalBibleBookNumber.Jude, "Jude" },
            { CanonicalBibleBookNumber.Revelation, "Rev" },
            { CanonicalBibleBookNumber.Enoch, "1En" },
            { CanonicalBibleBookNumber.ApocryphalPsalms, "5ApocSyrPss" },
            { CanonicalBibleBookNumber.ApocalypseOfBaruch, "2Bar" },
            { CanonicalBibleBookNumber.EpistleOfBaruch, "EpBar" },
            { CanonicalBibleBookNumber.AdditionsToDaniel, "AddDan" },
            { CanonicalBibleBookNumber.SecondBaruch, "2Bar" },
            { CanonicalBibleBookNumber.FourthEzra, "4Ezra" }
        };

        /// <summary>
        /// Returns the abbreviation stored for one book. For example, FirstKings gives "1Kgs",
        /// AdditionalPsalm gives "Ps151" and SongOfThreeYouths gives "SgThree". The result is a
        /// plain string taken from the table, with no formatting, casing or chapter information
        /// added here.
        /// </summary>
        public static string GetOsisName(CanonicalBibleBookNumber number)
        {
            // GetValueOrDefault is used instead of the indexer. A book number with no entry in the
            // table, such as an enum value not listed above, gives null for this string value
            // instead of throwing KeyNotFoundException. Callers need to check for null before
            // using the result.
            return s_osisNames.GetValueOrDefault(number);
        }
    }
}
