/*
 * Declares an internal interface that renders a morph field name as a string.
 */
using Sytato.RichText;
using Sytato.Utility;
using Newtonsoft.Json;

namespace Sytato.DataTypes.Morph
{
    internal interface IMorphFieldFormatInfo
    {
		string RenderMorphField (string strMorphFieldName);
	}
}
