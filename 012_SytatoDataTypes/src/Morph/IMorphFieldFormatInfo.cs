/*
 * Internal hook that turns a morph field name into rendered text.
 */
using Antlr.Runtime;
using Sytato.Utility;

namespace Sytato.DataTypes.Morph
{
    internal interface IMorphFieldFormatInfo
    {
        string RenderMorphField( string strMorphFieldName );
    }
}
