/*
 * Numbering styles; None is zero and the default.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    public enum NumberStyle
    {
        None,
        Arabic,
        UpperRoman,
        LowerRoman,
        UpperLetter,
        LowerLetter,
        Other,

        // Other names the grammars give the letter styles.
        AlphabeticUppercase = UpperLetter,
        /// <summary>
        /// The Alphabetic and PrefixedAlpha names share the letter values, so ToString may return
        /// any of them.
        /// </summary>
        AlphabeticLowercase = LowerLetter,
        PrefixedAlphaUpperCase = UpperLetter,
        PrefixedAlphaLowerCase = LowerLetter
    }
}
