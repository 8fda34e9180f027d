using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.Windows.Converters;
using Color32 = Sytato.Utility.Color32;

namespace Sytato.DigitalLibrary.Resources.VisualBookmarks
{
   /// <summary>
   /// Adds an Adorner to the given scrollbar
   /// </summary>
   /// <remarks>
   /// Loads color values from Theme.xaml
   /// </remarks>
   public class ScrollBarAdorner
   {
      private readonly VisualBookmarkViewModel m_model;
      private readonly ScrollBar m_scrollbar;
      private ReadwearTrackAdorner m_objAdorner;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="model">VisualBookmarkViewModel</param>
      /// <param name="scrollbar">ScrollBar to adorn</param>
      public ScrollBarAdorner(VisualBookmarkViewModel model, ScrollBar scrollbar)
      {
         m_scrollbar = scrollbar;
         m_model = model;
         // Building the adorner needs the visual tree and theme resources, so it waits for Loaded
         // when the scrollbar isn't loaded yet.
         if (!m_scrollbar.IsLoaded)
         {
            m_scrollbar.Loaded += ScrollBar_Loaded;
         }
         else
         {
            // The scrollbar is already loaded, so Loaded will not fire again; the adorner is
            // created and added to the adorner layer here.
            ScrollBar_CreateAdornerAndAttachListeners();
            ScrollBar_Loaded(m_scrollbar, null);
         }
      }

      /// <summary>
      /// Attempts to look up a Color resource in the ScrollBar's ResourceDictionary
      /// </summary>
      /// <param name="strResource">Resource string</param>
      /// <returns>Nullable Color</returns>
      private Color32? TryLoadColorResource(string strResource)
      {
         var objColor = m_scrollbar.TryFindResource(strResource);
         // This cast assumes the resource is a Color; a resource of another type under this key
         // would throw here.
         return objColor != null ? ColorUtility.ToColor32((Color) objColor) : (Color32?) null;
      }

      /// <summary>
      /// Attempts to look up a Brush resource in the ScrollBar's ResourceDictionary
      /// </summary>
      /// <param name="strResource">Resource string</param>
      /// <returns>Nullable Brush</returns>
      private Brush TryLoadBrushResource(string strResource)
      {
         return (Brush) m_scrollbar.TryFindResource(strResource);
      }

      /// <summary>
      /// Loads resources and creates the Adorner
      /// </summary>
      private void ScrollBar_Loaded(object sender, RoutedEventArgs e)
      {
         if (m_scrollbar != null && m_scrollbar.Track != null)
         {
            // This guard keeps repeated Loaded events, such as after re-templating or
            // re-parenting, from creating a second adorner. The layer check below likewise stops
            // the same adorner from being added twice.
            if (m_objAdorner == null) ScrollBar_CreateAdornerAndAttachListeners();
            var layer = AdornerLayer.GetAdornerLayer(m_scrollbar.Track);
            // A null layer means no AdornerDecorator is above the track, and the markers are not
            // added.
            if (layer != null && !layer.IsAncestorOf(m_objAdorner)) layer.Add(m_objAdorner);
         }
      }

      /// <summary>
      /// Loads resources and creates the Adorner
      /// </summary>
      private void ScrollBar_CreateAdornerAndAttachListeners()
      {
         if (m_scrollbar != null)
         {
            m_scrollbar.ValueChanged += ScrollBar_ValueChanged;
            // A theme colour replaces the model's colour only when the resource exists; otherwise
            // the model's existing value stays.
            m_model.AutoBookmarkColor = TryLoadColorResource("VisualBookmarkColor_Auto") ?? m_model.AutoBookmarkColor;
            m_model.SearchBookmarkColor = TryLoadColorResource("VisualBookmarkColor_Search") ?? m_model.SearchBookmarkColor;
            m_model.UserBookmarkColor = TryLoadColorResource("VisualBookmarkColor_User") ?? m_model.UserBookmarkColor;
            var brushHighlight = TryLoadBrushResource("VisualBookmarkColor_Highlight") ?? new SolidColorBrush(ColorUtility.ToColor(Color32.FromArgb(255, 222, 239, 255))).Frozen();
            // Without a Track, m_objAdorner stays null, and any later call that relies on it must
            // allow for that.
            if (m_scrollbar.Track != null)
            {
               // If there is no PART_VisualBookmark border, visualContainer is null and the
               // adorner falls back to drawing on itself.
               var visualContainer = m_scrollbar.FindDescendant<Border>(borderTest => borderTest.Name == "PART_VisualBookmark").IfNotNull(border =>
               {
                  var visual = new DrawingVisualFrameworkElement();
                  border.Child = visual;
                  return visual;
               });
               m_objAdorner = new ReadwearTrackAdorner(visualContainer, m_scrollbar.Track, m_model, brushHighlight);
            }
         }
      }

