/*
 * Saves a wrapping column shape with its width as an attribute. Each chain goes as one chain
 * snapshot inside a Chains element, in list order. Loading reads the width and keeps only Chains
 * children named WrappingColumnChainSnapshot.XmlName. CreateShapeCore passes the snapshot to the
 * WrappingColumnShape constructor, which rebuilds its chains from Chains and the base snapshot's
 * child shapes.
 */
using System.Collections.ObjectModel;
using System.Xml;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    public sealed class WrappingColumnShapeSnapshot : DiagramShapeSnapshot
    {
        public WrappingColumnShapeSnapshot()
            : base(SnapshotName)
        {
        }

        public ReadOnlyCollection<WrappingColumnChainSnapshot> Chains { get; set; }

        public double Width { get; set; }

        public static string SnapshotName = "WrappingColumnShapeSnapshot";

        protected override void SaveAttributesCore(XmlWriter writer)
        {
            base.SaveAttributesCore(writer);
            DiagramShapeSerializerUtility.WriteAttribute(writer, "Width", Width);
        }

        protected override void SaveElementsCore(XmlWriter writer)
        {
            base.SaveElementsCore(writer);

            using (XmlWriterUtility.WriteScopedElement(writer, "Chains"))
            {
                // Chains must be set before saving; a null list throws here.
                foreach (var chain in Chains)
                {
                    chain.Save(writer);
                }
            }
        }

        protected override void LoadAttributesCore(XmlReader reader)
        {
            base.LoadAttributesCore(reader);
            Width = DiagramShapeSerializerUtility.ReadAttributeDouble(reader, "Width");
        }

        protected override void LoadElementCore(XmlReader reader)
        {
            base.LoadElementCore(reader);

            // If no Chains element is read, Chains stays null, and the WrappingColumnShape
            // constructor throws when it selects over it.
            if (reader.LocalName == "Chains")
            {
                var list = new System.Collections.Generic.List<WrappingColumnChainSnapshot>();

                foreach (var connector in XmlUtility.ReadChildNodes(reader))
                {
                    if (connector.LocalName == WrappingColumnChainSnapshot.XmlName)
                    {
                        // Each chain element is read by its own Load, so an empty chain element
                        // yields a chain with null WordIds.
                        list.Add(WrappingColumnChainSnapshot.Load(connector));
                    }
                }

                Chains = list.AsReadOnly();
            }
        }

        protected override DiagramShape CreateShapeCore()
        {
            return new WrappingColumnShape(this);
        }
    }
}
