/*
 * Names special chapter kinds with spaced values; None is zero, the default, and numeric order
 * puts prologues first and subscripts last.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
    #region BibleReferenceSpecialChapter

    public enum BibleReferenceSpecialChapter
    {
        #region Values

        None = 0,

        Prologue = 10,
        PrologueFrom248 = 11,
        Prologue1 = 15,
        Prologue2 = 20,
        Title = 30,
        InsertedChapter = 90,
        Subscript = 100,
        Subscript1 = 105,
        Subscript2 = 110,

        #endregion
    }

    #endregion
}
