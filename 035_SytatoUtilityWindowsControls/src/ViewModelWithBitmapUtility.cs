/*
 * Lets a view model implementing IViewModelWithBitmap get bitmaps of the UI element it is attached
 * to. Setting the Model attached property subscribes a handler to the model's NeedsBitmap event
 * that renders the element at the requested quality. The handler is kept in a private attached
 * property so the same delegate can be unsubscribed when the model is replaced or cleared.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sytato.Utility.ViewModels;

namespace Sytato.Utility.Windows.Controls
{
    public static class ViewModelWithBitmapUtility
    {
        public static readonly DependencyProperty ModelProperty = DependencyPropertyUtility.RegisterAttached<IViewModelWithBitmap, UIElement>(
            typeof(ViewModelWithBitmapUtility), 
            "Model", 
            null, 
            ViewModelWithBitmapUtility_ModelChanged
            );

        /// <summary>
        /// Per-element store of the handler given to the current model; -= needs that exact
        /// delegate, as a new lambda would not match.
        /// </summary>
        private static readonly DependencyProperty NeedsBitmapHandlerProperty = DependencyPropertyUtility.RegisterAttached<EventHandler<NeedsBitmapEventArgs>, UIElement>(
            typeof(ViewModelWithBitmapUtility), 
            "NeedsBitmapHandler", 
            null
            );

        public static IViewModelWithBitmap GetModel(DependencyObject d)
        {
            return (IViewModelWithBitmap)d.GetValue(ModelProperty);
        }

        public static void SetModel(DependencyObject d, IViewModelWithBitmap value)
        {
            d.SetValue(ModelProperty, value);
        }

        private static void ViewModelWithBitmapUtility_ModelChanged(UIElement element, IViewModelWithBitmap modelOld, IViewModelWithBitmap modelNew)
        {
            if (modelOld != null)
            {
                var oldHandler = (EventHandler<NeedsBitmapEventArgs>)element.GetValue(NeedsBitmapHandlerProperty);
                modelOld.NeedsBitmap -= oldHandler;
            }

            if (modelNew != null)
            {
                // Captures the element, so each element gets its own handler and answers with a
                // bitmap of itself.
                var newHandler = new EventHandler<NeedsBitmapEventArgs>((s, e) =>
                {
                    e.Bitmap = BitmapSourceUtility.CreateFromUIElementWithBestQuality(element, e.RenderQuality);
                });

                modelNew.NeedsBitmap += newHandler;

                element.SetValue(NeedsBitmapHandlerProperty, newHandler);
            }
        }
    }
}
