/*
 * Converts between the service's code strings and CustomDictionaryDocumentResponseCode in both
 * directions, using two read-only tables built once in the static constructor.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.CustomDictionaryServices.Client {
   internal static class CustomDictionaryDocumentResponseCodeMapper {
      public static CustomDictionaryDocumentResponseCode Map(string code) {
         // Null is swapped for an empty key because dictionary lookups reject null keys; an
         // unmatched string yields the enum's default value.
         return s_mappings.GetValueOrDefault(code ?? "");
      }

      public static string Map(CustomDictionaryDocumentResponseCode code) {
         return s_reverseMappings.GetValueOrDefault(code);
      }

      static CustomDictionaryDocumentResponseCodeMapper() {
         s_mappings = new System.Collections.Generic.Dictionary<string, CustomDictionaryDocumentResponseCode> {
            {"maintenance", CustomDictionaryDocumentResponseCode.Maintenance},
            {"busy", CustomDictionaryDocumentResponseCode.Busy},
            {"wrongServerId", CustomDictionaryDocumentResponseCode.WrongServer},
            {"other", CustomDictionaryDocumentResponseCode.Other}
         }.AsReadOnly();

         // The reverse table inverts the forward one, so the enum values must stay distinct or
         // ToDictionary throws.
         s_reverseMappings =  s_mappings.ToDictionary(x => x.Value, x => x.Key).AsReadOnly();
      }
      private static readonly ReadOnlyDictionary<string, CustomDictionaryDocumentResponseCode> s_mappings;
      private static readonly ReadOnlyDictionary<CustomDictionaryDocumentResponseCode, string> s_reverseMappings;
   }
}
