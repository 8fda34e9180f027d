/*
 * Base class for WPF controls that draw a graph from a distance matrix of labels, using a list of
 * point brushes and pair percentages. Changes to the brushes, matrix, pair percentages or adjusted
 * font size all reach the subclass's UpdateGraph through one shared static callback. When the
 * template is applied, InitializeFromTemplate runs before UpdateGraph, so subclasses can find
 * template parts before drawing. The property callbacks can call UpdateGraph before any template
 * is applied, so implementations must cope with template parts that are not found yet.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;

namespace Sytato.DigitalLibrary.Controls
{
    public abstract class VectorDifferenceGraph : Control
    {
        /// <summary>
        /// The default brush list in metadata is one shared instance for every control that does
        /// not set its own.
        /// </summary>
        public static readonly DependencyProperty PointBrushesProperty = DependencyProperty.Register("PointBrushes", typeof(IList<Brush>), typeof(VectorDifferenceGraph), new PropertyMetadata(ColorUtility.DefaultBrushes, OnPropertyChangedRequiringUpdate));
        public static readonly DependencyProperty MatrixProperty = DependencyProperty.Register("Matrix", typeof(DistanceMatrix<VectorResourceTipLabel>), typeof(VectorDifferenceGraph), new PropertyMetadata(OnPropertyChangedRequiringUpdate));
        public static readonly DependencyProperty PairPercentagesProperty = DependencyProperty.Register("PairPercentages", typeof(List<TupleStruct<double, int>>), typeof(VectorDifferenceGraph), new PropertyMetadata(OnPropertyChangedRequiringUpdate));
        public static readonly DependencyProperty AdjustedFontSizeProperty = DependencyProperty.Register("AdjustedFontSize", typeof(double), typeof(VectorDifferenceGraph), new PropertyMetadata(OnPropertyChangedRequiringUpdate));
        /// <summary>
        /// ShowLines defaults to true and is registered without the update callback, so toggling it
        /// does not call UpdateGraph from this class.
        /// </summary>
        public static readonly DependencyProperty ShowLinesProperty = DependencyPropertyUtility<VectorDifferenceGraph>.Register(x => x.ShowLines, true);
        /// <summary>
        /// ModelWithBitmap is flagged AffectsRender, and its change handler receives both the old
        /// and the new value.
        /// </summary>
        public static readonly DependencyProperty ModelWithBitmapProperty = DependencyPropertyUtility.Register<GenericViewModelWithBitmap, VectorDifferenceGraph>("ModelWithBitmap", null, FrameworkPropertyMetadataOptions.AffectsRender, x => x.ModelChanged);

        public abstract void UpdateGraph();
        protected abstract void InitializeFromTemplate();

        public IList<Brush> PointBrushes
        {
            get { return (IList<Brush>)GetValue(PointBrushesProperty); }
            set { SetValue(PointBrushesProperty, value); }
        }

        public DistanceMatrix<VectorResourceTipLabel> Matrix
        {
            get { return (DistanceMatrix<VectorResourceTipLabel>)GetValue(MatrixProperty); }
            set { SetValue(MatrixProperty, value); }
        }

        public List<TupleStruct<double, int>> PairPercentages
        {
            get { return (List<TupleStruct<double, int>>)GetValue(PairPercentagesProperty); }
            set { SetValue(PairPercentagesProperty, value); }
        }

        public bool ShowLines
        {
            get { return (bool)GetValue(ShowLinesProperty); }
            set { SetValue(ShowLinesProperty, value); }
        }

        public double AdjustedFontSize
        {
            get { return (double)GetValue(AdjustedFontSizeProperty); }
            set { SetValue(AdjustedFontSizeProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Template parts must be set up before the first draw, which is why this call comes
            // before UpdateGraph.
            InitializeFromTemplate();
            UpdateGraph();
        }

        public GenericViewModelWithBitmap ModelWithBitmap
        {
            get { return (GenericViewModelWithBitmap)GetValue(ModelWithBitmapProperty); }
            set { SetValue(ModelWithBitmapProperty, value); }
        }

        protected static void OnPropertyChangedRequiringUpdate(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static because it is registered once per type. The cast recovers the
            // instance, and any other sender is ignored.
            var obj = sender as VectorDifferenceGraph;
            if (obj != null)
                obj.UpdateGraph();
        }

        private void ModelChanged(GenericViewModelWithBitmap modelWithBitmapOld, GenericViewModelWithBitmap modelWithBitmapNew)
        {
            // Only the new model is passed on; the old value is not used.
            ViewModelWithBitmapUtility.SetModel(this, modelWithBitmapNew);
        }
    }
}
