using JetBrains.Annotations;
using System;
using System.Diagnostics.CodeAnalysis;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
   public abstract class AnalyzedTextReferenceBase : DataTypeReference
   {
      /// <summary>
      /// The analysis name goes through the known-analysis lookup so that common names share a
      /// single string instance.
      /// </summary>
      protected AnalyzedTextReferenceBase([NotNull] String analysis, LanguageName language, [NotNull] String text, [NotNull] String homograph)
      {
         m_analysis = AnalyzedTextUtility.GetCachedAnalysis(analysis);
         m_language = language;
         m_text = text;
         m_homograph = homograph;
      }

      /// <summary>
      /// These four values are fixed at construction and feed the hash code, sort key, byte and
      /// string forms.
      /// </summary>
      [NotNull]
      public String Analysis
      {
         get
         {
            return m_analysis;
         }
      }

      public LanguageName Language
      {
         get
         {
            return m_language;
         }
      }

      [NotNull]
      public String Text
      {
         get
         {
            return m_text;
         }
      }

      [NotNull]
      public String Homograph
      {
         get
         {
            return m_homograph;
         }
      }

      private readonly String m_analysis;
      private readonly LanguageName m_language;
      private readonly String m_text;
      private readonly String m_homograph;
   }
}
