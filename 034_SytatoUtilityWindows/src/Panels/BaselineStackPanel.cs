/*
 * Lays children out left to right and moves each one down so that their text baselines meet on one
 * line. Measure does the real layout: it measures every child and then arranges them twice. The
 * first pass puts them at the top to read each baseline in panel coordinates, and the second moves
 * them so every baseline lands on the largest one. Arrange reuses the height from that work.
 * Panels below an element marked as a shared scope inherit one state object, which keeps the
 * largest baseline and height among them and re-measures them all when either grows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace Sytato.Utility.Windows.Panels
{
   public sealed class BaselineStackPanel : Panel
   {
      #region Attached Properties

      /// <summary>
      /// A fraction of the child's desired height that marks its baseline, used instead of font
      /// metrics; changing it re-measures the parent panel.
      /// </summary>
      public static readonly DependencyProperty BaselineOffsetProperty =
         DependencyPropertyUtility.RegisterAttached<double?, Visual>(typeof(BaselineStackPanel), "BaselineOffset", null,
            FrameworkPropertyMetadataOptions.AffectsParentMeasure);

      /// <summary>
      /// Setting this to true on an element creates a new shared state there, which SharedBaseline
      /// passes down to the panels below it.
      /// </summary>
      public static readonly DependencyProperty IsSharedBaselineScopeProperty =
         DependencyPropertyUtility.RegisterAttached<bool, UIElement>(typeof(BaselineStackPanel), "IsSharedBaselineScope", false, IsSharedBaselineChanged);

      /// <summary>
      /// Inherited down the tree, so every panel under one scope element sees the same state
      /// object.
      /// </summary>
      private static readonly DependencyProperty SharedBaselineProperty =
         DependencyPropertyUtility.RegisterAttached<SharedBaselineState, Visual>(typeof(BaselineStackPanel), "SharedBaseline", null, FrameworkPropertyMetadataOptions.Inherits);

      /// <summary>
      /// When true, a child whose baseline sits above the line is centered in the line height
      /// instead of being aligned on its baseline.
      /// </summary>
      public static readonly DependencyProperty VerticallyCenterProperty =
          DependencyPropertyUtility.RegisterAttached<bool, UIElement>(typeof(BaselineStackPanel), "VerticallyCenter", false);

      #endregion

      /// <summary>
      /// The state this panel is registered with, kept so the panel can unregister when the
      /// inherited value changes.
      /// </summary>
      private SharedBaselineState m_sharedBaselineState;
      private DebugAdorner m_debugAdorner;
      private Size m_arrangedSize;

      static BaselineStackPanel()
      {
         // The change callback is added only for BaselineStackPanel, which the cast in
         // OnSharedStateChanged needs.
         SharedBaselineProperty.OverrideMetadata(typeof(BaselineStackPanel), new FrameworkPropertyMetadata(OnSharedStateChanged));
      }

      public BaselineStackPanel()
      {
         Loaded += BaselineStackPanel_Loaded;
      }

      public static void SetBaselineOffset(Visual element, double? value)
      {
         element.SetValue(BaselineOffsetProperty, value);
      }

      public static double? GetBaselineOffset(Visual element)
      {
         return (double?)element.GetValue(BaselineOffsetProperty);
      }

      public static void SetIsSharedBaselineScope(UIElement element, bool value)
      {
         element.SetValue(IsSharedBaselineScopeProperty, value);
      }

      public static bool GetIsSharedBaselineScope(UIElement element)
      {
         return (bool)element.GetValue(IsSharedBaselineScopeProperty);
      }

      private static void IsSharedBaselineChanged(UIElement element, bool oldValue, bool newValue)
      {
         // Each time the flag becomes true, a fresh state replaces the earlier one, so both maxima
         // start again from zero.
         if (newValue)
            SetSharedBaseline(element, new SharedBaselineState(element));
         else
            element.ClearValue(SharedBaselineProperty);
      }

      private static void OnSharedStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         var panel = (BaselineStackPanel)d;
         panel.SharedStateChanged((SharedBaselineState)e.OldValue, (SharedBaselineState)e.NewValue);
      }

      #region Nested Types

      /// <summary>
      /// Shared by the panels under one scope element. The panels set its two maxima only through
      /// Math.Max, so the values only grow, and any change re-measures every registered panel.
      /// </summary>
      private sealed class SharedBaselineState
      {
         private readonly UIElement m_elementScope;
         private readonly List<BaselineStackPanel> m_sharedPanels;

         public SharedBaselineState(UIElement elementScope)
         {
            m_elementScope = elementScope;
            m_sharedPanels = new List<BaselineStackPanel>();
         }

         public void AddSharedPanel(BaselineStackPanel panel)
         {
            m_sharedPanels.Add(panel);
         }

         public void RemoveSharedPanel(BaselineStackPanel panel)
         {
            m_sharedPanels.Remove(panel);
         }

         private double m_maxBaseline;
         public double MaxHeight
         {
            get { return m_maxHeight; }
            set
            {
               // Setting an equal value does nothing, which ends the chain of re-measures once
               // every panel has reported the same maximum.
               if (value != m_maxHeight)
               {
                  m_maxHeight = value;
                  foreach (var panel in m_sharedPanels)
                     panel.InvalidateMeasure();
               }
            }
         }

         private double m_maxHeight;
         public double MaxBaseline
         {
            get { return m_maxBaseline; }
            set
            {
               if (value != m_maxBaseline)
               {
                  m_maxBaseline = value;
                  foreach (var panel in m_sharedPanels)
                     panel.InvalidateMeasure();
               }
            }
         }
      }

      /// <summary>
      /// Draws the panel outline in black, each child's bounds in blue and each child's baseline as
      /// a red line, so the alignment can be checked by eye.
      /// </summary>
      private sealed class DebugAdorner : Adorner
      {
         public DebugAdorner(BaselineStackPanel panel)
            : base(panel)
         {
            SnapsToDevicePixels = true;
         }

         protected override void OnRender(DrawingContext dc)
         {
            var panel = (BaselineStackPanel)AdornedElement;
            dc.DrawRectangle(null, new Pen(Brushes.Black, 1), new Rect(new Point(0, 0), RenderSize));

            foreach (var child in panel.InternalChildren.OfType<UIElement>().Where(x => x != null))
            {
               var baselineOffset = panel.GetTransformedBaselineOffset(child);
               var childBounds = new Rect(0, 0, child.DesiredSize.Width, child.DesiredSize.Height);
               var transform = child.TransformToAncestor(panel);
               childBounds = transform.TransformBounds(childBounds);

               dc.DrawRectangle(null, new Pen(Brushes.Blue, 1), childBounds);
               dc.DrawLine(new Pen(Brushes.Red, 1), new Point(childBounds.Left, baselineOffset), new Point(childBounds.Right, baselineOffset));
            }
         }
      }

      #endregion Nested Types

      #region Measure / Arrange

      /// <summary>
      /// Each child is measured with the whole available size. The width is the sum of the child
      /// widths, and the height is the tallest child, raised to the shared maximum height when
      /// there is one.
      /// </summary>
      protected override Size MeasureOverride(Size availableSize)
      {
         double desiredWidth = 0;
         double desiredHeight = 0;

         foreach (UIElement child in InternalChildren.OfType<UIElement>().Where(x => x != null))
         {
            child.Measure(availableSize);
            desiredWidth += child.DesiredSize.Width;
            desiredHeight = Math.Max(desiredHeight, child.DesiredSize.Height);
         }

         desiredHeight = CalculateMaxHeight(desiredHeight);

         // The layout runs here rather than in ArrangeOverride because the baseline offsets change
         // the height that Measure must report.
         m_arrangedSize = DoArrangeOverride(new Size(desiredWidth, desiredHeight));
         return m_arrangedSize;
      }

      protected override Size ArrangeOverride(Size finalSize)
      {
         // Always use the height from the last Measure.  Do NOT use the last ArrangedSize
         // as we are doing our own size calculation.  This is more abusive of Arrange than
         // is normally recommended, however we are a Panel implementation and this control
         // would likely not need to exist if not for this usage.
         return new Size(finalSize.Width, m_arrangedSize.Height);
      }

      private Size DoArrangeOverride(Size finalSize)
      {
         // The children are listed once so that both passes and the Max calls walk the same set;
         // with no children the size is returned unchanged.
         var children = InternalChildren.OfType<UIElement>().Where(x => x != null).ToList();
         if (children.Count == 0)
            return finalSize;

         // First Arrange
         ArrangeChildren(finalSize, children, null, 0);

         // After the first pass every child sits at vertical offset 0, so these baselines are
         // measured from the panel top with no shift added.
         var maxBaseline = children.Max(x => GetTransformedBaselineOffset(x));
         var maxHeight = children.Max(x => GetLineHeight(x));

         // Raised to the scope's maximum so that all panels in one scope use one baseline.
         maxBaseline = CalculateMaxBaseline(maxBaseline);

         // Second Arrange
         return ArrangeChildren(finalSize, children, maxBaseline, maxHeight);
      }

      /// <summary>
      /// When maxBaseline is null, every child is placed at offset 0. Otherwise each child moves
      /// down by the gap between the largest baseline and its own: baselines 12 and 16 give offsets
      /// 4 and 0. The height is the lowest child bottom, raised to the shared height.
      /// </summary>
      private Size ArrangeChildren(Size finalSize, IEnumerable<UIElement> children, double? maxBaseline, double lineHeight)
      {
         double arrangedWidth = 0;
         double arrangedHeight = 0;

         foreach (UIElement child in children)
         {
            double verticalOffset = 0;
            if (maxBaseline != null)
            {
               // Read before this child is arranged again in this pass, so the value still
               // reflects the offset-0 position from the first pass.
               var transformedBaselineOffset = GetTransformedBaselineOffset(child);
               verticalOffset = maxBaseline.Value - transformedBaselineOffset;

               var frameworkElement = child as FrameworkElement;
               if (frameworkElement != null && GetVerticallyCenter(frameworkElement))
               {
                  // Only a child whose baseline is above the line gets centered. For example, line
                  // height 20 and child height 10 give offset 5, whatever the child's baseline is.
                  if (maxBaseline.Value > transformedBaselineOffset)
                  {
                     verticalOffset = (lineHeight / 2) - (child.DesiredSize.Height / 2);
                  }
               }
            }

            var offset = new Point(arrangedWidth, verticalOffset);

            arrangedHeight = Math.Max(arrangedHeight, child.DesiredSize.Height + verticalOffset);

            child.Arrange(new Rect(offset, child.DesiredSize));
            arrangedWidth += child.DesiredSize.Width;
         }

         arrangedHeight = CalculateMaxHeight(arrangedHeight);

         return new Size(finalSize.Width, arrangedHeight);
      }

      /// <summary>
      /// For text, the line height is the font size times the font family's LineSpacing ratio, so
      /// 12 and 1.5 give 18. Other children use their desired height. A ContentPresenter or Button
      /// is first replaced by a TextBlock found inside it.
      /// </summary>
      private double GetLineHeight(UIElement child)
      {
         double lineHeight = child.DesiredSize.Height;

         // Button's ContentPresenter will have the FontFamily for its content set
         var button = (FrameworkElement)(child as ContentPresenter) ?? child as Button;
         if (button != null)
         {
            var buttonTextBlock = VisualTreeUtility.FindDescendant<TextBlock>(button);
            if (buttonTextBlock != null)
               child = buttonTextBlock;
         }

         // TextBlocks use the line height, not desired height
         var textBlock = child as TextBlock;
         if (textBlock != null)
            lineHeight = TextElement.GetFontSize(child) * TextElement.GetFontFamily(textBlock).LineSpacing;

         if (UseLayoutRounding)
            lineHeight = Math.Round(lineHeight);

         return lineHeight;
      }

      /// <summary>
      /// Returns the y, in panel coordinates, of the child's baseline. A set BaselineOffset
      /// fraction wins, so 0.8 of a child 20 high gives 16. Otherwise a TextBlock, including one
      /// inside a Button or ContentPresenter, uses font size times the family's Baseline ratio. A
      /// TextBox uses the font size from its ScrollContentPresenter. Any other child uses its full
      /// desired height.
      /// </summary>
      private double GetTransformedBaselineOffset(UIElement child)
      {
         // Check if the BaselineOffset attached proeprty was set
         var baselineOffsetProperty = GetBaselineOffset(child);
         double baselineOffset = child.DesiredSize.Height;
         if (baselineOffsetProperty != null)
         {
            // Use the margin percentage of the height
            baselineOffset *= baselineOffsetProperty.Value;
         }
         else
         {
            // Button's ContentPresenter will have the FontFamily for it's content
            var button = (FrameworkElement)(child as ContentPresenter) ?? child as Button;
            if (button != null)
            {
               var buttonTextBlock = VisualTreeUtility.FindDescendant<TextBlock>(button);
               if (buttonTextBlock != null)
                  child = buttonTextBlock;
            }

            // Types that derive from TextElement can use their FontFamily directly
            var textBlock = child as TextBlock;
            if (textBlock != null)
               baselineOffset = TextElement.GetFontSize(child) * TextElement.GetFontFamily(textBlock).Baseline;

            // Types that use the Inlines collection will have it's FontFamily set on their ScrollContentPresenter's content
            var textBox = child as TextBox;
            if (textBlock == null && textBox != null)
            {
               child = VisualTreeUtility.FindDescendant<ScrollContentPresenter>(textBox);
               baselineOffset = TextElement.GetFontSize(child) * TextElement.GetFontFamily(textBox).Baseline;
            }
         }

         if (double.IsNaN(baselineOffset))
            baselineOffset = child.DesiredSize.Height;

         var transform = child.TransformToAncestor(this);
         // Mapping (0, offset) to the panel adds the child's arranged position and any render
         // transform, so a child placed 3 down with offset 10 reports 13.
         baselineOffset = transform.Transform(new Point(0, baselineOffset)).Y;

         if (UseLayoutRounding)
            baselineOffset = Math.Round(baselineOffset);

         return baselineOffset;
      }

      #endregion Measure / Arrange

      #region Event Handlers

      /// <summary>
      /// Creates at most one debug adorner, and only once an adorner layer exists above the panel.
      /// </summary>
      private void BaselineStackPanel_Loaded(object sender, RoutedEventArgs e)
      {
         if (m_debugAdorner == null)
         {
            var adornerLayer = AdornerLayer.GetAdornerLayer(this);
            if (adornerLayer != null)
               m_debugAdorner = new DebugAdorner(this);
         }
      }

      #endregion Event Handlers

      #region Helper Methods

      /// <summary>
      /// Unregisters from the state it last joined, found through the field rather than oldValue,
      /// and then joins the new state if there is one, so the panel is listed in at most one state.
      /// </summary>
      private void SharedStateChanged(SharedBaselineState oldValue, SharedBaselineState newValue)
      {
         if (m_sharedBaselineState != null)
         {
            m_sharedBaselineState.RemoveSharedPanel(this);
            m_sharedBaselineState = null;
         }

         if (newValue != null)
         {
            newValue.AddSharedPanel(this);
            m_sharedBaselineState = newValue;
         }
      }

      private static void SetSharedBaseline(Visual element, SharedBaselineState value)
      {
         element.SetValue(SharedBaselineProperty, value);
      }

      private static SharedBaselineState GetSharedBaseline(Visual element)
      {
         return (SharedBaselineState)element.GetValue(SharedBaselineProperty);
      }

      public static void SetVerticallyCenter(UIElement element, bool value)
      {
         element.SetValue(VerticallyCenterProperty, value);
      }

      public static bool GetVerticallyCenter(UIElement element)
      {
         return (bool)element.GetValue(VerticallyCenterProperty);
      }

      /// <summary>
      /// Without a scope the value passes through unchanged. With a scope at 16, a local 12 gives
      /// 16; a local 18 sets the shared value to 18, which re-measures the other panels.
      /// </summary>
      private double CalculateMaxBaseline(double maxBaseline)
      {
         if (m_sharedBaselineState != null)
         {
            maxBaseline = Math.Max(m_sharedBaselineState.MaxBaseline, maxBaseline);
            m_sharedBaselineState.MaxBaseline = maxBaseline;
         }

         return maxBaseline;
      }

      /// <summary>
      /// Works like CalculateMaxBaseline but for height. It is called from both Measure and
      /// ArrangeChildren, so the shared height also covers the children after they are moved down.
      /// </summary>
      private double CalculateMaxHeight(double maxHeight)
      {
         if (m_sharedBaselineState != null)
         {
            maxHeight = Math.Max(maxHeight, m_sharedBaselineState.MaxHeight);
            m_sharedBaselineState.MaxHeight = maxHeight;
         }

         return maxHeight;
      }

      #endregion Helper Methods
   }
}
