/*
 * Four seasons numbered 0 to 3, with Winter as the default.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    public enum DateReferenceSeason
    {
        Winter, Spring, Summer, Fall,
    }
}
