using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Bibliography {
    /// <summary>
    /// One entry of a bibliography: the resource it cites and the user's notes on it, with the row and rank it is
    /// stored under. A change marks a stored item edited.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class BibliographyItem : INotifyPropertyChanged {
        public static readonly string NotesProperty = "Notes";

        public BibliographyItem(string resourceId) {
            ResourceId = resourceId;
        }

        internal BibliographyItem(long rowId, long rank, string resourceId, IEnumerable<RichTextElement> notes) {
            RowId = rowId;
            Rank = rank;
            ResourceId = resourceId;
            m_notes = notes?.ToReadOnlyCollection();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string ResourceId { get; }

        public ReadOnlyCollection<RichTextElement> Notes {
            get { return m_notes; }
            set {
                m_notes = value;
                IsEdited = !IsNew;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(NotesProperty));
            }
        }

        /// <summary>
        /// The item's row in the kind's database; 0 until it is first saved.
        /// </summary>
        public long RowId { get; internal set; }

        public bool IsNew => RowId == 0;

        public long Rank { get; internal set; }

        public bool IsEdited { get; internal set; }

        /// <summary>
        /// Storage gave the item another row (a deleted row was brought back).
        /// </summary>
        internal void UpdateBibliographyItemId(long rowId) {
            RowId = rowId;
        }

        ReadOnlyCollection<RichTextElement> m_notes;
    }
}
