/*
 * Holds the four values that identify an analyzed-text reference: analysis name, language, text
 * and homograph. All four are set once in the constructor and read through properties.
 * GetObjectData writes them, together with the owning data type's name, for serialization.
 */
using JetBrains.Annotations;
using System;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
   public abstract class AnalyzedTextReferenceBase : DataTypeReference
   {
      protected AnalyzedTextReferenceBase([NotNull] String analysis, LanguageName language, [NotNull] String text, [NotNull] String homograph)
      {
         // The analysis name goes through GetCachedAnalysis, so a name from the known set is
         // stored as the shared instance from that list rather than as the caller's string.
         m_analysis = AnalyzedTextUtility.GetCachedAnalysis(analysis);
         m_language = language;
         m_text = text;
         m_homograph = homograph;
      }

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

      /// <summary>
      /// Writes the data type's name under "dt" and the four values, the keys the other references use.
      /// </summary>
      [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter = true)]
      public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      {
         if (info == null)
            throw new ArgumentNullException("info");

         info.AddValue("dt", DataType.Name);
         info.AddValue("analysis", m_analysis);
         // Only the Language string of the LanguageName is written, not the whole value.
         info.AddValue("language", m_language.Language);
         info.AddValue("text", m_text);
         info.AddValue("homograph", m_homograph);
      }

      private readonly String m_analysis;
      private readonly LanguageName m_language;
      private readonly String m_text;
      private readonly String m_homograph;
   }
}
