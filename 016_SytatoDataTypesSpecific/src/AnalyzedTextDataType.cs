/*
 * Provides the data type whose values are AnalyzedTextReference objects. It works as a thin
 * adapter: loading from string data or bytes, parsing and rendering are each handed to a static
 * method on AnalyzedTextReference, with this type passed along. Instances come only from Create,
 * which builds the object through the private constructor and then calls Initialize.
 */
using Sytato.DataTypes.Morph;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
   public sealed class AnalyzedTextDataType : StandardDataType<AnalyzedTextReference>
   {
      public static DataType Create(DataTypeManager dataTypeManager, string name)
      {
         AnalyzedTextDataType result = new AnalyzedTextDataType(name);
         result.Initialize();
         return result;
      }

      /// <summary>
      /// Returns null for every instance, so this type declares no upper bound on sort key length.
      /// </summary>
      public override Nullable<Int32> MaxSortKeyLength
      {
         get
         {
            return null;
         }
      }

      protected override AnalyzedTextReference LoadReferenceFromStringData(StringSegment segData)
      {
         return AnalyzedTextReference.LoadFromStringData(this, segData.ToString());
      }

      protected override AnalyzedTextReference LoadReferenceFromBytes(byte[] aby, Int32 nOffset, out Int32 nBytesRead)
      {
         return AnalyzedTextReference.LoadFromBytes(this, aby, nOffset, out nBytesRead);
      }

      /// <summary>
      /// Tries the full rendered form first. Only when that fails and the context is a
      /// MorphDataType is strText parsed again as bare text, with the analysis name and language
      /// taken from that context. A non-null reference scores 100 and a null result scores 0.
      /// </summary>
      protected override AnalyzedTextReference ParseStandardReferenceCore(String strText, StandardDataTypeCultureInfo infoCulture, Object context, StandardDataTypeParseSettings settings, out Int32 nScore)
      {
         var reference = AnalyzedTextReference.Parse(this, strText);
         if (reference == null)
         {
            var morphContext = context as MorphDataType;
            if (morphContext != null)
               reference = AnalyzedTextReference.Parse(this, morphContext.AnalysisName, morphContext.Language, strText);
         }
         nScore = (reference != null) ? 100 : 0;
         return reference;
      }

      protected override String RenderStandardReferenceCore(AnalyzedTextReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, Object context)
      {
         return AnalyzedTextReference.Render(reference, style);
      }

      /// <summary>
      /// This override and the two below throw InvalidOperationException on any call. Rendering for
      /// this type is done in RenderStandardReferenceCore through AnalyzedTextReference.Render.
      /// </summary>
      protected override Object[] GetRenderValuesForReference(AnalyzedTextReference reference)
      {
         throw new InvalidOperationException();
      }

      protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
      {
         throw new InvalidOperationException();
      }

      protected override AnalyzedTextReference BuildParsedReferenceCore(SortedList<String, Object> listFields, Culture culture, String strContextType, Object context, StandardDataTypeParseSettings settings, ref Int32 nScore)
      {
         throw new InvalidOperationException();
      }

      private AnalyzedTextDataType(String name)
         : base(name)
      {
      }
   }
}
