/*
 * A Hyperlink that can carry a RichTextData value in a dependency property; each constructor
 * passes its arguments straight to the matching Hyperlink constructor.
 */
using System.Windows;
using System.Windows.Documents;
using Sytato.RichText;
using Sytato.Utility.Windows.Controls;

namespace Sytato.Utility.Windows.Controls
{
   public sealed class RichTextHyperlink : Hyperlink
    {
        public RichTextHyperlink() {}
        public RichTextHyperlink(TextPointer start, TextPointer end) : base(start, end) {}
        public RichTextHyperlink(Inline inline) : base(inline) {}
        public RichTextHyperlink(Inline inline, TextPointer start) : base(inline, start) {}

        public RichTextData RichTextData
        {
            get { return (RichTextData) GetValue(RichTextDataProperty); }
            set { SetValue(RichTextDataProperty, value); }
        }

        /// <summary>
        /// Registered through the shared helper with a null default, so the getter returns null
        /// until a value is set.
        /// </summary>
        public static readonly DependencyProperty RichTextDataProperty = DependencyPropertyUtility.Register<RichTextData, RichTextHyperlink>("RichTextData", null);
    }
}
