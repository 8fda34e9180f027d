/*
 * Wraps a list of SyncItemErrors as a read-only collection and derives Success from whether that
 * list is empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class SyncItemValidationResult
    {
        private readonly ReadOnlyCollection<SyncItemError> m_errors;
        private readonly Boolean m_success;

        public SyncItemValidationResult(IEnumerable<SyncItemError> errors)
        {
            // A null errors argument becomes an empty collection, so Success is true. Success is
            // computed once here and does not change later.
            m_errors = errors.EmptyIfNull().ToReadOnlyCollection();
            m_success = Errors.Count == 0;
        }

        public ReadOnlyCollection<SyncItemError> Errors { get { return m_errors; } }

        public Boolean Success { get { return m_success; } }
    }
}
