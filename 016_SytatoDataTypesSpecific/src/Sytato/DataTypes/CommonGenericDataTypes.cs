/*
 * Gives typed shortcuts to five data types registered with DataTypeManager.Instance. Each one is
 * looked up by its key ("wn", "lemma", "root", "label", "ymd") on every access and cast to its
 * specific class. If a different class is registered under one of these keys, the cast throws
 * InvalidCastException.
 */
using System.Diagnostics.CodeAnalysis;

namespace Sytato.DataTypes
{
   public static class CommonGenericDataTypes
   {
      public static Specific.WordNumberDataType WordNumber
      {
         get
         {
            return (Specific.WordNumberDataType)DataTypeManager.Instance.DataTypes["wn"];
         }
      }

      public static Specific.LemmaDataType Lemma
      {
         get { return (Specific.LemmaDataType)DataTypeManager.Instance.DataTypes["lemma"]; }
      }

      public static Specific.RootDataType Root
      {
         get { return (Specific.RootDataType)DataTypeManager.Instance.DataTypes["root"]; }
      }

      public static Specific.LabelDataType Label
      {
         get { return (Specific.LabelDataType)DataTypeManager.Instance.DataTypes["label"]; }
      }

      public static Specific.YearMonthDayDataType YearMonthDay
      {
         get
         {
            return (Specific.YearMonthDayDataType)DataTypeManager.Instance.DataTypes["ymd"];
         }
      }
   }
}
