using System.CodeDom.Compiler;

using Sytato.RichText;

namespace Sytato.DataTypes.RichText
{
    /// <summary>
    /// The RichTextMilestoneStart class.
    /// </summary>
    [GeneratedCode("RichTextCodeGen", "1.0.0.0")]
    public class RichTextMilestoneStart : RichTextInlineStart
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextMilestoneStart"/> class.
        /// </summary>
        public RichTextMilestoneStart()
        {
        }

        /// <summary>
        /// Creates a clone of this element.
        /// </summary>
        /// <returns>A copy of this element.</returns>
        public RichTextMilestoneStart Clone()
        {
            return (RichTextMilestoneStart) this.CloneCore();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextMilestoneStart" /> class.
        /// </summary>
        /// <param name="elem">The other element.</param>
        protected RichTextMilestoneStart(RichTextMilestoneStart elem)
            : base(elem)
        {
        }

        /// <summary>
        /// Gets the element's XML name.
        /// </summary>
        protected override string XmlName
        {
            get { return "MilestoneStart"; }
        }

        /// <summary>
        /// Creates a clone of this element.
        /// </summary>
        /// <returns>A copy of this element</returns>
        protected override RichTextElement CloneCore()
        {
            return new RichTextMilestoneStart(this);
        }
    }
}
