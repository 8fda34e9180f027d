/*
 * Applies one typeface to a single view or to a whole view tree through two extension methods that
 * call each other. SetTypefaceOfView sets the typeface directly on text-bearing views and passes
 * view groups to SetTypefaceOfViewGroup. That method calls back into SetTypefaceOfView for each
 * direct child, so nested layouts are walked depth-first. Null arguments and views with no
 * typeface property are only logged to standard error and do not throw.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Lorvinix.Flashcards
{
    public static class AndroidTypefaceUtility
    {
        public static void SetTypefaceOfView(this View view, Typeface customTypeface)
        {
            if (customTypeface != null && view != null)
            {
                try
                {
                    if (view is TextView)
                    {
                        (view as TextView).Typeface = customTypeface;
                    }
                    else if (view is Button)
                    {
                        (view as Button).Typeface = customTypeface;
                    }
                    else if (view is EditText)
                    {
                        (view as EditText).Typeface = customTypeface;
                    }
                    else if (view is ViewGroup)
                    {
                        SetTypefaceOfViewGroup(view as ViewGroup, customTypeface);
                    }
                    else
                    {
                        Console.Error.WriteLine("<AndroidTypefaceUtility>\n{0} is type of {1} and does not have a typeface property.\n", view, view.GetType());
                    }
                }
                catch (Exception e)
                {
                    // Exceptions raised while setting a typeface are logged with their type and
                    // stack trace and then rethrown to the caller, unlike null arguments, which
                    // only log.
                    Console.Error.WriteLine("<AndroidTypefaceUtility>\n{0}\n{1}\n", e.GetType(), e.StackTrace);
                    throw e;                    
                }
            }
            else
            {
                Console.Error.WriteLine("<AndroidTypefaceUtility>\nParameter should not be null\nView = {0}\nCustomTypeface = {1}\n", view, customTypeface);
            }
        }

        public static void SetTypefaceOfViewGroup(this ViewGroup layout, Typeface customTypeface)
        {
            if (customTypeface != null && layout != null)
            {
                // Recursion goes as deep as the layout is nested, and a group with no children
                // does nothing.
                for (int i = 0; i < layout.ChildCount; i++)
                {
                    SetTypefaceOfView(layout.GetChildAt(i), customTypeface);
                }
            }
            else
            {
                Console.Error.WriteLine("<AndroidTypefaceUtility>\nParameter should not be null\nLayout = {0}\nCustomTypeface = {1}\n", layout, customTypeface);
            }
        }
    }
}
