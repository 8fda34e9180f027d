/*
 * Two flashcard views expose IsHidden and IsEnabled as plain properties, and four MvvmCross target
 * bindings connect those properties to view-model values. Each binding is two-way over bool.
 * SetValueImpl writes an incoming non-null value onto the view. Each binding also subscribes to
 * the view's matching changed event, so raising that event pushes the view's current value back
 * through FireValueChanged. The image view hides with Invisible, which keeps its layout space,
 * while the text view uses Gone, which removes it from layout.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Droid.Target;


namespace Lorvinix.Flashcards
{
    public class FlashcardImageView : ImageView
    {

        public FlashcardImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            // Raises IsHiddenChanged only if a handler is already attached when the constructor
            // runs.
            if (IsHiddenChanged != null)
            {
                IsHiddenChanged(this, EventArgs.Empty);
            }
        }

        public EventHandler IsEnabledChanged;
        public EventHandler IsHiddenChanged;
        private bool m_IsHidden;

        public bool IsHidden
        {
            get
            {
                return m_IsHidden;
            }
            set
            {
                try
                {
                    // Setting the same value again changes nothing, so repeated bindings do not
                    // touch Visibility.
                    if (value != m_IsHidden)
                    {
                        m_IsHidden = value;
                        if (m_IsHidden == true)
                            this.Visibility = ViewStates.Invisible;
                        else
                            this.Visibility = ViewStates.Visible;
                    }
                }
                catch (Exception e)
                {
                    // Any exception while changing visibility is written to standard error and
                    // swallowed, and the stored flag keeps the new value.
                    System.Console.Error.WriteLine(e);
                }
            }
        }

        /// <summary>
        /// Thin wrapper over the view's Enabled property, with no stored state of its own.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }
    }

    public class FlashcardImageViewIsHiddenTargetBinding : MvxAndroidTargetBinding
    {
        public FlashcardImageViewIsHiddenTargetBinding(FlashcardImageView target) : base(target)
        {
            if (target != null)
            {
                // A null target is allowed: it is passed to the base class but gets no
                // subscription.
                target.IsHiddenChanged += TargetOnIsHiddenChanged;
            }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.TwoWay; }
        }

        public override Type TargetType
        {
            get { return typeof(bool); }
        }

        /// <summary>
        /// A null value is ignored, and a non-null value that is not a bool throws at the cast.
        /// </summary>
        protected override void SetValueImpl(object target, object value)
        {
            FlashcardImageView view = target as FlashcardImageView;
            if (view != null && value != null)
            {               
                view.IsHidden = (bool)value;       
            }
        }

        private void TargetOnIsHiddenChanged(object sender, EventArgs eventArgs)
        {
            FlashcardImageView view = Target as FlashcardImageView;
            if (view == null)
                return;
            // Reads the live property rather than the event arguments, so the source always gets
            // the view's current state.
            FireValueChanged(view.IsHidden);
        }
    }

    public class FlashcardImageViewIsEnabledTargetBinding : MvxAndroidTargetBinding
    {
        public FlashcardImageViewIsEnabledTargetBinding(FlashcardImageView target) : base(target)
        {
            if (target != null)
            {
                target.IsEnabledChanged += TargetOnIsEnabledChanged;
            }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.TwoWay; }
        }

        public override Type TargetType
        {
            get { return typeof(bool); }
        }

        protected override void SetValueImpl(object target, object value)
        {
            FlashcardImageView view = target as FlashcardImageView;
            if (view != null && value != null)
                view.IsEnabled = (bool)value;
        }

        private void TargetOnIsEnabledChanged(object sender, EventArgs eventArgs)
        {
            FlashcardImageView view = Target as FlashcardImageView;
            if (view == null)
                return;
            FireValueChanged(view.IsEnabled);
        }
    }

    /// <summary>
    /// Same property pair as the image view, but hiding here removes the text from layout.
    /// </summary>
    public class FlashcardTextView : TextView
    {
        private bool m_isHidden;

        public FlashcardTextView(Context context, IAttributeSet attributes)
            : base(context, attributes)
        {
            if (IsHiddenChanged != null)
            {
                IsHiddenChanged(this, EventArgs.Empty);
            }
        }

        public EventHandler IsEnabledChanged;
        public EventHandler IsHiddenChanged;

        public bool IsHidden
        {
            get
            {
                return m_isHidden;
            }
            set
            {
                if (value != m_isHidden)
                {
                    m_isHidden = value;
                    // Gone frees the text's space in the layout, unlike the image view's
                    // Invisible.
                    Visibility = m_isHidden ? ViewStates.Gone : ViewStates.Visible;
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }
    }

    public class FlashcardTextViewIsHiddenTargetBinding : MvxAndroidTargetBinding
    {
        public FlashcardTextViewIsHiddenTargetBinding(FlashcardTextView target) : base(target)
        {
            if (target != null)
            {
                target.IsHiddenChanged += TargetOnIsHiddenChanged;
            }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.TwoWay; }
        }

        public override Type TargetType
        {
            get { return typeof(bool); }
        }

        protected override void SetValueImpl(object target, object value)
        {
            FlashcardTextView view = target as FlashcardTextView;
            if (view != null && value != null)
            {
                view.IsHidden = (bool)value;
            }
        }

        private void TargetOnIsHiddenChanged(object sender, EventArgs eventArgs)
        {
            FlashcardTextView view = Target as FlashcardTextView;
            if (view == null)
                return;
            FireValueChanged(view.IsHidden);
        }
    }

    public class FlashcardTextViewIsEnabledTargetBinding : MvxAndroidTargetBinding
    {
        public FlashcardTextViewIsEnabledTargetBinding(FlashcardTextView target) : base(target)
        {
            if (target != null)
            {
                target.IsEnabledChanged += TargetOnIsEnabledChanged;
            }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.TwoWay; }
        }

        public override Type TargetType
        {
            get { return typeof(bool); }
        }

        protected override void SetValueImpl(object target, object value)
        {
            FlashcardTextView view = target as FlashcardTextView;
            if (view != null && value != null)
            {
                view.IsEnabled = (bool)value;
            }
        }

        private void TargetOnIsEnabledChanged(object sender, EventArgs eventArgs)
        {
            FlashcardTextView view = Target as FlashcardTextView;
            // Unlike the other handlers, this one also ignores events raised with a null sender.
            if (view == null || sender == null)
                return;
            FireValueChanged(view.IsEnabled);
        }
    }

}
