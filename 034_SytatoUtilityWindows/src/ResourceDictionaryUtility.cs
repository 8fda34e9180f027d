using System.Windows;

namespace Sytato.Utility.Windows
{
   public static class ResourceDictionaryUtility
   {
      public static bool TryGetValue<T>(this ResourceDictionary dictionary, object key, out T value)
      {
         value = default(T);

         if (dictionary.Contains(key))
         {
            // A value of another type throws InvalidCastException instead of returning false.
            value = (T)dictionary[key];
            return true;
         }

         return false;
      }

      /// <summary>
      /// Retrieves the Freezable T instance contained in the resource and returns the frozen version in case external changes were made
      /// to the value without the dictionary being notified.
      /// </summary>
      public static T GetFrozenResource<T>(this ResourceDictionary dictionary, object key) where T: Freezable
      {
         // A value that is not a T throws InvalidCastException.
         var resource = (T)dictionary[key];
         return resource.Frozen();
      }
   }
}
