/*
 * Lists which diagrams belong to a person and loads single diagrams from the encrypted volume's
 * baggage streams. GetDiagrams reads the "index.xml" stream, finds the person by id and keeps the
 * diagram values whose tags pass HasTag. Those values are the stream names that GetDiagram,
 * GetDiagramInfo and GetDiagramTitle open, and PeopleDiagramsUtility does the parsing. Each call
 * opens and disposes its own stream and reader, so calls share no parsing state.
 */
namespace Sytato.DigitalLibrary.Resources.People
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using Core;
    using Globalization;
    using Utility;
    using Utility.Threading;

    /// <summary>
    /// Wrapper around the code that will load all of the People and Diagrams.
    /// </summary>
    sealed class PeopleDiagramsResourceCore : EncryptedVolumeResourceCore
    {
        internal PeopleDiagramsResourceCore(EncryptedVolume volume)
            : base(volume)
        {
        }

        /// <summary>
        /// Each shim is a PeopleDiagramsResource that wraps this core.
        /// </summary>
        protected override Resource CreateShim()
        {
            return new PeopleDiagramsResource(this);
        }

        /// <summary>
        /// A null tags collection turns off filtering. If no person's id attribute matches
        /// strPersonId, the result is an empty sequence.
        /// </summary>
        internal IEnumerable<string> GetDiagrams(string strPersonId, ReadOnlyCollection<string> tags)
        {
            using (Stream streamIndex = GetBaggageStream("index.xml"))
            using (XmlReader readerIndex = XmlReader.Create(streamIndex))
            {
                // The index must have an "index" root element with a "people" descendant, and the
                // Verify checks reject any other layout.
                Verify.IsTrue(readerIndex.MoveToContent() == XmlNodeType.Element);
                Verify.IsTrue(readerIndex.LocalName == "index");
                Verify.IsTrue(readerIndex.ReadToDescendant("people"));
                foreach (XmlReader readerPerson in XmlUtility.ReadChildNodes(readerIndex))
                using (readerPerson)
                {
                    // Only the first person whose id matches is read, because the method returns
                    // inside this branch.
                    if (readerPerson.GetAttribute("id") == strPersonId)
                    {
                        Verify.IsTrue(readerPerson.ReadToDescendant("diagrams"));
                        List<string> diagrams = new List<string>();
                        foreach (XmlReader readerDiagram in XmlUtility.ReadChildNodes(readerPerson))
                        using (readerDiagram)
                        {
                            string strDiagram = readerDiagram.GetAttribute("value");
                            if (HasTag(readerDiagram, tags))
                                diagrams.Add(strDiagram);
                        }

                        // The list is filled while the stream is still open, so callers can
                        // enumerate it after the using blocks have disposed the readers.
                        return diagrams.AsReadOnly(); // no need to iterate any more.
                    }
                }
            }

            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// This returns at the first "tags" child. The diagram passes when any of its tag values
        /// appears in tags: for example, tags {"family"} against diagram tags {"kings","family"}
        /// gives true. A diagram with no "tags" child always passes. A non-null but empty tags
        /// collection rejects every diagram that has a "tags" child.
        /// </summary>
        private static bool HasTag(XmlReader readerDiagram, ReadOnlyCollection<string> tags)
        {
            if (tags == null)
                return true;

            foreach (XmlReader readerChild in XmlUtility.ReadChildNodes(readerDiagram))
            using (readerChild)
            {
                if (readerChild.LocalName == "tags")
                    return XmlUtility.SelectChildNodes(readerChild, delegate(XmlReader readerTag)
                    {
                        return readerTag.GetAttribute("value");
                    }).Intersect(tags).Any();
            }

            return true;
        }

        /// <summary>
        /// This overload always loads the diagram's nodes by passing bIncludeNodes as true.
        /// </summary>
        internal BiblicalDiagramModel GetDiagram(string strDiagram, Culture culture, Func<Sytato.DataTypes.Specific.BibleKnowledgebaseReference, string> getPreferredName, IWorkState state, string strCurrentPerson)
        {
            return GetDiagram(strDiagram, culture, getPreferredName, state, strCurrentPerson, true);
        }

        internal BiblicalDiagramModel GetDiagram(string strDiagram, Culture culture, Func<Sytato.DataTypes.Specific.BibleKnowledgebaseReference, string> getPreferredName, IWorkState state, string strCurrentPerson, bool bIncludeNodes)
        {
            // strDiagram is a baggage stream name, such as a value returned by GetDiagrams. A
            // missing stream gives null instead of a model.
            using (Stream streamIndex = GetBaggageStream(strDiagram))
            {
                if (streamIndex != null)
                using (XmlReader readerDiagram = XmlReader.Create(streamIndex))
                {
                    return PeopleDiagramsUtility.LoadDiagram(readerDiagram, culture, getPreferredName, state, strCurrentPerson, bIncludeNodes);
                }

                return null;
            }
        }

        internal BiblicalPeopleDiagramInfo GetDiagramInfo(string strDiagram, Culture culture, IWorkState state)
        {
            // As in GetDiagram, a missing stream gives null. strDiagram is also passed on to the
            // utility with the reader.
            using (Stream streamIndex = GetBaggageStream(strDiagram))
            {
                if (streamIndex != null)
                using (XmlReader readerDiagram = XmlReader.Create(streamIndex))
                {
                    return PeopleDiagramsUtility.GetDiagramInfo(strDiagram, readerDiagram, culture, state);
                }
                return null;
            }
        }

        internal string GetDiagramTitle(string strDiagram, Culture culture, IWorkState state)
        {
            using (Stream streamIndex = GetBaggageStream(strDiagram))
            {
                if (streamIndex != null)
                using (XmlReader readerDiagram = XmlReader.Create(streamIndex))
                {
                    return PeopleDiagramsUtility.GetDiagramTitle(readerDiagram, culture, state);
                }
                return null;
            }
        }
    }
}
