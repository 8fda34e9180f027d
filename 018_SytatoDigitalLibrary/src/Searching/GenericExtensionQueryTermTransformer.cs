using Sytato.SearchEngine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Sytato.DigitalLibrary.Searching
{
   /// <summary>
   ///   A generic query-transformer which uses a transform function to transform the specified extension names.
   /// </summary>
   public sealed class GenericExtensionQueryTermTransformer<T> : ExtensionTermTransformerBase<RawExtensionQueryTerm>
      where T : ExtensionQueryTerm
   {
      private readonly ReadOnlyCollection<string> m_extensionNames;
      private readonly Func<RawExtensionQueryTerm, ExtensionQueryTerm> m_transform;

      /// <summary>
      ///   Construct a new query-term transformer
      /// </summary>
      /// <param name="extensionNames">the list of names which should be transformed by this transformer</param>
      /// <param name="transform">the transform function</param>
      public GenericExtensionQueryTermTransformer(IEnumerable<string> extensionNames, Func<RawExtensionQueryTerm, T> transform)
      {
         // The names are copied once at construction, so later changes to the source sequence have
         // no effect. A null sequence throws here.
         m_extensionNames = extensionNames.ToList().AsReadOnly();
         m_transform = transform;
      }

      /// <summary>
      /// Transforms an extension query term
      /// </summary>
      [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
      protected override QueryTerm TransformExtensionTerm(RawExtensionQueryTerm originalTerm, IEnumerable<QueryTerm> ancestors)
      {
         // Names not in the list pass through unchanged. Matching uses the default string
         // comparison, which is case-sensitive.
         if (!m_extensionNames.Contains(originalTerm.Name))
            return originalTerm;

         // When the transform returns null, the original term is kept, so the result is never
         // null.
         return m_transform(originalTerm) ?? originalTerm;
      }
   }
}
