/*
 * Hosts a display element in a WPF grid with vertical and horizontal scroll bars and a pair of
 * paging buttons, and forwards user input back to the element. The owner pushes scroll positions
 * in through the Set methods and shows or hides the paging row. Scroll bar movement, the space bar
 * and button clicks come back out as calls on the element. Every handler fetches the element
 * through the handle and does nothing when it returns null. Handlers are attached in the
 * constructor and detached by Dispose before the handles are disposed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ClrUtil;
using msclr;
using Sytato.DigitalLibrary;

namespace Sytato.DigitalLibrary.Lorvinix
{
    sealed class LorvinixDisplayControl : UserControl, IDisposable
    {
        private readonly AutoHandle m_DisplayElement;

        private Grid m_grid;
        private ScrollBar m_scrollbarVertical;
        private ScrollBar m_scrollbarHorizontal;
        private Grid m_gridPagingControls;
        private Button m_btnPrev, m_btnNext;

        /// <summary>
        /// These delegates are kept in fields so that UnattachEvents can remove the same instances
        /// that the constructor added.
        /// </summary>
        private ScrollEventHandler m_sbhVerticalScroll;							// event handler - must unregister
        private ScrollEventHandler m_sbhHorizontalScroll;						// event handler - must unregister
        private RoutedEventHandler m_btnPrev_OnClick; // event to display previous page -- must unregister
        private RoutedEventHandler m_btnNext_OnClick; // event to display next page -- must unregister

        private void UnattachEvents() { // No exception handling is necessary, because no Remove can throw Exception
            // scrollbars
            m_scrollbarVertical.Scroll -= m_sbhVerticalScroll;
            m_scrollbarHorizontal.Scroll -= m_sbhHorizontalScroll;

            // buttons
            m_btnPrev.Click -= m_btnPrev_OnClick;
            m_btnNext.Click -= m_btnNext_OnClick;
        }

        readonly SinaiParentPointer m_npSinaiParent;

        /// <summary>
        /// The display element with a vertical scroll bar beside it, a horizontal one below and the paging buttons
        /// (hidden until the display is paginated).
        /// </summary>
        internal LorvinixDisplayControl(LorvinixDisplayElement element) {
            m_DisplayElement = new AutoHandle(element);
            m_npSinaiParent = new SinaiParentPointer();
            // Column 0 stretches and column 1 sizes to the vertical scroll bar. Row 0 stretches,
            // row 1 holds the horizontal scroll bar and row 2 holds the paging buttons. The
            // element takes cell (0,0), and the horizontal bar stays in column 0 so it stops short
            // of the vertical bar.
            m_grid = new Grid();
            m_grid.ColumnDefinitions.Add(new ColumnDefinition());
            m_grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            m_grid.RowDefinitions.Add(new RowDefinition());
            m_grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            m_grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            m_grid.Children.Add(element);
            m_scrollbarVertical = new ScrollBar { Orientation = Orientation.Vertical };
            Grid.SetColumn(m_scrollbarVertical, 1);
            m_grid.Children.Add(m_scrollbarVertical);
            m_scrollbarHorizontal = new ScrollBar { Orientation = Orientation.Horizontal };
            Grid.SetRow(m_scrollbarHorizontal, 1);
            m_grid.Children.Add(m_scrollbarHorizontal);
            m_btnPrev = new Button { Content = "<" };
            m_btnNext = new Button { Content = ">" };
            // The paging grid starts collapsed, so row 2 takes no height until
            // SetShowPagingControls(true) is called. Right alignment is the left-to-right default,
            // which SetPagingIsRightToLeft can flip.
            m_gridPagingControls = new Grid { HorizontalAlignment = HorizontalAlignment.Right, Visibility = Visibility.Collapsed };
            m_gridPagingControls.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            m_gridPagingControls.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Grid.SetColumn(m_btnNext, 1);
            m_gridPagingControls.Children.Add(m_btnPrev);
            m_gridPagingControls.Children.Add(m_btnNext);
            Grid.SetRow(m_gridPagingControls, 2);
            m_grid.Children.Add(m_gridPagingControls);
            Content = m_grid;
            Focusable = true;

            m_sbhVerticalScroll = Scrollbar_VerticalScroll;
            m_sbhHorizontalScroll = Scrollbar_HorizontalScroll;
            m_btnPrev_OnClick = BtnPrev_OnClick;
            m_btnNext_OnClick = BtnNext_OnClick;
            m_scrollbarVertical.Scroll += m_sbhVerticalScroll;
            m_scrollbarHorizontal.Scroll += m_sbhHorizontalScroll;
            m_btnPrev.Click += m_btnPrev_OnClick;
            m_btnNext.Click += m_btnNext_OnClick;
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs args) {
            // GotKeyboardFocus bubbles up from children, so the NewFocus check limits the redirect
            // to focus landing on this control itself. Focusing the element raises this again with
            // the element as NewFocus, and that call is not redirected.
            if (ReferenceEquals(args.NewFocus, this) && m_DisplayElement.GetElement() != null) {
                m_DisplayElement.GetElement().Focus();
                args.Handled = true;
            }
        }

        protected override void OnKeyDown(KeyEventArgs args) {
            if (!args.Handled && args.Key == Key.Space) {
                // The space bar does a page down.
                var n = m_scrollbarVertical;
                if (n != null) {
                    // The ScrollBar handles this command by moving one page and raising its Scroll
                    // event, so the page down reaches the element through Scrollbar_VerticalScroll
                    // just like a click in the track.
                    ScrollBar.PageDownCommand.Execute(null, n);
                    args.Handled = true;
                }
            }
        }

        /// <summary>
        /// Passes the element's vertical position, total range and visible size to
        /// ScrollBarUtility, which applies them to the vertical bar.
        /// </summary>
        internal void SetVerticalScrollbarInfo(float fPos, float fRange, float fViewportSize) {
            ScrollBarUtility.FPositionInRangeAndViewportSize(m_scrollbarVertical, fPos, fRange, fViewportSize);
        }
        internal void SetHorizontalScrollbarInfo(float fPos, float fRange, float fViewportSize) {
            ScrollBarUtility.FPositionInRangeAndViewportSize(m_scrollbarHorizontal, fPos, fRange, fViewportSize);
        }

        internal void SetShowPagingControls(bool bShow) {
            m_gridPagingControls.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
        }

        internal void SetPagingIsRightToLeft(bool bIsRightToLeft) {
            // A right-to-left display moves the paging buttons to the left edge, mirroring the
            // default right alignment.
            m_gridPagingControls.HorizontalAlignment = bIsRightToLeft ? HorizontalAlignment.Left : HorizontalAlignment.Right;
        }

        internal LorvinixDisplayElement GetDisplayElement() {
            return m_DisplayElement.GetElement();
        }

        /// <summary>
        /// Passes the scroll bar's event arguments through unchanged, so the element decides how
        /// far to move. Without an element the scroll is ignored.
        /// </summary>
        protected void Scrollbar_VerticalScroll(Object sender, ScrollEventArgs args) {
            if (m_DisplayElement.GetElement() != null) {
                m_DisplayElement.GetElement().RespondToVerticalScrollEvent(args);
            }
        }
        protected void Scrollbar_HorizontalScroll(Object sender, ScrollEventArgs args) {
            if (m_DisplayElement.GetElement() != null) {
                m_DisplayElement.GetElement().RespondToHorizontalScrollEvent(args);
            }
        }

        /// <summary>
        /// In a right-to-left display the "&lt;" button points toward the next page, so it scrolls
        /// down a page; in a left-to-right display it scrolls up.
        /// </summary>
        private void BtnPrev_OnClick(Object sender, RoutedEventArgs args) {
            if (m_DisplayElement.GetElement() != null) {
                if (m_DisplayElement.GetElement().IsDisplayRightToLeft) {
                    m_DisplayElement.GetElement().ScrollDownPage();
                }
                else {
                    m_DisplayElement.GetElement().ScrollUpPage();
                }
            }
        }

        /// <summary>
        /// Mirror of BtnPrev_OnClick: "&gt;" scrolls up a page when the display is right-to-left
        /// and down a page otherwise.
        /// </summary>
        private void BtnNext_OnClick(Object sender, RoutedEventArgs args) {
            if (m_DisplayElement.GetElement() != null) {
                if (m_DisplayElement.GetElement().IsDisplayRightToLeft) {
                    m_DisplayElement.GetElement().ScrollUpPage();
                }
                else {
                    m_DisplayElement.GetElement().ScrollDownPage();
                }
            }
        }

        /// <summary>
        /// Only disposing true releases anything.
        /// </summary>
        protected void Dispose(bool disposing) {
            if (disposing) {
                // The nested finally blocks make each release step run even if an earlier one
                // throws. Events are detached first, then the parent pointer is disposed, then the
                // element handle.
                try {
                    // Clear all event handlers that the display might hold on to:
                    UnattachEvents();
                }
                finally {
                    try {
                        m_npSinaiParent.Dispose();
                    }
                    finally {
                        m_DisplayElement.Dispose();
                    }
                }
            }
        }
        public void Dispose() {
            // Follows the standard dispose pattern: release managed state, then suppress
            // finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
