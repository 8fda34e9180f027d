/*
 * Splits a pointed Hebrew word into syllables, then settles where its accent falls, then
 * classifies each qamats point. ProcessSyllables inserts U+202C (POP DIRECTIONAL FORMATTING) at
 * each syllable break. ProcessAccents and ProcessQamets split on that same character, so they give
 * syllable-level results only when they run on text that already carries those breaks.
 * ProcessAccents reduces all accent characters to a single &ccnt; token at the end of its
 * syllable. ProcessQamets reads that token to choose between &qmts; and &qmtshtph;. Problems are
 * reported through a ref bool and debug log lines, not exceptions.
 */
namespace Sytato.DigitalLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using Sytato.Utility.Logging;
    using Sytato.Utility;

    public static partial class HebrewTransliteration
    {
        /// <summary>
        /// Shared by the partial class; here it only records words whose syllables could not be
        /// broken or whose counts look wrong.
        /// </summary>
        static Logger Log = LogManager.GetLogger("HebrewTransliteration");

        #region <<< Regular Expression Definitions>>> 

        /// <summary>
        /// Matches one vowel sign: a character from the bracketed set, vav with dagesh, or one of
        /// the listed entity tokens. The bracketed set includes the hataf points U+05B1–U+05B3 and
        /// the characters Â, Ê, Ô, but not U+05B0. That makes it wider than the inline vowel
        /// pattern used in ProcessSyllables, which has only Ö and the full points.
        /// </summary>
        static readonly Regex c_reVowelsSansShewa = new Regex(
            @"[ÂÊÔÖ" + 
            @"<" +
            @"ֱֲֳִֵֶַָׇֹֻ" +
            @"]|וּ|" +
            @"&qmts;|" +
            @"&qmtshtph;|" +
            @"&srq;|" +
            @"&hlmww;|" +
			@"&hrqydh;|" +
			@"&ptchydh;|" +
			@"&sglydh;|" +
			@"&qmtsydh;|" +
			@"&tsrydh;|" +
            @"&hlm;|" +
            @"&ptchww;|" +
            @"&qmtsww;|" +
            @"&lnghrq;");

        
        #endregion
        

        /// <summary>
        /// Returns the input with U+202C inserted at every syllable break it can find, and sets
        /// bError when a gap between two vowels fits none of the break rules. numSyllables starts
        /// at 1 and each inserted break adds one. So a word with three counted vowels and no
        /// special case needs two breaks to bring numSyllables up to numVowels.
        /// </summary>
        private static string ProcessSyllables(string strInitial, bool isAccented, ref bool bError)
        {
            string strResult = strInitial;
            // strWorking stays equal to the untouched input; only the shureq test below reads it.
            string strWorking = strInitial;
            int numSyllables = 1;
            int numVowels = 0;
            // Reset first, because the break loop stops as soon as this is true, so a stale true
            // from the caller would skip all breaking.
            bError = false;

            // count number of vowels in text before processing
            
            numVowels = Regex.Matches(strResult, @"([Öִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&lnghrq;)").Count;            

            // Special Syllable treatments
            // an initial shureq forms its own syllable unless nothing but marks follow it
            
            if (Regex.IsMatch(strResult, @"^&srq;") && !Regex.IsMatch(strWorking, @"^&srq;([¢]|[׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&qh;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;)*$"))
            {
                // Runs only when the word starts with &srq; and something other than the listed
                // mark characters follows it. The break placed right after &srq; means the
                // vowel-pair loop never pairs this vowel with the next one.
                Regex re = new Regex(@"^&srq;");
                strResult = re.Replace(strResult, "&srq;\u202C", 1);
                numSyllables++;
            }
            
            // final lamed followed by mem and hireq
            if (Regex.IsMatch(strResult, @"(ל[ַָ]"+
					@"([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*)([םמ](ִ|&lnghrq;)|(ִ|&lnghrq;)[םמ])$"))
            {
                    // The four lamed/mem/hireq branches differ only in where single mark
                    // characters sit. This one requires the word to end right after the mem/hireq
                    // pair; the later branches are tried only when it fails. Each slot allows
                    // exactly one mark, so two trailing marks match no branch.
                    Regex re = new Regex(@"(ל[ַָ]"+
					@"([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*)([םמ](ִ|&lnghrq;)|(ִ|&lnghrq;)[םמ])$");
                    // Keeps group 1 (lamed, patah or qamats, and marks), then rewrites either
                    // order of mem and hireq as &jhrq; plus final mem. Example: a word ending
                    // "לַמִ" becomes "לַ" + U+202C + "&jhrq;ם". &jhrq; is not in the vowel
                    // pattern, so the rewritten hireq no longer counts in the loop; the increment
                    // here stands in for it.
                    strResult = re.Replace(strResult, "$1\u202C&jhrq;ם", 1);
                    numSyllables++;
            }
            else if (Regex.IsMatch(strResult, 
                    @"(ל[ַָ]" +
					@"([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*)([םמ](ִ|&lnghrq;)|(ִ|&lnghrq;)[םמ])" +
					@"([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)$"))
            {
                    // trailing mark
                    Regex re = new Regex(
                    @"(ל[ַָ]" +
				    @"([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*)([םמ](ִ|&lnghrq;)|(ִ|&lnghrq;)[םמ])" +
				    @"([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)$");
                    // Group 6 is the single trailing mark, so it is carried over to follow the
                    // final mem.
                    strResult = re.Replace(strResult, "$1\u202C&jhrq;ם$6", 1);
                    numSyllables++;
            }
            else if (Regex.IsMatch(strResult, 
                    @"(ל[ַָ]" +
					@"([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*)" +
					@"((ִ|&lnghrq;)([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)[םמ])$"))
            {
                    // mark between hireq and mem
                    Regex re = new Regex(
                    @"(ל[ַָ]" +
                    @"([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*)" +
					@"((ִ|&lnghrq;)([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)[םמ])$");
                    // Group 5 is the mark that stood between hireq and mem; it is moved to after
                    // the final mem.
                    strResult = re.Replace(strResult, "$1\u202C&jhrq;ם$5", 1);
                    numSyllables++;
            }
            else if (Regex.IsMatch(strResult, 
                    @"(ל[ַָ]" +
					@"([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*)((ִ|&lnghrq;)" +
					@"([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)[םמ])" +
					@"([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)$"))
            {
                    // marks both inside and after
                    Regex re = new Regex(
                    @"(ל[ַָ]" +
					@"([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*)((ִ|&lnghrq;)" +
					@"([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)[םמ])" +
					@"([\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)$");
                    // Group 5 (inner mark) and group 6 (trailing mark) are both kept, in that
                    // order, after the final mem.
                    strResult = re.Replace(strResult, "$1\u202C&jhrq;ם$5$6", 1);
                    numSyllables++;
            }

            // Start looking for syllable breaks

            if (numVowels > numSyllables)
            {
                // Loops while two vowels still have no U+202C between them. Each pass puts one
                // U+202C into the leftmost such gap, which removes that pair from the match. The
                // bError test is what ends the loop when a gap cannot be broken, since that gap
                // would otherwise match forever.
                while (Regex.IsMatch(strResult, @"([Öִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&lnghrq;)([^\u202C]+)([Öִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&lnghrq;)") && !bError)
                {
                    // The lazy gap makes group 3 the very next vowel after group 1, so only one
                    // gap is handled per pass.
                    Match matchNext = Regex.Match(strResult, @"([Öִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&lnghrq;)([^\u202C]+?)([Öִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&lnghrq;)");
                    string firstVowel = matchNext.Groups[1].Value;
                    string secondVowel = matchNext.Groups[3].Value;
                    // workBucket is only the text between the two vowels; every rule below edits
                    // this copy, and it is spliced back at the end of the pass.
                    string workBucket = matchNext.Groups[2].Value;
                    // dagesh forte doubles the consonant across the break
                    if (Regex.IsMatch(workBucket, @"([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(&dgshfrt;)"))
                    {
                        Regex re = new Regex(@"([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(&dgshfrt;)");
                        // The consonant is written twice with the break between them. Example: gap
                        // "ב&dgshfrt;" becomes "ב" + U+202C + "ב&dgshfrt;", closing one syllable
                        // and opening the next with the same consonant.
                        workBucket = re.Replace(workBucket, "$1\u202C$1$2", 1);
                        numSyllables++;
                    }
                    // silent shewa followed by vocal shewa, so break between them
                    else if (Regex.IsMatch(workBucket, @"(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(&dgshln;|&dgshfrt;|\u200D?ֽ)?(&slntshw;))(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(&dgshln;|&dgshfrt;|\u200D?ֽ)?(&vclshw;))"))
                    {
                        Regex re = new Regex(@"(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(&dgshln;|&dgshfrt;|\u200D?ֽ)?(&slntshw;))(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(&dgshln;|&dgshfrt;|\u200D?ֽ)?(&vclshw;))");
                        // Group 1 is the consonant cluster ending in &slntshw;, and group 5 is the
                        // one ending in &vclshw;. The break goes between them, so the first
                        // cluster closes the earlier syllable.
                        workBucket = re.Replace(workBucket, "$1\u202C$5", 1);
                        numSyllables++;
                    }
                    // the bucket starts with a metheg
                    else if (Regex.IsMatch(workBucket, @"^(&mthg;)([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;)(&slntshw;־*)"))
                    {
                        Regex re = new Regex(@"(&mthg;)([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;)(&slntshw;־*)");
                        // The IsMatch test is anchored at the start of the gap, so the first match
                        // replaced here is that leading run; the break follows the &slntshw; and
                        // any maqafs.
                        workBucket = re.Replace(workBucket, "$1$2$3\u202C", 1);
                        numSyllables++;
                    }
                    else if (Regex.IsMatch(workBucket, @"^(&mthg;)([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;)־([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;)"))
                    {
                        Regex re = new Regex(@"(&mthg;)([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;)־([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;)");
                        // The break goes after the maqaf that joins the two consonants, so the
                        // first consonant stays with the metheg's syllable.
                        workBucket = re.Replace(workBucket, "$1$2־\u202C$3", 1);
                        numSyllables++;
                    }
                    else if (Regex.IsMatch(workBucket, @"^(&mthg;)([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;)"))
                    {
                        Regex re = new Regex(@"(&mthg;)([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;)");
                        // Only a consonant follows the metheg here, so the break goes between them
                        // and the consonant opens the next syllable.
                        workBucket = re.Replace(workBucket, "$1\u202C$2", 1);
                        numSyllables++;
                    }
                    else if (Regex.IsMatch(workBucket, @"(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(&dgshln;)*([ÂÊÔֱֲֳ]|&vclshw;)([¢]|[׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&qh;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;)*([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)([¢]|[׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&qh;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;)*)$"))
                    {
                        Regex re = new Regex(@"(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(&dgshln;)*([ÂÊÔֱֲֳ]|&vclshw;)([¢]|[׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&qh;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;)*([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)([¢]|[׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&qh;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;)*)$");
                        // The gap ends with a consonant carrying a hataf point, Â, Ê, Ô or
                        // &vclshw;, then one more consonant. The break goes before that first
                        // consonant. Example: gap "ב&vclshw;ר" becomes U+202C + "ב&vclshw;ר".
                        workBucket = re.Replace(workBucket, "\u202C$1", 1);
                        numSyllables++;
                    }
                    else if (Regex.IsMatch(workBucket, @"־(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(&dgshln;)*(&vclshw;))"))
                    {
                        Regex re = new Regex(@"־(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(&dgshln;)*(&vclshw;))");
                        // A consonant with &vclshw; right after a maqaf starts the next syllable,
                        // so the break goes after the maqaf.
                        workBucket = re.Replace(workBucket, "־\u202C$1", 1);
                        numSyllables++;
                    }
                    else if (Regex.IsMatch(workBucket, @"(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(&dgshln;)?([¢]|[׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&qh;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;)*)$"))
                    {
                        Regex re = new Regex(@"(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(&dgshln;)?([¢]|[׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&qh;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;)*)$");
                        // This is the general case: the gap ends in one consonant (with optional
                        // &dgshln;) and marks, and the break goes before that consonant. It has to
                        // come after the rules above, because it would also match the tails of
                        // their gaps and put the break one consonant too late.
                        workBucket = re.Replace(workBucket, "\u202C$1", 1);
                        numSyllables++;
                    }
                    else if (Regex.IsMatch(workBucket, @"^((&mthg;|&qlph;|&qh;)*־)$"))
                    {
                        Regex re = new Regex(@"^((&mthg;|&qlph;|&qh;)*־)$");
                        // The gap holds only metheg or listed marks ending in a maqaf, so the
                        // break goes right after the maqaf.
                        workBucket = re.Replace(workBucket, "$1\u202C", 1);
                        numSyllables++;
                    }
                    else 
                    {
                        // No rule fits. Setting bError ends the loop, and the gap is spliced back
                        // unchanged, so earlier breaks stay in the result.
                        Log.Debug("Cannot break syllables in " + strInitial + " in syllable " + workBucket);
                        bError = true;
                    }
                    Regex replaceMe = new Regex(@"([Öִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&lnghrq;)([^\u202C]+?)([Öִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&lnghrq;)");
                    // replaceMe and matchNext use the same pattern on the same unchanged string,
                    // so this rewrites exactly the pair just examined.
                    strResult = replaceMe.Replace(strResult, firstVowel + workBucket + secondVowel, 1);


                }
            }

            // A count mismatch is only logged; bError is not changed. Words with no counted
            // vowels, or still one syllable, are not logged.
            if (numVowels != numSyllables)
                if (numVowels != 0 && numSyllables != 1)
                    Log.Debug("Check Number of Syllables in " + strInitial + " : " + numVowels + " number of full vowels to " + numSyllables + " syllables found");

            return strResult;
        }

        /// <summary>
        /// Marks the stressed syllable with a single &amp;ccnt; placed at that syllable's end.
        /// Prepositive accents are moved one syllable forward first, and if several accents remain,
        /// the last one in the word wins. The final move at the bottom also runs on unaccented
        /// input that already holds &amp;ccnt;.
        /// </summary>
        private static string ProcessAccents(string strInitial, bool bIsAccented, bool bIsInThreeBooks, ref bool bError)
        {
            string strResult = strInitial;
            IList<string> foundChars;
            int count;

            // Accents and Qameses
            // Look for an accent
            if (bIsAccented || Regex.IsMatch(strResult, @"([ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֯̇̈ׄ]|\u200C֯|&ccnt;|&sllq;)"))
            {
                // A pair of ÷ or ֙ characters becomes one &ccnt; where the first stood; the text
                // between them is kept.
                strResult = Regex.Replace(strResult, @"(÷|֙)(.+?)(÷|֙)", "&ccnt;$2");
                if (bIsInThreeBooks)
                {
                    // In this mode the prepositive set also takes â, Ø, U+05AD and U+0596, besides
                    // the characters used otherwise.
                    strResult = Regex.Replace(strResult, @"([áíâØ]|֚|֠|֭|֖)", "&pccnt;");
                }
                else
                {
                    strResult = Regex.Replace(strResult, @"([áí]|֚|֠)", "&pccnt;");
                }
                if (Regex.IsMatch(strResult, "&pccnt;"))
                {
                    // Splitting on U+202C gives one entry per syllable. Without breaks there is a
                    // single entry, and the last-syllable path below applies.
                    foundChars = strResult.Split('\u202C');
                    for (count = 0; count < foundChars.Count; count++)
                    {
                        if (Regex.IsMatch(foundChars[count], "&pccnt;"))
                        {
                            if ((count + 1) != foundChars.Count)
                            {
                                foundChars[count] = Regex.Replace(foundChars[count], "&pccnt;", "");
                                // Example: ["A&pccnt;B", "CD"] becomes ["AB", "CD&ccnt;"]. If the
                                // next syllable holds its own &pccnt;, the loop reaches it
                                // afterwards and pushes that one further on.
                                foundChars[count + 1] += @"&ccnt;";
                            }
                            else
                            {
                                Regex re = new Regex(@"&pccnt;(.+?)$");
                                // In the last syllable there is nothing to move to, so &pccnt; is
                                // first moved to the end of the text. If it is already last, this
                                // does not match, because .+? needs at least one character.
                                foundChars[count] = re.Replace(foundChars[count], "$1&pccnt;", 1);
                                re = new Regex(@"&pccnt;$");
                                foundChars[count] = re.Replace(foundChars[count], "&ccnt;", 1);
                            }
                        }
                    }
                    // Rejoins with the same separator, so syllable boundaries keep their
                    // positions.
                    strResult = StringUtility.Join(foundChars, "\u202C");
                }
                // From here on every accent character, including &sllq; and any existing &ccnt;,
                // is the same &ccnt; token.
                strResult = Regex.Replace(strResult, "([ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֯̇̈ׄ]|\u200C֯|&ccnt;|&sllq;)", "&ccnt;");
                while (Regex.IsMatch(strResult, @"&ccnt;((.*?)&ccnt;)"))
                {
                    // Each pass drops the first &ccnt; of every non-overlapping pair. Example:
                    // "a&ccnt;b&ccnt;c&ccnt;" becomes "ab&ccnt;c&ccnt;", then "abc&ccnt;", leaving
                    // only the last accent.
                    strResult = Regex.Replace(strResult, @"&ccnt;((.*?)&ccnt;)", "$1");
                }
            }
            Regex replaceMe = new Regex(@"&ccnt;([^\u202C]+)\u202C");
            // Moves &ccnt; past the rest of its syllable to sit just before the next break.
            strResult = replaceMe.Replace(strResult, "$1&ccnt;\u202C", 1);
            replaceMe = new Regex(@"&ccnt;([^\u202C]+)$");
            strResult = replaceMe.Replace(strResult, "$1&ccnt;", 1);

            return strResult;
        }

        /// <summary>
        /// Replaces qamats (U+05B8) with &amp;qmts; or &amp;qmtshtph;. With an &amp;ccnt; present,
        /// it decides per syllable, using the U+202C breaks and whether the syllable holds the
        /// accent. Without one, it falls back to whole-string patterns that need no breaks.
        /// </summary>
        private static string ProcessQamets(string strInitial, bool bIsAccented)
        {
            string strResult = strInitial;           

            // Qameses
            if (Regex.IsMatch(strResult, "&ccnt;"))
            {
                IList<string> foundChars = strResult.Split('\u202C');
                for (int count = 0; count < foundChars.Count; count++)
                {
                    if (Regex.IsMatch(foundChars[count], "ָ"))
                    {
                        // A hataf qamats anywhere in the following syllable makes this qamats
                        // &qmtshtph;, before any closed-syllable test.
                        if ((count + 1) != foundChars.Count && Regex.IsMatch(foundChars[count + 1], @"(ֳ)"))
                        {
                            Regex re = new Regex(@"ָ");
                            foundChars[count] = re.Replace(foundChars[count], "&qmtshtph;", 1);
                        }
                        else if (Regex.IsMatch(foundChars[count], @"ָ(([¢ּֿ־ִ׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&frtvptch;|&jhrq;)*([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;))"))
                        {
                            // Closed syllable, meaning a consonant follows the qamats inside the
                            // same syllable: it becomes &qmts; only when this syllable holds the
                            // accent. Example: "כָל" becomes "כ&qmts;ל&ccnt;" when accented, and
                            // "כ&qmtshtph;ל" when not.
                            if (Regex.IsMatch(foundChars[count], "&ccnt;"))
                            {
                                Regex re = new Regex(@"ָ");
                                foundChars[count] = re.Replace(foundChars[count], "&qmts;", 1);
                            }
                            else
                            {
                                Regex re = new Regex(@"ָ");
                                foundChars[count] = re.Replace(foundChars[count], "&qmtshtph;", 1);
                            }
                        }
                        else
                        {
                            // No consonant follows the qamats within the syllable, so this open
                            // syllable gets &qmts;.
                            Regex re = new Regex(@"ָ");
                            foundChars[count] = re.Replace(foundChars[count], "&qmts;", 1);
                        }
                    }
                }
                // Rejoins the syllables with the same U+202C separator they were split on.
                strResult = StringUtility.Join(foundChars, "\u202C");
            }
            else
            {
                // Short before a consonant followed by hateph qamets; every remaining qamets then
                // becomes long.
                strResult = Regex.Replace(strResult, @"ָ(([¢ּֿ־ִ׳״\u202C]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&frtvptch;|&jhrq;)*([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)([¢ּֿ־ִ׳״\u202C]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&frtvptch;|&jhrq;)*(ֳ))", "&qmtshtph;$1");
                strResult = Regex.Replace(strResult, "ָ", "&qmts;");
            }

            return strResult;
        }
    }
}
