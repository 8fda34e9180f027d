using System;
using System.Windows;
using System.Windows.Input;
using Sytato.Utility.IfNotNull;

namespace Sytato.Utility.Windows
{
   /// <summary>
   /// Opens a PopupDecorator's popup after the mouse stays over its Child, and closes it after the
   /// mouse has left both the Child and the PopupChild.
   /// </summary>
   public static class PopupDecoratorUtility
   {
      public static readonly DependencyProperty OpenPopupOnMouseEnterProperty =
         DependencyPropertyUtility.RegisterAttached<bool, PopupDecorator>(typeof(PopupDecoratorUtility), "OpenPopupOnMouseEnter", false, OpenPopupOnMouseEnterChanged);
      /// <summary>
      /// Both delays default to zero.
      /// </summary>
      public static readonly DependencyProperty MouseEnterOpenPopupDelayProperty =
         DependencyPropertyUtility.RegisterAttached<TimeSpan, PopupDecorator>(typeof(PopupDecoratorUtility), "MouseEnterOpenPopupDelay", TimeSpan.Zero);
      public static readonly DependencyProperty MouseLeaveClosePopupDelayProperty =
         DependencyPropertyUtility.RegisterAttached<TimeSpan, PopupDecorator>(typeof(PopupDecoratorUtility), "MouseLeaveClosePopupDelay", TimeSpan.Zero);
      /// <summary>
      /// While this element's context menu is open, the popup is neither opened nor closed.
      /// </summary>
      public static readonly DependencyProperty ContextMenuElementProperty =
         DependencyPropertyUtility.RegisterAttached<DependencyObject, PopupDecorator>(typeof(PopupDecoratorUtility), "ContextMenuElement", null);

      /// <summary>
      /// Stored on the Child and PopupChild so the shared static handlers can find their decorator
      /// from the sender.
      /// </summary>
      private static readonly DependencyProperty AttachedPopupDecoratorProperty =
         DependencyPropertyUtility.RegisterAttached<PopupDecorator, UIElement>(typeof(PopupDecoratorUtility), "AttachedPopupDecorator", null);
      /// <summary>
      /// One pending open or close per decorator; any new enter or leave cancels it before
      /// scheduling another.
      /// </summary>
      private static readonly DependencyProperty OpenClosePopupCallerProperty =
         DependencyPropertyUtility.RegisterAttached<DispatcherCaller, PopupDecorator>(typeof(PopupDecoratorUtility), "OpenClosePopupCaller", null);

      public static bool GetOpenPopupOnMouseEnter(DependencyObject dependencyObject)
      {
         return (bool)dependencyObject.GetValue(OpenPopupOnMouseEnterProperty);
      }

      public static void SetOpenPopupOnMouseEnter(DependencyObject dependencyObject, bool value)
      {
         dependencyObject.SetValue(OpenPopupOnMouseEnterProperty, value);
      }

      public static TimeSpan GetMouseEnterOpenPopupDelay(DependencyObject dependencyObject)
      {
         return (TimeSpan)dependencyObject.GetValue(MouseEnterOpenPopupDelayProperty);
      }

      public static void SetMouseEnterOpenPopupDelay(DependencyObject dependencyObject, TimeSpan value)
      {
         dependencyObject.SetValue(MouseEnterOpenPopupDelayProperty, value);
      }

      public static TimeSpan GetMouseLeaveClosePopupDelay(DependencyObject dependencyObject)
      {
         return (TimeSpan)dependencyObject.GetValue(MouseLeaveClosePopupDelayProperty);
      }

      public static void SetMouseLeaveClosePopupDelay(DependencyObject dependencyObject, TimeSpan value)
      {
         dependencyObject.SetValue(MouseLeaveClosePopupDelayProperty, value);
      }

      public static DependencyObject GetContextMenuElement(DependencyObject dependencyObject)
      {
         return (DependencyObject)dependencyObject.GetValue(ContextMenuElementProperty);
      }

      public static void SetContextMenuElement(DependencyObject dependencyObject, DependencyObject value)
      {
         dependencyObject.SetValue(ContextMenuElementProperty, value);
      }

      private static void OpenPopupOnMouseEnterChanged(PopupDecorator popupDecorator, bool oldValue, bool newValue)
      {
         // Handlers are detached only when the old value was true, so they are never removed
         // twice.
         if (oldValue == true)
         {
            popupDecorator.Child.MouseEnter -= OpenPopupOnMouseEnterElement_MouseEnter;
            popupDecorator.Child.MouseLeave -= ClosePopupOnMouseLeaveElement_MouseLeave;
            popupDecorator.PopupChild.MouseLeave -= ClosePopupOnMouseLeaveElement_MouseLeave;

            popupDecorator.Child.ClearValue(AttachedPopupDecoratorProperty);
            popupDecorator.PopupChild.ClearValue(AttachedPopupDecoratorProperty);
         }

         if (newValue == true)
         {
            // Don't hookup handlers until the popup decorator is initialized
            if (!popupDecorator.IsInitialized)
               popupDecorator.Initialized += PopupDecorator_Initialized;
            else
               AddOpenPopupOnMouseEnterEventHandlers(popupDecorator);
         }
      }

