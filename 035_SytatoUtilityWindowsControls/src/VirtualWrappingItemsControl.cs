/*
 * Shows a flat list as rows for virtualization: ItemsSource is split into arrays of items-per-row
 * elements, and those arrays become the base control's ItemsSource, each rendered with
 * RowTemplate. Items per row comes from ActualWidth divided by ItemWidth, and the leftover width
 * is exposed as CalculatedMargin to centre the rows. A change in per-row count or source rebuilds
 * the rows, and GetDesiredTopItemIndex maps the old top row to a new one so the view stays near
 * the same items.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Sytato.Utility.ViewModels;
using System.Linq.Expressions;

namespace Sytato.Utility.Windows.Controls
{
    public class VirtualWrappingItemsControl : PagingVirtualItemsControl
    {
        /// <summary>
        /// Hides the base ItemsSource with an IList of single items, while the base property
        /// receives the rows; this initializer runs before the static constructor registers the
        /// other properties.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyPropertyUtility<VirtualWrappingItemsControl>.Register(x => x.ItemsSource, null, x => x.VirtualWrappingItemsControl_ItemsSourceChanged);
        public static readonly DependencyProperty ItemTemplateProperty;
        public static readonly DependencyProperty RowTemplateProperty;
        public static readonly DependencyProperty ItemWidthProperty;
        private static readonly DependencyPropertyKey CalculatedMarginPropertyKey;
        public static readonly DependencyProperty CalculatedMarginProperty;

        private int m_oldItemsPerRow;
        private int m_itemsPerRow;

        public VirtualWrappingItemsControl()
        {
            // The base control's item template follows RowTemplate, so each base item, which is
            // one row array, uses it.
            this.SetBinding(VirtualItemsControl.ItemTemplateProperty, new Binding()
            {
                Source = this,
                Path = new PropertyPath(RowTemplateProperty)
            });
        }

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public DataTemplate RowTemplate
        {
            get { return (DataTemplate)GetValue(RowTemplateProperty); }
            set { SetValue(RowTemplateProperty, value); }
        }

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public Thickness CalculatedMargin
        {
            get { return (Thickness)GetValue(CalculatedMarginProperty); }
            private set { SetValue(CalculatedMarginPropertyKey, value); }
        }

        /// <summary>
        /// Only ActualWidth changes matter, and only once ItemWidth is non-zero. Example:
        /// ActualWidth 530 and ItemWidth 100 give 5 per row and a left margin of (530 - 500) / 2 =
        /// 15; rows are rebuilt only when the per-row count changes.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (ItemWidth != 0 && e.Property == ActualWidthProperty)
            {
                // The previous count is kept so GetDesiredTopItemIndex can rescale the top row.
                m_oldItemsPerRow = m_itemsPerRow;
                m_itemsPerRow = (int)Math.Floor(ActualWidth / ItemWidth);

                double nMargin = (ActualWidth - (m_itemsPerRow * ItemWidth)) / 2;
                CalculatedMargin = new Thickness(nMargin, 0, 0, 0);

                if (m_oldItemsPerRow != m_itemsPerRow)
                {
                    UpdateInternalItemsSource();
                }
            }
        }

        /// <summary>
        /// When the per-row count has changed, treats the value from GetAbsoluteItemIndex as a row
        /// under the old count and maps that row's first item to a row under the new one. Example:
        /// row 4 at 5 per row starts at item 20; at 3 per row that is floor(20 / 3) = row 6. Row 0
        /// needs no mapping.
        /// </summary>
        protected override int GetDesiredTopItemIndex()
        {
            int desiredTopItemIndex = GetAbsoluteItemIndex(TopItemIndex);
            
            if (desiredTopItemIndex != 0 && m_oldItemsPerRow != m_itemsPerRow)
            {
                int oldAbsoluteTopItemIndex = desiredTopItemIndex * m_oldItemsPerRow;
                desiredTopItemIndex = (int)Math.Floor(((double)oldAbsoluteTopItemIndex) / ((double)m_itemsPerRow));
            }

            return desiredTopItemIndex;
        }

        /// <summary>
        /// Setting old and new counts equal means a new source starts without rescaling; a null
        /// source clears the base rows.
        /// </summary>
        private void VirtualWrappingItemsControl_ItemsSourceChanged(IList oldSource, IList newSource)
        {
            if (newSource != null)
            {
                m_oldItemsPerRow = m_itemsPerRow;
                UpdateInternalItemsSource();
            }
            else
            {
                base.ItemsSource = null;
            }
        }

        private void UpdateInternalItemsSource()
        {
            // Nothing is built until a width gives at least one item per row.
            if (m_itemsPerRow == 0 || this.ItemsSource == null)
            {
                return;
            }

            // Example: 23 items at 5 per row give ceil(4.6) = 5 rows and 5 - (25 - 23) = 3 items
            // in the last row; 20 items give 4 full rows; an empty list gives no rows.
            int numberOfRows = (int)Math.Ceiling(((double)this.ItemsSource.Count) / ((double)m_itemsPerRow));

            int numberOfItemsInLastRow = m_itemsPerRow - (((numberOfRows) * m_itemsPerRow) - this.ItemsSource.Count);

            var rows = new List<object[]>(numberOfRows);
            for (int i = 0; i < numberOfRows; ++i)
            {
                int rowStartIndex = i * m_itemsPerRow;
                int numberOfItemsInThisRow = (i < numberOfRows - 1) ? m_itemsPerRow : numberOfItemsInLastRow;

                var items = new object[numberOfItemsInThisRow];
                for (int j = 0; j < numberOfItemsInThisRow; ++j)
                    items[j] = this.ItemsSource[rowStartIndex + j];

                rows.Add(items);
            }

            base.ItemsSource = rows;
        }

        /// <summary>
        /// ItemWidth defaults to 0, which leaves items per row at 0, so no rows are built until it
        /// is set.
        /// </summary>
        static VirtualWrappingItemsControl()
        {
            ItemTemplateProperty = DependencyPropertyUtility<VirtualWrappingItemsControl>.Register(x => x.ItemTemplate, null);
            RowTemplateProperty = DependencyPropertyUtility<VirtualWrappingItemsControl>.Register(x => x.RowTemplate, null);
            ItemWidthProperty = DependencyPropertyUtility<VirtualWrappingItemsControl>.Register(x => x.ItemWidth, 0.0);

            CalculatedMarginPropertyKey = DependencyPropertyUtility.RegisterReadOnly<Thickness, VirtualWrappingItemsControl>("CalculatedMargin", new Thickness(0));
            CalculatedMarginProperty = CalculatedMarginPropertyKey.DependencyProperty;
        }
    }
}
