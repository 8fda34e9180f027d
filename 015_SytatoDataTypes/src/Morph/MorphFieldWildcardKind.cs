/*
 * Lists five wildcard kinds for morph fields, with Normal as the zero value.
 */
using Sytato.RichText;
using Sytato.Utility;
using Newtonsoft.Json;

namespace Sytato.DataTypes.Morph
{
    public enum MorphFieldWildcardKind
    {
        Normal,
        Any,
        Includes,
        Excludes,
        None,
    }
}