      private static void AddOpenPopupOnMouseEnterEventHandlers(PopupDecorator popupDecorator)
      {
         // Subscribe these events on the Child and the PopupChild so that the Popup is only closed
         // after the mouse has left both the Child and the PopupChild
         popupDecorator.Child.SetValue(AttachedPopupDecoratorProperty, popupDecorator);
         popupDecorator.PopupChild.SetValue(AttachedPopupDecoratorProperty, popupDecorator);

         // Only the Child opens the popup; moving into the PopupChild just prevents it from
         // closing.
         popupDecorator.Child.MouseEnter += OpenPopupOnMouseEnterElement_MouseEnter;
         popupDecorator.Child.MouseLeave += ClosePopupOnMouseLeaveElement_MouseLeave;
         popupDecorator.PopupChild.MouseLeave += ClosePopupOnMouseLeaveElement_MouseLeave;
      }

      private static void PopupDecorator_Initialized(object sender, EventArgs e)
      {
         var popupDecorator = (PopupDecorator)sender;
         // Unsubscribing first ensures the handlers are added only once.
         popupDecorator.Initialized -= PopupDecorator_Initialized;
         AddOpenPopupOnMouseEnterEventHandlers(popupDecorator);
      }

      private static void OpenPopupOnMouseEnterElement_MouseEnter(object sender, MouseEventArgs e)
      {
         var element = (UIElement)sender;
         var popupDecorator = (PopupDecorator)element.GetValue(AttachedPopupDecoratorProperty);
         if (popupDecorator != null)
         {
            // Cancel any Open/Close dispatcher caller
            var openCloseCaller = (DispatcherCaller)popupDecorator.GetValue(OpenClosePopupCallerProperty);
            // Entering cancels a pending close, so passing back over the Child keeps the popup
            // open.
            if (openCloseCaller != null)
               openCloseCaller.Cancel();

            if (!popupDecorator.IsPopupOpen)
            {
               // Stall the time until the mouse has remained over the object for some time
               // to prevent tooltips from flickering as the mouse cursor passes over a bunch
               // of controls
               var time = GetMouseEnterOpenPopupDelay(popupDecorator);
               openCloseCaller = new DispatcherCaller(time, () =>
               {
                  // This event can be called many times by the Timer, so make sure we check 
                  // again if the mouse is within the bounds of this control before opening.
                  if (element.IsMouseOver && !IsContextMenuOpen(popupDecorator))
                     popupDecorator.IsPopupOpen = true;
               });
               openCloseCaller.CallSoon();

               popupDecorator.SetValue(OpenClosePopupCallerProperty, openCloseCaller);
            }
         }
      }

      private static void ClosePopupOnMouseLeaveElement_MouseLeave(object sender, MouseEventArgs e)
      {
         var element = (UIElement)sender;
         var popupDecorator = (PopupDecorator)element.GetValue(AttachedPopupDecoratorProperty);
         if (popupDecorator != null)
         {
            // Cancel any Open/Close dispatcher caller
            var openCloseCaller = (DispatcherCaller)popupDecorator.GetValue(OpenClosePopupCallerProperty);
            // Leaving cancels a pending open, so a quick pass never opens the popup.
            if (openCloseCaller != null)
               openCloseCaller.Cancel();

            if (popupDecorator.IsPopupOpen)
            {
               // Stall the time until the mouse has remained off the object for some time
               // to prevent tooltips from flickering as the mouse cursor passes over a bunch
               // of controls
               var time = GetMouseLeaveClosePopupDelay(popupDecorator);
               openCloseCaller = new DispatcherCaller(time, () =>
               {
                  // This event can be called many times by the Timer, so make sure we check 
                  // again if the mouse is outside the bounds of both this control and the popup control before closing.
                  if (!element.IsMouseOver && !popupDecorator.PopupChild.IsMouseOver && !IsContextMenuOpen(popupDecorator))
                     popupDecorator.IsPopupOpen = false;
               });
               openCloseCaller.CallSoon();

               popupDecorator.SetValue(OpenClosePopupCallerProperty, openCloseCaller);
            }
         }
      }

      private static Boolean IsContextMenuOpen(PopupDecorator popupDecorator)
      {
         return GetContextMenuElement(popupDecorator).IfNotNull(
            x => ContextMenuUtility.GetIsOpen(x),
            () => false
            );
      }
   }
}
