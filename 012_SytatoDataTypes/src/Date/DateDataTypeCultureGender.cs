/*
 * Four grammatical genders, internal to this assembly; None is the default.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    internal enum DateDataTypeCultureGender
    {
        None,
        Masculine,
        Feminine,
        Neuter
    }
}
