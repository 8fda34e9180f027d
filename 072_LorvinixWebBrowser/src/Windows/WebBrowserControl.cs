/*
 * Hosts a WebBrowserModel in WPF: the control draws the model's bitmap and forwards mouse,
 * keyboard and focus input to it. When UsesDevicePixels is set, positions and sizes are converted
 * between device-independent units and device pixels. Assigning a model swaps event subscriptions
 * and, if InitializeModel is set, initializes the model with the window handle. Loaded and
 * Unloaded resume and pause the model's rendering. While keyboard focus is inside the control,
 * ComponentDispatcher hooks pass raw key messages to the model. The drawing origin is snapped to
 * the device pixel grid and rechecked after every layout pass.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Windows;
using Microsoft.Win32.SafeHandles;

namespace Lorvinix.WebBrowser.Windows
{
    public class WebBrowserControl : FrameworkElement
    {
        /// <summary>
        /// Defaults to null; OnModelChanged moves event subscriptions from the old model to the new
        /// one.
        /// </summary>
        public static readonly DependencyProperty ModelProperty = DependencyPropertyUtility<WebBrowserControl>.Register
            (x => x.Model, default(WebBrowserModel), x => new Action<WebBrowserModel, WebBrowserModel>(x.OnModelChanged));
        
        /// <summary>
        /// Defaults to true; when set, mouse positions and sizes sent to the model are in device
        /// pixels, and the bitmap is treated as device-pixel sized when drawn.
        /// </summary>
        public static readonly DependencyProperty UsesDevicePixelsProperty = DependencyPropertyUtility<WebBrowserControl>.Register
            (x => x.UsesDevicePixels, true, x => new Action<bool, bool>(x.OnUsesDevicePixelsChanged));
        
        /// <summary>
        /// Defaults to false; when set, the control takes its Width and Height from the model
        /// instead of resizing the model to the control's render size.
        /// </summary>
        public static readonly DependencyProperty UseModelSizeProperty = DependencyPropertyUtility<WebBrowserControl>.Register
            (x => x.UseModelSize, false);

        /// <summary>
        /// Defaults to false; when set, Tab and arrow key-downs are given to the model and marked
        /// handled in the thread filter hook.
        /// </summary>
        public static readonly DependencyProperty DisableKeyboardNavigationProperty = DependencyPropertyUtility<WebBrowserControl>.Register
            (x => x.DisableKeyboardNavigation, false);

        /// <summary>
        /// Defaults to true; controls whether a newly assigned model gets Initialize called with
        /// the hosting window's handle.
        /// </summary>
        public static readonly DependencyProperty InitializeModelProperty = DependencyPropertyUtility<WebBrowserControl>.Register
            (x => x.InitializeModel, true);
        
        private static readonly Logger Log = LogManager.GetLogger("WebBrowserControl");
        
        /// <summary>
        /// Offset in local units at which the bitmap is drawn so that it starts on a whole device
        /// pixel; it is (0,0) unless UsesDevicePixels is set.
        /// </summary>
        private Point m_pixelOffset;
        
        /// <summary>
        /// Guards StartRendering and StopRendering so that repeated Loaded or Unloaded events do
        /// not resume or pause the model twice.
        /// </summary>
        private bool m_isLoaded;
        
        /// <summary>
        /// The tooltip currently assigned to the control; each non-empty tooltip request replaces
        /// it with a new instance.
        /// </summary>
        private ToolTip m_toolTip;

        static WebBrowserControl()
        {
            // Focusable must be true so that the Focus calls in OnMouseDown and ModelOnNeedsFocus
            // can take keyboard focus; a null focus visual style means no focus rectangle is
            // drawn.
            FocusableProperty.OverrideMetadata(typeof(WebBrowserControl), new FrameworkPropertyMetadata(true));
            FocusVisualStyleProperty.OverrideMetadata(typeof(WebBrowserControl), new FrameworkPropertyMetadata(null));
        }

        public WebBrowserControl()
        {
            m_toolTip = new ToolTip { IsOpen = false, IsEnabled = false };
            ToolTip = m_toolTip;
            // With the tooltip service disabled, hovering never opens the tooltip; it opens only
            // when ModelOnTooltipRequested sets IsOpen.
            ToolTipService.SetIsEnabled(this, false);
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            LayoutUpdated += OnLayoutUpdated;
        }

        public WebBrowserModel Model
        {
            get { return (WebBrowserModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        public bool UsesDevicePixels
        {
            get { return (bool)GetValue(UsesDevicePixelsProperty); }
            set { SetValue(UsesDevicePixelsProperty, value); }
        }

        public bool UseModelSize
        {
            get { return (bool)GetValue(UseModelSizeProperty); }
            set { SetValue(UseModelSizeProperty, value); }
        }

        public bool DisableKeyboardNavigation
        {
            get { return (bool)GetValue(DisableKeyboardNavigationProperty); }
            set { SetValue(DisableKeyboardNavigationProperty, value); }
        }

        public bool InitializeModel
        {
            get { return (bool)GetValue(InitializeModelProperty); }
            set { SetValue(InitializeModelProperty, value); }
        }

        /// <summary>
        /// Pulls the current bitmap from the model at each render. Bitmap dimensions are in device
        /// pixels and are converted back to local units when needed, so a 300x150 bitmap at a 1.5
        /// device scale is drawn as 200x100.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            if (Model == null)
                return;
            var bitmap = Model.GetBitmap();
            if (bitmap != null)
            {
                UpdatePixelOffset();
                var size = new Size(bitmap.Width, bitmap.Height);
                if (UsesDevicePixels)
                    size = (Size)TransformFromDevice((Vector)size);
                // The clip keeps the bitmap from drawing outside the control's own bounds.
                dc.PushClip(new RectangleGeometry(new Rect(RenderSize)));
                dc.DrawImage(bitmap, new Rect(m_pixelOffset, size));
                dc.Pop();
            }
        }

        /// <summary>
        /// Every size change pushes the new size to the model, or reapplies the model's size when
        /// UseModelSize is set.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            ResizeWebView();
        }

        /// <summary>
        /// The position is rounded to whole pixels, and e.Delta goes in the third argument. Marking
        /// the event handled keeps ancestors such as a ScrollViewer from also scrolling.
        /// </summary>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (Model == null)
                return;
            var mouseEventPosition = GetMouseEventPosition(e);
            Model.InjectMouseWheel(RoundToInteger(mouseEventPosition.X), RoundToInteger(mouseEventPosition.Y), e.Delta, 0);
            e.Handled = true;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            InjectMouseMove(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            InjectMouseMove(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            if (Model == null)
                return;
            var mouseEventPosition = GetMouseEventPosition(e);
            Model.InjectMouseLeave(RoundToInteger(mouseEventPosition.X), RoundToInteger(mouseEventPosition.Y));
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Focus comes first so the keyboard hooks are attached before the click reaches the
            // model. Capture makes moves and the button-up outside the control still arrive here.
            Focus();
            CaptureMouse();
            // Unlike moves, button positions are passed unrounded as a Point together with the
            // click count. The event is marked handled even when there is no model.
            if (Model != null)
            {
                var point = e.GetPosition(this);
                if (UsesDevicePixels)
                    point = (Point)TransformToDevice((Vector)e.GetPosition(this));
                switch (e.ChangedButton)
                {
                    case MouseButton.Left:
                        Model.InjectMouseLeftButtonDown(point, e.ClickCount);
                        break;
                    case MouseButton.Middle:
                        Model.InjectMouseMiddleButtonDown(point, e.ClickCount);
                        break;
                    case MouseButton.Right:
                        Model.InjectMouseRightButtonDown(point, e.ClickCount);
                        break;
                }
            }
            e.Handled = true;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // A move is sent before the button-up so that the model sees the final pointer
            // position first.
            ReleaseMouseCapture();
            InjectMouseMove(e);
            if (Model != null)
            {
                var point = e.GetPosition(this);
                if (UsesDevicePixels)
                    point = (Point)TransformToDevice((Vector)e.GetPosition(this));
                switch (e.ChangedButton)
                {
                    case MouseButton.Left:
                        Model.InjectMouseLeftButtonUp(point, e.ClickCount);
                        break;
                    case MouseButton.Middle:
                        Model.InjectMouseMiddleButtonUp(point, e.ClickCount);
                        break;
                    case MouseButton.Right:
                        Model.InjectMouseRightButtonUp(point, e.ClickCount);
                        break;
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// The dispatcher hooks exist only while focus is within the control, so key messages reach
        /// the model only then. Losing focus also closes any open tooltip. With no model, nothing
        /// is attached or removed.
        /// </summary>
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if (Model == null)
            {
                return;
            }
            if ((bool)e.NewValue)
            {
                Model.Focus();
                ComponentDispatcher.ThreadPreprocessMessage += ComponentDispatcherOnThreadPreprocessMessage;
                ComponentDispatcher.ThreadFilterMessage += ComponentDispatcherOnThreadFilterMessage;
            }
            else
            {
                Model.Unfocus();
                ComponentDispatcher.ThreadPreprocessMessage -= ComponentDispatcherOnThreadPreprocessMessage;
                ComponentDispatcher.ThreadFilterMessage -= ComponentDispatcherOnThreadFilterMessage;
                m_toolTip.IsOpen = false;
            }
        }

        /// <summary>
        /// Shared by mouse enter, move and up, so the model tracks the pointer whenever it crosses
        /// or moves over the control.
        /// </summary>
        private void InjectMouseMove(MouseEventArgs e)
        {
            if (Model == null)
                return;
            var mouseEventPosition = GetMouseEventPosition(e);
            Model.InjectMouseMove(RoundToInteger(mouseEventPosition.X), RoundToInteger(mouseEventPosition.Y));
        }

        /// <summary>
        /// Returns the position relative to this element, in device pixels when UsesDevicePixels is
        /// set.
        /// </summary>
        private Point GetMouseEventPosition(MouseEventArgs e)
        {
            var position = e.GetPosition(this);
            if (UsesDevicePixels)
                position = (Point)TransformToDevice((Vector)e.GetPosition(this));
            return position;
        }

        /// <summary>
        /// For WM_KEYDOWN, wParam holds the virtual-key code. Only Tab and the four arrows are
        /// intercepted. Setting handled keeps the dispatcher from processing those keys further, so
        /// WPF's own focus navigation does not act on them.
        /// </summary>
        private void ComponentDispatcherOnThreadFilterMessage(ref MSG msg, ref bool handled)
        {
            if (DisableKeyboardNavigation && Model != null)
            {
                const int wm_keydown = 0x0100;
                const int vk_tab = 0x9;
                const int vk_left = 0x25;
                const int vk_up = 0x26;
                const int vk_right = 0x27;
                const int vk_down = 0x28;
                if (msg.message == wm_keydown)
                {
                    var wParamI32 = msg.wParam.ToInt32();
                    switch (wParamI32)
                    {
                        case vk_tab:
                        case vk_left:
                        case vk_up:
                        case vk_right:
                        case vk_down:
                            Model.InjectKeyboardWindowsMessage(msg.message, wParamI32, msg.lParam);
                            handled = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Forwards every key-down, key-up and character message to the model without setting
        /// handled, so WPF still processes the same keys.
        /// </summary>
        private void ComponentDispatcherOnThreadPreprocessMessage(ref MSG msg, ref bool handled)
        {
            if (Model != null)
            {
                const int wm_keydown = 0x0100;
                const int wm_keyup = 0x0101;
                const int wm_char = 0x0102;
                if (msg.message == wm_keydown || msg.message == wm_keyup || msg.message == wm_char)
                    Model.InjectKeyboardWindowsMessage(msg.message, msg.wParam.ToInt32(), msg.lParam);
            }
        }

        /// <summary>
        /// The old model is unhooked first so its events stop invalidating or refocusing this
        /// control. Because Model already holds the new value here, the stop and restart while
        /// loaded pause and resume the new model, and resize it to the current size.
        /// </summary>
        private void OnModelChanged(WebBrowserModel oldModel, WebBrowserModel newModel)
        {
            if (oldModel != null)
            {
                oldModel.PropertyChanged -= Model_PropertyChanged;
                oldModel.BitmapUpdated -= ModelOnBitmapUpdated;
                oldModel.CursorChanged -= ModelOnCursorChanged;
                oldModel.NeedsFocus -= ModelOnNeedsFocus;
                oldModel.TooltipRequested -= ModelOnTooltipRequested;
            }
            if (newModel != null)
            {
                newModel.PropertyChanged += Model_PropertyChanged;
                newModel.BitmapUpdated += ModelOnBitmapUpdated;
                newModel.CursorChanged += ModelOnCursorChanged;
                newModel.NeedsFocus += ModelOnNeedsFocus;
                newModel.TooltipRequested += ModelOnTooltipRequested;
                if (InitializeModel)
                    newModel.Initialize(new WindowInteropHelper(Window.GetWindow(this)).Handle);
            }
            if (m_isLoaded)
            {
                StopRendering();
                StartRendering();
            }
        }

        /// <summary>
        /// Reacts only when UseModelSize is set and the model's pixel width or height changed;
        /// other property changes are ignored.
        /// </summary>
        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (UseModelSize && 
                (NotifyPropertyChangedUtility.HasChanged(e, WebBrowserModel.PixelWidthProperty) || 
                NotifyPropertyChangedUtility.HasChanged(e, WebBrowserModel.PixelHeightProperty)))
                ResizeWebView();
        }

        private void OnUsesDevicePixelsChanged(bool oldUsesDevicePixels, bool newUsesDevicePixels)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// Invalidation makes OnRender fetch the new bitmap from the model.
        /// </summary>
        private void ModelOnBitmapUpdated(object sender, EventArgs eventArgs)
        {
            InvalidateVisual();
        }

        private void ModelOnCursorChanged(object sender, GenericEventArgs<IntPtr> e)
        {
            // Passing false means the SafeFileHandle does not own the cursor handle, so disposing
            // or finalizing the wrapper will not close a handle the model supplied.
            Cursor = CursorInteropHelper.Create(new SafeFileHandle(e.Value, false));
        }
        
        private void ModelOnNeedsFocus(object sender, EventArgs eventArgs)
        {
            Focus();
        }

        /// <summary>
        /// The current tooltip is always closed first, so a null or empty text just hides it. Any
        /// other text gets a fresh tooltip that opens immediately and becomes the stored one.
        /// </summary>
        private void ModelOnTooltipRequested(object sender, GenericEventArgs<string> e)
        {
            m_toolTip.IsOpen = false;
            if (!string.IsNullOrEmpty(e.Value))
            {
                var toolTip = new ToolTip();
                toolTip.Content = e.Value;
                toolTip.IsEnabled = false;
                toolTip.IsOpen = true;
                ToolTip = m_toolTip = toolTip;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!m_isLoaded)
            {
                m_isLoaded = true;
                StartRendering();
            }
        }

        /// <summary>
        /// Pausing on unload and resuming on load lets the control be moved within the tree;
        /// m_isLoaded ensures each transition acts once.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (m_isLoaded)
            {
                m_isLoaded = false;
                StopRendering();
            }
        }

        /// <summary>
        /// Size flows in one of two directions. With UseModelSize, the model's pixel size becomes
        /// the control's Width and Height without device conversion. Otherwise the render size is
        /// sent to the model; for example, 300.4x200 at a 1.25 scale becomes 375.5x250, which is
        /// sent as 376x250.
        /// </summary>
        private void ResizeWebView()
        {
            if (Model == null)
                return;
            if (UseModelSize)
            {
                Height = Model.PixelHeight;
                Width = Model.PixelWidth;
            }
            else
            {
                var size = RenderSize;
                if (UsesDevicePixels)
                    size = (Size)TransformToDevice((Vector)RenderSize);
                Model.Resize(RoundToInteger(size.Width), RoundToInteger(size.Height));
            }
        }

        /// <summary>
        /// Adds 0.5 and truncates toward zero, so 2.5 gives 3 and 2.4 gives 2. For negative values,
        /// which can occur for captured mouse positions, -2.7 gives -2.
        /// </summary>
        private static int RoundToInteger(double value)
        {
            return (int)(value + 0.5);
        }

        private void StartRendering()
        {
            if (Model == null)
            {
                return;
            }
            // The model is resized before rendering resumes, so its first frame matches the
            // current size.
            ResizeWebView();
            Model.ResumeRendering();
            InvalidateVisual();
        }

        private void StopRendering()
        {
            if (Model == null)
            {
                return;
            }
            Model.PauseRendering();
            InvalidateVisual();
        }

        /// <summary>
        /// Maps the element's origin to device space, rounds it to whole device pixels and maps it
        /// back. At scale 1, an origin at device x 10.4 rounds to 10, giving a local offset of
        /// -0.4. Returns true only when the snapped offset moved beyond AreClose's tolerance.
        /// </summary>
        private bool UpdatePixelOffset()
        {
            var snappedOffset = new Point();
            if (UsesDevicePixels)
            {
                snappedOffset = TransformToDevice(snappedOffset);
                snappedOffset.X = Math.Round(snappedOffset.X);
                snappedOffset.Y = Math.Round(snappedOffset.Y);
                snappedOffset = TransformFromDevice(snappedOffset);
            }
            if (!AreClose(snappedOffset, m_pixelOffset))
            {
                m_pixelOffset = snappedOffset;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Subtracting the transformed origin removes translation and keeps only scale and
        /// rotation. For example, scale 1.5 with an offset of (10,10) maps (100,0) to (160,10),
        /// minus (10,10), giving (150,0).
        /// </summary>
        private Vector TransformToDevice(Vector vector)
        {
            return TransformToDevice((Point)vector) - TransformToDevice(new Point());
        }

        private Vector TransformFromDevice(Vector vector)
        {
            return TransformFromDevice((Point)vector) - TransformFromDevice(new Point());
        }

        /// <summary>
        /// Goes from local coordinates to the root visual, then applies the root's own transform
        /// and offset, then the composition target's device matrix. An element not connected to a
        /// presentation source gets its point back unchanged.
        /// </summary>
        private Point TransformToDevice(Point point)
        {
            var source = PresentationSource.FromVisual(this);
            var compositionTarget = source == null ? null : source.CompositionTarget;
            var visual = source == null ? null : source.RootVisual;
            if (compositionTarget == null || visual == null)
                return point;
            point = TransformToAncestor(visual).Transform(point);
            point = ApplyVisualTransform(point, visual, false);
            point = compositionTarget.TransformToDevice.Transform(point);
            return point;
        }

        /// <summary>
        /// Runs the steps of TransformToDevice in reverse order with inverse transforms, ending in
        /// this element's local coordinates.
        /// </summary>
        private Point TransformFromDevice(Point point)
        {
            var presentationSource = PresentationSource.FromVisual(this);
            var compositionTarget = presentationSource == null ? null : presentationSource.CompositionTarget;
            var visual = presentationSource == null ? null : presentationSource.RootVisual;
            if (compositionTarget == null || visual == null)
                return point;
            point = compositionTarget.TransformFromDevice.Transform(point);
            point = ApplyVisualTransform(point, visual, true);
            point = visual.TransformToDescendant(this).Transform(point);
            return point;
        }

        /// <summary>
        /// With inverse set, the root visual's matrix is inverted before use, so device-to-local
        /// conversion undoes exactly what TransformToDevice applied.
        /// </summary>
        private static Point ApplyVisualTransform(Point point, Visual v, bool inverse)
        {
            if (v == null)
                return point;
            var matrix = GetVisualTransform(v);
            if (inverse)
                matrix.Invert();
            return matrix.Transform(point);
        }

        /// <summary>
        /// Combines the visual's transform with its offset, translation applied last. Scale 2 with
        /// offset (5,0) maps (1,1) to (2,2) and then to (7,2).
        /// </summary>
        private static Matrix GetVisualTransform(Visual v)
        {
            if (v == null)
                return Matrix.Identity;
            var matrix = Matrix.Identity;
            var transform = VisualTreeHelper.GetTransform(v);
            if (transform != null)
            {
                var value = transform.Value;
                matrix = Matrix.Multiply(matrix, value);
            }
            var visualOffset = VisualTreeHelper.GetOffset(v);
            matrix.Translate(visualOffset.X, visualOffset.Y);
            return matrix;
        }

        private static bool AreClose(Point point1, Point point2)
        {
            return AreClose(point1.X, point2.X) && AreClose(point1.Y, point2.Y);
        }

        /// <summary>
        /// The exact-equality check comes first because equal infinities subtract to NaN. Otherwise
        /// values count as equal when their difference is strictly within plus or minus 1.53E-06.
        /// </summary>
        private static bool AreClose(double value1, double value2)
        {
            if (value1 == value2)
                return true;
            var difference = value1 - value2;
            return -1.53E-06 < difference && difference < 1.53E-06;
        }

        /// <summary>
        /// A layout pass elsewhere can shift this element by a fraction of a pixel. The control is
        /// redrawn only when that changes the snapped offset.
        /// </summary>
        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            if (!UpdatePixelOffset())
                return;
            InvalidateVisual();
        }
    }
}
