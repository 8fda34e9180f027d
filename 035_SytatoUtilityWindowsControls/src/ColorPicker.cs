using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Sytato.Utility;

namespace Sytato.Utility.Windows.Controls {

    /// <summary>
    /// SelectedColor is the source of truth, mirrored into the channel bytes, the hex text, the hue
    /// slider and the saturation/value area. The suppress flags stop each mirror from feeding its
    /// own update back.
    /// </summary>
    [TemplatePart(Name = c_colorDetailName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = c_colorMarkerName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = c_colorSliderName, Type = typeof(Slider))]
    [TemplatePart(Name = c_hexTextBoxName, Type = typeof(DependencyObject))]
    [TemplatePart(Name = c_defautColorListBoxName, Type = typeof(ListBox))]
    public class ColorPicker : Control {

        public ColorPicker() {

            m_colorMarkerRenderTransform = new TranslateTransform();
            m_suppressRGBUpdate = new Scoped<bool>(false);
            m_suppressColorUpdate = new Scoped<bool>(false);
            m_suppressColorIndicatorUpdate = new Scoped<bool>(false);
            m_suppressHexadecimalStringUpdate = new Scoped<bool>(false);

            m_eyeDropper = new EyeDropper();
            m_eyeDropper.ColorUnderMouse += EyeDropper_ColorUnderMouse;

            Unloaded += ColorPicker_Unloaded;
        }

        public static void AddSelectedColorChangedEventHandler(DependencyObject element, RoutedEventHandler handler) { ((IInputElement)element).AddHandler(SelectedColorChangedEvent, handler); }
        public static void RemoveSelectedColorChangedEventHandler(DependencyObject element, RoutedEventHandler handler) { ((IInputElement)element).RemoveHandler(SelectedColorChangedEvent, handler); }

