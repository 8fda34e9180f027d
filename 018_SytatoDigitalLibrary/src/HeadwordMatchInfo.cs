/*
 * Compares headwords by their sets of folded words. The constructor breaks the headword into words
 * for its language, folds each word with that language's StringFolder, and keeps the results as a
 * set for IsLooseMatchWith.
 */
using System.Collections.Generic;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
        public class HeadwordMatchInfo {
                readonly string m_headword;
                readonly LanguageName m_languageName;
                readonly HashSet<string> m_foldedWords;

                public HeadwordMatchInfo(string headword, LanguageName languageName) {
                        m_headword = headword;
                        m_languageName = languageName;

                        StringFolder folder = new LanguageInfo(languageName).StringFolder;
                        m_foldedWords = WordBreaker.GetWords(headword, languageName).Select(x => folder.Fold(x.ToString())).ToSet();
                }

                public string Headword {
                        get { return m_headword; }
                }

                public LanguageName LanguageName {
                        get { return m_languageName; }
                }

                /// <summary>
                /// True when every folded word here also occurs in other, ignoring order, repeats
                /// and extra words. So {a, b} matches {b, a, c} but not the reverse, and a headword
                /// with no words matches anything.
                /// </summary>
                public bool IsLooseMatchWith(HeadwordMatchInfo other) {
                        return m_foldedWords.All(other.m_foldedWords.Contains);
                }
        }
}
