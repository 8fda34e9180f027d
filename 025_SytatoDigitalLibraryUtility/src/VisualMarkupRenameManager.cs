/*
 * Coordinates one style rename across three stores (visual markup, notes and visual filters), each
 * through its own rename provider, with the notes and filter providers keyed by the markup
 * provider's operation id. RenameStyles records the operations with all three providers, performs
 * them in notes, filter, markup order, then commits or cancels all three according to the work
 * state. CompleteInProgressRenameOperations later resumes each pending markup operation, pairs it
 * by id with its notes and filter providers, and either finishes or cancels the set. Every
 * provider is disposed through nested using blocks.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Sytato.DigitalLibrary.Documents.Notes;
using Sytato.DigitalLibrary.Documents.VisualFilter;
using Sytato.DigitalLibrary.VisualMarkup;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility
{
    public sealed class VisualMarkupRenameManager
    {
        private readonly VisualMarkupManager m_markupManager;
        private readonly NotesManager m_notesManager;
        private readonly VisualFilterManager m_visualFilterManager;

        /// <summary>
        /// Each manager must be non-null; the first null argument found raises
        /// ArgumentNullException naming that parameter.
        /// </summary>
        public VisualMarkupRenameManager(VisualMarkupManager markupManager, NotesManager notesManager, VisualFilterManager visualFilterManager)
        {
            if (markupManager == null)
            {
                throw new ArgumentNullException("markupManager");
            }
            if (notesManager == null)
            {
                throw new ArgumentNullException("notesManager");
            }
            if (visualFilterManager == null)
            {
                throw new ArgumentNullException("visualFilterManager");
            }

            m_markupManager = markupManager;
            m_notesManager = notesManager;
            m_visualFilterManager = visualFilterManager;
        }

        /// <summary>
        /// Walks each pending markup operation, and its provider is disposed at the end of that
        /// pass whether the set is completed or cancelled.
        /// </summary>
        public void CompleteInProgressRenameOperations()
        {
            foreach (VisualMarkupRenameProvider renameProvider in m_markupManager.GetPendingRenameOperations())
            {
                using (renameProvider)
                {
                    using (VisualMarkupRenameProvider notesRenameProvider = m_notesManager.GetPendingRenameProvider(renameProvider.OperationId))
                    {
                        using (VisualMarkupRenameProvider visualFilterRenameProvider = m_visualFilterManager.GetPendingRenameProvider(renameProvider.OperationId))
                        {
                            // If either companion provider has no status or reports Aborted, the
                            // whole operation is cancelled: companions still NotStarted are
                            // cancelled, and the markup provider is cancelled regardless.
                            if (notesRenameProvider.Status == null || notesRenameProvider.Status == VisualMarkupRenameOperationStatus.Aborted ||
                                visualFilterRenameProvider.Status == null || visualFilterRenameProvider.Status == VisualMarkupRenameOperationStatus.Aborted)
                            {
                                // A companion with any other status, for example one already
                                // started, is left without a cancel call here.
                                if (notesRenameProvider.Status == VisualMarkupRenameOperationStatus.NotStarted)
                                {
                                    notesRenameProvider.CancelActiveRenameOperations();
                                }
                                if (visualFilterRenameProvider.Status == VisualMarkupRenameOperationStatus.NotStarted)
                                {
                                    visualFilterRenameProvider.CancelActiveRenameOperations();
                                }
                                // The markup provider is cancelled after its companions, matching
                                // the markup-last order used for commits.
                                renameProvider.CancelActiveRenameOperations();
                            }
                            else
                            {
                                // A companion is performed only while it is still NotStarted; the
                                // flag records this so that only providers performed in this pass
                                // are committed, before the markup provider.
                                bool notesOperationCompleted = false;
                                if (notesRenameProvider.Status == VisualMarkupRenameOperationStatus.NotStarted)
                                {
                                    notesRenameProvider.PerformPendingRenameOperations(WorkState.None);
                                    notesOperationCompleted = true;
                                }

                                bool visualFilterOperationCompleted = false;
                                if (visualFilterRenameProvider.Status == VisualMarkupRenameOperationStatus.NotStarted)
                                {
                                    visualFilterRenameProvider.PerformPendingRenameOperations(WorkState.None);
                                    visualFilterOperationCompleted = true;
                                }

                                // In this branch the markup provider is always performed and
                                // committed, last of the three, as in RenameStyles.
                                renameProvider.PerformPendingRenameOperations(WorkState.None);

                                if (notesOperationCompleted)
                                {
                                    notesRenameProvider.CommitActiveRenameOperations();
                                }

                                if (visualFilterOperationCompleted)
                                {
                                    visualFilterRenameProvider.CommitActiveRenameOperations();
                                }

                                renameProvider.CommitActiveRenameOperations();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates three providers that share the markup provider's OperationId, which lets
        /// CompleteInProgressRenameOperations later find the notes and filter providers for the
        /// same operation.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public void RenameStyles(ReadOnlyCollection<VisualMarkupRenameOperation> renameOperations, IWorkState state)
        {
            using (VisualMarkupRenameProvider markupRenameProvider = m_markupManager.GetRenameProvider())
            {
                using (VisualMarkupRenameProvider notesRenameProvider = m_notesManager.GetNewRenameProvider(markupRenameProvider.OperationId))
                {
                    using (VisualMarkupRenameProvider visualFilterRenameProvider = m_visualFilterManager.GetNewRenameProvider(markupRenameProvider.OperationId))
                    {
                        // Cache the operations so that they can be completed after application shutdown.
                        markupRenameProvider.SetPendingRenameOperations(renameOperations, state);
                        notesRenameProvider.SetPendingRenameOperations(renameOperations, state);
                        visualFilterRenameProvider.SetPendingRenameOperations(renameOperations, state);

                        // Notes and filter renames run before the markup rename, and all three run
                        // before the cancel check, so a cancellation still ends with a cancel call
                        // on each provider.
                        notesRenameProvider.PerformPendingRenameOperations(state);
                        visualFilterRenameProvider.PerformPendingRenameOperations(state);
                        markupRenameProvider.PerformPendingRenameOperations(state);

                        // Commit or cancel applies to all three providers together, in the same
                        // notes, filter, markup order.
                        if (!state.Canceled)
                        {
                            notesRenameProvider.CommitActiveRenameOperations();
                            visualFilterRenameProvider.CommitActiveRenameOperations();
                            markupRenameProvider.CommitActiveRenameOperations();
                        }
                        else
                        {
                            notesRenameProvider.CancelActiveRenameOperations();
                            visualFilterRenameProvider.CancelActiveRenameOperations();
                            markupRenameProvider.CancelActiveRenameOperations();
                        }
                    }
                }
            }
        }
    }
}
