/*
 * Turns a parameter string into a media reference: the string is parsed into a
 * ParametersDictionary, its type entry picks which of three reference classes loads the rest, and
 * an unrecognized type gives null.
 */
using System;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.Media;
using Sytato.DigitalLibrary.Resources.People;
using Sytato.DigitalLibrary.Resources.Places;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility
{
    public static class MediaReferenceUtility
    {
        public static MediaReference Load(String str)
        {
            ParametersDictionary parameters = new ParametersDictionary(str);
            string refType = parameters[""]; 
            // Types are matched by exact string equality with each class's ReferenceName, and the
            // matching class loads from the same dictionary.
            if (refType == BiblicalPlacesMapReference.ReferenceName)
                return BiblicalPlacesMapReference.Load(parameters);
            if (refType == BiblicalPeopleDiagramReference.ReferenceName)
                return BiblicalPeopleDiagramReference.Load(parameters);
            if (refType == ResourceMediaReference.ReferenceName)
                return ResourceMediaReference.Load(parameters);
            return null;
        } // 'Load' ends.
    }
}
