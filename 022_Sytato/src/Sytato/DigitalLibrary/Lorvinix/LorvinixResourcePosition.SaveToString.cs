using System.Globalization;

namespace Sytato.DigitalLibrary.Lorvinix
{
	internal sealed partial class LorvinixResourcePosition
	{
		/// <summary>
		/// Saves the article and offset, with the resource id and version unless bWithoutResourceInformation is set.
		/// </summary>
		internal string SaveToString( bool bWithoutResourceInformation )
		{
			string strArticle = m_nArticle.ToString( CultureInfo.InvariantCulture );
			string strOffset = m_nOffset.ToString( CultureInfo.InvariantCulture );
			if ( bWithoutResourceInformation )
				return new Sytato.Utility.ParametersDictionary( new[] { "Article", strArticle, "Offset", strOffset } ).ToString();
			return m_resource.CreateResourceParameters( "Article", strArticle, "Offset", strOffset ).ToString();
		}
	}
}
