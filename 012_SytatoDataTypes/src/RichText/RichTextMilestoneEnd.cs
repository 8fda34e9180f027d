using System.CodeDom.Compiler;

using Sytato.RichText;

namespace Sytato.DataTypes.RichText
{
    /// <summary>
    /// The RichTextMilestoneEnd class.
    /// </summary>
    [GeneratedCode("RichTextCodeGen", "1.0.0.0")]
    public class RichTextMilestoneEnd : RichTextInlineEnd
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextMilestoneEnd"/> class.
        /// </summary>
        public RichTextMilestoneEnd()
        {
        }

        /// <summary>
        /// Creates a clone of this element.
        /// </summary>
        /// <returns>A copy of this element.</returns>
        public RichTextMilestoneEnd Clone()
        {
            return (RichTextMilestoneEnd) this.CloneCore();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextMilestoneEnd" /> class.
        /// </summary>
        /// <param name="elem">The other element.</param>
        protected RichTextMilestoneEnd(RichTextMilestoneEnd elem)
            : base(elem)
        {
        }

        /// <summary>
        /// Gets the element's XML name.
        /// </summary>
        protected override string XmlName
        {
            get { return "MilestoneEnd"; }
        }

        /// <summary>
        /// Creates a clone of this element.
        /// </summary>
        /// <returns>A copy of this element</returns>
        protected override RichTextElement CloneCore()
        {
            return new RichTextMilestoneEnd(this);
        }
    }
}
