/*
 * Defines a bibliographic data type whose values are parameter dictionaries keyed by short field
 * codes. IsParameterSetValid decides which dictionaries are accepted, using the keys of
 * s_dictFieldInfo as the allowed field codes. GetRenderValuesForReference picks a citation title
 * from the article title, book title and journal fields. Instances come only from Create, which
 * calls Initialize after the private constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
   public sealed class BiblioDataType : ParametersDictionaryDataTypeBase
   {
      public static DataType Create(DataTypeManager dtm, String strName)
      {
         var result = new BiblioDataType(strName);
         result.Initialize();
         return result;
      }

      /// <summary>
      /// Looks up the field with GetValueOrDefault and passes the result through NullIfEmpty.
      /// GetRenderValuesForReference treats a null result as an absent field.
      /// </summary>
      public static String GetValueNullIfEmpty(ParametersDictionaryReference reference, String field)
      {
         return reference.Parameters.GetValueOrDefault(field).NullIfEmpty();
      }

      /// <summary>
      /// The checks run in order, and the first failure returns false. For example, {"au": "X"}
      /// fails the title check even though "au" is a known field, and {"bt": "X", "zz": "Y"} passes
      /// the title check but fails the key check.
      /// </summary>
      protected override Boolean IsParameterSetValid(ParametersDictionary paramDict)
      {
         // Must have one of Book Title, Article Title, or Journal, with non-empty value
         if (paramDict.ContainsKey("bt") == false || paramDict["bt"].Length == 0)
         {
            if (paramDict.ContainsKey("at") == false || paramDict["at"].Length == 0)
            {
               if (paramDict.ContainsKey("jr") == false || paramDict["jr"].Length == 0)
                  return false;
            }
         }

         String strLbid;
         // "lbid" is optional. When present, "12345" passes, while "", "12a" and an 11-digit value
         // each fail.
         if (paramDict.TryGetValue("lbid", out strLbid))
         {
            // LBID should be a sequence of 1 to 10 digits between 0 and 9
            if (strLbid.Length < 1 || strLbid.Length > 10)
               return false;
            foreach (Char ch in strLbid)
            {
               if (ch < '0' || ch > '9')
                  return false;
            }
         }

         // All keys must be valid biblio fields
         if (paramDict.Any(pair => !s_dictFieldInfo.ContainsKey(pair.Key)))
            return false;

         return true;
      }

      /// <summary>
      /// When both article title and book title are present they are combined, so at "Grace" with
      /// bt "Essays" gives "Grace" in double quotes, then a comma and Essays. Otherwise the first
      /// present of article title, book title and journal is used, and with none of the three
      /// citTitle stays null.
      /// </summary>
      protected override Object[] GetRenderValuesForReference(ParametersDictionaryReference reference)
      {
         String pub = GetValueNullIfEmpty(reference, "at");
         String title = GetValueNullIfEmpty(reference, "bt");
         String journal = GetValueNullIfEmpty(reference, "jr");
         String citTitle = null;
         if (pub != null && title != null)
            citTitle = StringUtility.FormatInvariant("\"{0}\", {1}", pub, title);
         else if (pub != null)
            citTitle = pub;
         else if (title != null)
            citTitle = title;
         else if (journal != null)
            citTitle = journal;
         // The first render value is always an empty string, and the second is the chosen title,
         // which may be null.
         return new Object[] { "", citTitle };
      }

      /// <summary>
      /// Holds the per-field settings listed in s_dictFieldInfo. The constructor stores them
      /// through setters into private fields, while IsParameterSetValid consults only the
      /// dictionary's keys.
      /// </summary>
      private class FieldInfo
      {
         public FieldInfo(Boolean isVisible, Boolean includeInCleanCitation, String description)
         {
            IsOberon = isVisible;
            Description = description;
            IncludeInCleanCitation = includeInCleanCitation;
         }
         private String Description { set { m_strDescr = value; } }
         private Boolean IsOberon { set { m_nVis = value; } }
         public Boolean IncludeInCleanCitation { set { m_fIncludeInCleanCitation = value; } }

         private String m_strDescr;
         private Boolean m_nVis;
         private Boolean m_fIncludeInCleanCitation;
      }

      private BiblioDataType(String strName)
         : base(strName)
      {
      }

      /// <summary>
      /// Maps each allowed field code to its settings. Any key outside this table makes
      /// IsParameterSetValid reject the whole dictionary, and "??" is itself an allowed key. The
      /// dictionary uses the default string comparer, so codes are case-sensitive.
      /// </summary>
      private static readonly Dictionary<String, FieldInfo> s_dictFieldInfo = new Dictionary<String, FieldInfo>
      {
         { "ab", new FieldInfo(true, false, "Abstract / Excerpt") },
         { "ap", new FieldInfo(true, false, "Access Phrase") },
         { "at", new FieldInfo(true, true, "Article / Essay Title") },
         { "au", new FieldInfo(true, true, "Author") },
         { "bt", new FieldInfo(true, true, "Book Title") },
         { "ct", new FieldInfo(true, true, "Collection Title") },
         { "c1", new FieldInfo(true, false, "Custom 1") },
         { "c2", new FieldInfo(true, true, "Subsequent Cite Title") },
         { "dm", new FieldInfo(true, false, "Day / Month") },
         { "de", new FieldInfo(true, false, "Descriptor") },
         { "ed", new FieldInfo(true, true, "Editor") },
         { "is", new FieldInfo(true, true, "Issue / Edition") },
         { "jr", new FieldInfo(true, true, "Journal") },
         { "kw", new FieldInfo(true, false, "Keywords") },
         { "lc", new FieldInfo(true, false, "Length / Comment") },
         { "pg", new FieldInfo(true, true, "Pages") },
         { "pl", new FieldInfo(true, true, "Place") },
         { "pr", new FieldInfo(true, true, "Publisher") },
         { "rf", new FieldInfo(true, false, "Reference") },
         { "ro", new FieldInfo(true, false, "Role") },
         { "sr", new FieldInfo(true, true, "Series Title") },
         { "tr", new FieldInfo(true, true, "Translator") },
         { "vo", new FieldInfo(true, true, "Volume") },
         { "yr", new FieldInfo(true, true, "Year") },
         { "??", new FieldInfo(true, false, "Unknown Field") },
         { "xi", new FieldInfo(true, false, "Sytato DLS Internal Name") },
         { "fo", new FieldInfo(true, false, "Form") },
         { "lbid", new FieldInfo(true, false, "LBID") },
         { "ref", new FieldInfo(true, false, "Data Type Reference") },
         { "hw", new FieldInfo(true, false, "Headword") }
      };
   }
}
