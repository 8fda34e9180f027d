/*
 * Abstract items control that is both drag source and drop target, leaving the data format and
 * list changes to subclasses. A class handler routes DragDropSource.DragStartEvent to OnDragStart,
 * which fills in the drag data when the subclass accepts the source. During drag-over an
 * InsertionAdorner marks where the drop would land; it is kept while the target control and side
 * stay the same and disposed on leave, on drop, or when the position is no valid target. On drop
 * the subclass turns the data and target index into an ItemInsertionRequest and carries it out.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sytato.Utility.ViewModels;

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// Where a drop would land: the item control to mark (null means no marker is drawn), the side
    /// of it, and the index passed to GetInsertionRequest.
    /// </summary>
    public class VirtualItemsDragDropControlDropLocation
    {
        public FrameworkElement Control;
        public DropLocation Location;
        public int Index;
    }

    public abstract class VirtualItemsDragDropControl : VirtualItemsControl
    {
        private InsertionAdorner m_adornerInsertion;

        protected abstract void DoDrop(ItemInsertionRequest request);
        protected abstract VirtualItemsDragDropControlDropLocation GetDropLocation(DragEventArgs e);

        protected abstract bool ValidateDragSource(object objSource);
        protected abstract DataObject CreateDragData(object objSource);
        protected abstract bool IsCompatibleDataObject(IDataObject data);
        protected abstract ItemInsertionRequest GetInsertionRequest(IDataObject data, int nDropLocation);

        static VirtualItemsDragDropControl()
        {
            ElementUtility.RegisterClassHandler<VirtualItemsDragDropControl, DragStartEventArgs>(
                DragDropSource.DragStartEvent,
                (x, e) =>
                {
                    x.OnDragStart(e);
                });
        }

        /// <summary>
        /// Skips events another handler already took; if the subclass gives no data, the drag start
        /// stays unhandled.
        /// </summary>
        protected void OnDragStart(DragStartEventArgs e)
        {
            if (!e.Handled && ValidateDragSource(e.OriginalSource))
            {
                DataObject data = CreateDragData(e.OriginalSource);

                if (data != null)
                {
                    e.Data = data;
                    e.Effects = DragDropEffects.Copy | DragDropEffects.Move;
                    e.Handled = true;
                }
            }
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            DoDragOver(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            DoDragOver(e);
        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            DisposableUtility.Dispose(ref m_adornerInsertion);
        }

        /// <summary>
        /// Recomputes effects instead of relying on the last drag-over, inserts only when the data
        /// is compatible and a drop location exists, and removes the marker in every case.
        /// </summary>
        protected override void OnDrop(DragEventArgs e)
        {
            UpdateDragEffects(e);

            if (e.Effects != DragDropEffects.None)
            {
                VirtualItemsDragDropControlDropLocation dropLocation = GetDropLocation(e);
                if (dropLocation != null)
                {
                    IDataObject data = e.Data;
                    if (IsCompatibleDataObject(data))
                    {
                        var insertionRequest = GetInsertionRequest(data, dropLocation.Index);
                        // The final effect travels with the request so DoDrop receives it.
                        insertionRequest.Effect = e.Effects;

                        DoDrop(insertionRequest);

                        e.Handled = true;
                    }
                }
            }

            DisposableUtility.Dispose(ref m_adornerInsertion);
        }

        /// <summary>
        /// Sets no effect for incompatible data; otherwise marks the event handled whenever a drop
        /// location exists, leaving the effects as given.
        /// </summary>
        private void DoDragOver(DragEventArgs e)
        {
            if (!IsCompatibleDataObject(e.Data))
            {
                e.Effects = DragDropEffects.None;
            }
            else
            {
                VirtualItemsDragDropControlDropLocation dropLocation = GetDropLocation(e);

                if (dropLocation != null)
                {
                    // Rebuilds the marker only when the target control or side changed, so
                    // repeated drag-over events reuse it.
                    if (m_adornerInsertion == null || m_adornerInsertion.AdornedElement != dropLocation.Control || m_adornerInsertion.DropLocation != dropLocation.Location)
                    {
                        DisposableUtility.Dispose(ref m_adornerInsertion);

                        if (dropLocation.Control != null)
                        {
                            // The marker line runs across the item flow: horizontal for a vertical
                            // list, vertical otherwise.
                            m_adornerInsertion = new InsertionAdorner(dropLocation.Control, Orientation == Orientation.Vertical ? System.Windows.Controls.Orientation.Horizontal : System.Windows.Controls.Orientation.Vertical, dropLocation.Location);
                        }
                    }

                    e.Handled = true;
                }
            }

            // Unhandled here means no valid location, so a stale marker is removed.
            if (!e.Handled)
            {
                DisposableUtility.Dispose(ref m_adornerInsertion);
            }
        }

        private void UpdateDragEffects(DragEventArgs e)
        {
            // For compatible data, Move is added to whatever effects the source allowed.
            e.Effects = IsCompatibleDataObject(e.Data) ? e.AllowedEffects | DragDropEffects.Move : DragDropEffects.None;
        }
    }
}
