/*
 * Reads an XML sentence-diagram file and rebuilds it as a SentenceDiagram whose shapes hang off
 * the diagram's root shape. ImportFile wraps DoImportFile. DoImportFile checks the root element,
 * sets Title and the default style and display settings, and then walks every shape element. For
 * each one, ShapeFactory maps the name attribute to a shape kind and an attachment point, and the
 * loop applies width, color, line style, weight and markup before adopting the shape. Words
 * flagged in-chain are skipped in that loop and rebuilt afterwards by GetWrappingColumns, which
 * groups them into wrapping columns following the chains list. The instance properties set early
 * in DoImportFile are read by every Create* helper, so they must be assigned before ShapeFactory
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
    using TextAlignment = System.Windows.TextAlignment;

    /// <summary>
    /// Rebuilds a diagram from an "zenmevio-sentence-diagram" file. Shape lengths in the file are
    /// integers in units 15 times smaller than diagram units; every length and position read goes
    /// through ScaleIntValue.
    /// </summary>
    internal class SentenceDiagramImporter
    {
        /// <summary>
        /// Holds the imported diagram; DoImportFile replaces it with a new SentenceDiagram on each
        /// import that passes the root checks.
        /// </summary>
        public SentenceDiagram Diagram { get; set; }
        public DiagramShapeDisplaySettingsData DefaultShapeDisplaySettings { get; set; }
        public DiagramShapeStyleData DefaultShapeStyle { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Returns true only when the file has the expected root element and a sentence-diagram
        /// child. XmlException and IOException are logged and turned into false. Other exceptions
        /// propagate to the caller, such as InvalidOperationException from GetColor or
        /// GetLineStyle, or a failed attribute cast in ScaleIntValue or CreateTextShape.
        /// </summary>
        public bool ImportFile(string strFileName)
        {
            try
            {
                return DoImportFile(strFileName);
            }
            catch (XmlException ex)
            {
                Log.Warn("Exception during import. File: \"{0}\", Exception: {1} ", strFileName, ex);
            }
            catch (IOException ex)
            {
                Log.Warn("Exception during import. File: \"{0}\", Exception: {1} ", strFileName, ex);
            }
            return false;
        }

        private bool DoImportFile(string strFileName)
        {
            XDocument document = XDocument.Load(strFileName);
            // The root name is compared as an XName built from the string, so the root element
            // must be in no namespace.
            if (document.Root == null || document.Root.Name != "zenmevio-sentence-diagram")
            {
                Log.Info("Unrecognized file.");
                return false;
            }

            XElement elemDiagramFile = document.Root;
            XElement elemDiagram = elemDiagramFile.Element("sentence-diagram");
            if (elemDiagram == null)
            {
                Log.Info("Empty Diagram.");
                return false;
            }

            // A missing name attribute gives an empty title rather than null.
            Title = (string)elemDiagramFile.Attribute("name") ?? "";

            Diagram = new SentenceDiagram();

            // These defaults are read by every shape-creation helper, so they must be set before
            // the shape loop below.
            DefaultShapeDisplaySettings = DiagramShapeDisplaySettingsData.Default;
            DefaultShapeStyle = DiagramShapeStyleData.Default;
            DefaultShapeStyle.TextAlignment = TextAlignment.Center;
            // Unknown or unexpected display values fall back to PrimaryOnly inside
            // ParseTextDisplayMode.
            DefaultShapeDisplaySettings.TextDisplayMode = ParseTextDisplayMode(elemDiagram.Attribute("display").Value);

            // The [1] predicates take only the first sentence-diagram and its first shapes
            // element; shapes under any later ones are not imported.
            IEnumerable<XElement> lstXmlShapes = elemDiagramFile.XPathSelectElements("sentence-diagram[1]/shapes[1]/shape");

            foreach (XElement elemShape in lstXmlShapes)
            {
                // A null result marks a shape to skip: column elements, in-chain words and unknown
                // names.
                TupleStruct<DiagramShape, Point>? tupleShape = ShapeFactory(elemShape);
                if (!tupleShape.HasValue)
                    continue;
                DiagramShape shape = tupleShape.Value.First;

                // Width is read for every shape, so a shape element without a width attribute
                // makes the cast in ScaleIntValue throw.
                double fWidth = GetWidth(elemShape);

                // Stilt widths are made positive and widened by 10 diagram units, in step with the
                // ±10 that ShapeFactory adds to stilt attachment points. For example, width -300
                // scales to -20 and becomes 30.
                var stiltShape = shape as StiltShape;
                if (stiltShape != null)
                {
                    fWidth = Math.Abs(fWidth) + 10.0;
                }

                // Line-and-separator and conjunction shapes already got their width inside
                // CreateLineAndSeparatorShape and CreateConjunctionShape, so SetWidth is skipped
                // for them.
                if (!(shape is LineAndSeparatorShape || shape is ConjunctionShape))
                    shape.SetWidth(fWidth);

                // Text shapes take the color as text foreground. Only non-text shapes read
                // line-type and line-width, so word elements need not carry those attributes.
                if (shape is TextShape)
                    shape.Style.TextForeground = GetColor(elemShape);
                else
                {
                    shape.Style.LineStroke = GetColor(elemShape);
                    shape.Style.LineStyle = GetLineStyle(elemShape);
                    shape.Style.LineWeight = GetLineWeight(elemShape);
                }
                AddMarkupXml(shape, elemShape);
                // Only shapes without a parent are adopted, at the point ShapeFactory computed for
                // them.
                if (shape.Parent == null)
                    Diagram.RootShape.Adopt(shape, tupleShape.Value.Second);
            }

            //Word Chains
            IEnumerable<WrappingColumnShape> wrappingColumns = GetWrappingColumns(DiagramShapeCreationOptions.None, DefaultShapeStyle, DefaultShapeDisplaySettings, elemDiagramFile);
            // Wrapping columns are attached after all other shapes, each at the AttachedLocation
            // that FinalizeWrappingColumn copied from its column element.
            foreach (WrappingColumnShape shape in wrappingColumns)
                Diagram.RootShape.Adopt(shape, shape.AttachedLocation);

            return true;
        }

        /// <summary>
        /// Serializes the markup child unformatted and stores it on the shape. Elements without
        /// markup leave the shape unchanged.
        /// </summary>
        private static void AddMarkupXml(DiagramShape shape, XElement elemShape)
        {
            XElement markupElement = elemShape.Element("markup");
            if (markupElement != null) 
                shape.SetMarkupXml(markupElement.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>
        /// Per-column settings read from a column shape element, keyed by the column's id in
        /// GetWrappingColumns.
        /// </summary>
        private class WrappingColumnData
        {
            public WrappingColumnData(XElement elemColumn)
            {
                AttachmentPoint = GetAttachmentPoint(elemColumn);
                Width = GetWidth(elemColumn);
                string strRightToLeft = (string)elemColumn.Attribute("right-to-left");
                // Right-to-left only when the attribute is "yes", compared case-insensitively; a
                // missing or empty attribute means left-to-right.
                IsRightToLeft = !string.IsNullOrEmpty(strRightToLeft) && strRightToLeft.Equals("yes", StringComparison.OrdinalIgnoreCase);
            }

            public Point AttachmentPoint { get; set; }
            public double Width { get; set; }   //Width of column, i.e. max width of word chain
            public bool IsRightToLeft { get; set; }
        }

        /// <summary>
        /// Column elements are indexed by id, and in-chain words become text shapes paired with
        /// their column offset. The chained-word list is then walked in document order: a head
        /// entry closes the current chain and opens a new one, and non-head entries extend it.
        /// Whenever the column id changes at a head, the chains gathered so far become one
        /// WrappingColumnShape. For example, A(head, c1), B(c1), C(head, c1), D(head, c2) gives
        /// column c1 with chains [A,B] and [C], then column c2 with [D].
        /// </summary>
        private static IEnumerable<WrappingColumnShape> GetWrappingColumns(DiagramShapeCreationOptions options, DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay, XElement element)
        {
            var wrappingColumnData = new Dictionary<string, WrappingColumnData>();
            var elems = element.XPathSelectElements("sentence-diagram[1]/shapes[1]/shape[@name='column']");
            foreach (XElement elemColumn in elems)
            {
                // Dictionary.Add throws ArgumentException if two column elements share an id.
                wrappingColumnData.Add(elemColumn.Attribute("id").Value, new WrappingColumnData(elemColumn));
            }

            var words = element.XPathSelectElements("sentence-diagram[1]/shapes[1]/shape[@name='word']");
            // Only words whose in-chain attribute is true are kept; a missing attribute counts as
            // false. ToDictionary throws on duplicate word ids. These shapes are created in
            // wrapping-column mode, which also copies their markup.
            var dictWords = words.Where(x => (bool?)x.Attribute("in-chain") ?? false).ToDictionary(elemWord => elemWord.Attribute("id").Value, 
                elemWord => TupleStruct.Create(CreateTextShape(style, settingsDisplay, elemWord, true), GetColumnOffset(elemWord)));

            var chainedWords = element.XPathSelectElements("sentence-diagram[1]/chains[1]/chained-word");
            string strCurrColumnId = null, strCurrWordId = null;

            List<TextShape> column = null;
            Point column_offset = default(Point);

            List<WrappingColumnChain> listColumnChains = new List<WrappingColumnChain>();
            List<WrappingColumnShape> listWrappingColumns = new List<WrappingColumnShape>();

            foreach (var chainedWord in chainedWords)
            {
                // Every chained-word must carry a head attribute, and only the exact value "yes"
                // starts a new chain.
                if (chainedWord.Attribute("head").Value == "yes")
                {
                    // The very first head must have an empty left-id.
                    if (column == null)//first word in flow
                        Verify.IsTrue(chainedWord.Attribute("left-id").Value == string.Empty);
                    else //not first word in flow, finalize last flow, then start over
                    {
                        listColumnChains.Add(new WrappingColumnChain(column_offset, column));
                        string currColumnId = chainedWord.Attribute("column-id").Value;
                        // Chains are grouped only while consecutive entries share a column id. If
                        // a column id reappears after another column, a second WrappingColumnShape
                        // is built for that id.
                        if (strCurrColumnId != currColumnId)
                        {
                            listWrappingColumns.Add(FinalizeWrappingColumn(options, style, settingsDisplay, strCurrColumnId, listColumnChains, wrappingColumnData));
                            listColumnChains = new List<WrappingColumnChain>();
                        }
                        Verify.IsNotNull(strCurrColumnId);
                    }
                    strCurrColumnId = chainedWord.Attribute("column-id").Value;
                    strCurrWordId = chainedWord.Attribute("id").Value;
                    // The dictionary indexer throws KeyNotFoundException if a chained word is not
                    // an in-chain word element.
                    var wordData = dictWords[strCurrWordId];
                    TextShape shape = wordData.First;
                    // A chain's offset comes from its head word alone; later words in the chain
                    // only add text shapes.
                    column_offset = wordData.Second;
                    column = new List<TextShape> { shape };
                }
                else //continue same flow
                {
                    // A non-head entry must follow a head in the same column, and its left-id must
                    // name the previous word.
                    Verify.IsNotNull(column);
                    Verify.IsTrue(strCurrColumnId == chainedWord.Attribute("column-id").Value);
                    Verify.IsTrue(strCurrWordId == null || strCurrWordId == chainedWord.Attribute("left-id").Value);
                    strCurrWordId = chainedWord.Attribute("id").Value;
                    column.Add(dictWords[chainedWord.Attribute("id").Value].First);
                }
            }

            // Closes the last open chain and its column. With no chained-word entries, the
            // returned list is empty.
            if (column != null && column.Count > 0)
            {
                listColumnChains.Add(new WrappingColumnChain(column_offset, column));
                listWrappingColumns.Add(FinalizeWrappingColumn(options, style, settingsDisplay, strCurrColumnId, listColumnChains, wrappingColumnData));
            }
            return listWrappingColumns;
        }

        /// <summary>
        /// Looks up the column's width and attachment point by id. For a right-to-left column, it
        /// adds the RightToLeft option and mirrors each chain's X offset, shifting it further by
        /// the width of the chain's first word. For example, an offset X of 4 with a first word 12
        /// wide becomes -16.
        /// </summary>
        private static WrappingColumnShape FinalizeWrappingColumn(DiagramShapeCreationOptions options, DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay, string strWrappingColumnId, IEnumerable<WrappingColumnChain> listChains, Dictionary<string, WrappingColumnData> dictWrappingColumns)
        {
            WrappingColumnData wrappingColumnData = dictWrappingColumns[strWrappingColumnId];
            if (wrappingColumnData.IsRightToLeft)
            {
                options |= DiagramShapeCreationOptions.RightToLeft;
                //only need to adjust offsets here since for right-to-left shapes since the column creator will adjust everything else accordingly
                foreach (WrappingColumnChain chain in listChains)
                    chain.ColumnOffset = new Point(-chain.ColumnOffset.X - chain.Words[0].GetBounds().Width, chain.ColumnOffset.Y);
            }
            return new WrappingColumnShape(options, style, settingsDisplay, wrappingColumnData.Width, listChains) { AttachedLocation = wrappingColumnData.AttachmentPoint };
        }

        /// <summary>
        /// Parse text display mode.
        /// </summary>
        /// <param name="strTextDisplayMode">text display mode, from Sentence Diagrammer they are: primary, alternate, primary-alternate-above, primary-alternate-below, alternate-primary-above, alternate-primary-below, and none</param>
        /// <returns>text display mode kind</returns>
        private static TextDisplayMode ParseTextDisplayMode(string strTextDisplayMode)
        {
            // Matching is exact and case-sensitive; null or any other value returns PrimaryOnly.
            switch (strTextDisplayMode)
            {
                case "primary": return TextDisplayMode.PrimaryOnly;
                case "alternate": return TextDisplayMode.AlternateOnly;
                case "primary-alternate-above": return TextDisplayMode.PrimaryAlternateAbove;
                case "primary-alternate-below": return TextDisplayMode.PrimaryAlternateBelow;
                case "alternate-primary-above": return TextDisplayMode.AlternatePrimaryAbove;
                case "alternate-primary-below": return TextDisplayMode.AlternatePrimaryBelow;
                case "none": return TextDisplayMode.Hidden;
                default: return TextDisplayMode.PrimaryOnly;
            }
        }

        private static readonly Logger Log = LogManager.GetLogger("SentenceDiagramImporter");
        /// <summary>
        /// Divisor applied by ScaleIntValue to every integer length and position in the file.
        /// </summary>
        private const double c_fScaleFactor = 15.0;
        /// <summary>
        /// Paddings used with the TextShape's own padding to place plain words: each axis is
        /// shifted by this constant minus half the shape's padding.
        /// </summary>
        private const double c_fLdls3TextPaddingX = 5.0;
        private const double c_fLdls3TextPaddingY = 1.0;

        /// <summary>
        /// Returns the new shape together with the point where DoImportFile attaches it, or null to
        /// skip the element. Names prefixed "ltr-" create the shape with the RightToLeft option.
        /// For the line-and-separator kinds, such names also move the attachment point right by the
        /// shape's width. Stilts and some curves shift the point by their width or height, as in
        /// the cases below.
        /// </summary>
        private TupleStruct<DiagramShape, Point>? ShapeFactory(XElement elemShape)
        {
            string strName = (string)elemShape.Attribute("name");

            switch (strName)
            {
                case "line":
                    {
                        // Only height is set here; the common width, color and line settings are
                        // applied by the loop in DoImportFile.
                        DiagramShape shape = CreateSimpleHeightShape(LineShape.LineShapeKind, elemShape);

                        // The arrow end cap is set only when the arrow attribute is exactly "yes".
                        if (elemShape.Attribute("arrow") is XAttribute attrArrow)
                            if (attrArrow.Value == "yes")
                                shape.Style.LineEndCap = LineEndCapKind.Arrow;

                        return TupleStruct.Create(shape, GetAttachmentPoint(elemShape));
                    }
                case "word":
                    //In-chain words are skipped here, since they are imported in a separate loop along with the word chains.
                    if (((bool?)elemShape.Attribute("in-chain")).GetValueOrDefault())
                        return null;

                    TextShape shapeText = CreateTextShape(DefaultShapeStyle, DefaultShapeDisplaySettings, elemShape, false);
                    // The word is anchored at its top-left point. If TextPaddingX were 4, the X
                    // shift would be 5 − 2 = 3.
                    shapeText.SetActiveAttachmentPoint(shapeText.GetAttachmentPointId(TextAttachmentPoint.TopLeft));
                    return TupleStruct.Create((DiagramShape)shapeText, GetAttachmentPoint(elemShape, (c_fLdls3TextPaddingX - shapeText.TextPaddingX / 2.0), (c_fLdls3TextPaddingY - shapeText.TextPaddingY / 2.0)));
                    
                // Conjunctions are always created without the RightToLeft option.
                case "leftconj":
                    return TupleStruct.Create(CreateConjunctionShape(ConjunctionShape.LeftConjunctionShapeKind, elemShape), GetAttachmentPoint(elemShape));
                case "rightconj":
                    return TupleStruct.Create(CreateConjunctionShape(ConjunctionShape.RightConjunctionShapeKind, elemShape), GetAttachmentPoint(elemShape));
                case "ltr-non-vm":
                case "non-vm":
                    // StartsWith("ltr-") picks RightToLeft for the prefixed name and None for the
                    // bare one; the same holds for the next two pairs.
                    return TupleStruct.Create(CreateSimpleHeightShape(ModifierShape.SimpleModifierShapeKind, elemShape, strName.StartsWith("ltr-")), GetAttachmentPoint(elemShape));
                case "ltr-vm":
                case "vm":
                    return TupleStruct.Create(CreateSimpleHeightShape(ModifierShape.PredicateModifierShapeKind, elemShape, strName.StartsWith("ltr-")), GetAttachmentPoint(elemShape));
                case "ltr-partial-vm":
                case "partial-vm":
                    return TupleStruct.Create(CreateSimpleHeightShape(ModifierShape.PartialModifierShapeKind, elemShape, strName.StartsWith("ltr-")), GetAttachmentPoint(elemShape));
                case "ltr-verb":
                    // The attachment point moves right by the scaled width, so x=150 and width=300
                    // give X = 10 + 20 = 30.
                    return TupleStruct.Create(CreateRightToLeftLineAndSeparatorShape(LineAndSeparatorShape.SubjectPredicateShapeKind, elemShape), GetAttachmentPoint(elemShape, GetWidth(elemShape), 0.0));
                case "verb":
                    return TupleStruct.Create(CreateLineAndSeparatorShape(LineAndSeparatorShape.SubjectPredicateShapeKind, elemShape), GetAttachmentPoint(elemShape));
                case "ltr-infinitive":
                    return TupleStruct.Create(CreateRightToLeftLineAndSeparatorShape(LineAndSeparatorShape.InfinitiveShapeKind, elemShape), GetAttachmentPoint(elemShape, GetWidth(elemShape), 0.0));
                case "infinitive":
                    return TupleStruct.Create(CreateLineAndSeparatorShape(LineAndSeparatorShape.InfinitiveShapeKind, elemShape), GetAttachmentPoint(elemShape));
                case "ltr-do":
                    return TupleStruct.Create(CreateRightToLeftLineAndSeparatorShape(LineAndSeparatorShape.DirectObjectShapeKind, elemShape), GetAttachmentPoint(elemShape, GetWidth(elemShape), 0.0));
                case "do":
                    return TupleStruct.Create(CreateLineAndSeparatorShape(LineAndSeparatorShape.DirectObjectShapeKind, elemShape), GetAttachmentPoint(elemShape));
                case "ltr-io":
                    return TupleStruct.Create(CreateRightToLeftLineAndSeparatorShape(LineAndSeparatorShape.IndirectObjectShapeKind, elemShape), GetAttachmentPoint(elemShape, GetWidth(elemShape), 0.0));
                case "io":
                    return TupleStruct.Create(CreateLineAndSeparatorShape(LineAndSeparatorShape.IndirectObjectShapeKind, elemShape), GetAttachmentPoint(elemShape));
                case "ltr-pred-nom":
                    return TupleStruct.Create(CreateRightToLeftLineAndSeparatorShape(LineAndSeparatorShape.PredicateNominativeShapeKind, elemShape), GetAttachmentPoint(elemShape, GetWidth(elemShape), 0.0));
                case "pred-nom":
                    return TupleStruct.Create(CreateLineAndSeparatorShape(LineAndSeparatorShape.PredicateNominativeShapeKind, elemShape), GetAttachmentPoint(elemShape));
                case "ltr-pred-adj":
                    return TupleStruct.Create(CreateRightToLeftLineAndSeparatorShape(LineAndSeparatorShape.PredicateAdjectiveShapeKind, elemShape), GetAttachmentPoint(elemShape, GetWidth(elemShape), 0.0));
                case "pred-adj":
                    return TupleStruct.Create(CreateLineAndSeparatorShape(LineAndSeparatorShape.PredicateAdjectiveShapeKind, elemShape), GetAttachmentPoint(elemShape));
                // Right-side stilts shift X by width + 10 and left-side stilts by width − 10; all
                // four stilt cases shift Y by the scaled height. The inverted cases negate the
                // height.
                case "right-stilt":
                    return TupleStruct.Create(CreateSimpleHeightShape(StiltShape.UpperStiltShapeKind, elemShape, true), GetAttachmentPoint(elemShape, GetWidth(elemShape) + 10.0, GetHeight(elemShape)));
                case "left-stilt":
                    return TupleStruct.Create(CreateSimpleHeightShape(StiltShape.UpperStiltShapeKind, elemShape), GetAttachmentPoint(elemShape, GetWidth(elemShape) - 10.0, GetHeight(elemShape)));
                case "inverted-leftstilt":
                    return TupleStruct.Create(CreateInvertedHeightShape(StiltShape.LowerStiltShapeKind, elemShape, DiagramShapeCreationOptions.None), GetAttachmentPoint(elemShape, GetWidth(elemShape) - 10.0, GetHeight(elemShape)));
                case "inverted-rightstilt":
                    return TupleStruct.Create(CreateInvertedHeightShape(StiltShape.LowerStiltShapeKind, elemShape, DiagramShapeCreationOptions.RightToLeft), GetAttachmentPoint(elemShape, GetWidth(elemShape) + 10.0, GetHeight(elemShape)));
                case "leftcurve":
                    // Leftcurve attaches at its right end (X plus width), and topcurve at its
                    // bottom (Y plus height); the other curves use the plain point.
                    return TupleStruct.Create(CreateSimpleHeightShape(ArcShape.LeftCurveShapeKind, elemShape), GetAttachmentPoint(elemShape, GetWidth(elemShape), 0.0));
                case "rightcurve":
                    return TupleStruct.Create(CreateSimpleHeightShape(ArcShape.RightCurveShapeKind, elemShape), GetAttachmentPoint(elemShape));
                case "topcurve":
                    return TupleStruct.Create(CreateSimpleHeightShape(ArcShape.TopCurveShapeKind, elemShape), GetAttachmentPoint(elemShape, 0, GetHeight(elemShape)));
                case "bottomcurve":
                    return TupleStruct.Create(CreateSimpleHeightShape(ArcShape.BottomCurveShapeKind, elemShape), GetAttachmentPoint(elemShape));
                case "rtl-curve":
                case "curve":
                    {
                        // Only the "rtl-" prefix selects RightToLeft for curves.
                        DiagramShapeCreationOptions creationOptions = (strName.StartsWith("rtl-") ? DiagramShapeCreationOptions.RightToLeft : DiagramShapeCreationOptions.None);
                        return TupleStruct.Create(CreateCurveShape(elemShape, creationOptions), GetAttachmentPoint(elemShape));
                    }
                case "square":
                    return TupleStruct.Create(CreateSimpleHeightShape(RectangleShape.RectangleShapeKind, elemShape), GetAttachmentPoint(elemShape));
                case "leftbracket":
                    return TupleStruct.Create(CreateSimpleHeightShape(RectangleShape.LeftBracketShapeKind, elemShape), GetAttachmentPoint(elemShape));
                case "rightbracket":
                    return TupleStruct.Create(CreateSimpleHeightShape(RectangleShape.RightBracketShapeKind, elemShape), GetAttachmentPoint(elemShape));
                case "vertical-continuation":
                    return TupleStruct.Create(CreateSimpleHeightShape(VerticalContinuationShape.VerticalContinuationShapeKind, elemShape), GetAttachmentPoint(elemShape));
                case "column":
                    // Column elements are read by GetWrappingColumns instead, so none is created
                    // here.
                    return null;
                default:
                    // Unknown names are logged and skipped; they do not fail the import.
                    Log.Info("Unknown shape type: {0}", strName);
                    return null;
            }
        }

        private DiagramShape CreateCurveShape(XElement elemShape, DiagramShapeCreationOptions creationOptions)
        {
            // Curve dimensions are the width plus four more scaled attributes, all of which must
            // be present integers.
            var shape = (CurveShape)CurveShape.CurveShapeKind.Create(creationOptions, DefaultShapeStyle, DefaultShapeDisplaySettings);
            shape.SetDimensions(GetWidth(elemShape), ScaleIntValue(elemShape, "top-width"), ScaleIntValue(elemShape, "top-height"), ScaleIntValue(elemShape, "bottom-width"), ScaleIntValue(elemShape, "bottom-height"));
            return shape;
        }

        private DiagramShape CreateSimpleHeightShape(DiagramShapeKind shapeKind, XElement elemShape)
        {
            return CreateSimpleHeightShape(shapeKind, elemShape, false);
        }

        private DiagramShape CreateSimpleHeightShape(DiagramShapeKind shapeKind, XElement elemShape, bool bIsRightToLeft)
        {
            DiagramShape shape = shapeKind.Create(bIsRightToLeft ? DiagramShapeCreationOptions.RightToLeft : DiagramShapeCreationOptions.None, DefaultShapeStyle, DefaultShapeDisplaySettings);
            shape.SetHeight(GetHeight(elemShape));
            return shape;
        }

        private DiagramShape CreateInvertedHeightShape(DiagramShapeKind shapeKind, XElement elemShape, DiagramShapeCreationOptions creationOptions)
        {
            DiagramShape shape = shapeKind.Create(creationOptions, DefaultShapeStyle, DefaultShapeDisplaySettings);
            shape.SetHeight(-GetHeight(elemShape));	//OK to negate value, height can be either positive or negative
            return shape;
        }

        private DiagramShape CreateConjunctionShape(DiagramShapeKind shapeKind, XElement elemShape)
        {
            // The height passed to SetSize is additional-height plus frontsize. For example, 150
            // and 45 give 10 + 3 = 13 diagram units.
            var shape = (ConjunctionShape)shapeKind.Create(DiagramShapeCreationOptions.None, DefaultShapeStyle, DefaultShapeDisplaySettings);
            double fFrontsize = GetFrontsizeX(elemShape);
            shape.SetSize(GetWidth(elemShape), GetAdditionalHeight(elemShape) + fFrontsize, GetFrontsizeX(elemShape));
            return shape;
        }

        private DiagramShape CreateRightToLeftLineAndSeparatorShape(DiagramShapeKind shapeKind, XElement elemShape)
        {
            return CreateLineAndSeparatorShape(shapeKind, elemShape, DiagramShapeCreationOptions.RightToLeft);
        }

        private DiagramShape CreateLineAndSeparatorShape(DiagramShapeKind shapeKind, XElement elemShape)
        {
            return CreateLineAndSeparatorShape(shapeKind, elemShape, DiagramShapeCreationOptions.None);
        }

        private DiagramShape CreateLineAndSeparatorShape(DiagramShapeKind shapeKind, XElement elemShape, DiagramShapeCreationOptions creationOptions)
        {
            var shape = (LineAndSeparatorShape)shapeKind.Create(creationOptions, DefaultShapeStyle, DefaultShapeDisplaySettings);
            // The separator position comes from the scaled width and frontsize; no height is read
            // for these shapes.
            shape.SetSeparatorX(GetWidth(elemShape), GetFrontsizeX(elemShape));
            return shape;
        }

        private static double GetHeight(XElement elemShape)
        {
            return ScaleIntValue(elemShape, "height");
        }

        private static double GetAdditionalHeight(XElement elemShape)
        {
            return ScaleIntValue(elemShape, "additional-height");
        }

        private static double GetFrontsizeX(XElement elemShape)
        {
            return ScaleIntValue(elemShape, "frontsize");
        }

        /// <summary>
        /// All of these getters share ScaleIntValue, so their values are in diagram units.
        /// </summary>
        private static double GetWidth(XElement elemShape) {
            return ScaleIntValue(elemShape, "width");
        }

        private static Point GetAttachmentPoint(XElement elemShape)
        {
            return GetAttachmentPoint(elemShape, 0.0, 0.0);
        }

        /// <summary>
        /// The offsets are already in diagram units and are added after scaling. For example, x=150
        /// with an offset of 10 gives 20.
        /// </summary>
        private static Point GetAttachmentPoint(XElement elemShape, double fOffsetX, double fOffsetY)
        {
            double fX = ScaleIntValue(elemShape, "x");
            double fY = ScaleIntValue(elemShape, "y");
            return new Point(fX + fOffsetX, fY + fOffsetY);
        }

        /// <summary>
        /// Offset of a chain head within its wrapping column, read by GetWrappingColumns.
        /// </summary>
        private static Point GetColumnOffset(XElement elemShape)
        {
            double fX = ScaleIntValue(elemShape, "column-offset-x");
            double fY = ScaleIntValue(elemShape, "column-offset-y");
            return new Point(fX, fY);
        }

        /// <summary>
        /// The color must be "#" followed by six hex digits; anything else throws
        /// InvalidOperationException, and byte.Parse throws FormatException for non-hex digits. For
        /// example, "#FF8000" gives red 255, green 128, blue 0.
        /// </summary>
        private static Color32 GetColor(XElement elemShape)
        {
            string strColor = (string)elemShape.Attribute("color");
            if (strColor == null || strColor.Length != 7 || !strColor.StartsWith("#"))
            {
                throw new InvalidOperationException();
            }

            return Color32.FromRgb(byte.Parse(strColor.Substring(1, 2), NumberStyles.HexNumber), byte.Parse(strColor.Substring(3, 2), NumberStyles.HexNumber), byte.Parse(strColor.Substring(5, 2), NumberStyles.HexNumber));
        }

        private static LineStyleKind GetLineStyle(XElement elemShape)
        {
            // Only solid, dash and dot are accepted; a missing or other value throws
            // InvalidOperationException.
            string strLineStyle = (string)elemShape.Attribute("line-type");
            switch (strLineStyle)
            {
                case "solid":
                    return LineStyleKind.Solid;
                case "dash":
                    return LineStyleKind.Dash;
                case "dot":
                    return LineStyleKind.Dot;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Named weights are matched first. Otherwise the value is parsed as an integer: 30 or less
        /// is narrow, 60 or more is wide, and anything in between is medium, so 45 gives medium. A
        /// missing or non-numeric value is logged and gives narrow.
        /// </summary>
        private static double GetLineWeight(XElement elemShape)
        {
            string strLineWeight = (string)elemShape.Attribute("line-width");
            switch (strLineWeight)
            {
                case "narrow":
                    return DiagramShapeStyleData.LineWeightNarrow;
                case "medium":
                    return DiagramShapeStyleData.LineWeightMedium;
                case "wide":
                    return DiagramShapeStyleData.LineWeightWide;
            }
            int iWeight;
            if (!int.TryParse(strLineWeight, out iWeight))
            {
                Log.Info("Unknown line-width: " + strLineWeight);
                return DiagramShapeStyleData.LineWeightNarrow;
            }
            if (iWeight <= 30)
                return DiagramShapeStyleData.LineWeightNarrow;
            if (iWeight >= 60)
                return DiagramShapeStyleData.LineWeightWide;
            return DiagramShapeStyleData.LineWeightMedium;
        }

        private static double ScaleIntValue(XElement elemShape, string strName)
        {
            // The explicit XAttribute-to-int conversion throws on a missing attribute or a
            // non-integer value. The division is floating point, so 7 gives about 0.467.
            return ((int)elemShape.Attribute(strName) / c_fScaleFactor);
        }

        /// <summary>
        /// Every word attribute read here is required; Value on a missing attribute throws
        /// NullReferenceException. Markup is copied only for wrapping-column words, because the
        /// DoImportFile loop that handles markup never sees them.
        /// </summary>
        private static TextShape CreateTextShape(DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay, XElement elemWord, bool bIsWrappingColumn)
        {
            string strPrimaryWord = elemWord.Attribute("primary-word").Value;
            string strAlternateWord = elemWord.Attribute("alternate-word").Value;

            string strFont = elemWord.Attribute("font").Value;
            string strFontAlt = elemWord.Attribute("alternate-font").Value;

            var fFontSize = (double)elemWord.Attribute("font-size");
            // The word-style integer is turned into bold, italic and underline flags by
            // WordStyleConverter.
            var converter = new WordStyleConverter((int)elemWord.Attribute("word-style"));

            TextShape shape = TextShape.Create(style, settingsDisplay, bIsWrappingColumn ? TextShapeMode.WrappingColumn : TextShapeMode.Normal);

            shape.PrimaryText = strPrimaryWord;
            shape.AlternateText = strAlternateWord;

            shape.Style.TextPrimaryFontInfo = new FontFamilyInfo(null, strFont);
            shape.Style.TextAlternateFontInfo = new FontFamilyInfo(null, strFontAlt);
            shape.Style.TextSize = fFontSize;
            shape.Style.TextBold = converter.TextBold;
            shape.Style.TextItalic = converter.TextItalic;
            shape.Style.TextUnderline = converter.TextUnderline;

            if(bIsWrappingColumn)
                AddMarkupXml(shape, elemWord);

            AddRichTextData(shape, elemWord);

            return shape;
        }

        /// <summary>
        /// Builds the shape's rich text in a fixed order: paragraph, datatype references, lemma
        /// references, resource link, alternate text, then primary text. It then counts start
        /// elements minus end elements and appends that many end elements so every opened element
        /// is closed. Rich text is stored only when something beyond the opening paragraph was
        /// added.
        /// </summary>
        private static void AddRichTextData(TextShape shape, XElement element)
        {
            var lstRichText = new List<RichTextElement> { new RichTextParagraph() };

            string strDatatypes = (string)element.Attribute("datatypes");
            if (!StringUtility.IsNullOrEmpty(strDatatypes))
                lstRichText.AddRange(CreateRichText(strDatatypes).WhereNotNull());

            string strLemmas = (string)element.Attribute("lemmas");
            if (!StringUtility.IsNullOrEmpty(strLemmas))
                lstRichText.AddRange(CreateRichText(strLemmas).WhereNotNull());

            string strResourceId = (string)element.Attribute("resourceid");
            if (!StringUtility.IsNullOrEmpty(strResourceId))
                lstRichText.Add(new RichTextResourceLink { ResourceId = strResourceId });

            if (shape.AlternateText != null)
                lstRichText.Add(new RichTextAlternate() { RichText = RichTextUtility.CreateRichTextFromPlainText(shape.AlternateText) });

            if (shape.PrimaryText != null)
                lstRichText.Add(new RichTextRun { Text = shape.PrimaryText });

            if (lstRichText.Count > 1)
            {
                int iOpenCount = 0;
                foreach (RichTextElement richTextElement in lstRichText)
                {
                    if (richTextElement.IsStart)
                        iOpenCount++;
                    if (richTextElement.IsEnd)
                        iOpenCount--;
                }
                // If, say, the paragraph and the alternate are starts with no matching ends,
                // iOpenCount is 2 and two end elements are appended.
                lstRichText.AddRange(Enumerable.Repeat<RichTextElement>(RichTextEndElement.Instance, iOpenCount));
                shape.SetRichTextData(lstRichText.AsReadOnly());
            }
        }

        /// <summary>
        /// Splits the string on whitespace and reads it lazily. A token starting with "text"
        /// becomes the pending text, and an earlier pending text is emitted as a plain run. An
        /// "hg." token consumes the pending text to build a lemma reference. Any other token goes
        /// through CreateReference. For example, "text+grc.abc hg.grc/a/1 text.def" yields a lemma
        /// reference and then a run for "def".
        /// </summary>
        private static IEnumerable<RichTextElement> CreateRichText(string strReferences)
        {
            string strLanguage = null;
            foreach (string strReference in StringUtility.SplitOnWhitespace(strReferences))
            {
                if (strReference.StartsWith("text"))
                {
                    //if we already have a language, then yield the previous language. We only want to keep the last specified language.
                    if (strLanguage != null)
                        yield return TextReferenceToRichText(strLanguage);
                    strLanguage = strReference;
                }
                else if (strReference.StartsWith("hg."))
                {
                    // The pending text is cleared whether or not a lemma was made. An "hg." token
                    // with no pending text logs a warning and yields nothing.
                    RichTextReference lemmaReference = null;
                    var createdLemmaReference = CreateLemmaReference(strLanguage, strReference);
                    if (createdLemmaReference != null)
                        lemmaReference = new RichTextReference
                                         {
                                             Reference = createdLemmaReference
                                         };
                    strLanguage = null;
                    if (lemmaReference != null)
                        yield return lemmaReference;
                }
                else
                {
                    RichTextReference richTextReference = CreateReference(strReference);
                    if (richTextReference != null)
                        yield return richTextReference;
                }
            }
            //make sure we return the last specified language.
            if (strLanguage != null)
                yield return TextReferenceToRichText(strLanguage);
        }

        /// <summary>
        /// create a reference
        /// </summary>
        /// <param name="strReference">reference</param>
        /// <returns>datatype reference</returns>
        private static RichTextReference CreateReference(string strReference)
        {
            // Only FormatException from LoadReference is caught and gives null; other exceptions
            // propagate.
            RichTextReference referenceResult = null;
            try
            {
                DataTypeReference reference = DataTypeManager.Instance.LoadReference(strReference);
                referenceResult = new RichTextReference { Reference = reference };
            }
            catch (FormatException)
            {
                Log.Info("Failed to import reference: {0}", strReference);
            }
            return referenceResult;
        }

        /// <summary>
        /// create a lemma reference from homography and text.
        /// </summary>
        /// <param name="strText">lemma text</param>
        /// <param name="strHomograph">lemma homograph in the form hg.x/a/1</param>
        /// <returns>lemma reference or null</returns>
        private static LemmaReference CreateLemmaReference(string strText, string strHomograph) 
        {
            // This happens when an "hg." token is not preceded by a "text" token.
            if (strText == null)
            {
                Log.Warn("No text for homograph {0}", strHomograph);
                return null;
            }
            LemmaReference result = null;
            RichTextRun lemmaText = TextReferenceToRichText(strText);
            // A lemma needs the text reference to match and to carry a language; "text.word"
            // without a language gives no lemma.
            if (lemmaText != null)
            {
                LanguageName? languageName = lemmaText.Language;
                if (languageName.HasValue)
                {
                    //strip "hg.", split the rest into the language, homograph letter and identifier.
                    string[] parts = strHomograph.Substring(3).Split('/');
                    // There must be exactly three parts. For example, "hg.grc/b/2" gives language
                    // grc and homograph "2.b".
                    if (parts.Length == 3)
                    {
                        result = CommonDataTypes.Lemma.CreateReference(parts[0], languageName.Value, lemmaText.Text, CreateHomograph(parts[1], parts[2]));
                    }
                }
            }
            if (result == null)
                Log.Warn("failed to create lemma from {0} and {1}", strText, strHomograph);
            return result;
        }

        //Diagrams may use the special letter "x" for the <Homograph Identifier of Homograph Letter> pair used in hg reference
        //if the letter is "x", only the identifier is used in the reference created by this function.
        private static string CreateHomograph(string strLetter, string strIdentifier) 
        {
            // A letter "x" means the identifier alone; otherwise the result is identifier, a dot,
            // then the letter.
            if (strLetter == "x")
                return strIdentifier;
            else
                return string.Format("{0}.{1}", strIdentifier, strLetter);
        }

        /// <summary>
        /// create a rich text run from a reference of the form text+&lt;language&gt;.&lt;word&gt;
        /// </summary>
        /// <param name="strReference">reference of the form text+&lt;language&gt;.&lt;word&gt;</param>
        /// <returns>rich text run or null</returns>
        private static RichTextRun TextReferenceToRichText(string strReference)
        {
            // For "text+grc.lorvinix" the language is "grc" and the word is "lorvinix". "text.lorvinix" has
            // no language group, and the word is everything after the first dot that follows the
            // language. A string that does not match returns null.
            Match match = Regex.Match(strReference, @"^text(\+(?<language>.*?))?\.(?<word>.*)$");
            // The word group succeeds only if the whole pattern matched, so it also guards the
            // language group.
            Group word = match.Groups["word"];
            Group languageRegExGroup = match.Groups["language"];
            if (word.Success)
            {
                LanguageName? strLanguageCode = null;
                if (languageRegExGroup.Success)
                {
                    // "x-arc" is turned into "arc"; any other language text is passed to
                    // LanguageName as written.
                    strLanguageCode = languageRegExGroup.Value == "x-arc" ? new LanguageName("arc") : new LanguageName(languageRegExGroup.Value);
                }
                return new RichTextRun { Language = strLanguageCode, Text = word.Value };
            }
            return null;
        }
    }
}