      /// <summary>
      /// Updates the elapsed timer on the view model when the position of the track changes
      /// </summary>
      private void ScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
      {
         m_model.RestartTimer();
      }

      /// <summary>
      /// ReadwearTrackAdorner.  Draws bookmarks on top of the scrollbar.
      /// </summary>
      private class ReadwearTrackAdorner : Adorner
      {
         private const int c_nCollectionUpdateMillisecondDelay = 100;
         private const double c_fHitHeight = 8;
         private const double c_fOpacityIncrement = 0.05;

         private readonly VisualBookmarkViewModel m_model;
         private readonly Dictionary<VisualBookmark, double> m_dictBookmarkOffsets;

         // UI controls
         private readonly DrawingVisualFrameworkElement m_visualContainer;

         private readonly DispatcherCaller m_callerUpdate;
         private readonly Brush m_brushHover;
         private VisualBookmark m_bookmarkSelected;
         private Point m_ptMouseDownStartPoint;
         private ContextMenu m_contextMenu;

         /// <summary>
         /// Constructor.
         /// </summary>
         /// <param name="visualContainer">Container for the DrawingVisual used to draw the Bookmark markers.</param>
         /// <param name="track">The track to adorn with Bookmarks</param>
         /// <param name="model">View model</param>
         /// <param name="brushHover">Brush used to paint the mouse-over preview bar for advnaced bookmarks</param>
         public ReadwearTrackAdorner(DrawingVisualFrameworkElement visualContainer, Track track, VisualBookmarkViewModel model, Brush brushHover)
            : base(track)
         {
            // The adorner takes no hits itself; all mouse handling goes through preview handlers
            // on the Track, so the thumb and track keep their input.
            IsHitTestVisible = false;
            m_brushHover = brushHover;

            m_model = model;
            m_visualContainer = visualContainer;
            // The model keeps a reference to this adorner through this handler for as long as the
            // model lives.
            m_model.CollectionChanged += BookmarkCollectionChanged;
            m_dictBookmarkOffsets = new Dictionary<VisualBookmark, double>();

            m_callerUpdate = new DispatcherCaller(TimeSpan.FromMilliseconds(c_nCollectionUpdateMillisecondDelay), CollectionUpdated);
            AddBookmarksToLocalCollection(m_model.Bookmarks);
            RecalculateBookmarkOffsets();
            Track_AttachListeners(track);

            CreateAdornerContextMenu();
         }

         /// <summary>
         /// Defines the rendering bounds of the adorner
         /// </summary>
         protected override Size MeasureOverride(Size constraint)
         {
            RecalculateBookmarkOffsets();
            return base.MeasureOverride(constraint);
         }

         /// <summary>
         /// invalidates the visual on a size change
         /// </summary>
         protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
         {
            base.OnRenderSizeChanged(sizeInfo);
            RecalculateBookmarkOffsets();
         }

