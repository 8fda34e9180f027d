/*
 * Lays out the resources of a distance matrix as dots on a 2D plot, with a label beside each dot,
 * and reports clicks on them. UpdateGraph copies the distances into an array and reduces them to
 * two coordinates with FastMap when there are more than two resources. It scales the points so the
 * largest X and Y land at 360, then draws each dot into the template's drawing group and adds a
 * label presenter to the template's canvas. Each dot's geometry is kept paired with its label, so
 * the mouse handlers can hit-test dots and raise the bubbling ResourceClicked event.
 * InitializeFromTemplate must find both template parts before any drawing happens.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;

using Sytato.DigitalLibrary.ViewModels;

using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Controls
{
    public class VectorDifferenceGraph2D : VectorDifferenceGraph
    {
        #region constants
        private const int c_nDimensions = 2;
        private const int c_nPaddingOffsetX = 85;
        private const int c_nPaddingOffsetY = 75;
        private const int c_nMaxLabelWidth = 120;
        private const int c_nMaxLabelHeight = 60;
        private const int c_nDefaultCenter = 200;
        /// <summary>
        /// After scaling, the largest X and the largest Y coordinate both map to this value.
        /// </summary>
        private const double c_fFitWithin = 360.0;
        /// <summary>
        /// Fraction of the drawing bounds' width and height added to each side to give the padded
        /// area.
        /// </summary>
        private const double c_fPadding = 0.15;
        /// <summary>
        /// Used as the maximum instead of zero, so the scale factor is never zero.
        /// </summary>
        private const double c_fMaximumDistance = 1.57;
        #endregion

        #region static members
        public static readonly RoutedEvent ResourceClickedEvent = RoutedEventUtility.RegisterRoutedEvent<VectorDifferenceGraphNodeClickedEventArgs, VectorDifferenceGraph2D>( "ResourceClicked", RoutingStrategy.Bubble );
        private static readonly Geometry s_defaultGeometry;
        /// <summary>
        /// Fixed bounds for the single-resource layout. A radius-10 dot centred at (200,200) spans
        /// 190 to 210, well inside -10 to 370.
        /// </summary>
        private static readonly Rect s_rectDefault = new Rect(-10, -10, 380, 380);

        static VectorDifferenceGraph2D()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VectorDifferenceGraph2D), new FrameworkPropertyMetadata(typeof(VectorDifferenceGraph2D)));
            
            // Template dot of radius 10 at the origin. Each resource gets a clone, so it can carry
            // its own translate transform.
            s_defaultGeometry = new EllipseGeometry(new Point(), 10, 10);
            s_defaultGeometry.TryFreeze();
        }
        #endregion

        #region events
        public event RoutedEventHandler<VectorDifferenceGraphNodeClickedEventArgs> ResourceClicked
        {
            add { AddHandler(ResourceClickedEvent, value); }
            remove { RemoveHandler(ResourceClickedEvent, value); }
        }
        #endregion

        #region Instance functions
        public void ClearGraph()
        {
            m_drawingGroup.Children.Clear();
            m_canvas.Children.Clear();
            // Nulling the pairs keeps the mouse handlers from hit-testing dots that were removed.
            m_geometryLabelPairs = null;
        }

        public override void UpdateGraph()
        {
            // Template parts have not been found yet, so there is nothing to draw into.
            if (m_drawingGroup == null)
                return;

            m_drawingGroup.Children.Clear();
            m_canvas.Children.Clear();

            DistanceMatrix<VectorResourceTipLabel> distances = this.Matrix;
            if (distances == null)
                return;

            double[,] arrDistances = new double[distances.Count, distances.Count];
            for (int row = 0; row < distances.Count; row++)
                for (int col = 0; col < distances.Count; col++)
                    arrDistances[row, col] = distances.Distance(row, col);

            double[,] positions;
            int arrDistancesDimension = arrDistances.GetLength(0);

            // Zero rows clears the pairs and stops. One row gives one position whose X is its
            // self-distance. Exactly two rows uses the 2x2 distances as coordinates, so
            // [[0,d],[d,0]] gives points (0,d) and (d,0).
            if (arrDistancesDimension > c_nDimensions)
            {
                positions = FastMap.Compute(c_nDimensions, arrDistances);
            }
            else if (arrDistancesDimension == 0)
            {
                m_geometryLabelPairs = null;
                return;
            }
            else if (arrDistancesDimension < c_nDimensions)
            {
                positions = new double[1, c_nDimensions];
                positions[0, 0] = arrDistances[0, 0];
            }
            else
                positions = arrDistances;//No need to perform FastMap

            int cResources = positions.GetLength(0);
            m_geometryLabelPairs = new List<TupleStruct<Geometry, VectorResourceTipLabel>>();
            IList<Brush> brushes = this.PointBrushes;

            // A lone resource is placed at a fixed centre instead of being scaled.
            if (cResources == 1)
            {
                UpdateGraphForSingleSource(distances, brushes);
                return;
            }

            double maxX = double.NegativeInfinity;
            double maxY = double.NegativeInfinity;
            for (int iResource = 0; iResource < cResources; ++iResource)
            {
                maxX = Math.Max(maxX, positions[iResource, 0]);
                maxY = Math.Max(maxY, positions[iResource, 1]);
            }

            if (maxX == 0)
                maxX = c_fMaximumDistance;

            if (maxY == 0)
                maxY = c_fMaximumDistance;

            // For example, maxX 0.9 gives scaleX 0.0025, so a coordinate of 0.45 is drawn at 180.
            double scaleX = maxX / c_fFitWithin;
            double scaleY = maxY / c_fFitWithin;

            for (int iResource = 0; iResource < cResources; ++iResource)
            {
                Geometry newGeometry = s_defaultGeometry.Clone();
                Point ptScaled = new Point(positions[iResource, 0] / scaleX, positions[iResource, 1] / scaleY);
                TranslateTransform newTransform = new TranslateTransform(ptScaled.X, ptScaled.Y);
                newGeometry.Transform = newTransform;
                VectorResourceTipLabel newID = distances.Ids[iResource];

                // Brushes repeat by index: with three brushes, the fourth resource (index 3) uses
                // brush 0.
                AddDrawing(new GeometryDrawing(brushes[iResource % brushes.Count], null, newGeometry), newID);

                ContentPresenter cpNewPresenter = new ContentPresenter();
                cpNewPresenter.MaxWidth = c_nMaxLabelWidth;
                cpNewPresenter.MaxHeight = c_nMaxLabelHeight;
                cpNewPresenter.Content = newID;
                cpNewPresenter.MouseLeftButtonDown += ContentPresenter_MouseLeftButtonDown;
                cpNewPresenter.RenderTransform = new TranslateTransform(newTransform.X + c_nPaddingOffsetX, newTransform.Y + c_nPaddingOffsetY);

                // The list was freshly created and AddDrawing just appended to it, so index
                // iResource holds this resource's geometry.
                LabelPlacement.PlaceLabel(m_drawingGroup, m_geometryLabelPairs[iResource].First, ptScaled, c_nPaddingOffsetX, c_nPaddingOffsetY, cpNewPresenter);

                m_canvas.Children.Add(cpNewPresenter);
            }

            // The bounds of all dots are grown on each side. A width of 300 gains 45 per side and
            // becomes 390.
            m_padding = m_drawingGroup.Bounds;
            m_padding.Inflate(m_padding.Width * c_fPadding, m_padding.Height * c_fPadding);

            // The canvas takes the padded size, so label positions and mouse positions share the
            // drawing's extent.
            m_canvas.Width = m_padding.Width;
            m_canvas.Height = m_padding.Height;

            //Background
            m_drawingGroup.Children.Add(new GeometryDrawing(Brushes.Transparent, null, new RectangleGeometry(m_padding)));
        }

        /// <summary>
        /// The "as" casts leave the fields null if a part is missing or of another type.
        /// </summary>
        protected override void InitializeFromTemplate()
        {
            if (Template == null)
                return;

            m_drawingGroup = Template.FindName("PART_PlotGroup", this) as DrawingGroup;
            m_canvas = (Template.FindName("PART_LabelCanvas", this) as Canvas);
        }
        
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Mouse positions are shifted into drawing coordinates before they are tested against
            // dot geometries.
            Point ptCanvas = GetCorrectedMousePosition(e);

            if (m_geometryLabelPairs == null)
                return;

            // The first containing dot whose label has a tag raises the event. A containing dot
            // without tags lets the search continue to later dots.
            foreach (TupleStruct<Geometry, VectorResourceTipLabel> pair in m_geometryLabelPairs)
            {
                Geometry geom = pair.First;
                if (geom.FillContains(ptCanvas))
                {
                    VectorResourceTag tag = pair.Second.ResourceInformation.FirstOrDefault();
                    if (tag != null)
                    {
                        RaiseEvent(new VectorDifferenceGraphNodeClickedEventArgs(tag.ResourceId));
                        return;
                    }
                }
            }
           
        }
        
        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point ptCanvas = GetCorrectedMousePosition(e);
            // Shows the hand cursor only while the pointer is over some dot.
            m_canvas.Cursor = m_geometryLabelPairs != null && m_geometryLabelPairs.Any(pair => pair.First.FillContains(ptCanvas)) ? Cursors.Hand : Cursors.Arrow;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Handles clicks on a label rather than a dot, reporting the resource id of the label's
        /// first tag.
        /// </summary>
        private void ContentPresenter_MouseLeftButtonDown(object o, MouseButtonEventArgs e)
        {
            ContentPresenter cp = o as ContentPresenter;
            if (cp == null) return;

            VectorResourceTipLabel tip = cp.Content as VectorResourceTipLabel;
            if (tip == null) return;

            VectorResourceTag tag = tip.ResourceInformation.FirstOrDefault();
            if (tag == null) return;

            RaiseEvent(new VectorDifferenceGraphNodeClickedEventArgs(tag.ResourceId));
            // Marking the click handled keeps the control's own OnMouseLeftButtonDown from also
            // running, so the event is raised only once.
            e.Handled = true;
        }
        /// <summary>
        /// Draws the lone resource at (200,200) with the first brush, uses the fixed default bounds
        /// and skips label placement.
        /// </summary>
        private void UpdateGraphForSingleSource(DistanceMatrix<VectorResourceTipLabel> distances, IList<Brush> collBrushes)
        {
            Geometry newGeometry = s_defaultGeometry.Clone();
            TranslateTransform newTransform = new TranslateTransform(c_nDefaultCenter, c_nDefaultCenter);
            newGeometry.Transform = newTransform;

            VectorResourceTipLabel newID = distances.Ids[0];
            AddDrawing(new GeometryDrawing(collBrushes[0], null, newGeometry), newID);

            ContentPresenter cpNewPresenter = new ContentPresenter();
            cpNewPresenter.MaxWidth = c_nMaxLabelWidth;
            cpNewPresenter.MaxHeight = c_nMaxLabelHeight;
            cpNewPresenter.Content = newID;
            cpNewPresenter.MouseLeftButtonDown += ContentPresenter_MouseLeftButtonDown;
            cpNewPresenter.RenderTransform = new TranslateTransform(newTransform.X + c_nPaddingOffsetX, newTransform.Y + c_nPaddingOffsetY);
            m_canvas.Children.Add(cpNewPresenter);

            m_padding = s_rectDefault;
            m_canvas.Width = m_padding.Width;
            m_canvas.Height = m_padding.Height;

            //Background
            m_drawingGroup.Children.Add(new GeometryDrawing(Brushes.Transparent, null, new RectangleGeometry(s_rectDefault)));
        }
        /// <summary>
        /// Stores the drawing's own geometry instance in the pair, which is the same object the
        /// mouse handlers test against.
        /// </summary>
        private void AddDrawing(GeometryDrawing drawing, VectorResourceTipLabel label)
        {
            drawing.Geometry.TryFreeze();
            drawing.TryFreeze();

            m_geometryLabelPairs.Add(TupleStruct.Create(drawing.Geometry, label));
            m_drawingGroup.Children.Add(drawing);
        }

        /// <summary>
        /// Canvas coordinates start at zero while the drawing bounds start at the padding's
        /// top-left corner. With padding left -20, a mouse X of 50 becomes 30.
        /// </summary>
        private Point GetCorrectedMousePosition(MouseEventArgs e)
        {
            Point pt = e.GetPosition(m_canvas);
            pt.Offset(m_padding.Left, m_padding.Top);
            return pt;
        }
        #endregion

        #region Instance members
        /// <summary>
        /// One entry per drawn dot, in matrix order. It is null before the first drawing, after
        /// ClearGraph, or when the matrix is empty.
        /// </summary>
        private List<TupleStruct<Geometry, VectorResourceTipLabel>> m_geometryLabelPairs;
        private DrawingGroup m_drawingGroup;
        private Canvas m_canvas;
        /// <summary>
        /// Padded drawing bounds. They set the canvas size and the offset used to correct mouse
        /// positions.
        /// </summary>
        private Rect m_padding;
        #endregion
    }
}
