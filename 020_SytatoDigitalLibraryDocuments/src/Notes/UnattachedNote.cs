/*
 * A note with no anchor: its title is always null, its data value is an empty NoteData, its kind
 * never affects filtering, and copying builds a new UnattachedNote from the given id and
 * properties.
 */
using System.Collections.ObjectModel;

using Sytato.RichText;

namespace Sytato.DigitalLibrary.Documents.Notes {
   /// <summary>
   /// Represents a non-anchored note
   /// </summary>
   public sealed class UnattachedNote : Note {
      public override ReadOnlyCollection<RichTextElement> Title {
         get { return null; }
      }

      protected override Note CopyCore(long? nId, NoteProperties noteProperties) {
         return new UnattachedNote(nId, noteProperties);
      }

      internal UnattachedNote(long? nId, NoteProperties noteProperties)
         : base(NoteKind.Unattached, nId, noteProperties) {
      }

      internal override NoteData GetDataValue() {
         return new NoteData();
      }

      internal override bool NoteKindAffectsFilter {
         get { return false; }
      }
   }
}
