using Sytato.DataTypes.Specific;
using Sytato.SearchEngine;
using System.Diagnostics.CodeAnalysis;

namespace Sytato.DigitalLibrary.Searching
{
   /// <summary>
   ///   A query term referring to content spoken by a particular speaker
   /// </summary>
   [SuppressMessage("Microsoft.Naming", "CA1710", Justification = "Favored suffix matches conceptual naming")]
   public sealed class SpeakerExtensionQueryTerm : ExtensionQueryTerm
   {
      private readonly BibleKnowledgebaseReference m_speaker;

      /// <summary>
      /// Initialize the term
      /// </summary>
      /// <param name="speaker">the speaker to which this query term morphs into finding results for</param>
      /// <param name="originalTerm">the original term specified by the user</param>
      public SpeakerExtensionQueryTerm(BibleKnowledgebaseReference speaker, RawExtensionQueryTerm originalTerm)
         : base(originalTerm.Name, originalTerm.Data, originalTerm.Fields, originalTerm.Markup)
      {
         m_speaker = speaker;
      }

      /// <summary>
      /// The speaker which this query term morphs into finding results for
      /// </summary>
      public BibleKnowledgebaseReference Speaker
      {
         get { return m_speaker; }
      }
   }
}
