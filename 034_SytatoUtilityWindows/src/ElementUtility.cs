/*
 * Static helpers and attached properties for WPF elements. Most helpers branch on UIElement,
 * ContentElement and UIElement3D in turn, because these types share no base class carrying command
 * bindings, input bindings, routed handlers or the keyboard-focus-within event; anything else gets
 * ArgumentException. The attached properties act through change callbacks. ScaleToZoom sets a
 * layout scale, and FocusWithinOnMouseDown hooks mouse-down. The two caption properties add or
 * remove context-menu items that save the element as an image or copy it to the clipboard, with
 * private marker properties telling those items apart. FocusDefault reads IsDefaultFocus to pick
 * its focus target.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Sytato.Utility.Windows
{
/// <remarks>
/// metadoc
///   [xrefable: IsOrphan]
/// </remarks>
public static class ElementUtility
{
    /// <summary>
    /// Indicates the default focus for a collection of focusable items.
    /// </summary>
    public static readonly DependencyProperty IsDefaultFocusProperty =
        DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(typeof(ElementUtility),
            "IsDefaultFocus",
            false
        );
    
    /// <summary>
    /// Indicates the element zoom, in percentage points, if the element has a structure that might
    /// be zoomed.
    /// </summary>
    public static readonly DependencyProperty ScaleToZoomProperty =
        DependencyPropertyUtility.RegisterAttached<double, FrameworkElement>(typeof(ElementUtility),
            "ScaleToZoom",
            100.0,
            ElementUtility_ScaleToZoomChanged
        );
    
    /// <summary>
    /// When true, a mouse press anywhere in the element moves keyboard focus to it, unless focus
    /// already lies somewhere within it.
    /// </summary>
    public static readonly DependencyProperty FocusWithinOnMouseDownProperty =
        DependencyPropertyUtility.RegisterAttached<bool, UIElement>(typeof(ElementUtility),
            "FocusWithinOnMouseDown",
            false,
            FocusWithinOnMouseDownChanged
        );

    /// <summary>
    /// Specifies the caption of a context-menu item that saves the element as an image.
    /// </summary>
    public static readonly DependencyProperty SaveAsImageCaptionProperty =
        DependencyPropertyUtility.RegisterAttached<string, UIElement>(typeof(ElementUtility), 
            "SaveAsImageCaption", 
            "", 
            SaveAsImageCaptionChanged
        ); 

    /// <summary>
    /// Caption for a context-menu item that copies the element to the clipboard as an image; an
    /// empty caption removes such items instead.
    /// </summary>
    public static readonly DependencyProperty CopyImageCaptionProperty =
        DependencyPropertyUtility.RegisterAttached<string, UIElement>(typeof(ElementUtility),
            "CopyImageCaption",
            "",
            CopyImageCaptionChanged
        );

    /// <summary>
    /// Private marker set to true on each menu item made by CreateMenuItemSaveAs, so the removal
    /// pass can find exactly those items among others in the same context menu.
    /// </summary>
    static readonly DependencyProperty PerformsSaveImageAsProperty =
        DependencyPropertyUtility.RegisterAttached<bool, UIElement>(typeof(ElementUtility),
            "PerformsSaveImageAs",
            false
        );

    /// <summary>
    /// Marker for items made by CreateMenuItemCopy. It is kept separate from the save-as marker, so
    /// clearing one caption leaves the other kind of item in place.
    /// </summary>
    static readonly DependencyProperty PerformsCopyToClipboardProperty =
        DependencyPropertyUtility.RegisterAttached<bool, UIElement>(typeof(ElementUtility),
            "PerformsCopyToClipboard",
            false
        );

    const string c_strArgumentNotWpfElement = "Argument is not a valid WPF element.";
    static readonly Sytato.Utility.Logging.Logger Log = Sytato.Utility.Logging.LogManager.GetLogger("ElementUtility");

    /// <summary>
    /// Only FrameworkElement and FrameworkContentElement carry a Name; null or any other
    /// DependencyObject gives null rather than an exception.
    /// </summary>
    public static string GetName(this DependencyObject d)
    {
        if (d == null)
            return null;
        var fe = d as FrameworkElement;
        if (fe != null)
            return fe.Name;
        var fce = d as FrameworkContentElement;
        if (fce != null)
            return fce.Name;
        return null;
    }

    /// <summary>
    /// Returns whether the element has been Loaded.
    /// 
    /// That means that subsequent calls to RegisterName on the element (if it was a NameScope)
    /// will no longer succeed.
    /// </summary>
    /// <exception cref="T:ArgumentNullException">thrown if d is null</exception>
    /// <exception cref="T:ArgumentException">thrown if d is not a valid element</exception>
    public static bool IsLoaded(DependencyObject d)
    {
        if (d == null)
            throw new ArgumentNullException("d");
        // IsLoaded exists separately on FrameworkElement and FrameworkContentElement. A plain
        // UIElement, ContentElement or UIElement3D has no such property and therefore gets
        // ArgumentException.
        var fe = d as FrameworkElement;
        if (fe != null)
            return fe.IsLoaded;
        var fce = d as FrameworkContentElement;
        if (fce != null)
            return fce.IsLoaded;
        throw new ArgumentException(c_strArgumentNotWpfElement, "d");
    }

    public static CommandBindingCollection GetCommandBindings(DependencyObject d)
    {
        // Null is rejected up front with ArgumentNullException, while any other non-element input
        // ends in ArgumentException below.
        if (d == null)
            throw new ArgumentNullException("d");
        // The three checks are tried in this order and the first match returns that element's own
        // live collection, so the caller can add bindings to it in place.
        var el = d as UIElement;
        if (el != null)
            return el.CommandBindings;
        var cel = d as ContentElement;
        if (cel != null)
            return cel.CommandBindings;
        var el3d = d as UIElement3D;
        if (el3d != null)
            return el3d.CommandBindings;
        throw new ArgumentException(c_strArgumentNotWpfElement, "d");
    }

    public static InputBindingCollection GetInputBindings(DependencyObject d)
    {
        if (d == null)
            throw new ArgumentNullException("d");
        var el = d as UIElement;
        if (el != null)
            return el.InputBindings;
        var cel = d as ContentElement;
        if (cel != null)
            return cel.InputBindings;
        var el3d = d as UIElement3D;
        if (el3d != null)
            return el3d.InputBindings;
        throw new ArgumentException(c_strArgumentNotWpfElement, "d");
    }

    public static void AddHandler(DependencyObject d, RoutedEvent ev, Delegate fn)
    {
        AddHandler(d, ev, fn, ElementEventHandlerOptions.None);
    }

    public static void AddHandler(DependencyObject d, RoutedEvent ev, Delegate fn,
        ElementEventHandlerOptions options)
    {
        // Only the HandledEventsToo flag of the options is read; with it the handler also runs for
        // events that an earlier handler marked handled.
        bool fHandledEventsToo = ((options & ElementEventHandlerOptions.HandledEventsToo) != 0);
        // There is no null check in this method, so a null d fails all three casts and reaches the
        // ArgumentException below.
        var el = d as UIElement;
        if (el != null)
        {
            el.AddHandler(ev, fn, fHandledEventsToo);
            return;
        }
        var cel = d as ContentElement;
        if (cel != null)
        {
            cel.AddHandler(ev, fn, fHandledEventsToo);
            return;
        }
        var el3d = d as UIElement3D;
        if (el3d != null)
        {
            el3d.AddHandler(ev, fn, fHandledEventsToo);
            return;
        }
        throw new ArgumentException(c_strArgumentNotWpfElement, "d");
    }

    public static void RemoveHandler(DependencyObject d, RoutedEvent ev, Delegate fn)
    {
        // As in AddHandler, a null d is not tested separately and ends in ArgumentException rather
        // than ArgumentNullException.
        var el = d as UIElement;
        if (el != null)
        {
            el.RemoveHandler(ev, fn);
            return;
        }
        var cel = d as ContentElement;
        if (cel != null)
        {
            cel.RemoveHandler(ev, fn);
            return;
        }
        var el3d = d as UIElement3D;
        if (el3d != null)
        {
            el3d.RemoveHandler(ev, fn);
            return;
        }
        throw new ArgumentException(c_strArgumentNotWpfElement, "d");
    }

    /// <summary>
    /// Lets a property-change callback pass its new bool straight through: true adds fn, false
    /// removes it.
    /// </summary>
    public static void AddOrRemoveHandler(bool bAdd, DependencyObject d, RoutedEvent ev,
        Delegate fn)
    {
        if (bAdd)
            AddHandler(d, ev, fn, ElementEventHandlerOptions.None);
        else
            RemoveHandler(d, ev, fn);
    }

    public static void AddOrRemoveHandler(bool bAdd, DependencyObject d, RoutedEvent ev,
        Delegate fn, ElementEventHandlerOptions options)
    {
        if (bAdd)
            AddHandler(d, ev, fn, options);
        else
            RemoveHandler(d, ev, fn);
    }

    /// <summary>
    /// Shorthand for the overload below with no options, so the class handler skips events already
    /// marked handled.
    /// </summary>
    public static void RegisterClassHandler<TSource, TArgs>(RoutedEvent ev, Action<TSource, TArgs> fn)
        where TSource : DependencyObject
        where TArgs : RoutedEventArgs
    {
        RegisterClassHandler(ev, fn, ElementEventHandlerOptions.None); 
    }

    public static void RegisterClassHandler<TSource, TArgs>(RoutedEvent ev, Action<TSource, TArgs> fn,
        ElementEventHandlerOptions options)
        where TSource : DependencyObject
        where TArgs : RoutedEventArgs
    {
        bool fHandledEventsToo = ((options & ElementEventHandlerOptions.HandledEventsToo) != 0);
        // The lambda casts the sender to TSource before calling fn. Cast turns the
        // EventHandler<TArgs> into the delegate type the routed event declares, which EventManager
        // checks against the event.
        Delegate delegateTyped = new EventHandler<TArgs>((source, args) => { fn((TSource)source, args); }).Cast(ev.HandlerType);
        // A class handler applies to every instance of TSource and its subclasses and cannot be
        // unregistered, so this suits one-time static setup.
        EventManager.RegisterClassHandler(typeof(TSource), ev, delegateTyped, fHandledEventsToo);
    }

    /// <summary>
    /// Subscribes h through the CLR event of whichever element type d is; h then receives the old
    /// and new values of IsKeyboardFocusWithin.
    /// </summary>
    public static void AddIsKeyboardFocusWithinChangedHandler(DependencyObject d, 
        DependencyPropertyChangedEventHandler h)
    {
        if (d == null)
            throw new ArgumentNullException("d");
        var el = d as UIElement;
        if (el != null)
        {
            el.IsKeyboardFocusWithinChanged += h;
            return;
        }
        var cel = d as ContentElement;
        if (cel != null)
        {
            cel.IsKeyboardFocusWithinChanged += h;
            return;
        }
        var el3d = d as UIElement3D;
        if (el3d != null)
        {
            el3d.IsKeyboardFocusWithinChanged += h;
            return;
        }
        throw new ArgumentException(c_strArgumentNotWpfElement, "d");
    }

    public static void RemoveIsKeyboardFocusWithinChangedHandler(DependencyObject d, 
        DependencyPropertyChangedEventHandler h)
    {
        if (d == null)
            throw new ArgumentNullException("d");
        var el = d as UIElement;
        if (el != null)
        {
            el.IsKeyboardFocusWithinChanged -= h;
            return;
        }
        var cel = d as ContentElement;
        if (cel != null)
        {
            cel.IsKeyboardFocusWithinChanged -= h;
            return;
        }
        var el3d = d as UIElement3D;
        if (el3d != null)
        {
            el3d.IsKeyboardFocusWithinChanged -= h;
            return;
        }
        throw new ArgumentException(c_strArgumentNotWpfElement, "d");
    }

    /// <summary>
    /// Also serves FocusDefault as the predicate of its tree searches.
    /// </summary>
    public static bool GetIsDefaultFocus(DependencyObject d)
    {
        return (bool)d.GetValue(IsDefaultFocusProperty);
    }

    public static void SetIsDefaultFocus(DependencyObject d, bool value)
    {
        d.SetValue(IsDefaultFocusProperty, value);
    }

    /// <returns>true if focus was explicitly set by this method; false if focus was not changed by 
    /// the call.</returns>
    [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods",
        Justification = "We don't want to throw an exception if we're called with a null.")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "Workaround for WPF lame bug.")]
    public static bool FocusDefault(DependencyObject d)
    {
        if (Log.IsDebugEnabled)
            Log.Debug("Setting default focus for: " + VisualTreeUtility.GetAncestryAsString(d));
        // Find a default focusable item
        DependencyObject dep = 
            LogicalTreeUtility.FindDescendantOrSelf<DependencyObject>(d, TreeTraversal.Default, GetIsDefaultFocus) ??
            VisualTreeUtility.FindDescendantOrSelf<DependencyObject>(d, TreeTraversal.Default, GetIsDefaultFocus);
        // A marked element that cannot take focus does not end the search. The loop looks below it
        // for another marked descendant, so a non-focusable panel marked as default can hand focus
        // to a marked child inside it. The first search checks the logical tree and uses the
        // visual tree only when the logical tree holds no marked element.
        while (dep != null)
        {
            // Focus the default focusable item
            var el = dep as IInputElement;
            if (el != null && el.Focusable)
            {
                if (Log.IsDebugEnabled)
                    Log.Debug("Setting focus to default focus: " + VisualTreeUtility.GetAncestryAsString(dep));
                // Success is a true return from Focus() or any change of Keyboard.FocusedElement
                // during the call. Otherwise the loop stops at this item without trying deeper
                // marked elements and falls back to the first focusable element.
                IInputElement elOldFoc = Keyboard.FocusedElement;
                if (el.Focus() || (elOldFoc != Keyboard.FocusedElement))
                    return true;
                if (Log.IsWarnEnabled)
                    Log.Warn("Unable to set focus to default focus: " + VisualTreeUtility.GetAncestryAsString(dep));
                break;
            }

            // The next search begins below dep rather than at dep, so each pass moves strictly
            // deeper and the loop ends once no further marked element is found.
            dep =
                LogicalTreeUtility.FindDescendant<DependencyObject>(dep, TreeTraversal.Default, GetIsDefaultFocus) ??
                VisualTreeUtility.FindDescendant<DependencyObject>(dep, TreeTraversal.Default, GetIsDefaultFocus);
        }
        // Else, focus the first focusable item
        try
        {
            // The fallback applies only when d is a visible UIElement and asks it to move focus to
            // the first focusable element within it; any other d skips straight to returning
            // false.
            var el = d as UIElement;
            if (el != null && el.IsVisible && 
                el.MoveFocus(new TraversalRequest(FocusNavigationDirection.First)))
            {
                Log.Info("Couldn't find default focus; focus set to first focusable item.");
                return true;
            }
        }
        catch (NullReferenceException)
        {
            // WPF does this to us sometimes for some unknown reason
            Log.Error("NullReferenceException when calling MoveFocus.");
        }
        Log.Info("Couldn't find focusable item; focus unchanged.");
        return false;
    }

    public static double GetScaleToZoom(DependencyObject d)
    {
        return (double)d.GetValue(ScaleToZoomProperty);
    }

    public static void SetScaleToZoom(DependencyObject d, double value)
    {
        d.SetValue(ScaleToZoomProperty, value);
    }

    private static void ElementUtility_ScaleToZoomChanged(FrameworkElement elem,
        double dOld, double dNew)
    {
        // A zoom of exactly 100 clears the transform, and any other value scales both axes alike:
        // 150 gives ScaleTransform(1.5, 1.5) and 50 gives 0.5. Being a layout transform, the scale
        // changes the size the parent lays out, not just the drawing.
        elem.LayoutTransform = (dNew == 100.0) ? null :  
            FreezableUtility.Frozen(new ScaleTransform(dNew / 100.0, dNew / 100.0));
    }

    public static bool GetFocusWithinOnMouseDown(DependencyObject dependencyObject)
    {
        return (bool)dependencyObject.GetValue(FocusWithinOnMouseDownProperty);
    }

    public static void SetFocusWithinOnMouseDown(DependencyObject dependencyObject, bool value)
    {
        dependencyObject.SetValue(FocusWithinOnMouseDownProperty, value);
    }

    private static void FocusWithinOnMouseDownChanged(UIElement target, bool oldValue, bool newValue)
    {
        // The fresh delegate passed to RemoveHandler compares equal to the one added earlier
        // because both wrap the same static method, so the old subscription is found.
        if (oldValue)
        {
            RemoveHandler(target, UIElement.MouseDownEvent, new MouseButtonEventHandler(FocusWithinOnMouseDown_MouseDown));
        }
        if (newValue)
        {
            // HandledEventsToo is needed because child controls often mark MouseDown handled;
            // without it, presses on those children would never reach this handler.
            AddHandler(target, UIElement.MouseDownEvent, new MouseButtonEventHandler(FocusWithinOnMouseDown_MouseDown), ElementEventHandlerOptions.HandledEventsToo);
        }
    }

    private static void FocusWithinOnMouseDown_MouseDown(object sender, MouseButtonEventArgs e)
    {
        var element = (UIElement)sender;
        // Skipping when focus is already inside keeps a focused child, such as a text box, from
        // losing focus to the element itself.
        if (!element.IsKeyboardFocusWithin)
        {
            element.Focus();
        }
    }

    public static double GetActualWidthWithMargin(this FrameworkElement element)
    {
        // Example: ActualWidth 200 with Margin left 10 and right 6 gives 216; negative margins
        // lower the result.
        return element.ActualWidth + element.Margin.Left + element.Margin.Right;
    }

    public static double GetActualHeightWithMargin(this FrameworkElement element)
    {
        return element.ActualHeight + element.Margin.Top + element.Margin.Bottom;
    }

    /// <summary>
    /// Creates the context-menu MenuItem for the target UIElement, if the strMenuText argument is 
    /// not blank. Otherwise, it removes any MenuItems created by CreateMenuItemSaveAs. 
    /// </summary>
    /// <param name="d">a FrameworkElement whose ContextMenu will be modified</param>
    /// <param name="target">the UIElement that will be saved out as an image</param>
    /// <param name="strMenuText">When nonblank, specifies that a MenuItem will be added with this
    ///     caption. When blank, specifies that MenuItems previously created by this method
    ///     should be removed. </param>
    public static void CreateMenuItemSaveAs(DependencyObject d, UIElement target, string strMenuText)
    {
        // Only null and the empty string count as blank, so a caption of spaces still creates an
        // item.
        if (!string.IsNullOrEmpty(strMenuText))      // create
        {
            MenuItem mi = new MenuItem();
            mi.Header = strMenuText;
            mi.SetValue(PerformsSaveImageAsProperty, true);
            // The lambda captures target, so the item saves whichever element was passed in; the
            // caption callback passes d itself.
            mi.Click += (sender, e) => { TrySaveAsImage(target); };
            // d must be a FrameworkElement, since anything else makes this cast throw
            // InvalidCastException.
            var element = (FrameworkElement)d;
            if (element.ContextMenu == null)
            {
                element.ContextMenu = new ContextMenu();
            }
            element.ContextMenu.Items.Add(mi);
        }
        else                        // remove
        {
            var element = (FrameworkElement)d;
            if (element.ContextMenu != null)
            {
                // Counting down keeps the remaining indexes valid as items are removed; only
                // MenuItem entries are checked, so any other kind of entry is left in place.
                for (int i = element.ContextMenu.Items.Count - 1; i >= 0; --i)
                {
                    // The marker is a private attached property, so only items made here carry it,
                    // and items added elsewhere to the same menu are never removed.
                    if (element.ContextMenu.Items[i] is MenuItem && (bool)((MenuItem)element.ContextMenu.Items[i]).GetValue(PerformsSaveImageAsProperty))
                    {
                        element.ContextMenu.Items.RemoveAt(i);
                    }
                }
                // A context menu left with no items is dropped entirely, including one the element
                // had before any item was added here, so no empty popup remains.
                if (element.ContextMenu.Items.Count == 0)
                {
                    element.ContextMenu = null;
                }
            }
        }
    }

    public static string GetSaveAsImageCaption(DependencyObject obj)
    {
        return (string)obj.GetValue(SaveAsImageCaptionProperty);
    }

    public static void SetSaveAsImageCaption(DependencyObject obj, string value)
    {
        obj.SetValue(SaveAsImageCaptionProperty, value);
    }

    private static void SaveAsImageCaptionChanged(DependencyObject d, string strOldValue, 
        string strNewValue)
    {
        // Each caption change calls this with the new value, so setting the caption to an empty
        // string strips every save-as item from d's context menu.
        CreateMenuItemSaveAs(d, (UIElement)d, strNewValue);
    }

    public static bool TrySaveAsImage(this UIElement element)
    {
        // The result tells only whether a bitmap could be rendered. SaveImageAs does not feed into
        // it, so true does not mean a file was written.
        var bitmapSource = BitmapSourceUtility.CreateFromUIElementWithBestQuality(element, BitmapRenderQuality.Print);
        if(bitmapSource != null)
        {
            BitmapSourceUtility.SaveImageAs(bitmapSource);
        }
        return bitmapSource != null;
    }

    /// <summary>
    /// Creates the context-menu MenuItem for the target UIElement, if the strMenuText argument is 
    /// not blank. Otherwise, it removes any MenuItems created by CreateMenuItemCopy. 
    /// </summary>
    /// <param name="d">a FrameworkElement whose ContextMenu will be modified</param>
    /// <param name="target">the UIElement that will be copied as an image to the clipboard</param>
    /// <param name="strMenuText">When nonblank, specifies that a MenuItem will be added with this
    ///     caption. When blank, specifies that MenuItems previously created by this method
    ///     should be removed. </param>
    public static void CreateMenuItemCopy(DependencyObject d, UIElement target, string strMenuText)
    {
        if (!string.IsNullOrEmpty(strMenuText))    // create
        {
            MenuItem mi = new MenuItem();
            mi.Header = strMenuText;
            mi.SetValue(PerformsCopyToClipboardProperty, true);
            // If placing the image on the clipboard fails, the click falls back to offering to
            // save the image instead, so the user still gets a copy.
            mi.Click += (sender, e) => 
                { if (!ClipboardUtility.TrySetUIElementAsImage(target)) TrySaveAsImage(target); };
            var element = (FrameworkElement)d;
            if (element.ContextMenu == null)
            {
                element.ContextMenu = new ContextMenu();
            }
            element.ContextMenu.Items.Add(mi);
        }
        else                        // remove
        {
            var element = (FrameworkElement)d;
            if (element.ContextMenu != null)
            {
                for (int i = element.ContextMenu.Items.Count - 1; i >= 0; --i)
                {
                    // Only items carrying the copy marker are removed, so save-as items and items
                    // added by other code survive.
                    if (element.ContextMenu.Items[i] is MenuItem && (bool)((MenuItem)element.ContextMenu.Items[i]).GetValue(PerformsCopyToClipboardProperty))
                    {
                        element.ContextMenu.Items.RemoveAt(i);
                    }
                }
                if (element.ContextMenu.Items.Count == 0)
                {
                    element.ContextMenu = null;
                }
            }
        }
    }


    public static string GetCopyImageCaption(DependencyObject obj)
    {
        return (string)obj.GetValue(CopyImageCaptionProperty);
    }

    public static void SetCopyImageCaption(DependencyObject obj, string value)
    {
        obj.SetValue(CopyImageCaptionProperty, value);
    }

    private static void CopyImageCaptionChanged(DependencyObject d, string strOldValue,
        string strNewValue)
    {
        // Mirrors the save-as callback: d serves both as the owner of the context menu and as the
        // element copied to the clipboard.
        CreateMenuItemCopy(d, (UIElement)d, strNewValue);
    }
}
}
