using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// Slider that lets you choose from a collection of items instead of just a range of numbers. Wraps a Slider,
    /// but hides the Minimum, Value, and Maximum properties (while leaving them functional internally).
    /// </summary>
    [TemplatePart(Name = "PART_Slider", Type = typeof(Slider))]
    public sealed class IndexedSlider : Control
    {
        #region Styled Properties

        public static readonly DependencyProperty TicksProperty = DependencyPropertyUtility.Register<IEnumerable, IndexedSlider>(
            "Ticks", (IEnumerable)null, x => x.TicksPropertyChanged);

        /// <summary>
        /// CurrentTick is matched against Ticks by Equals, so it must be an element of Ticks (or
        /// equal to one) to get an index.
        /// </summary>
        public static readonly DependencyProperty CurrentTickProperty = DependencyPropertyUtility.Register<object, IndexedSlider>(
            "CurrentTick", null, x => x.CurrentTickPropertyChanged);

        public static readonly DependencyProperty DefaultTickProperty = DependencyPropertyUtility.Register<object, IndexedSlider>(
            "DefaultTick", null, x => x.DefaultTickPropertyChanged);

        /// <summary>
        /// This is one less than the number of ticks, so it is the highest valid CurrentTickIndex.
        /// </summary>
        private static readonly DependencyPropertyKey MaxTickIndexPropertyKey = DependencyPropertyUtility.RegisterReadOnly<int, IndexedSlider>(
            "MaxTickIndex", 0);
        public static readonly DependencyProperty MaxTickIndexProperty = MaxTickIndexPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey DefaultTickIndexPropertyKey = DependencyPropertyUtility.RegisterReadOnly<int, IndexedSlider>(
            "DefaultTickIndex", -1);
        public static readonly DependencyProperty DefaultTickIndexProperty = DefaultTickIndexPropertyKey.DependencyProperty;

        public static readonly DependencyProperty CurrentTickIndexProperty = DependencyPropertyUtility.Register<int, IndexedSlider>(
            "CurrentTickIndex", -1, x => x.CurrentTickIndexPropertyChanged);

        public static readonly DependencyProperty DecreaseRepeatButtonStyleProperty = DependencyPropertyUtility.Register<Style, IndexedSlider>(
            "DecreaseRepeatButtonStyle", (Style)null);

        public static readonly DependencyProperty IncreaseRepeatButtonStyleProperty = DependencyPropertyUtility.Register<Style, IndexedSlider>(
            "IncreaseRepeatButtonStyle", (Style)null);

        #endregion

        #region Constructors
        static IndexedSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IndexedSlider), new FrameworkPropertyMetadata(typeof(IndexedSlider)));
        }

        #endregion

        #region Properties

        public IEnumerable Ticks
        {
            get { return (IEnumerable)GetValue(TicksProperty); }
            set { SetValue(TicksProperty, value); }
        }

        public object CurrentTick
        {
            get { return GetValue(CurrentTickProperty); }
            set { SetValue(CurrentTickProperty, value); }
        }

        public object DefaultTick
        {
            get { return GetValue(DefaultTickProperty); }
            set { SetValue(DefaultTickProperty, value); }
        }

        public int MaxTickIndex
        {
            get { return (int)GetValue(MaxTickIndexProperty); }
            private set { SetValue(MaxTickIndexPropertyKey, value); }
        }

        public int DefaultTickIndex
        {
            get { return (int)GetValue(DefaultTickIndexProperty); }
            private set { SetValue(DefaultTickIndexPropertyKey, value); }
        }

        public int CurrentTickIndex
        {
            get { return (int)GetValue(CurrentTickIndexProperty); }
            set { SetValue(CurrentTickIndexProperty, value); }
        }

        public Style DecreaseRepeatButtonStyle
        {
            get { return (Style)GetValue(DecreaseRepeatButtonStyleProperty); }
            set { SetValue(DecreaseRepeatButtonStyleProperty, value); }
        }

        public Style IncreaseRepeatButtonStyle
        {
            get { return (Style)GetValue(IncreaseRepeatButtonStyleProperty); }
            set { SetValue(IncreaseRepeatButtonStyleProperty, value); }
        }

        /// <summary>
        /// The behavior of hitting a large increment.
        /// </summary>
        /// <value>The increase large behavior.</value>
        public Behavior IncreaseLargeBehavior
        {
            // A new Behavior is built on every read; it is bound to this instance's methods.
            get { return new Behavior(IncreaseLarge, CanIncreaseLarge); }
        }

        /// <summary>
        /// Function determining if large increment can be pressed, which is true when we are not at the maximum.
        /// </summary>
        public bool CanIncreaseLarge()
        {
            // m_slider is null until the template is applied, so large steps are disabled before
            // then. The comparison is exact equality on doubles.
            return m_slider != null && m_slider.Value != m_slider.Maximum;
        }

        /// <summary>
        /// Increments the slider by the large increment, if possible.
        /// </summary>
        public void IncreaseLarge()
        {
            if (CanIncreaseLarge())
            {
                // Slider coerces Value into Minimum..Maximum, so a LargeChange that overshoots
                // lands on the end.
                m_slider.Value += m_slider.LargeChange;
            }
        }

        /// <summary>
        /// The behavior of hitting a large decrement.
        /// </summary>
        /// <value>The decrease large behavior.</value>
        public Behavior DecreaseLargeBehavior
        {
            get { return new Behavior(DecreaseLarge, CanDecreaseLarge); }
        }

        /// <summary>
        /// Function determining if large decrement can be pressed, which is true when we are not at the minimum.
        /// </summary>
        public bool CanDecreaseLarge()
        {
            return m_slider != null && m_slider.Value != m_slider.Minimum;
        }

        /// <summary>
        /// Decrements the slider by the large increment, if possible.
        /// </summary>
        public void DecreaseLarge()
        {
            if (CanDecreaseLarge())
            {
                m_slider.Value -= m_slider.LargeChange;
            }
        }

        #endregion

        #region Event Handlers

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The hard cast throws if PART_Slider is some other type. A template without the part
            // leaves m_slider null.
            m_slider = (Slider)GetTemplateChild("PART_Slider");
        }
        
        #endregion

        #region Private Methods

        /// <summary>
        /// Two scoped flags keep CurrentTick and CurrentTickIndex in sync without looping. An
        /// index-driven change raises m_scopeSettingUserValue, so CurrentTickPropertyChanged does
        /// not recompute the index. A tick-driven change raises m_scopeSettingIndexValue, so this
        /// handler does not write CurrentTick back.
        /// </summary>
        private void CurrentTickIndexPropertyChanged(int oldValue, int newValue)
        {
            // change the CurrentTick too (unless the change came from the CurrentTickProperty handler)
            if (!m_scopeSettingIndexValue.Value)
            {
                if (Ticks != null)
                {
                    // Ticks is only an IEnumerable, so it is copied to a list to index it; each
                    // change enumerates it again.
                    IList<object> list = Ticks.Cast<object>().ToList();
                    // An index outside 0..Count-1 (for example -1) leaves CurrentTick unchanged
                    // while Ticks is set.
                    if (newValue >= 0 && newValue < list.Count)
                    {
                        using (m_scopeSettingUserValue.SetValue(true))
                            CurrentTick = list[newValue];
                    }
                }
                else
                {
                    using (m_scopeSettingUserValue.SetValue(true))
                        CurrentTick = null;
                }
            }
        }

        /// <summary>
        /// The existing CurrentTick and DefaultTick objects are looked up again in the new list,
        /// and each index becomes -1 if its item is absent. Example: three ticks give MaxTickIndex
        /// 2; an empty list gives -1.
        /// </summary>
        private void TicksPropertyChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // update these
            MaxTickIndex = newValue.IfNotNull(x => Ticks.Cast<object>().Count() - 1);
            UpdateCurrentTickIndex(CurrentTick);
            UpdateDefaultTickIndex(DefaultTick);
        }

        private void CurrentTickPropertyChanged(object oldValue, object newValue)
        {
            // do nothing if this change came from CurrentTickIndex; but update the CurrentTickIndex if this change came from the user
            if (!m_scopeSettingUserValue.Value)
                UpdateCurrentTickIndex(newValue);
        }

        /// <summary>
        /// IndexOf uses Equals, so with duplicate ticks the first match wins. An item not in Ticks,
        /// or a null Ticks, gives -1.
        /// </summary>
        private void UpdateCurrentTickIndex(object newValue)
        {
            // update CurrentTickIndex (if it isn't already known to be up-to-date)
            using (m_scopeSettingIndexValue.SetValue(true))
                CurrentTickIndex = (Ticks ?? Enumerable.Empty<object>()).Cast<object>().ToList().IndexOf(newValue);
        }

        private void DefaultTickPropertyChanged(object oldValue, object newValue)
        {
            UpdateDefaultTickIndex(newValue);
        }

        private void UpdateDefaultTickIndex(object newValue)
        {
            // Read-only and only derived. Like CurrentTickIndex, it is -1 when DefaultTick is not
            // among the Ticks.
            DefaultTickIndex = (Ticks ?? Enumerable.Empty<object>()).Cast<object>().ToList().IndexOf(newValue);
        }
        #endregion

        #region Private Member Variables

        /// <summary>
        /// These flags are raised only for the duration of the using blocks above. They tell each
        /// change handler that the other one caused the change.
        /// </summary>
        private readonly Scoped<bool> m_scopeSettingIndexValue = new Scoped<bool>();
        private readonly Scoped<bool> m_scopeSettingUserValue = new Scoped<bool>();
        private Slider m_slider;
        #endregion
    }
}
