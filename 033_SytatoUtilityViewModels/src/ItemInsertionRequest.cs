/*
 * Carries the state of one item insertion: the item, the index it came from, a settable target
 * index, a drag-drop effect and optional command feedback. OriginalIndex is fixed at construction,
 * while the other values are mutable so that handlers can fill them in. The nested feedback class
 * recomputes HasCommand whenever Command or Parameter is set, so HasCommand is true only while
 * both are non-null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows;

namespace Sytato.Utility.ViewModels
{
    [ObjectiveCVisible]
    public class ItemInsertionRequest
    {
        public ItemInsertionRequest(object data, int originalIndex)
        {
            m_item = data;
            m_nOriginalIndex = originalIndex;
            // Each request gets its own feedback object, so CommandFeedback is non-null unless a
            // caller assigns null.
            CommandFeedback = new ItemInsertionRequestCommandFeedback();
        }

        public object Item
        {
            get { return m_item; }
            set { m_item = value; }
        }

        public ItemInsertionRequestCommandFeedback CommandFeedback
        {
            get { return m_feedback; }
            set { m_feedback = value; }
        }

        public int OriginalIndex
        {
            get { return m_nOriginalIndex; }
        }

        /// <summary>
        /// TargetIndex is 0 until set, and Effect starts as DragDropEffects.None.
        /// </summary>
        public int TargetIndex
        {
            get { return m_nTargetIndex; }
            set { m_nTargetIndex = value; }
        }

        public DragDropEffects Effect
        {
            get { return m_dragDropEffect; }
            set { m_dragDropEffect = value; }
        }

        public class ItemInsertionRequestCommandFeedback
        {
            public bool HasCommand
            {
                get { return m_bhasCommand; }
            }

            public object Command
            {
                get
                {
                    return m_command;
                }
                set
                {
                    m_command = value;
                    // For example, setting Command first leaves HasCommand false. Setting a
                    // non-null Parameter afterwards makes it true, and setting either one back to
                    // null makes it false again.
                    if (Command != null && Parameter != null)
                    {
                        m_bhasCommand = true;
                    }
                    else
                    {
                        m_bhasCommand = false;
                    }
                }
            }

            public object Parameter
            {
                get
                {
                    return m_parameter;
                }
                set
                {
                    m_parameter = value;
                    if (Command != null && Parameter != null)
                    {
                        m_bhasCommand = true;
                    }
                    else
                    {
                        m_bhasCommand = false;
                    }
                }
            }

            private bool m_bhasCommand;
            private object m_command;
            private object m_parameter;
        }

        private object m_item;
        private int m_nOriginalIndex;
        private int m_nTargetIndex;
        private ItemInsertionRequestCommandFeedback m_feedback;
        private DragDropEffects m_dragDropEffect;
    }
}
