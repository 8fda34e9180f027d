/*
 * Attached bool properties that change how elements take part in drag and drop.
 * ResurrectsDragEvents hooks one shared handler onto the four drag events of a UIElement,
 * including events already handled. That handler clears Handled on events that refuse the drop or
 * report the drag leaving, so later handlers along the route still receive them. ClickOnDragOver
 * makes a button click itself when a drag passes over it, and IsValidDragOver is a plain flag with
 * no change callback.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Sytato.Utility.Windows
{
/// <metadoc>
///   [xrefable: IsOrphan]
/// </metadoc>
public static class DragDropUtility
{
    public static readonly DependencyProperty ResurrectsDragEventsProperty =
        DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(typeof(DragDropUtility),
            "ResurrectsDragEvents",
            false,
            DragDropUtility_ResurrectsDragEventsChanged
        );

    public static readonly DependencyProperty ClickOnDragOverProperty =
        DependencyPropertyUtility.RegisterAttached<bool, ButtonBase>(typeof(DragDropUtility), 
            "ClickOnDragOver",
            false,
            DragDropUtility_ClickOnDragOverChanged
        );

    public static readonly DependencyProperty IsValidDragOverProperty =
        DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(typeof(DragDropUtility),
            "IsValidDragOver",
            false
        );
  
    public static bool GetResurrectsDragEvents(DependencyObject d)
    {
        return (bool)d.GetValue(ResurrectsDragEventsProperty);
    }

    public static void SetResurrectsDragEvents(DependencyObject d, bool value)
    {
        d.SetValue(ResurrectsDragEventsProperty, value);
    }
    
    public static bool GetClickOnDragOver(DependencyObject d)
    {
        return (bool)d.GetValue(ClickOnDragOverProperty);
    }

    public static void SetClickOnDragOver(DependencyObject d, bool value)
    {
        d.SetValue(ClickOnDragOverProperty, value);
    }
   
    public static bool GetIsValidDragOver(DependencyObject d)
    {
        return (bool)d.GetValue(IsValidDragOverProperty);
    }

    public static void SetIsValidDragOver(DependencyObject d, bool value)
    {
        d.SetValue(IsValidDragOverProperty, value);
    }

    private static void DragDropUtility_ResurrectsDragEventsChanged(DependencyObject d, bool bOld,
        bool bNew)
    {
        var el = d as UIElement;
        if (el != null)
        {
            // The handler is a static method, so the delegate built here on removal compares equal
            // to the one added earlier and RemoveHandler finds it.
            DragEventHandler h = UIElement_ResurrectDragEvent;
            // Passing true for handledEventsToo lets the handler see events that an inner element
            // already marked handled; without it there would be nothing to resurrect.
            if (bNew)
            {
                // Event ordering is DragEnter, DragOver[, DragOver...], [DragLeave|Drop]
                el.AddHandler(UIElement.DragEnterEvent, h, true);
                el.AddHandler(UIElement.DragOverEvent, h, true);
                el.AddHandler(UIElement.DragLeaveEvent, h, true);
                el.AddHandler(UIElement.DropEvent, h, true);
            }
            else
            {
                el.RemoveHandler(UIElement.DragEnterEvent, h);
                el.RemoveHandler(UIElement.DragOverEvent, h);
                el.RemoveHandler(UIElement.DragLeaveEvent, h);
                el.RemoveHandler(UIElement.DropEvent, h);
            }
        }
    }

    private static void UIElement_ResurrectDragEvent(object sender, DragEventArgs e)
    {
        if (e.Handled)
        {
            // A handled event whose Effects is None refused the drop, and a handled DragLeave
            // carries no drop decision, so neither should stop routing. A handled DragEnter,
            // DragOver or Drop that accepted some effect stays handled.
            if ((e.Effects == DragDropEffects.None) || 
                (e.RoutedEvent == UIElement.DragLeaveEvent))
            {
                e.Handled = false;
            }
        }
    }

    private static void DragDropUtility_ClickOnDragOverChanged(ButtonBase button, bool bOld,
        bool bNew)
    {
        // The old subscription is detached before the new one is attached, so toggling the flag
        // leaves at most one handler on the button.
        if (bOld)
        {
            button.DragOver -= ClickOnDragOverButtonBase_DragOver;
        }
        if (bNew)
        {
            button.DragOver += ClickOnDragOverButtonBase_DragOver;
        }
    }

    /// <summary>
    /// DragOver is raised repeatedly while a drag hovers, so ButtonUtility.Click is called for each
    /// of those events.
    /// </summary>
    private static void ClickOnDragOverButtonBase_DragOver(object sender, DragEventArgs e)
    {
        ButtonUtility.Click(sender as ButtonBase);
    }
}
}
