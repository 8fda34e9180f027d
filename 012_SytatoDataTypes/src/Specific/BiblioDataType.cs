/*
 * Defines the bibliography data type, whose references are parameter dictionaries keyed by short
 * field codes. A static field table maps each known code to a description and two flags. That
 * table drives validation, the description lookup, the field list and the minimal citation set. A
 * parameter set is accepted only when it names a book, article or journal title and uses no code
 * outside the table, and rendering derives a single title string from those same three fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
    public sealed class BiblioDataType : ParametersDictionaryDataTypeBase
    {
        /// <summary>
        /// Builds the type through the private constructor and runs Initialize before handing it
        /// out.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            BiblioDataType dt = new BiblioDataType(strName);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Keys whose entry has IsOberon set; every entry in the table is built with that flag
        /// true, so this yields each key in the table.
        /// </summary>
        public static IEnumerable<string> OberonFields
        {
            get { return from pair in s_dictFieldInfo where pair.Value.IsOberon select pair.Key; }
        }

        public override bool SupportsCitationFields { get { return true; } }

        /// <summary>
        /// Keeps only the fields flagged IncludeInCleanCitation that paramDict contains, and copies
        /// their values into a new dictionary; keys absent from the table are dropped. Example:
        /// with au, yr and kw present, the result holds au and yr, because kw is not flagged.
        /// </summary>
        public static IDictionary<string, string> GetMinimalCitationFieldDictionary(Sytato.Utility.ParametersDictionary paramDict)
        {
            return (
                from fieldInfo in s_dictFieldInfo
                where
                    fieldInfo.Value.IncludeInCleanCitation
                    && paramDict.ContainsKey(fieldInfo.Key)
                select fieldInfo)
                .ToDictionary(fi => fi.Key, fi => paramDict[fi.Key]);
        }

        /// <summary>
        /// Returns the table description for a known code with IsOberon set, and "Unknown"
        /// otherwise; lookups are case-sensitive because the table uses the default string
        /// comparer.
        /// </summary>
        public static string GetFieldDescription(string strField)
        {
            FieldInfo fldInfo;
            return s_dictFieldInfo.TryGetValue(strField, out fldInfo) && fldInfo.IsOberon ? fldInfo.Description : "Unknown";
        }

        /// <summary>
        /// Unlike GetMinimalCitationFieldDictionary, this hands back every parameter of the
        /// reference, unfiltered, as a read-only view.
        /// </summary>
        protected override System.Collections.ObjectModel.ReadOnlyDictionary<string, string> ConvertStandardReferenceToCitationFieldsCore(
            ParametersDictionaryReference reference, StandardDataTypeCultureInfo infoCulture)
        {
            return reference.Parameters.AsReadOnly();
        }

        /// <summary>
        /// Valid only when at least one of bt, at and jr has a non-empty value and every key
        /// appears in the field table. Example: au and yr alone fail for lack of a title, and bt
        /// together with an unlisted key also fails.
        /// </summary>
        protected override bool IsParameterSetValid(ParametersDictionary paramDict)
        {
            if (!paramDict.ContainsKey("bt") || paramDict["bt"].Length == 0)
            {
                if (!paramDict.ContainsKey("at") || paramDict["at"].Length == 0)
                {
                    if (!paramDict.ContainsKey("jr") || paramDict["jr"].Length == 0)
                    {
                        return false;
                    }
                }
            }

            return !paramDict.Any(pair => !s_dictFieldInfo.ContainsKey(pair.Key));
        }

        protected override object[] GetRenderValuesForReference(ParametersDictionaryReference reference)
        {
            bool isArticle = reference.Parameters.ContainsKey("at") && reference.Parameters["at"].Length != 0;
            bool isBook = reference.Parameters.ContainsKey("bt") && reference.Parameters["bt"].Length != 0;
            bool isJournal = reference.Parameters.ContainsKey("jr") && reference.Parameters["jr"].Length != 0;

            string strTitle = null;

            // Title priority: an article with a book gives the quoted article and then the book,
            // so at Foo with bt Bar renders as "Foo", Bar. After that come article alone, book
            // alone and journal; a journal is ignored whenever an article or book is present, and
            // with none of them the title stays null.
            if (isArticle && isBook != false)
                strTitle = StringUtility.FormatInvariant("\"{0}\", {1}", reference.Parameters["at"], reference.Parameters["bt"]);
            else if (isArticle)
                strTitle = reference.Parameters["at"];
            else if (isBook)
                strTitle = reference.Parameters["bt"];
            else if (isJournal)
                strTitle = reference.Parameters["jr"];

            // The render values are an empty first value followed by the title.
            return new object[] { "", strTitle };
        }

        private BiblioDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Per-code metadata; the constructor's isVisible argument is stored as IsOberon.
        /// </summary>
        private class FieldInfo
        {
            public FieldInfo(bool isVisible, bool includeInCleanCitation, string description)
            {
                IsOberon = isVisible;
                Description = description;
                IncludeInCleanCitation = includeInCleanCitation;
            }

            public string Description { get; private set; }
            public bool IsOberon { get; private set; }
            public bool IncludeInCleanCitation { get; set; }
        }

        private static readonly Dictionary<string, FieldInfo> s_dictFieldInfo = new Dictionary<string,FieldInfo>() 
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
