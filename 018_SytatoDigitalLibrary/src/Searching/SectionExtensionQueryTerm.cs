using Sytato.SearchEngine;
using Sytato.Utility;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Searching
{
   /// <summary>
   ///   A query term representing a (:section-is ...) usage
   /// </summary>
   public sealed class SectionExtensionQueryTerm : ExtensionQueryTerm
   {
      private readonly TextQueryTerm m_nameTerm;
      private readonly ReadOnlyCollection<QueryTerm> m_terms;

      /// <summary>
      /// Initialize the term
      /// </summary>
      /// <param name="term">the raw query term of the section</param>
      public SectionExtensionQueryTerm(RawExtensionQueryTerm term)
         : this(term.NameTerm, term.Data, term.Terms, term.Fields, term.Markup)
      { }

      /// <summary>
      /// Initialize the term
      /// </summary>
      /// <param name="nameTerm">the name of the section</param>
      /// <param name="data">the section's extension 'data'</param>
      /// <param name="terms">the terms of the section</param>
      /// <param name="fields">the fields associated with the section query</param>
      /// <param name="markup">the markup associated with the section query</param>
      public SectionExtensionQueryTerm(
         TextQueryTerm nameTerm,
         string data,
         IEnumerable<QueryTerm> terms,
         IEnumerable<QueryTermFields> fields,
         IEnumerable<QueryTermMarkup> markup
         )
         : base(nameTerm.Text, data, fields, markup)
      {
         m_nameTerm = nameTerm;
         // The terms are snapshotted into a read-only collection, so later changes to the source
         // do not show through Terms.
         m_terms = terms.ToReadOnlyCollection();
      }

      /// <summary>
      /// the terms contained in the section name query term
      /// </summary>
      public ReadOnlyCollection<QueryTerm> Terms
      {
         get
         {
            return m_terms;
         }
      }
   }
}