         /// <summary>
         /// Called by the control to draw the bookmarks.
         /// </summary>
         protected override void OnRender(DrawingContext drawingContext)
         {
            base.OnRender(drawingContext);
            // With a PART_VisualBookmark container the markers are drawn into its DrawingVisual;
            // without one they go straight to the adorner's own context. Both branches must stay
            // in step.
            if (m_visualContainer != null)
               using (var rendercontext = m_visualContainer.Child.RenderOpen())
               {
                  rendercontext.PushClip(new RectangleGeometry(new Rect(0, 0, RenderSize.Width, RenderSize.Height)));

                  // rectHover starts at Y = double.MinValue so that with nothing selected it lies
                  // far above the track and intersects no marker; its height is the hit band plus
                  // the 1-pixel marker line, so a marker inside the band is skipped.
                  Rect rectHover = new Rect(0, double.MinValue, RenderSize.Width, c_fHitHeight + 1);
                  // If an advanced Bookmark is selected then remove it from the marker draw queue
                  // add it the the end and draw it highlighted
                  double fHoverOffset;
                  if (m_bookmarkSelected != null && m_dictBookmarkOffsets.TryGetValue(m_bookmarkSelected, out fHoverOffset))
                  {
                     var pen = new Pen(m_brushHover, 1).Frozen();
                     rectHover.Y = fHoverOffset - c_fHitHeight / 2;
                     rendercontext.DrawRectangle(m_brushHover, pen, rectHover);
                     var brush = new SolidColorBrush(ColorUtility.ToColor(m_bookmarkSelected.Color));
                     var rect = new Rect(0, fHoverOffset, RenderSize.Width, 1);
                     if (m_bookmarkSelected.IsAuto)
                     {
                        // Auto marks fade in with Elapsed: each unit adds 0.05 opacity, so 10
                        // gives 0.5, and 20 or more is fully opaque.
                        brush.Opacity = Math.Min((double) m_bookmarkSelected.Elapsed * c_fOpacityIncrement, 1);
                     }
                     rendercontext.DrawRectangle(brush, new Pen(brush.Frozen(), 1).Frozen(), rect);
                  }

                  DrawBookmarks(rendercontext, rectHover);

                  rendercontext.Pop();
               }
            else
            {
               drawingContext.PushClip(new RectangleGeometry(new Rect(0, 0, RenderSize.Width, RenderSize.Height)));

               Rect rectHover = new Rect(0, double.MinValue, RenderSize.Width, c_fHitHeight + 1);
               // If an advanced Bookmark is selected then remove it from the marker draw queue
               // add it the the end and draw it highlighted
               double fHoverOffset;
               if (m_bookmarkSelected != null && m_dictBookmarkOffsets.TryGetValue(m_bookmarkSelected, out fHoverOffset))
               {
                  var pen = new Pen(m_brushHover, 1).Frozen();
                  rectHover.Y = fHoverOffset - c_fHitHeight / 2;
                  drawingContext.DrawRectangle(m_brushHover, pen, rectHover);
                  var brush = new SolidColorBrush(ColorUtility.ToColor(m_bookmarkSelected.Color));
                  var rect = new Rect(0, fHoverOffset, RenderSize.Width, 1);
                  if (m_bookmarkSelected.IsAuto)
                  {
                     brush.Opacity = Math.Min((double)m_bookmarkSelected.Elapsed * c_fOpacityIncrement, 1);
                  }
                  drawingContext.DrawRectangle(brush, new Pen(brush.Frozen(), 1).Frozen(), rect);
               }

               DrawBookmarks(drawingContext, rectHover);

               drawingContext.Pop();
            }
         }

         /// <summary>
         /// Adds the bookmarks to the local collection.
         /// </summary>
         private void AddBookmarksToLocalCollection(System.Collections.IEnumerable seqBookmarks)
         {
            double fTrackHeight = ((Track) AdornedElement).ActualHeight;
            foreach (VisualBookmark objBookmark in seqBookmarks)
            {
               // An existing key is never overwritten, so a duplicate in an Add or Reset keeps its
               // current offset.
               if (!m_dictBookmarkOffsets.ContainsKey(objBookmark))
               {
                  // A position is a percentage of the track, so 25 on a 400-pixel track gives an
                  // offset of 100. If the track is not laid out yet its height is 0; the offsets
                  // then stay 0 until RecalculateBookmarkOffsets runs again.
                  m_dictBookmarkOffsets.Add(objBookmark, m_model.GetBookmarkRelativePosition(objBookmark)/100*fTrackHeight);
               }
            }
         }

         /// <summary>
         /// Syncs the collection of offsets with the model with clear, remove, and add events.
         /// </summary>
         private void BookmarkCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
         {
            //Update the local collection of bookmark offsets
            switch (e.Action)
            {
               case NotifyCollectionChangedAction.Remove:
                  foreach (VisualBookmark cbookmark in e.OldItems)
                     m_dictBookmarkOffsets.Remove(cbookmark);
                  break;
               case NotifyCollectionChangedAction.Add:
                  AddBookmarksToLocalCollection(e.NewItems);
                  break;
               case NotifyCollectionChangedAction.Reset:
                  m_dictBookmarkOffsets.Clear();
                  AddBookmarksToLocalCollection(m_model.Bookmarks);
                  break;
            }
            // Redraws are funnelled through the delayed caller, which is intended to merge a burst
            // of collection changes into a single repaint.
            m_callerUpdate.CallSoon();
         }

