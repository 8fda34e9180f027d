/*
 * Represents a milestone for one text segment of a text segment index, acting as a headword
 * milestone or a reference milestone. The constructor fixes the kind by checking whether the index
 * is a TextSegmentHeadwordIndex. Headwords and references are looked up from the index on each
 * access. A reference list supplied at construction replaces the reference lookup.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.DataTypes.RichText;
using Sytato.Globalization;
using Sytato.SearchEngine.Resource;
using Sytato.Utility;
using System.Windows;

namespace Sytato.DigitalLibrary.Resources.Core
{
   public abstract class TextSegmentResourceMilestone : ResourceMilestone
   {
      private readonly TextSegmentIndex m_index;
      private readonly Boolean m_bIsHeadwordIndex;
      private readonly TextSegment m_ts;
      private readonly ReadOnlyCollection<DataTypes.DataTypeReference> m_listReferences;

      public sealed override ResourceMilestoneKind Kind
      {
         get { return m_bIsHeadwordIndex ? ResourceMilestoneKind.Headword : ResourceMilestoneKind.Reference; }
      }

      public sealed override Int32 IndexedOffset
      {
         get { return m_ts.Offset; }
      }

      public sealed override Int32 IndexedLength
      {
         get { return m_ts.Length; }
      }

      public sealed override ReadOnlyCollection<DataTypes.DataTypeReference> References
      {
         get {
            // A headword index gives null. Otherwise a supplied list is returned as is; if there
            // is none, the index is cast to TextSegmentReferenceIndex and queried again, building
            // a new collection each time.
            return m_bIsHeadwordIndex ? null : ( m_listReferences ?? new ReadOnlyCollection<DataTypes.DataTypeReference>( ((TextSegmentReferenceIndex) m_index).FindReferences( m_ts ) ) );
         }
      }

      public sealed override ReadOnlyCollection<String> Headwords
      {
         get {
            // A reference index gives null here; a headword index is queried on each access.
            return m_bIsHeadwordIndex ? new ReadOnlyCollection<String>( ((TextSegmentHeadwordIndex) m_index).FindHeadwords( m_ts ) ) : null;
         }
      }

      protected TextSegmentResourceMilestone( Resource resource, TextSegmentIndex index, TextSegment ts )
         : base( resource )
      {
         m_index = index;
         m_bIsHeadwordIndex = m_index is TextSegmentHeadwordIndex;
         m_ts = ts;
      }

      protected TextSegmentResourceMilestone( Resource resource, TextSegmentIndex index, TextSegment ts, ReadOnlyCollection<DataTypes.DataTypeReference> listReferences )
         : this( resource, index, ts )
      {
         // A preset reference list is allowed only for a reference index; Verify rejects a
         // headword index.
         Verify.IsFalse( m_bIsHeadwordIndex );
         m_listReferences = listReferences;
      }

      protected Boolean IsHeadwordIndex
      {
         get { return m_bIsHeadwordIndex; }
      }

      protected internal TextSegmentIndex TextSegmentIndex
      {
         get { return m_index; }
      }

      protected internal TextSegment TextSegment
      {
         get { return m_ts; }
      }
   }
}
