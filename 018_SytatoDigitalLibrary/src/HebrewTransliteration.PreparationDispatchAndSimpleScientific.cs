/*
 * Converts pointed Hebrew text into Latin transliteration. PrepareString normalizes raw input: it
 * deletes stray symbols, moves sin/shin dots beside their shin, puts vowel points ahead of accent
 * marks, applies fixed word-form corrections, and reports stray dots through a ref flag.
 * ComplexTransliteration runs a fixed chain of Process stages that share one bError flag. Once a
 * stage sets the flag, the later stages are skipped, and the original input is stripped and sent
 * through SimpleTransliteration instead of the format's final step. SimpleTransliteration maps
 * each output format to one of four letter-by-letter routines; the Scientific routine is shown
 * here.
 */
using System;
using System.Text.RegularExpressions;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary
{
    public static partial class HebrewTransliteration
    {
        /// <summary>
        /// Returns the normalized string even when bError is set, so the caller must check the flag
        /// to decide whether the result can go through the full pipeline.
        /// </summary>
        private static string PrepareString(string strInitialString, ref bool bError)
        {
            string strReturn = strInitialString;
            // The flag is cleared up front, so any value the caller passed in is discarded and
            // only this call's findings are reported.
            bError = false;

            // Deletes every character in this fixed set before any other rule runs, so none of the
            // later patterns has to tolerate these symbols appearing between a letter and its
            // marks.
            strReturn = Regex.Replace(strReturn, @"([\u05c0\u002f\u00b7\u003d\u005f\u25cc\u25cb\u25a1\u200c-\u200f\u202c\u05c3\u0026\u00A4\u00A5\u00A3\u00A8\u00A9\u00AA\u00AB\u00AC\u00AE\u00AF\u00B0\u00B1\u00B2\u00B3\u00C5\u00C6\u00C7\u00C8\u00C9\u00CB\u00BE\u00BF\u00C0\u00C1\u00B4\u00B5\u00B6\u00B7\u00B8\u00B9\u00BA\u00BB\u00BC\u00BD\u00fa\u05af]|\u05c6|\ufb1e|\ufb29|\u005b|\u005d|\u003c|\u003e|\u002c|\u003f|\u2026|\u0022|\u003b|\u0021|\u002e|\u002b|\u002d|\u002a|\u00f7|\u00d7|\u2013|\u05f2|\u05f1|\ufb1f|\u05f0|[\ufb20-\ufb28]|\ufb4f|\u05a2)", "");

            if (Regex.IsMatch(strReturn, c_strCantillations))
            {
                // This substitution only runs when the text already matches c_strCantillations,
                // and it turns the numeric entity into the character U+05B8.
                strReturn = Regex.Replace(strReturn, @"&#214;", "\u05B8");
            }

            if (Regex.IsMatch(strReturn, "֗"))
            {
                // When that mark is present, these four combining marks are deleted outright so
                // that later patterns never have to skip over them.
                strReturn = Regex.Replace(strReturn, "\u0307", "");
                strReturn = Regex.Replace(strReturn, "\u05C4", "");
                strReturn = Regex.Replace(strReturn, "\u05C5", "");
                strReturn = Regex.Replace(strReturn, "\u0323", ""); 
            }

            // A lone # is dropped unless a digit follows it or & precedes it, so numeric entities
            // such as "&#214;" keep their # and are not broken.
            strReturn = Regex.Replace(strReturn, "#([^0-9])", "$1");
            // Worked case: in "a#1" the second pattern removes the #, because it is not preceded
            // by &, while in "&#214;" neither pattern matches and the entity survives.
            strReturn = Regex.Replace(strReturn, "([^&])#", "$1");            

            //sin / shin dots
            strReturn = Regex.Replace(strReturn, "ש(([ÂÊÔ<ְֱֲֳִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&slntshw;|&vclshw;|&lnghrq;|" + c_strCantillations + "|[¢ּֿ־ִ׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;)*)([¦]|ׂ)", "שׂ$1");
            // Same relocation for the shin dot and its § marker, producing שׁ followed by the
            // captured vowels and marks.
            strReturn = Regex.Replace(strReturn, "ש(([ÂÊÔ<ְֱֲֳִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&slntshw;|&vclshw;|&lnghrq;|" + c_strCantillations + "|[¢ּֿ־ִ׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;)*)([§]|ׁ)", "שׁ$1");            

            // Covers the case where the dot or marker already touches the shin; the ¦ and §
            // markers are replaced with the real Unicode dots.
            strReturn = Regex.Replace(strReturn, @"ש([¦]|\u05C2)", "שׂ");
            strReturn = Regex.Replace(strReturn, @"ש([§]|\u05C1)", "שׁ");

            // Swaps a run of accent or entity marks with the run of vowel points that follows it
            // (output $3$1), so vowels come directly after the letter. For example, letter +
            // accent + patach becomes letter + patach + accent.
            strReturn = Regex.Replace(strReturn, "(([¢׳ֿ׳״]|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;)+)(([ÂÊÔ<]|[ְֱֲֳִֵֶַָׇֹֻ]|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&slntshw;|&vclshw;|&lnghrq;)+)", "$3$1");
            // Same swap for the case where a dagesh sits between the accents and the vowels; the
            // dagesh is emitted first, then the vowels, then the accents.
            strReturn = Regex.Replace(strReturn, "(([¢׳ֿ׳״]|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;)+)ּ(([ÂÊÔ<]|[ְֱֲֳִֵֶַָׇֹֻ]|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&slntshw;|&vclshw;|&lnghrq;)+)", "ּ$3$1");

            //find anything remaining in paranthesis
            strReturn = Regex.Replace(strReturn, @"\u0028[^\u0029\u0028]+\u0029", "");

            //forget about row sin and shin dots
            Regex oSinShin = new Regex(@"[^ש]\u05C2|[^ש]\u05C1");
            // By now every valid sin/shin dot has been moved next to a shin, so a dot after any
            // other character cannot be placed. The flag is raised but normalization continues.
            if (oSinShin.IsMatch(strReturn))
            {
                Log.Debug("Unhandled Sin/Shin Dot in " + strInitialString);
                bError = true;
            }

            // Fixed rewrites of specific word spellings; the patterns that start with ^ or end
            // with $ apply only at the start or end of the whole string.
            strReturn = Regex.Replace(strReturn, @"וְהתְהַל", "וְהִתְהַל");
            strReturn = Regex.Replace(strReturn, @"^בְּנְיָמ", "בִּנְיָמ");
            strReturn = Regex.Replace(strReturn, @"יַּרְחְמְא", "יְּרַחְמְא");
            // Here and in the next three rules, the same word is handled in several orders of
            // vowel, shewa and cantillation mark, each producing one spelling with a yod inserted
            // before the final syllable. The captured vowel and cantillation are kept in their new
            // positions.
            strReturn = Regex.Replace(strReturn, "יְרוּשָׁל([ַָ])(" + c_strCantillations + ")ְמָה?", "יְרוּשָׁל$1$2יְמָה");
                        
            strReturn = Regex.Replace(strReturn, "יְרוּשָׁל(" + c_strCantillations + ")([ַָ])ְמָה?", "יְרוּשָׁל$2$1יְמָה");
            strReturn = Regex.Replace(strReturn, "יְרוּשָׁל([ַָ])ְ(" + c_strCantillations + ")מָה?", "יְרוּשָׁל$1$2יְמָה");
            strReturn = Regex.Replace(strReturn, @"^יְרוּשָׁלְַמָה$", @"יְרוּשָׁלַיְמָה");

            strReturn = Regex.Replace(strReturn, @"^יְרוּשָׁלְָמָה$", @"יְרוּשָׁלָיְמָה");
            strReturn = Regex.Replace(strReturn, @"^חיּרָם", @"חִירָם");
            strReturn = Regex.Replace(strReturn, @"^פְתֻוּח", @"פְתוּח");
            
            strReturn = Regex.Replace(strReturn, @"^וּבִֽ?אישְׁתָּא", @"וּבִֽישְׁתָּא");
            strReturn = Regex.Replace(strReturn, @"^וְלְהַלֶּחֶם", @"וּלְהַלֶּחֶם");
            strReturn = Regex.Replace(strReturn, @"^בִיְזְרְ", @"בְיִזְרְ");
            strReturn = Regex.Replace(strReturn, @"^יֶא,שֹּׁר$", @"יֶאשֹּׁר");
            strReturn = Regex.Replace(strReturn, @"^לְכָל־חַרְטֹּ", @"לְכָל־חַרְטֹ");
            strReturn = Regex.Replace(strReturn, @"^חaרְטֹּ", @"חaרְטֹ");
            // Accepts either order of the dagesh, shewa and holem marks, each optionally followed
            // by a cantillation mark, and writes one canonical spelling with an &ccnt; token in
            // place of the accents.
            strReturn = Regex.Replace(strReturn, "קְב(ּ(" + c_strCantillations + ")?ְ(" + c_strCantillations + ")?ֹ(" + c_strCantillations + ")?" +
                                       "|ּ(" + c_strCantillations + ")?ֹ(" + c_strCantillations + ")?ְ(" + c_strCantillations + ")?)ר", "קְבֹּ&ccnt;ר");

            // Matches only at the start of the string, with any cantillation marks around two
            // successive patach or qamets marks, and yields one fixed spelling with &ccnt;.
            strReturn = Regex.Replace(strReturn, "^מִתּ(" + c_strCantillations + ")*[ַָ](" + c_strCantillations + ")*[ַָ](" + c_strCantillations + ")*חַת", "מִתַּ&ccnt;חַת");            

            // Anchored to the end of the string, so the rewrite only applies when this sequence is
            // word-final.
            strReturn = Regex.Replace(strReturn, @"וּשְׁלם$", "וּשְׁלָ&ccnt;ם");            

            // Collapses any run of two or more accent characters or &ccnt;/&sllq; tokens into a
            // single &ccnt;; for example, two adjacent cantillation marks become one &ccnt;. This
            // runs last so that marks gathered by the earlier reordering are merged too.
            strReturn = Regex.Replace(strReturn, "(([ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֯̇̈ׄ]|\u200C֯|&ccnt;|&sllq;){2,})", "&ccnt;");                                    
            return strReturn;
        }

        /// <summary>
        /// Removes vowel points, the listed vowel entities, the cantillation pattern and
        /// vav-with-dagesh as a unit. It leaves letters, shewa, dagesh and sin/shin dots, which the
        /// simple transliteration routines then handle or skip.
        /// </summary>
        private static string StripString(string strInitialString)
        {
            return Regex.Replace(strInitialString, "([ÂÊÔ<ֱֲֳִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&lnghrq;|" + c_strCantillations + ")", "");
        }

        /// <summary>
        /// Each stage receives the previous stage's output, so the order matters. Only the
        /// ProcessDiphthong and ProcessFurtivePatach stages cannot raise bError; an error in any
        /// other stage skips every stage after it.
        /// </summary>
        private static string ComplexTransliteration(string strInitial, bool bIsAccented, bool bIsInThreeBooks, HebrewTransliterationFormat chosenFormat)
        {
            string strProcessString = strInitial;

            bool bError = false;

            strProcessString = ProcessSureq(strProcessString, ref bError);

            if (!bError)
            {
                strProcessString = ProcessSinShinDots(strProcessString, ref bError);
            }

            if (!bError)
            {
                strProcessString = ProcessHolem(strProcessString, ref bError);
            }

            if (!bError)
            {
                strProcessString = ProcessDiphthong(strProcessString);
            }

            if (!bError)
            {
                strProcessString = ProcessQuiescent(strProcessString, ref bError);
            }

            if (!bError)
            {
                strProcessString = ProcessMetheg(strProcessString, bIsAccented, ref bError);
            }

            if (!bError)
            {
                strProcessString = ProcessShewa(strProcessString, ref bError);
            }          

            if (!bError)
            {
                //Dagesh
                strProcessString = ProcessDagesh(strProcessString, ref bError);
            }

            if (!bError)
            {
                strProcessString = ProcessFurtivePatach(strProcessString);
            }   

            if (!bError)
            {
                strProcessString = ProcessSyllables(strProcessString, bIsAccented, ref bError);
            }          
          
            if (!bError)
            {
                strProcessString = ProcessAccents(strProcessString, bIsAccented, bIsInThreeBooks, ref bError);
            }   

            if (!bError)
            {
                strProcessString = ProcessQamets(strProcessString, bIsAccented);
            }
       
            // On error the partial result is discarded and the fallback starts again from
            // strInitial, not from the half-processed string.
            if (bError)
            {
                //if there was an error, we just want to do the transliteration with all those problematic characters removed.  
                //we could possibly attempt a transliteration without the offending mark still in there; but, we'd risk just further screwing things up.
                strProcessString = StripString(strInitial);
                strProcessString = SimpleTransliteration(strProcessString, chosenFormat);
            }
            else
            {

                // Any format not listed here falls back to Scientific output.
                switch (chosenFormat)
                {
                    case HebrewTransliterationFormat.Scientific:
                        strProcessString = FinalTransliterationScientific(strProcessString);
                        break;
                    case HebrewTransliterationFormat.Simplified:
                        strProcessString = FinalTransliterationSimplified(strProcessString);
                        break;
                    case HebrewTransliterationFormat.SBLAcademic:
                        strProcessString = FinalTransliterationSBLAcademic(strProcessString);
                        break;
                    case HebrewTransliterationFormat.SBLAcademicWithSpirantization:
                        strProcessString = FinalTransliterationSBLAcademicWithSpirantization(strProcessString);
                        break;
                    case HebrewTransliterationFormat.SBLGeneral:
                        strProcessString = FinalTransliterationSBLGeneral(strProcessString);
                        break;
                    case HebrewTransliterationFormat.SBLGeneralWithGlottalStops:
                        strProcessString = FinalTransliterationSBLGeneralWithGlottalStops(strProcessString);
                        break;
                    default:
                        strProcessString = FinalTransliterationScientific(strProcessString);
                        break;
                }
            }

            return strProcessString;
        }

        /// <summary>
        /// The two SBL General formats share one simple routine, and the two SBL Academic formats
        /// share another. As a result, the spirantization and glottal-stop variants differ from
        /// their base formats only on the complex path.
        /// </summary>
        private static string SimpleTransliteration(string strInitial, HebrewTransliterationFormat tFormat)
        {
            string strReturn;
            switch (tFormat)
            {
                case HebrewTransliterationFormat.Scientific:
                    strReturn = SimpleTransliterationScientific(strInitial);
                    break;
                case HebrewTransliterationFormat.SBLGeneral:
                case HebrewTransliterationFormat.SBLGeneralWithGlottalStops:
                    strReturn = SimpleTransliterationSBLGeneral(strInitial);
                    break;
                case HebrewTransliterationFormat.SBLAcademic:
                case HebrewTransliterationFormat.SBLAcademicWithSpirantization:
                    strReturn = SimpleTransliterationSBLAcademic(strInitial);
                    break;
                case HebrewTransliterationFormat.Simplified:
                    strReturn = SimpleTransliterationSimplified(strInitial);
                    break;
                default:
                    strReturn = SimpleTransliterationScientific(strInitial);
                    break;
            }
            return strReturn;
        }

        /// <summary>
        /// Consumes the input from the front, one token per loop pass, and appends the output to
        /// strT. Every branch must shorten strProcessString, or the loop never ends. For stripped
        /// input such as שׁלום, the passes emit š, l, w and m, giving "šlwm".
        /// </summary>
        private static string SimpleTransliterationScientific(string strInitial)
        {
            string strProcessString = strInitial;
            string strT = "";
            while (strProcessString.Length != 0)
            {
                if (Regex.IsMatch(strProcessString, "^א"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^א", "", "ʾ");
                }

                else if (Regex.IsMatch(strProcessString, "^בּ"))
                {
                    // The dagesh and rafe forms are tested before the bare letter, because the
                    // bare-letter pattern would otherwise match first and leave the mark behind.
                    // All three forms give the same output, so the mark is simply dropped.
                    TranslitCharacter(ref strProcessString, ref strT, "^בּ", "", "b");
                }

                else if (Regex.IsMatch(strProcessString, "^בֿ"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^בֿ", "", "b");
                }

                else if (Regex.IsMatch(strProcessString, "^ב"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^ב", "", "b");
                }

                else if (Regex.IsMatch(strProcessString, "^גּ"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^גּ", "", "g");
                }

                else if (Regex.IsMatch(strProcessString, "^גֿ"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^גֿ", "", "g");
                }

                else if (Regex.IsMatch(strProcessString, "^ג"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^ג", "", "g");
                }

                else if (Regex.IsMatch(strProcessString, "^דּ"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^דּ", "", "d");
                }

                else if (Regex.IsMatch(strProcessString, "^דֿ"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^דֿ", "", "d");
                }

                else if (Regex.IsMatch(strProcessString, "^ד"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^ד", "", "d");
                }

                else if (Regex.IsMatch(strProcessString, "^ה"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^ה", "", "h");
                }

                else if (Regex.IsMatch(strProcessString, "^ו"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^ו", "", "w");
                }

                else if (Regex.IsMatch(strProcessString, "^ז"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^ז", "", "z");
                }

                else if (Regex.IsMatch(strProcessString, "^ח"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^ח", "", "ḥ");
                }

                else if (Regex.IsMatch(strProcessString, "^ט"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^ט", "", "ṭ");
                }

                else if (Regex.IsMatch(strProcessString, "^י"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^י", "", "y");
                }

                else if (Regex.IsMatch(strProcessString, "^[כך]ּ"))
                {
                    // Final and non-final forms share one character class, so both spell the same
                    // Latin letter.
                    TranslitCharacter(ref strProcessString, ref strT, "^[כך]ּ", "", "k");
                }

                else if (Regex.IsMatch(strProcessString, "^[כך]ֿ"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^[כך]ֿ", "", "k");
                }

                else if (Regex.IsMatch(strProcessString, "^[כך]"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^[כך]", "", "k");
                }

                else if (Regex.IsMatch(strProcessString, "^ל"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^ל", "", "l");
                }

                else if (Regex.IsMatch(strProcessString, "^[מם]"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^[מם]", "", "m");
                }

                else if (Regex.IsMatch(strProcessString, "^[נן]"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^[נן]", "", "n");
                }

                else if (Regex.IsMatch(strProcessString, "^ס"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^ס", "", "s");
                }

                else if (Regex.IsMatch(strProcessString, "^ע"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^ע", "", "ʿ");
                }

                else if (Regex.IsMatch(strProcessString, "^[ףפ]ּ"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^[ףפ]ּ", "", "p");
                }

                else if (Regex.IsMatch(strProcessString, "^[ףפ]ֿ"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^[ףפ]ֿ", "", "p");
                }

                else if (Regex.IsMatch(strProcessString, "^[ףפ]"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^[ףפ]", "", "p");
                }

                else if (Regex.IsMatch(strProcessString, "^[ץצ]"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^[ץצ]", "", "ṣ");
                }

                else if (Regex.IsMatch(strProcessString, "^ק"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^ק", "", "q");
                }

                else if (Regex.IsMatch(strProcessString, "^ר"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^ר", "", "r");
                }

                else if (Regex.IsMatch(strProcessString, "^שׂ"))
                {
                    // The sin form must be tested before the bare shin; a shin with no dot
                    // defaults to š.
                    TranslitCharacter(ref strProcessString, ref strT, "^שׂ", "", "ś");
                }

                else if (Regex.IsMatch(strProcessString, "^שׁ"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^שׁ", "", "š");
                }

                else if (Regex.IsMatch(strProcessString, "^ש"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^ש", "", "š");
                }

                else if (Regex.IsMatch(strProcessString, "^תּ"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^תּ", "", "t");
                }

                else if (Regex.IsMatch(strProcessString, "^תֿ"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^תֿ", "", "t");
                }

                else if (Regex.IsMatch(strProcessString, "^ת"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^ת", "", "t");
                }

                else if (Regex.IsMatch(strProcessString, "^־"))
                {
                    TranslitCharacter(ref strProcessString, ref strT, "^־", "", "-");
                }

                else if (Regex.IsMatch(strProcessString, "^ְ"))
                {
                    // Shewa and a bare dagesh produce no output and are simply consumed.
                    strProcessString = Regex.Replace(strProcessString, "^ְ", "");
                }

                else if (Regex.IsMatch(strProcessString, "^ּ"))
                {
                    strProcessString = Regex.Replace(strProcessString, "^ּ", "");
                }

                else if (Regex.IsMatch(strProcessString, "^(&#[0-9]+;)"))
                {
                    // The entity text is captured before TranslitCharacter consumes it, so the log
                    // can name it. The entity itself adds nothing to the output.
                    string match = Regex.Match(strProcessString, "^(&#[0-9]+;)").Value;
                    TranslitCharacter(ref strProcessString, ref strT, "^(&#[0-9]+;)", "", "");

                    Log.Debug("Unhandled Simple translit character " + match + " in " + strInitial);
                }

                else
                {
                    // Newline and carriage return are listed explicitly because . does not match
                    // \n. Any character the branches above do not cover, such as a leftover vowel
                    // point, is copied into the output unchanged.
                    string match = Regex.Match(strProcessString, "^(.|[\n\r])").Groups[1].Value;
                    //just take this character and cite an error; puts in the problem and allows the chain to continue:
                    TranslitCharacter(ref strProcessString, ref strT, "^(.|[\n\r])", "", match);
                    Log.Debug("Unhandled Simple Translit character " + match + " in " + strInitial);
                }

            }

            return strT;
        }
    }
}
