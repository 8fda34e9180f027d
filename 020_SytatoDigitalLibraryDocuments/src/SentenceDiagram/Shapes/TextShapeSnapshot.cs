/*
 * Holds a text shape's state so it can be written to XML, read back, and turned into a TextShape.
 * Saving writes the simple properties as attributes and the rich text as a nested RichTextData
 * element. Loading reads the attributes back and, for a RichTextData element, reads the rich text
 * and passes it through a filter that removes alternates with no run text. Each override calls its
 * base implementation first, so inherited data is handled before this type's own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    internal sealed class TextShapeSnapshot : DiagramShapeSnapshot
    {
        #region Constants

        /// <summary>
        /// Passed to the base constructor to name this kind of snapshot.
        /// </summary>
        public static string SnapshotName = "TextShapeSnapshot";

        #endregion

        #region Constructor

        public TextShapeSnapshot()
            : base(SnapshotName)
        {
        }

        #endregion

        #region Properties

        public string AlternateText { get; set; }
        public TextAttachmentPoint AttachmentText { get; set; }
        public bool IsHintText { get; set; }
        public string PrimaryText { get; set; }
        public ReadOnlyCollection<RichTextElement> RichTextData { get; set; }
        public TextShapeMode TextShapeMode { get; set; }
        public double WrapWidth { get; set; }

        #endregion

        #region Utility Functions

        protected override void SaveAttributesCore(XmlWriter writer)
        {
            base.SaveAttributesCore(writer);

            XmlWriterUtility.WriteAttribute(writer, "AlternateText", AlternateText);
            DiagramShapeSerializerUtility.WriteAttributeEnum(writer, "AttachmentText", AttachmentText);
            DiagramShapeSerializerUtility.WriteAttribute(writer, "IsHintText", IsHintText);
            XmlWriterUtility.WriteAttribute(writer, "PrimaryText", PrimaryText);
            DiagramShapeSerializerUtility.WriteAttributeEnum(writer, "TextShapeMode", TextShapeMode);
            DiagramShapeSerializerUtility.WriteAttribute(writer, "WrapWidth", WrapWidth);
        }

        protected override void SaveElementsCore(XmlWriter writer)
        {
            base.SaveElementsCore(writer);

            // When RichTextData is null no element is written, so on load the property stays null.
            if (RichTextData != null)
                using (XmlWriterUtility.WriteScopedElement(writer, "RichTextData"))
                    DigitalLibraryRichText.Serializer.WriteRichTextToXml(RichTextData, writer);
        }

        protected override void LoadAttributesCore(XmlReader reader)
        {
            base.LoadAttributesCore(reader);

            // GetAttribute returns null for an absent attribute, so a missing text attribute loads
            // as null.
            AlternateText = reader.GetAttribute("AlternateText");
            AttachmentText = DiagramShapeSerializerUtility.ReadAttributeEnum<TextAttachmentPoint>(reader, "AttachmentText");
            PrimaryText = reader.GetAttribute("PrimaryText");
            IsHintText = DiagramShapeSerializerUtility.ReadAttributeBoolean(reader, "IsHintText");
            TextShapeMode = DiagramShapeSerializerUtility.ReadAttributeEnum<TextShapeMode>(reader, "TextShapeMode");
            WrapWidth = DiagramShapeSerializerUtility.ReadAttributeDouble(reader, "WrapWidth");
        }

        protected override void LoadElementCore(XmlReader reader)
        {
            base.LoadElementCore(reader);

            // Other element names are left to the base class; the filtered sequence is copied into
            // a read-only list.
            if (reader.LocalName == "RichTextData")
                RichTextData = new RemoveEmptyAlternatesRichTextFilter().Execute(DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(reader)).ToList().AsReadOnly();
        }

        #endregion

        #region Implementation of DiagramShapeSnapshot

        protected override DiagramShape CreateShapeCore()
        {
            return new TextShape(this);
        }

        /// <summary>
        /// Filter whose strip decision comes from ShouldStripElement below; only RichTextAlternate
        /// elements are ever chosen for stripping.
        /// </summary>
        class RemoveEmptyAlternatesRichTextFilter : RichTextStripStartAndMatchingEndFilter
        {
            protected override bool ShouldStripElement(RichTextElement elem)
            {
                RichTextAlternate alt = elem as RichTextAlternate;
                if (alt != null)
                {
                    // An alternate with no rich text list is stripped outright.
                    if (alt.RichText == null)
                        return true;

                    // hasText becomes true once any run has non-null text, which
                    // means the alternate is kept. foundNullText records that at least one run with null
                    // text was seen.
                    bool hasText = false;
                    bool foundNullText = false;
                    // Rebuilt run list that keeps non-run elements and runs with text, leaving out
                    // runs with null text.
                    var newElems = new List<RichTextElement>(alt.RichText.Count);
                    foreach (var run in alt.RichText)
                    {
                        RichTextRun runRun = run as RichTextRun;
                        if (runRun != null)
                        {
                            if (runRun.Text != null)
                            {
                                newElems.Add(runRun);
                                hasText = true;
                            }
                            else
                                foundNullText = true;
                        }
                        else
                            newElems.Add(run);
                    }

                    // The list is replaced only when it mixes null-text runs with text runs; for
                    // runs [null, "a"] the alternate keeps just "a".
                    if (foundNullText && hasText)
                        alt.RichText = newElems.AsReadOnly();

                    // For runs [null] hasText stays false, so the alternate is stripped and its
                    // list is left as it was.
                    return !hasText;
                }

                // Elements that are not alternates are never stripped.
                return false;
            }
        }

        #endregion
    }
}