         /// <summary>
         /// Invalidates the visual when the collection of Bookmarks is updated.
         /// </summary>
         private void CollectionUpdated()
         {
            InvalidateVisual();
         }

         /// <summary>
         /// Draws all of the bookmarks in the collection.
         /// </summary>
         private void DrawBookmarks(DrawingContext drawingContext, Rect rectHover)
         {
            //Search first since it has the lowest z-index in all of the visual bookmarks
            List<double> lstSearchBookmarks = m_dictBookmarkOffsets.Where(b => b.Key.Kind == BookmarkKind.Search).Select(kvp => kvp.Value).OrderBy(d => d).ToList();
            // Sorting by Kind and then Elapsed, both descending, and then reversing gives
            // ascending order, so higher kinds and older auto marks are drawn last and end up on
            // top.
            List<KeyValuePair<VisualBookmark, double>> lstAutoAndUser = m_dictBookmarkOffsets.Where(b => b.Key.Kind != BookmarkKind.Search).OrderByDescending(b => b.Key.Kind).ThenByDescending(b => b.Key.Elapsed).Reverse().ToList();

            //Auto and User second.  This is based on u6's arbitrary z-index of Auto -> User -> Search.  We will only draw
            //  advanced if they are not above the highlighted bookmark.
            foreach (KeyValuePair<VisualBookmark, double> kvpBookmark in lstAutoAndUser)
            {
               Rect rect = new Rect(0, kvpBookmark.Value, RenderSize.Width, 1);
               if (!rect.IntersectsWith(rectHover))
               {
                  var brush = new SolidColorBrush(ColorUtility.ToColor(kvpBookmark.Key.Color));
                  if (kvpBookmark.Key.IsAuto)
                  {
                     brush.Opacity = Math.Min((double) kvpBookmark.Key.Elapsed*c_fOpacityIncrement, 1);
                  }
                  drawingContext.DrawRectangle(brush, new Pen(brush.Frozen(), 1).Frozen(), rect);
               }
            }

            //Search looks better if they are compressed together as though they were one bookmark.  Combine consecutive Rects
            //  and render them together.
            if (lstSearchBookmarks.Any())
            {
               var brushSearch = new SolidColorBrush(ColorUtility.ToColor(m_model.SearchBookmarkColor)).Frozen();
               var pen = new Pen(brushSearch, 1).Frozen();

               Rect rectCurrentSearch = new Rect(0, double.MinValue, RenderSize.Width, 1);
               Rect rectToDraw = Rect.Empty;
               foreach (double offset in lstSearchBookmarks)
               {
                  double fOffset = (double)offset;
                  rectCurrentSearch.Y = fOffset;
                  // Search marks that overlap the hover band are skipped so they do not cover the
                  // highlighted marker.
                  if (rectCurrentSearch.Bottom < rectHover.Top || rectCurrentSearch.Top > rectHover.Bottom)
                  {
                     rectCurrentSearch.Y = fOffset;
                     bool bDraw = true;
                     // The first visible search mark starts a run; a mark touching the current run
                     // is merged into it; any other mark flushes the run and starts a new one.
                     // Offsets are sorted, so one pass is enough.
                     if (rectToDraw == Rect.Empty)
                     {
                        rectToDraw = rectCurrentSearch;
                        bDraw = false;
                     }
                     else if (rectToDraw.IntersectsWith(rectCurrentSearch))
                     {
                        rectToDraw.Union(rectCurrentSearch);
                        bDraw = false;
                     }
                     if (bDraw)
                     {
                        drawingContext.DrawRectangle(brushSearch, pen, rectToDraw);
                        rectToDraw = rectCurrentSearch;
                     }
                  }
               }
               // This flushes the last pending run. If every search mark was hidden by the hover
               // band, rectToDraw is still Rect.Empty at this point.
               drawingContext.DrawRectangle(brushSearch, pen, rectToDraw);
            }
         }

         /// <summary>
         /// Attaches the mouse move listeners to catch bookmark selection.
         /// </summary>
         private void Track_AttachListeners(Track track)
         {
            track.PreviewMouseMove += Track_PreviewMouseMove;
            track.MouseLeave += Track_MouseLeave;
            track.PreviewMouseRightButtonUp += Track_PreviewMouseRightButtonUp;
            track.PreviewMouseLeftButtonDown += Track_PreviewMouseLeftButtonDown;
            track.PreviewMouseLeftButtonUp += Track_PreviewMouseLeftButtonUp;
         }

