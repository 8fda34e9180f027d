/*
 * Rebuilds a saved media reference by reading the type name stored under the empty key and passing
 * the parsed dictionary to the Load method of the matching type.
 */
using Sytato.DigitalLibrary.Resources.Places;
using Sytato.DigitalLibrary.Resources.People;
using Sytato.DigitalLibrary.Resources.Media;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources
{
	public static class MediaReferenceUtility
	{
		public static MediaReference Load(string str)
		{
			ParametersDictionary paramsSaved = new ParametersDictionary(str);

			string strName = paramsSaved[""];
			if (strName == BiblicalPlacesMapReference.ReferenceName)
				return BiblicalPlacesMapReference.Load(paramsSaved);
			else if (strName == BiblicalPeopleDiagramReference.ReferenceName)
				return BiblicalPeopleDiagramReference.Load(paramsSaved);
			else if (strName == ResourceMediaReference.ReferenceName)
				return ResourceMediaReference.Load(paramsSaved);

			// An unrecognized or missing name returns null, although the chosen Load can still
			// throw on malformed fields.
			return null;
		}
	}
}
