using Sytato.DataTypes;
using Sytato.SearchEngine;
using System.Diagnostics.CodeAnalysis;

namespace Sytato.DigitalLibrary.Searching
{
   /// <summary>
   ///   A query term representing a (:milestone) usage
   /// </summary>
   [SuppressMessage("Microsoft.Naming", "CA1710", Justification = "Favored suffix matches conceptual naming")]
   public sealed class MilestoneExtensionQueryTerm : ExtensionQueryTerm
   {
      private readonly DataTypeReference m_reference;

      /// <summary>
      /// Initialize the term
      /// </summary>
      public MilestoneExtensionQueryTerm(DataTypeReference reference, RawExtensionQueryTerm originalTerm)
         : base(originalTerm.Name, originalTerm.Data, originalTerm.Fields, originalTerm.Markup)
      {
         m_reference = reference;
      }

      /// <summary>
      /// Type of the matched content
      /// </summary>
      public DataTypeReference Reference
      {
         get { return m_reference; }
      }
   }
}