         /// <summary>
         /// Recalculates all of the bookmark offsets from the view model.
         /// </summary>
         private void RecalculateBookmarkOffsets()
         {
            double fTrackHeight = ((Track) AdornedElement).ActualHeight;
            // Before layout the height is 0 or less, and the stored offsets are left unchanged
            // rather than collapsed to 0.
            if (fTrackHeight <= 0)
            {
               return;
            }
            // The keys are copied first because writing to the dictionary while enumerating its
            // Keys would throw.
            var keys = m_dictBookmarkOffsets.Keys.ToList();
            foreach (VisualBookmark offset in keys)
            {
               m_dictBookmarkOffsets[offset] = m_model.GetBookmarkRelativePosition(offset) / 100 * fTrackHeight;
            }
         }

         /// <summary>
         /// Mouse move handler.  Traps mouse moves for the track and performs bookmark navigation with mouse up.
         /// </summary>
         private void Track_PreviewMouseMove(object sender, MouseEventArgs e)
         {
            Point ptCurrentPoint =  e.GetPosition(AdornedElement);
            Track objTrack = (Track)AdornedElement;
            //Check to see if our mouse position is in the Track.
            if (ptCurrentPoint.Y >= 0 && ptCurrentPoint.Y <= objTrack.ActualHeight)
            {
               //Performs bookmark navigation with left mouse up
               if (e.LeftButton != MouseButtonState.Pressed)
               {
                  //Turn off the preview if we're over the thumb
                  if (objTrack.Thumb != null)
                  {
                     Point ptThumb = e.GetPosition(objTrack.Thumb);
                     // Over the thumb the preview is cleared so that it cannot hide the thumb or
                     // take its clicks.
                     if (ptThumb.Y >= 0 && ptThumb.Y <= objTrack.Thumb.ActualHeight)
                     {
                        m_bookmarkSelected = null;
                        m_model.ShowBookmarkPreview(null, ptCurrentPoint);
                        InvalidateVisual();
                        return;
                     }
                  }

                  // Markers within half the hit height above or below the pointer qualify, so at 8
                  // pixels that is ±4 pixels. The nearest one wins; ties go to the higher Kind,
                  // then to the larger Elapsed.
                  var seqBookmarks = m_dictBookmarkOffsets.Where(b => b.Value >= ptCurrentPoint.Y - c_fHitHeight / 2 && b.Value <= ptCurrentPoint.Y + c_fHitHeight / 2).OrderBy(b => Math.Abs(b.Value - ptCurrentPoint.Y)).ThenByDescending(b => b.Key.Kind).ThenByDescending(b => b.Key.Elapsed).ToList();
                  if (seqBookmarks.Count > 0)
                  {
                     objTrack.Cursor = Cursors.Hand;
                     // The preview and repaint happen only when the chosen marker changes, so
                     // ordinary mouse moves stay cheap.
                     if (m_bookmarkSelected != seqBookmarks[0].Key)
                     {
                        m_bookmarkSelected = seqBookmarks[0].Key;
                        m_model.ShowBookmarkPreview(m_bookmarkSelected, ptCurrentPoint);
                        InvalidateVisual();
                     }
                  }
                  else if (m_bookmarkSelected != null)
                  {
                     m_bookmarkSelected = null;
                     m_model.ShowBookmarkPreview(null, ptCurrentPoint);
                     InvalidateVisual();
                  }
               }
               else
               {
                  //Dragged mouse, so we need to clear up the clutter
                  if (m_ptMouseDownStartPoint != ptCurrentPoint &&
                      m_bookmarkSelected != null)
                  {
                     m_bookmarkSelected = null;
                     m_model.ShowBookmarkPreview(null, ptCurrentPoint);
                     InvalidateVisual();
                  }
               }
               if (m_bookmarkSelected == null)
               {
                  objTrack.Cursor = Cursors.Arrow;
               }
            }
         }

         /// <summary>
         /// Turns off advanced book preview mode if the context menu is not open.
         /// </summary> 
         private void Track_MouseLeave(object sender, MouseEventArgs e)
         {
            // While the context menu is open the selection must survive, because the menu items
            // act on m_bookmarkSelected.
            if (!m_contextMenu.IsOpen)
            {
               if (m_bookmarkSelected != null)
               {
                  m_bookmarkSelected = null;
                  m_model.ShowBookmarkPreview(null, e.GetPosition(AdornedElement));
                  InvalidateVisual();
               }
            }
         }

