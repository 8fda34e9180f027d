/*
 * Names special verse additions with spaced values; None is zero and the default, and numeric
 * order runs prologues, titles, X, then Subscript.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
    #region BibleReferenceSpecialVerseAddition

    public enum BibleReferenceSpecialVerseAddition
    {
        #region Values

        None = 0,
        Prologue = 10,
        Prologue1 = 15,
        Prologue2 = 20, 
        Title = 30,
        TitleA = 35,
        TitleB = 40,
        TitleC = 41,
        Title1 = 45,
        Title2 = 50,
        X = 60,
        Subscript = 100,

        #endregion
    }

    #endregion
}
