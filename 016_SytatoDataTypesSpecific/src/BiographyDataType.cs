/*
 * Defines a string data type that wraps any given string in a StringReference without checking it.
 * Its URI handling is set to use parsing and not SaveToString output. Instances come only from
 * Create, which calls Initialize after the private constructor.
 */
using System;

namespace Sytato.DataTypes.Specific
{
   public sealed class BiographyDataType : StringDataTypeBase
   {
      public static DataType Create(DataTypeManager dtm, String strName)
      {
         var result = new BiographyDataType(strName);
         result.Initialize();
         return result;
      }

      protected override StringReference TryCreateReferenceCore(String strValue)
      {
         return new StringReference(this, strValue);
      }

      protected override Boolean UseParseForUri
      {
         get
         {
            return true;
         }
      }

      protected override Boolean UseSaveToStringForUri
      {
         get
         {
            return false;
         }
      }

      private BiographyDataType(String strName)
         : base(strName)
      {
      }
   }
}
