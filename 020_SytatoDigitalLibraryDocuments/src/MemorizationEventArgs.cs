/*
 * Carries the data for an event about an item's memorization, holding the item with its new and
 * previous MemorizationResult, all fixed at construction.
 */
using System;

namespace Sytato.DigitalLibrary.Documents
{
   /// <summary>
   /// The ILeitnerMemorizationItem constraint lets handlers receive the typed item without a cast.
   /// </summary>
   public class MemorizationEventArgs<TMemorizationItem> : EventArgs
      where TMemorizationItem : ILeitnerMemorizationItem
   {
      private readonly TMemorizationItem m_status;
      private readonly MemorizationResult m_memorization;
      private readonly MemorizationResult m_oldMemorization;

      public MemorizationEventArgs(TMemorizationItem item, MemorizationResult memorization,
                                   MemorizationResult oldMemorization)
      {
         m_status = item;
         m_memorization = memorization;
         m_oldMemorization = oldMemorization;
      }

      public TMemorizationItem Item
      {
         get { return m_status; }
      }

      public MemorizationResult Memorization
      {
         get { return m_memorization; }
      }

      public MemorizationResult OldMemorization
      {
         get { return m_oldMemorization; }
      }
   }
}
