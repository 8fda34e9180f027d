using Sytato.Utility;

namespace Sytato.DigitalLibrary.RichText
{
    /// <summary>
    /// This filter removes all but numbers and text within 'bible' and 'content' field elements.
    /// </summary>
    public sealed class RichTextContentTextFilter : RichTextFieldTextOnlyFilterBase
    {
        /// <summary>
        /// Field elements whose text survives are matched by these names; text under any other
        /// field is dropped.
        /// </summary>
        public RichTextContentTextFilter()
            : base(EnumerableUtility.Enumerate("bible", "content"))
        {
        }
    }
}
