using System.ComponentModel;

namespace Sytato.Utility.Windows
{
   /// <summary>
   /// For types whose state never changes after construction; handlers are discarded, so no
   /// subscriber is ever notified.
   /// </summary>
   public abstract class NotifyPropertyChangedImmutableBase : INotifyPropertyChanged
   {
      // This event is never raised, so we pay close to no cost for implementing INotifyPropertyChanged
      // We implement the event because any consumers of this object expect it.
      public event PropertyChangedEventHandler PropertyChanged
      {
         add { }
         remove { }
      }

      protected NotifyPropertyChangedImmutableBase()
      {
      }
   }
}
