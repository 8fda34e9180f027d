/*
 * Contract for an object that holds a guide's sections in order and exposes the guide's key, key
 * kind, selected reference range and grouped references. It also gives access to a shared work
 * group and media manager. Sections can be added, inserted at an index, moved, removed or shifted
 * one place up or down.
 */
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides
{
    [ObjectiveCVisible]
    public interface IGuideSectionContainer
    {
        GuideKey Key { get; }
        GuideKeyKind KeyKind { get; }
        ReferenceRange SelectedReferenceRange { get; }
        void ExecuteUndoableOperation( UndoableOperation operation );
        AsyncWorkGroup WorkGroup { get; }
        MediaManager MediaManager { get; }
        System.Collections.Generic.IList<ReferenceGroup> GroupedReferences { get; set; }
        void AddSection( GuideSection section );
        void InsertSection( int nIndex, GuideSection section );
        void MoveSection( int nNewIndex, GuideSection section );
        /// <summary>
        /// Each one-place move has a matching Can… check, so callers can test a move before asking
        /// for it.
        /// </summary>
        bool CanMoveSectionDown( GuideSection section );
        void MoveSectionDown( GuideSection section );
        bool CanMoveSectionUp( GuideSection section );
        void MoveSectionUp( GuideSection section );
        void RemoveSection( GuideSection section );
        Scope StartWorking();
    }
}