        /// <summary>
        /// Gets or sets HSV WPF standard color value.
        /// </summary>
        public Color SelectedColor {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets WPF standard color value of color spectrum thumb on color slider.
        /// </summary>
        public Color ColorSliderColor {
            get { return (Color)GetValue(ColorSliderColorProperty); }
            set { SetValue(ColorSliderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets hexadecimal string of selected color.
        /// </summary>
        public string HexadecimalString {
            get { return (string)GetValue(HexadecimalStringProperty); }
            set { SetValue(HexadecimalStringProperty, value); }
        }

        /// <summary>
        /// Gets or sets hexadecimal A value of selected color.
        /// </summary>
        public byte A {
            get { return (byte)GetValue(AProperty); }
            set { SetValue(AProperty, value); }
        }

        /// <summary>
        /// Gets or sets hexadecimal R value of selected color.
        /// </summary>
        public byte R {
            get { return (byte)GetValue(RProperty); }
            set { SetValue(RProperty, value); }
        }

        /// <summary>
        /// Gets or sets hexadecimal G value of selected color.
        /// </summary>
        public byte G {
            get { return (byte)GetValue(GProperty); }
            set { SetValue(GProperty, value); }
        }

        /// <summary>
        /// Gets or sets hexadecimal B value of selected color.
        /// </summary>
        public byte B {
            get { return (byte)GetValue(BProperty); }
            set { SetValue(BProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether Alpha channel value of selected color is allowed to change.
        /// </summary>
        public bool AllowAlpha {
            get { return (bool)GetValue(AllowAlphaProperty); }
            set { SetValue(AllowAlphaProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether eye dropper feature is enabled.
        /// </summary>
        public bool IsEyeDropperEnabled {
            get { return (bool)GetValue(IsEyeDropperEnabledProperty); }
            set { SetValue(IsEyeDropperEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether eye dropper button is enabled.
        /// </summary>
        public bool IsEyeDropperButtonEnabled {
            get { return (bool)GetValue(IsEyeDropperButtonEnabledProperty); }
            set { SetValue(IsEyeDropperButtonEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets cursor for eye dropper.
        /// </summary>
        public Cursor EyeDropperCursor {
            get { return (Cursor)GetValue(EyeDropperCursorProperty); }
            set { SetValue(EyeDropperCursorProperty, value); }
        }

        /// <summary>
        /// Gets or sets element to be ignored by eye dropper when eye dropped.
        /// </summary>
        public UIElement ElementForEyeDropperToIgnore {
            get { return (UIElement)GetValue(ElementForEyeDropperToIgnoreProperty); }
            set { SetValue(ElementForEyeDropperToIgnoreProperty, value); }
        }

        /// <summary>
        /// Gets or sets elements to be ignored by eye dropper when eye dropped.
        /// </summary>
        public Collection<UIElement> ElementsForEyeDropperToIgnore {
            get { return (Collection<UIElement>)GetValue(ElementsForEyeDropperToIgnoreProperty); }
            set { SetValue(ElementsForEyeDropperToIgnoreProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether eye dropper button is disabled after setting a new color.
        /// </summary>
        public bool ShouldDisableEyeDropperButtonOnColorSet {
            get { return (bool)GetValue(ShouldDisableEyeDropperButtonOnColorSetProperty); }
            set { SetValue(ShouldDisableEyeDropperButtonOnColorSetProperty, value); }
        }

        /// <summary>
        /// Gets the color being previewed (i.e. the color that will be set upon mouse left button down.
        /// </summary>
        public Color PreviewColor {
            get { return (Color)GetValue(PreviewColorProperty); }
            private set { SetValue(PreviewColorPropertyKey, value); }
        }

        /// <summary>
        /// Sets the selected color.
        /// </summary>
        /// <param name="color"> New value for the selected color. </param>
        public void SetSelectedColor(Color color) {
            // The event is raised only for an enabled control and an actual change; setting the
            // same color is silent.
            if (IsEnabled && SelectedColor != color) {
                SelectedColor = color;
                RaiseEvent(new RoutedEventArgs(SelectedColorChangedEvent, this));
            }

            // Runs even when the color did not change or the control is disabled.
            if (ShouldDisableEyeDropperButtonOnColorSet) { IsEyeDropperButtonEnabled = false; }
        }

        /// <summary>
        /// Verify input meets rgba text box input criteria (2 digits and value <= 255). 
        /// </summary>
        public void VerifyRgbaValue(TextCompositionEventArgs e) {
            // Checks the text as it would read after the input: typing "6" after "25" gives "256",
            // which does not fit a byte, so the input is blocked.
            string str = GetTextFromTextCompositionEventArgs(e);
            // Input from anything other than a TextBox is not filtered.
            if (str != null) {
                byte result = 0;
                e.Handled = !Byte.TryParse(str, out result);
            }
        }

        public override void OnApplyTemplate() {

            base.OnApplyTemplate();

            // Every part is optional; each feature is hooked up only when its part is found.
            m_colorDetail = GetTemplateChild(c_colorDetailName) as FrameworkElement;
            m_colorMarker = GetTemplateChild(c_colorMarkerName) as FrameworkElement;
            m_colorSlider = GetTemplateChild(c_colorSliderName) as Slider;
            m_hexStringTextBox = GetTemplateChild(c_hexTextBoxName) as TextBox;
            m_defaultColorListBox = GetTemplateChild(c_defautColorListBoxName) as ListBox;

            if (m_colorDetail != null) {
                m_colorDetail.MouseLeftButtonDown += ColorDetail_MouseLeftButtonDown;
                m_colorDetail.PreviewMouseMove += ColorDetail_PreviewMouseMove;
                m_colorDetail.SizeChanged += ColorDetail_SizeChanged;
            }

            if (m_colorMarker != null) {
                // The same transform object is reused across templates, so the marker keeps its
                // position when the template changes.
                m_colorMarker.RenderTransform = m_colorMarkerRenderTransform;
            }

            if (m_colorSlider != null) {
                m_colorSlider.ValueChanged += ColorSlider_ValueChanged;
                SetColorSliderForegroundBrush();
            }

            if (m_hexStringTextBox != null) {
                m_hexStringTextBox.PreviewTextInput += HexStringTextBox_PreviewTextInput;
                m_hexStringTextBox.PreviewLostKeyboardFocus += HexStringTextBox_PreviewLostKeyboardFocus;
            }

            if (m_defaultColorListBox != null) {
                m_defaultColorListBox.SelectionChanged += DefaultColorListBox_SelectionChanged;
            }
        }

        protected override void OnTemplateChanged(ControlTemplate oldTemplate, ControlTemplate newTemplate) {
            // Handlers are removed from the old parts so elements of a discarded template stop
            // calling into this control.
            if (oldTemplate != null) {
                if (m_colorDetail != null) {
                    m_colorDetail.MouseLeftButtonDown -= ColorDetail_MouseLeftButtonDown;
                    m_colorDetail.PreviewMouseMove -= ColorDetail_PreviewMouseMove;
                    m_colorDetail.SizeChanged -= ColorDetail_SizeChanged;
                }

                if (m_colorSlider != null) {
                    m_colorSlider.ValueChanged -= ColorSlider_ValueChanged;
                }

                if (m_hexStringTextBox != null) {
                    m_hexStringTextBox.PreviewTextInput -= HexStringTextBox_PreviewTextInput;
                    m_hexStringTextBox.PreviewLostKeyboardFocus -= HexStringTextBox_PreviewLostKeyboardFocus;
                }

                if (m_defaultColorListBox != null) {
                    m_defaultColorListBox.SelectionChanged -= DefaultColorListBox_SelectionChanged;
                }

                m_colorDetail = null;
                m_colorMarker = null;
                m_colorSlider = null;
                m_hexStringTextBox = null;
                m_defaultColorListBox = null;
            }

            base.OnTemplateChanged(oldTemplate, newTemplate);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);

            if (e.Property == IsVisibleProperty) { IsVisible_PropertyChanged(); }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
            base.OnMouseLeftButtonDown(e);

            // Reached through the capture taken in ShowEyeDropper; the click commits the previewed
            // color as the selection.
            if (ShouldEyeDropperBeShowing()) { SetSelectedColor(PreviewColor); }
        }

        static ColorPicker() {

            SelectedColorChangedEvent = EventManager.RegisterRoutedEvent("SelectedColorChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ColorPicker));

            // Text that StringUtility.IsNullOrEmpty accepts converts back to 0. Other text goes to
            // Byte.Parse, which throws for non-numbers and for values above 255.
            ByteToStringConverter = TypedValueConverter.Create<byte, string>(b => b.ToString(), str => StringUtility.IsNullOrEmpty(str) ? (byte)0 : Byte.Parse(str));

            TextCompositionEventArgsConverter = TypedValueConverter.Create<TextCompositionEventArgs, TextCompositionEventArgs>(args => args);

            ColorFromStringConverter = TypedValueConverter.Create<string, Color>(str => {
                Color color;
                // Unparseable text converts to Transparent.
                return TryParseColor(str, out color) ? color : Colors.Transparent;
            });

            // The defaults agree with each other: a black selection, "#000000" hex, A=255 and
            // R=G=B=0.
            SelectedColorProperty = DependencyPropertyUtility<ColorPicker>.Register<Color>(x => x.SelectedColor, Colors.Black, x => x.SelectedColor_PropertyChanged);
            ColorSliderColorProperty = DependencyPropertyUtility<ColorPicker>.Register<Color>(x => x.ColorSliderColor, Colors.Red);
            HexadecimalStringProperty = DependencyPropertyUtility<ColorPicker>.Register<string>(x => x.HexadecimalString, "#000000", x => x.HexadecimalString_PropertyChanged);
            AProperty = DependencyPropertyUtility<ColorPicker>.Register<byte>(x => x.A, (byte)255, x => x.A_PropertyChanged);
            RProperty = DependencyPropertyUtility<ColorPicker>.Register<byte>(x => x.R, (byte)0, x => x.R_PropertyChanged);
            GProperty = DependencyPropertyUtility<ColorPicker>.Register<byte>(x => x.G, (byte)0, x => x.G_PropertyChanged);
            BProperty = DependencyPropertyUtility<ColorPicker>.Register<byte>(x => x.B, (byte)0, x => x.B_PropertyChanged);
            AllowAlphaProperty = DependencyPropertyUtility<ColorPicker>.Register<bool>(x => x.AllowAlpha, true, x => x.AllowAlpha_PropertyChanged);
            IsEyeDropperEnabledProperty = DependencyPropertyUtility<ColorPicker>.Register<bool>(x => x.IsEyeDropperEnabled, false, x => x.IsEyeDropperEnabled_PropertyChanged);
            IsEyeDropperButtonEnabledProperty = DependencyPropertyUtility<ColorPicker>.Register<bool>(x => x.IsEyeDropperButtonEnabled, false);
            EyeDropperCursorProperty = DependencyPropertyUtility<ColorPicker>.Register<Cursor>(x => x.EyeDropperCursor, Cursors.Pen);
            ElementForEyeDropperToIgnoreProperty = DependencyPropertyUtility<ColorPicker>.Register<UIElement>(x => x.ElementForEyeDropperToIgnore, (UIElement)null);
            ElementsForEyeDropperToIgnoreProperty = DependencyPropertyUtility<ColorPicker>.Register<Collection<UIElement>>(x => x.ElementsForEyeDropperToIgnore, (Collection<UIElement>)null);
            ShouldDisableEyeDropperButtonOnColorSetProperty = DependencyPropertyUtility<ColorPicker>.Register<bool>(x => x.ShouldDisableEyeDropperButtonOnColorSet, true);
            PreviewColorPropertyKey = DependencyPropertyUtility<ColorPicker>.RegisterReadOnly<Color>(x => x.PreviewColor, Colors.Black);
            PreviewColorProperty = PreviewColorPropertyKey.DependencyProperty;

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPicker), new FrameworkPropertyMetadata(typeof(ColorPicker)));
        }

        /// <summary>
        /// When color changes, update all dependency properties to reflect changes.
        /// Additionally, send color to eye dropper for previewing.
        /// </summary>
        private void SelectedColor_PropertyChanged(Color oldColor, Color newColor) {

            // While this flag is held, HexadecimalString_PropertyChanged ignores the hex text
            // written below and UpdateColor ignores the slider change, so the new color is not fed
            // back in as a fresh selection.
            using (m_suppressColorUpdate.SetValue(true)) {

                // m_color must hold the whole new color before A, R, G and B are assigned. Each
                // channel's change handler copies its byte into m_color and calls
                // SetSelectedColor, which then sees an equal color and does nothing. Assigning the
                // channels first would push a half-updated color back.
                m_color = newColor;
                HsvColorConverter.ConvertColorToHsv(m_color, out m_colorHue, out m_colorSaturation, out m_colorValue);

                if (!m_suppressRGBUpdate.Value) {
                    A = m_color.A;
                    R = m_color.R;
                    G = m_color.G;
                    B = m_color.B;
                }

                if (!m_suppressHexadecimalStringUpdate.Value) {
                    HexadecimalString = GetHexadecimalStringFromColor(m_color);
                }

                // Skipped when the change came from dragging the marker or moving the slider, so
                // those keep the exact position the user set instead of one recomputed from the
                // byte color.
                if (!m_suppressColorIndicatorUpdate.Value) {
                    if (m_colorSlider != null) { m_colorSlider.Value = m_colorHue; }
                    if (m_colorDetail != null) { UpdateColorMarkerRenderTransform(); }
                }

                PreviewColor = SelectedColor;
            }
        }

        /// <summary>
        /// When hex string changes, parse it and if color successfully parsed,
        /// set as the new selected color.
        /// </summary>
        private void HexadecimalString_PropertyChanged(string oldString, string newString) {

            // Ignores text this control wrote itself, from SelectedColor_PropertyChanged or
            // SetPreviewColor, so a previewed color never becomes the selection this way.
            if (!m_suppressColorUpdate.Value) {

                // Stops SelectedColor_PropertyChanged from rewriting the text being typed;
                // "#abcdef" would otherwise be replaced by "#ABCDEF".
                using (m_suppressHexadecimalStringUpdate.SetValue(true)) {

                    Color color;
                    // Text that does not parse leaves the selection unchanged.
                    if (TryParseColor(newString, out color)) {
                        SetSelectedColor(color);
                    }
                }
            }
        }

        /// <summary>
        /// When alpha value changes, update color with new value.
        /// </summary>
        private void A_PropertyChanged(byte oldA, byte newA) {
            // Stops SelectedColor_PropertyChanged from writing A, R, G and B back while one of
            // them is being edited.
            using (m_suppressRGBUpdate.SetValue(true)) {
                m_color.A = newA;
                SetSelectedColor(m_color);
            }
        }

        /// <summary>
        /// When red value changes, update color with new value.
        /// </summary>
        private void R_PropertyChanged(byte oldR, byte newR) {
            using (m_suppressRGBUpdate.SetValue(true)) {
                m_color.R = newR;
                SetSelectedColor(m_color);
            }
        }

        /// <summary>
        /// When green value changes, update color with new value.
        /// </summary>
        private void G_PropertyChanged(byte oldG, byte newG) {
            using (m_suppressRGBUpdate.SetValue(true)) {
                m_color.G = newG;
                SetSelectedColor(m_color);
            }
        }

        /// <summary>
        /// When blue value changes, update color with new value.
        /// </summary>
        private void B_PropertyChanged(byte oldB, byte newB) {
            using (m_suppressRGBUpdate.SetValue(true)) {
                m_color.B = newB;
                SetSelectedColor(m_color);
            }
        }

        /// <summary>
        /// If alpha value should not be changed, set it to 255.
        /// </summary>
        private void AllowAlpha_PropertyChanged(bool oldAllowed, bool newAllowed) {
            // Forcing 255 goes through A_PropertyChanged, which makes the selected color opaque.
            if (!newAllowed) { A = 255; }
        }

        private void ColorDetail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            UpdateColorMarkerPosition(e.GetPosition(m_colorDetail));
            // Marks the click handled so handlers further up that skip handled events do not act
            // on it.
            e.Handled = true;
        }

        private void ColorDetail_PreviewMouseMove(object sender, MouseEventArgs e) {
            // The marker moves only while the left button is held.
            if (e.LeftButton == MouseButtonState.Pressed) {
                UpdateColorMarkerPosition(e.GetPosition(m_colorDetail));
                Mouse.Synchronize();
            }
        }

        /// <summary>
        /// When color slider size changes, update color with new value.
        /// </summary>
        private void ColorDetail_SizeChanged(object sender, SizeChangedEventArgs e) {

            // After a resize, the marker is scaled to keep its relative position; a width change
            // from 200 to 400 doubles X. On first layout the previous size is zero, so the marker
            // is placed from the stored saturation and value instead, and the slider is synced to
            // the hue.
            if (e.PreviousSize != Size.Empty && e.PreviousSize.Width != 0 && e.PreviousSize.Height != 0) {

                double xRatio = e.NewSize.Width / e.PreviousSize.Width;
                double yRatio = e.NewSize.Height / e.PreviousSize.Height;

                m_colorMarkerRenderTransform.X *= xRatio;
                m_colorMarkerRenderTransform.Y *= yRatio;

            } else {

                UpdateColorMarkerRenderTransform();
                if (m_colorSlider != null) { m_colorSlider.Value = m_colorHue; }
            }
        }

        /// <summary>
        /// Update the textbox with the hexadecimal code of the color at the mouse point.
        /// Also, update other color indicator UI elements.
        /// </summary>
        private void ColorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {

            using (m_suppressColorIndicatorUpdate.SetValue(true)) {

                UpdateColor();
                // The thumb shows the pure hue at full saturation and value. This line runs even
                // when UpdateColor is suppressed.
                ColorSliderColor = HsvColorConverter.ConvertHsvToColor(m_colorHue, 1, 1);
            }
        }

        /// <summary>
        /// Verify input can be parsed to color. If not, rejected.
        /// </summary>
        private static void HexStringTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            string str = GetTextFromTextCompositionEventArgs(e);
            if (str != null) {
                Color color;
                // Partial input is padded with '0' to the length of "#RRGGBB", so "#1" is checked
                // as "#100000". The second try accepts text typed without "#". Text of seven or
                // more characters is checked unpadded.
                e.Handled = !TryParseColor(str.PadRight(7, '0'), out color) && !TryParseColor(str.Insert(0, "#").PadRight(7, '0'), out color);
            }
        }

        /// <summary>
        /// When focus is lost, force re-evaluation of hex color value.
        /// If value is not parsed as hex successfully, revert to last parsable value.
        /// </summary>
        private void HexStringTextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {

            TextBox textBox = e.OriginalSource as TextBox;
            if (textBox != null) {

                // A missing "#" is added. The text is then rewritten in "#RRGGBB" form, or
                // reverted to the selected color if it does not parse.
                string strColor = textBox.Text.StartsWith("#") ? textBox.Text : textBox.Text.Insert(0, "#");

                Color color;
                textBox.Text = TryParseColor(strColor, out color) ? GetHexadecimalStringFromColor(color) : GetHexadecimalStringFromColor(SelectedColor);
            }
        }

        /// <summary>
        /// Update selected color when defaut color list selected item changes.
        /// </summary>
        private void DefaultColorListBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {

            Color color;
            // Items are cast to string, so the list must hold color strings. Clearing the
            // selection lets the same preset be picked again; the null check stops the
            // SelectionChanged event that clearing raises.
            if (m_defaultColorListBox.SelectedItem != null && TryParseColor((string)m_defaultColorListBox.SelectedItem, out color)) {
                SetSelectedColor(color);
                m_defaultColorListBox.SelectedItem = null;
            }
        }

        /// <summary>
        /// If element is made visible, and eye dropper is enabled, enable it.
        /// </summary>
        private void IsVisible_PropertyChanged() {
            // The eye dropper runs only while the control is both visible and enabled; hiding the
            // control also releases capture.
            if (IsVisible && IsEyeDropperEnabled) { m_eyeDropper.Enable(); }
            else if (!IsVisible && IsEyeDropperEnabled) {
                m_eyeDropper.Disable();
                HideEyeDropper();
            }
        }

        /// <summary>
        /// If eye dropper is enabled or disabled, enable or disable eyedropper.
        /// </summary>
        private void IsEyeDropperEnabled_PropertyChanged(bool oldValue, bool newValue) {

            // Turning the eye dropper off also releases capture and restores the cursor.
            if (oldValue) {
                m_eyeDropper.Disable();
                HideEyeDropper();
            }

            // It starts only while the control is visible; otherwise IsVisible_PropertyChanged
            // starts it when the control is shown.
            if (newValue && IsVisible) { m_eyeDropper.Enable(); }
        }

        /// <summary>
        /// Handles eye dropper colors.
        /// If cursor is not over the element specified to be ignored by
        /// eye dropper and this element is the currently visible element,
        /// update the color preview box and cursor based on color.
        /// Otherwise, restore the cursor and preview box to selected color.
        /// </summary>
        private void EyeDropper_ColorUnderMouse(object sender, GenericEventArgs<Color32> e) {

            if (ShouldEyeDropperBeShowing()) {

                // Capture is taken only once. While it is held, left clicks reach this control,
                // where OnMouseLeftButtonDown commits PreviewColor.
                if (!IsMouseCaptured) { ShowEyeDropper(); }
                SetPreviewColor(e.Value.ToColor());

            } else if (IsMouseCaptured) { HideEyeDropper(); }
        }

        private void ShowEyeDropper() {

            Mouse.Capture(this);
            Mouse.OverrideCursor = EyeDropperCursor;
        }

        private void HideEyeDropper() {

            // Restores the preview and hex text to the committed color before releasing capture
            // and the cursor override.
            SetPreviewColor(SelectedColor);
            Mouse.Capture(null);
            Mouse.OverrideCursor = null;
        }

        private bool ShouldEyeDropperBeShowing() {

            bool isCursorOverElementForEyeDropperToIgnore = false;

            if (ElementsForEyeDropperToIgnore != null) {

                foreach (UIElement element in ElementsForEyeDropperToIgnore) {

                    // Hidden elements never block the eye dropper.
                    isCursorOverElementForEyeDropperToIgnore = element.IsVisible && MouseUtility.IsCursorOver(element);

                    if (isCursorOverElementForEyeDropperToIgnore) { break; }
                }

            } else {

                // With no ignore list, the picker itself is the ignored region, so hovering over
                // it does not eyedrop. Once a list is set, only the listed elements are ignored,
                // and the picker is not, unless it is listed.
                isCursorOverElementForEyeDropperToIgnore = MouseUtility.IsCursorOver(this);
            }

            return (IsVisible && IsEyeDropperEnabled && !isCursorOverElementForEyeDropperToIgnore);
        }

        private void SetPreviewColor(Color color) {

            PreviewColor = color;

            // The hex text shows the previewed color; the flag keeps
            // HexadecimalString_PropertyChanged from committing it as the selected color.
            using (m_suppressColorUpdate.SetValue(true)) {
                HexadecimalString = GetHexadecimalStringFromColor(color);
            }
        }

        /// <summary>
        /// Update mouse cursor position and update the color.
        /// </summary>
        private void UpdateColorMarkerPosition(Point point) {

            // The marker and slider already show the new position, so
            // SelectedColor_PropertyChanged must not move them.
            using (m_suppressColorIndicatorUpdate.SetValue(true)) {

                // Clamped to the detail area, so saturation and value stay within 0 to 1. With a
                // width of 200, x=250 becomes 200, which is full saturation.
                point.X = Math.Min(m_colorDetail.ActualWidth, Math.Max(0, point.X));
                point.Y = Math.Min(m_colorDetail.ActualHeight, Math.Max(0, point.Y));

                m_colorMarkerRenderTransform.X = point.X;
                m_colorMarkerRenderTransform.Y = point.Y;

                UpdateColor();
            }
        }

        /// <summary>
        /// If color updating is currently supressed, do nothing.
        /// Otherwise, get the color values from the color slider and mouse position.
        /// Then update the selected color with the new values.
        /// </summary>
        private void UpdateColor() {

            if (!m_suppressColorUpdate.Value) {
                UpdateColorHueSaturationValue();
                UpdateSelectedColor();
            }
        }

        /// <summary>
        /// Update hue value from color slider. Update saturation and value values from mouse position.
        /// </summary>
        private void UpdateColorHueSaturationValue() {
            m_colorHue = m_colorSlider.Value;
            // Saturation runs left to right, and value falls from 1 to 0 top to bottom. In a
            // 200×100 area, a marker at (50,25) gives S=0.25 and V=0.75. This needs both the
            // slider and the detail part.
            m_colorSaturation = m_colorMarkerRenderTransform.X / m_colorDetail.ActualWidth;
            m_colorValue = 1 - m_colorMarkerRenderTransform.Y / m_colorDetail.ActualHeight;
        }

        /// <summary>
        /// Convert the new hue, saturation, and value to a color value
        /// and apply to rest of UI for consistency.
        /// </summary>
        private void UpdateSelectedColor() {
            m_color = HsvColorConverter.ConvertHsvToColor(m_colorHue, m_colorSaturation, m_colorValue);
            // HSV carries no alpha, so the current A is kept.
            m_color.A = A;
            SetSelectedColor(m_color);
        }

        /// <summary>
        /// Update the color detail marker with the updated saturation and value.
        /// </summary>
        private void UpdateColorMarkerRenderTransform() {
            // Inverse of UpdateColorHueSaturationValue: S=0.25 and V=0.75 in a 200×100 area place
            // the marker at (50,25).
            m_colorMarkerRenderTransform.X = m_colorSaturation * m_colorDetail.ActualWidth;
            m_colorMarkerRenderTransform.Y = (1 - m_colorValue) * m_colorDetail.ActualHeight;
        }

        /// <summary>
        /// Set the code for the spectrum colors of the slider.
        /// </summary>
        private void SetColorSliderForegroundBrush() {

            LinearGradientBrush brush = new LinearGradientBrush {
                StartPoint = new Point(0.5, 0),
                EndPoint = new Point(0.5, 1),
                ColorInterpolationMode = ColorInterpolationMode.SRgbLinearInterpolation
            };

            for (int i = 0; i < c_spectrumStopCount; i++) {
                // Stop i has hue i × 12° (360/30) at offset (29 − i)/30. Hue 0 therefore sits at
                // about 0.967, and hue 348 sits at the top, offset 0.
                brush.GradientStops.Add(new GradientStop(HsvColorConverter.ConvertHsvToColor(i * 360.0 / (c_spectrumStopCount), 1, 1), (c_spectrumStopCount - i - 1) * (1.0 / c_spectrumStopCount)));
            }

            m_colorSlider.Foreground = brush;
        }

        private static string GetHexadecimalStringFromColor(Color color) {
            // For an sRGB color, ToString gives "#AARRGGBB", and removing the two characters after
            // "#" drops alpha: half-transparent red "#80FF0000" becomes "#FF0000". Parsing
            // six-digit text gives A=255, so a hex edit makes the color opaque.
            return color.ToString().Remove(1, 2);
        }

        private static string GetTextFromTextCompositionEventArgs(TextCompositionEventArgs e) {

            TextBox textBox = e.OriginalSource as TextBox;

            if (textBox != null) {

                // Predicts the text after input. A selection is replaced by the typed text;
                // otherwise the text is inserted at the caret. For "#12" with the caret at the end
                // and "3" typed, this gives "#123".
                return (textBox.SelectionLength != 0) ?
                    textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength).Insert(textBox.SelectionStart, e.Text) :
                    textBox.Text.Insert(textBox.CaretIndex, e.Text);
            }

            return null;
        }

        private static bool TryParseColor(string colorString, out Color color) {

            // On failure the result is Transparent and false. Anything ColorConverter accepts is
            // taken, named colors included.
            color = Colors.Transparent;
            bool isSuccess = false;

            try {

                object resultColor = ColorConverter.ConvertFromString(colorString);

                if (resultColor != null) {
                    color = (Color)resultColor;
                    isSuccess = true;
                }
            } catch (FormatException) {
                // Colors does not contain this color code
            } catch (NotSupportedException) {
                // Either 31 bit ARBG values are being used or color is an RGB value and the method was unable to obtain the 32 bit ARGB equivalent
            }

            return isSuccess;
        }

        private void ColorPicker_Unloaded(object sender, RoutedEventArgs e) { IsEyeDropperButtonEnabled = false; }

        private const int c_spectrumStopCount = 30;
        private const int c_maxColorStringLengthNoAlpha = 7;

        private const string c_colorDetailName = "PART_ColorDetail";
        private const string c_colorMarkerName = "PART_ColorMarker";
        private const string c_colorSliderName = "PART_ColorSlider";
        private const string c_hexTextBoxName = "PART_HexTextBox";
        private const string c_defautColorListBoxName = "PART_DefaultColorListBox";

        public static readonly RoutedEvent SelectedColorChangedEvent;
        public static readonly IValueConverter ByteToStringConverter;
        public static readonly IValueConverter TextCompositionEventArgsConverter;
        public static readonly IValueConverter ColorFromStringConverter;
        public static readonly DependencyProperty SelectedColorProperty;
        public static readonly DependencyProperty ColorSliderColorProperty;
        public static readonly DependencyProperty HexadecimalStringProperty;
        public static readonly DependencyProperty AProperty;
        public static readonly DependencyProperty RProperty;
        public static readonly DependencyProperty GProperty;
        public static readonly DependencyProperty BProperty;
        public static readonly DependencyProperty AllowAlphaProperty;
        public static readonly DependencyProperty IsEyeDropperEnabledProperty;
        public static readonly DependencyProperty IsEyeDropperButtonEnabledProperty;
        public static readonly DependencyProperty EyeDropperCursorProperty;
        public static readonly DependencyProperty ElementForEyeDropperToIgnoreProperty;
        public static readonly DependencyProperty ElementsForEyeDropperToIgnoreProperty;
        public static readonly DependencyProperty ShouldDisableEyeDropperButtonOnColorSetProperty;

        private static readonly DependencyPropertyKey PreviewColorPropertyKey;
        public static readonly DependencyProperty PreviewColorProperty;

        private readonly Scoped<bool> m_suppressRGBUpdate;
        private readonly Scoped<bool> m_suppressColorIndicatorUpdate;
        private readonly Scoped<bool> m_suppressHexadecimalStringUpdate;
        private readonly Scoped<bool> m_suppressColorUpdate;

        private readonly TranslateTransform m_colorMarkerRenderTransform;

        private readonly EyeDropper m_eyeDropper;
        private FrameworkElement m_colorDetail;
        private FrameworkElement m_colorMarker;
        private Slider m_colorSlider;
        private TextBox m_hexStringTextBox;
        private ListBox m_defaultColorListBox;

        private Color m_color;
        private double m_colorHue;
        private double m_colorSaturation;
        private double m_colorValue;
    }
}
