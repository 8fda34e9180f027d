/*
 * Enumerates four chapter forms; zero, and so the default value, is Special.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
    #region BibleReferenceChapter

    public enum BibleReferenceChapter
    {
        #region Values

        Special = 0,
        Number = 1,
        NumberLetter = 2,
        Letter = 3,

        #endregion
    }

    #endregion
}
