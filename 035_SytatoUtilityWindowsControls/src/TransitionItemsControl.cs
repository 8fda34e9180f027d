/*
 * Shows one item of a sequence at a time through a single hosted TransitionElement, the control's
 * only visual and logical child. When ItemsSource or SelectedIndex changes, the control walks the
 * sequence to the item at SelectedIndex and hands that item to the child as Content. ItemTemplate,
 * TransitionKind and Duration are copied straight onto the child. Layout measures and arranges the
 * child in all the space the control gets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Sytato.Utility.Windows.Controls
{
    public sealed class TransitionItemsControl : FrameworkElement
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so GetVisualChild can return it for
        /// any index while VisualChildrenCount stays 1.
        /// </summary>
        private TransitionElement m_child;

        /// <summary>
        /// Adds the child both visually and logically so it renders and takes part in resource
        /// lookup and property inheritance.
        /// </summary>
        public TransitionItemsControl()
        {
            m_child = new TransitionElement();
            AddVisualChild(m_child);
            AddLogicalChild(m_child);
        }

        protected override Visual GetVisualChild(int index)
        {
            return m_child;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override IEnumerator LogicalChildren
        {
            get { return EnumerableUtility.Enumerate<TransitionElement>(m_child).GetEnumerator(); }
        }

        public static readonly DependencyProperty ItemsSourceProperty
            = DependencyPropertyUtility.Register<IEnumerable, TransitionItemsControl>(
                "ItemsSource", 
                null,
                x => x.ItemsSourcePropertyChanged);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Re-reads the item at the current SelectedIndex from the new source. Past the end, such
        /// as index 5 with three items, the child keeps its previous content, and a negative index
        /// gives null content. Items must be UIElements or null, because the cast throws for
        /// anything else.
        /// </summary>
        private void ItemsSourcePropertyChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (SelectedIndex < GetItemsCount())
            {
                m_child.Content = (UIElement)GetItemAtIndex(SelectedIndex);
            }
        }
        
        public static readonly DependencyProperty ItemTemplateProperty
            = DependencyPropertyUtility.Register<DataTemplate, TransitionItemsControl>(
                "ItemTemplate",
                null,
                x => x.ItemTemplatePropertyChanged);

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        private void ItemTemplatePropertyChanged(DataTemplate oldValue, DataTemplate newValue)
        {
            m_child.ContentTemplate = newValue;
        }

        public static readonly DependencyProperty TransitionKindProperty
            = DependencyPropertyUtility.Register<TransitionEffectKind, TransitionItemsControl>(
                "TransitionKind",
                TransitionEffectKind.None,
                x => x.TransitionKindPropertyChanged);

        public TransitionEffectKind TransitionKind
        {
            get { return (TransitionEffectKind)GetValue(TransitionKindProperty); }
            set { SetValue(TransitionKindProperty, value); }
        }

        private void TransitionKindPropertyChanged(TransitionEffectKind oldValue, TransitionEffectKind newValue)
        {
            m_child.TransitionKind = newValue;
        }

        /// <summary>
        /// The default is one second.
        /// </summary>
        public static readonly DependencyProperty DurationProperty
            = DependencyPropertyUtility.Register<Duration, TransitionItemsControl>(
            "Duration",
            new Duration(TimeSpan.Parse("0:0:1")),
            x => x.DurationPropertyChanged);

        public Duration Duration
        {
            get { return (Duration)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        private void DurationPropertyChanged(Duration oldValue, Duration newValue)
        {
            m_child.Duration = newValue;
        }

        /// <summary>
        /// AffectsMeasure makes a selection change start a new measure pass, so the control can
        /// resize to the newly shown item.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty 
            = DependencyPropertyUtility.Register<int, TransitionItemsControl>(
            "SelectedIndex",
            0,
            FrameworkPropertyMetadataOptions.AffectsMeasure,
            x => x.SelectedIndexPropertyChanged);

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Uses the same lookup as ItemsSourcePropertyChanged, and the bounds check enumerates the
        /// whole source each time.
        /// </summary>
        private void SelectedIndexPropertyChanged(int oldValue, int newValue)
        {
            if (newValue < GetItemsCount())
            {
                m_child.Content = (UIElement)GetItemAtIndex(newValue);
            }
        }

        /// <summary>
        /// Advances the enumerator index + 1 times and returns Current, so index 2 moves three
        /// times and yields the third item. A negative index returns null without touching
        /// ItemsSource.
        /// </summary>
        private object GetItemAtIndex(int index)
        {
            if (index < 0)
                return null;

            var it = ItemsSource.GetEnumerator();

            for (int i = 0; i <= index; ++i)
            {
                it.MoveNext();
            }

            return it.Current;
        }

        /// <summary>
        /// Counts by full enumeration, one pass over the source, and a null source counts as zero.
        /// </summary>
        public int GetItemsCount()
        {
            int count = 0;
            if (ItemsSource == null)
                return count;

            var it = ItemsSource.GetEnumerator();

            while (it.MoveNext())
            {
                ++count;
            }

            return count;
        }

        /// <summary>
        /// Reports the child's desired size as the control's own.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            m_child.Measure(availableSize);

            return m_child.DesiredSize;
        }

        /// <summary>
        /// Gives the child the full final rectangle at the origin and reports the child's rendered
        /// size back.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            m_child.Arrange(new Rect(finalSize));

            return m_child.RenderSize;
        }
    }
}
