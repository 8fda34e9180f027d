namespace Sytato.DigitalLibrary.Resources.People
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using Globalization;
    using Sytato.DataTypes;
    using Sytato.DataTypes.Specific;
    using Utility;
    using Utility.Threading;
    using Utility.ViewModels;

    /// <summary>
    /// Reads a people diagram from its XML (a baggage file of the volume, named by the diagram's id):
    /// <c>diagram</c> holds <c>title</c> elements (one per xml:lang), <c>references/reference</c> and
    /// <c>events/event</c> (a saved reference in <c>value</c>), <c>nodes/node</c> (<c>id</c>, the person's
    /// knowledgebase id in <c>person</c>, <c>class</c>, <c>x</c>, <c>y</c>, <c>title</c> for a node without a
    /// person, <c>navigable</c> and <c>significant</c> as "yes") and <c>edges/edge</c> (<c>from</c>, <c>to</c>,
    /// <c>class</c>, <c>start</c>/<c>end</c> caps "arrow" or none, <c>curve</c> depth).
    /// </summary>
    public static class PeopleDiagramsUtility
    {
        /// <summary>
        /// Draws the diagram in the skin (a <see cref="Sytato.Utility.Windows.Controls.DiagramSkin"/>) at its natural size
        /// on a white background; null when the bitmap cannot be made. WPF: call it on the dispatcher's thread.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapSource CreateBitmapSource(BiblicalDiagramModel diagram, IDiagramSkin skin,
            Sytato.Utility.Windows.BitmapRenderQuality quality)
        {
            if (diagram == null)
                throw new ArgumentNullException("diagram");

            var element = new Sytato.Utility.Windows.Controls.Diagram { Model = diagram, Skin = (Sytato.Utility.Windows.Controls.DiagramSkin) skin };
            return Sytato.Utility.Windows.BitmapSourceUtility.CreateFromUIElement(element, quality);
        }

        /// <summary>
        /// The diagram, with its nodes and edges when asked (the nodes titled by the person's preferred name); the
        /// node of the current person is the current node.
        /// </summary>
        public static BiblicalDiagramModel LoadDiagram(XmlReader reader, Culture culture, Func<BibleKnowledgebaseReference, string> getPreferredName,
            IWorkState state, string strCurrentPerson, bool bIncludeNodes)
        {
            XElement diagram = XElement.Load(reader);
            var nodes = new List<DiagramNodeModel>();
            var edges = new List<DiagramEdgeModel>();
            string strCurrentNodeId = null;

            if (bIncludeNodes)
            {
                foreach (XElement node in diagram.Elements("nodes").Elements("node").UntilCanceled(state))
                {
                    string strId = (string) node.Attribute("id");
                    string strPerson = (string) node.Attribute("person");
                    BibleKnowledgebaseReference person = string.IsNullOrEmpty(strPerson) ? null : CommonDataTypes.BibleKnowledgebase.CreateReference(strPerson);
                    string strTitle = person != null && getPreferredName != null ? getPreferredName(person) : null;
                    if (strPerson != null && strPerson == strCurrentPerson)
                        strCurrentNodeId = strId;

                    nodes.Add(new BiblicalDiagramNodeModel(strId, strTitle ?? (string) node.Attribute("title"), (string) node.Attribute("class"),
                        new DiagramPosition(GetInt(node, "x"), GetInt(node, "y")), IsYes(node, "navigable"), IsYes(node, "significant")));
                }

                foreach (XElement edge in diagram.Elements("edges").Elements("edge").UntilCanceled(state))
                {
                    edges.Add(new DiagramEdgeModel((string) edge.Attribute("from"), (string) edge.Attribute("to"), (string) edge.Attribute("class"),
                        GetCap(edge, "start"), GetCap(edge, "end"), GetDouble(edge, "curve")));
                }
            }

            return new BiblicalDiagramModel(GetTitle(diagram, culture), strCurrentNodeId, nodes, edges, GetReferences(diagram), GetEvents(diagram));
        }

        /// <summary>
        /// The diagram's id and title, the distinct people of its nodes, how many nodes are people, its significant
        /// people and its references.
        /// </summary>
        public static BiblicalPeopleDiagramInfo GetDiagramInfo(string strDiagram, XmlReader reader, Culture culture, IWorkState state)
        {
            XElement diagram = XElement.Load(reader);
            var people = diagram.Elements("nodes").Elements("node").UntilCanceled(state)
                .Where(node => !string.IsNullOrEmpty((string) node.Attribute("person")))
                .Select(node => new { Person = CommonDataTypes.BibleKnowledgebase.CreateReference((string) node.Attribute("person")), IsSignificant = IsYes(node, "significant") })
                .ToList();

            return new BiblicalPeopleDiagramInfo(strDiagram, GetTitle(diagram, culture), people.Select(x => x.Person).Distinct().ToReadOnlyCollection(), people.Count,
                people.Where(x => x.IsSignificant).Select(x => x.Person).Distinct().ToReadOnlyCollection(), GetReferences(diagram));
        }

        /// <summary>
        /// The title in the culture's language (or the best other one); null if the diagram has none.
        /// </summary>
        public static string GetDiagramTitle(XmlReader reader, Culture culture, IWorkState state)
        {
            return GetTitle(XElement.Load(reader), culture);
        }

        private static string GetTitle(XElement diagram, Culture culture)
        {
            XElement title = XmlMatchLanguageUtility.MatchLanguage(culture, diagram.Elements("title")) ?? diagram.Elements("title").FirstOrDefault();
            return title == null ? null : title.Value;
        }

        private static ReadOnlyCollection<DataTypeReference> GetReferences(XElement diagram)
        {
            return diagram.Elements("references").Elements("reference").Select(x => DataTypeManager.Instance.LoadReference((string) x.Attribute("value"))).ToReadOnlyCollection();
        }

        private static ReadOnlyCollection<BibleKnowledgebaseReference> GetEvents(XElement diagram)
        {
            return diagram.Elements("events").Elements("event").Select(x => CommonDataTypes.BibleKnowledgebase.CreateReference((string) x.Attribute("value"))).ToReadOnlyCollection();
        }

        private static bool IsYes(XElement element, string strAttribute)
        {
            return (string) element.Attribute(strAttribute) == "yes";
        }

        private static int GetInt(XElement element, string strAttribute)
        {
            int n;
            return int.TryParse((string) element.Attribute(strAttribute), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
        }

        private static double GetDouble(XElement element, string strAttribute)
        {
            double f;
            return double.TryParse((string) element.Attribute(strAttribute), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0;
        }

        private static DiagramEdgeEndCap GetCap(XElement element, string strAttribute)
        {
            return (string) element.Attribute(strAttribute) == "arrow" ? DiagramEdgeEndCap.Arrow : DiagramEdgeEndCap.None;
        }
    }
}
