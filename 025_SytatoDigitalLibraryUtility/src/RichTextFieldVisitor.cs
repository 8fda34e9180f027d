/*
 * Records, for one field name, whether the visited runs fall inside that field. A RichTextField
 * data element sets the current in-field state, and each later RichTextRun counts as a field run
 * or a non-field run. So the field data must be visited before the runs it governs. Every Visit
 * method returns true, and the flags are never reset, so one instance accumulates over everything
 * it visits.
 */
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Utility
{
    public class RichTextFieldVisitor : IRichTextVisitor
    {
        /// <summary>
        /// Set once any RichTextRun is visited while the current field state includes m_strField.
        /// </summary>
        private bool m_bSelectionContainsFieldRun = false;
        private bool m_bSelectionContainsNonFieldRun = false;
        /// <summary>
        /// Keeps its value until the next RichTextField; RichTextData that is not a RichTextField
        /// leaves it unchanged.
        /// </summary>
        private bool m_bCurrentlyInFieldRun = false;
        private readonly string m_strField;

        public RichTextFieldVisitor(string strField)
        {
            m_strField = strField;
        }

        /// <summary>
        /// False when no run was visited, since at least one field run and no non-field run is
        /// required.
        /// </summary>
        public bool AllRunsAreInField
        {
            get { return m_bSelectionContainsFieldRun && !m_bSelectionContainsNonFieldRun; }
        }

        #region IRichTextVisitor Members

        public bool Visit(RichTextParagraph para)
        {
            return true;
        }

        public bool Visit(RichTextSection section)
        {
            return true;
        }

        public bool Visit(RichTextTable table)
        {
            return true;
        }

        public bool Visit(RichTextTableRow row)
        {
            return true;
        }

        public bool Visit(RichTextTableCell cell)
        {
            return true;
        }

        public bool Visit(RichTextList list)
        {
            return true;
        }

        public bool Visit(RichTextListItem item)
        {
            return true;
        }

        /// <summary>
        /// Only RichTextRun is counted; interlinear runs and other inline elements affect neither
        /// flag.
        /// </summary>
        public bool Visit(RichTextRun run)
        {
            if (m_bCurrentlyInFieldRun)
                m_bSelectionContainsFieldRun = true;
            else
                m_bSelectionContainsNonFieldRun = true;

            return true;
        }

        public bool Visit(RichTextInterlinearRun run)
        {
            return true;
        }

        public bool Visit(RichTextInterlinearLine line)
        {
            return true;
        }

        public bool Visit(RichTextInterlinearColumnSeparator separator)
        {
            return true;
        }

        public bool Visit(RichTextInlineStart inlineStart)
        {
            return true;
        }

        public bool Visit(RichTextInlineEnd inlineEnd)
        {
            return true;
        }

        public bool Visit(RichTextTab tab)
        {
            return true;
        }

        public bool Visit(RichTextSpan span)
        {
            return true;
        }

        public bool Visit(RichTextData data)
        {
            // Example: a field listing m_strField and then two runs leaves AllRunsAreInField true;
            // a later field without it followed by one run makes it false for good.
            RichTextField field = data as RichTextField;
            if (field != null)
            {
                m_bCurrentlyInFieldRun = field.Fields.Contains(m_strField);
            }

            return true;
        }

        public bool Visit(RichTextInlineObject obj)
        {
            return true;
        }

        public bool Visit(RichTextEndElement end)
        {
            return true;
        }

        #endregion
    }
}