         /// <summary>
         /// Removes the ContextMenu, unless we are over an advanced bookmark.
         /// It's set on mouse up so that users can still drag the scrollbar.
         /// </summary>
         private void Track_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
         {
            Point ptCurrent = e.GetPosition(AdornedElement);
            var track = (Track)AdornedElement;
            if (m_bookmarkSelected != null)
            {
               // The menu is attached on button-up and only over a marker, so right-clicks
               // elsewhere keep the scrollbar's default behaviour. The bookmark becomes the
               // DataContext, which lets the IsUser bindings pick which item shows.
               m_contextMenu.DataContext = m_bookmarkSelected;
               track.ContextMenu = m_contextMenu;
            }
            else
            {
               track.ClearValue(ContextMenuProperty);
            }
         }

         /// <summary>
         /// Only allow clicking a bookmark to drag if an advanced bookmark is hovering.
         /// Advanced bookmarks have the z-index so your mouse trajectory can pass over multiple bookmarks
         /// Only navigate if we are over a bookmark.
         /// </summary>
         private void Track_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
         {
            Track track = (Track)AdornedElement;
            m_ptMouseDownStartPoint = e.GetPosition(track);
            if (track != null)
            {
               Point ptMousePoint = e.GetPosition(track.Thumb);
               if (e.LeftButton == MouseButtonState.Pressed &&
                   m_bookmarkSelected != null &&
                   VisualTreeHelper.HitTest(track.Thumb, ptMousePoint) == null)
               {
                  e.Handled = true;
               }
            }
         }

         /// <summary>
         /// Navigates to the position of the bookmark if it is within half the collection offset hit radius
         /// </summary>
         /// <remarks>
         /// This is required when an advanced Bookmark is positioned over a standard track
         /// </remarks>
         private void Track_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
         {
            Point ptCurrentPoint =  e.GetPosition(AdornedElement);
            if (m_bookmarkSelected != null && 
                m_ptMouseDownStartPoint == ptCurrentPoint)
            {
               m_model.NavigateToBookmarkPosition(m_bookmarkSelected);
            }
         }

         /// <summary>
         /// Creates the Advanced Bookmark context menu
         /// </summary>
         private void CreateAdornerContextMenu()
         {
            m_contextMenu = new ContextMenu();
            MenuItem objMenuItem = new MenuItem();
            objMenuItem.Header = OurResources.VisualBookmarkSaveCaption;
            // Save is shown only for bookmarks that are not user bookmarks, and Remove only for
            // user bookmarks, so exactly one item is visible.
            BindingOperations.SetBinding(objMenuItem, VisibilityProperty, new Binding("IsUser") { Converter = CommonConverters.BooleanToInverseVisibility});
            objMenuItem.Click += SaveBookmarkMenuItem_Click;
            m_contextMenu.Items.Add(objMenuItem);

            objMenuItem = new MenuItem();
            objMenuItem.Header = OurResources.VisualBookmarkRemoveCaption;
            BindingOperations.SetBinding(objMenuItem, VisibilityProperty, new Binding("IsUser") { Converter = CommonConverters.BooleanToVisibility });
            objMenuItem.Click += RemoveBookmarkMenuItem_Click;
            m_contextMenu.Items.Add(objMenuItem);

            m_contextMenu.Closed += ContextMenu_Closed;
         }

         private void RemoveBookmarkMenuItem_Click(object sender, RoutedEventArgs e)
         {
            if (m_bookmarkSelected != null) m_model.RemoveUserBookmark(m_bookmarkSelected);
         }

         private void SaveBookmarkMenuItem_Click(object sender, RoutedEventArgs e)
         {
            if (m_bookmarkSelected != null) m_model.SaveUserBookmark(m_bookmarkSelected);
         }

         /// <summary>
         /// Clears the dead-end highlight when the context menu is closed.
         /// </summary>
         private void ContextMenu_Closed(object sender, RoutedEventArgs e)
         {
            // Closing the menu clears the selection, because the pointer may no longer be over the
            // marker and no mouse-move would clear it.
            m_bookmarkSelected = null;
            InvalidateVisual();
         }
      }
   }
}
