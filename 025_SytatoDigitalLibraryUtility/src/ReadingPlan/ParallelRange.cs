/*
 * Describes one reading-plan range as an immutable value: a title, an outer list whose inner lists
 * each hold the references of one parallel, and flags for the special kinds (all passages,
 * separator, prebuilt custom). Every constructor and CreatePrebuiltCustom end in the ten-argument
 * private constructor; the six-argument path also renders short and long reference text from the
 * lists. Three shared static instances stand for all passages and the two separators. Equals
 * compares by kind first, then by title, user-defined flag and each reference. JSON keeps only
 * title, references and ConvertedFrom, so any range read back is user defined.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
    /// <summary>
    /// Strings in this class are generally localized in the client and are typically mutable.  Therefore, they should not be stored in the reading plan document.
    /// </summary>
    [ObjectiveCVisible]
    [JsonConverter(typeof(ParallelRange.CustomJsonConverter))]
    public sealed class ParallelRange
    {
        const bool c_bIsAllPassages = true;
        const bool c_bIsSeparator = true;
        const bool c_bIsUserDefined = true;
        const bool c_bIsPrebuiltCustom = true;

        private readonly string m_strTitle;
        private readonly bool m_bIsSeparator;
        private readonly bool m_bIsUserDefined = false;
        private readonly bool m_bIsAllPassages;
        private readonly bool m_bIsPrebuiltCustom;
        private readonly string m_strPrebuiltCustomName;
        private readonly string m_strReferenceTextShort;
        private readonly string m_strReferenceTextLong;
        private readonly ReadOnlyCollection<ReadOnlyCollection<DataTypeReference>> m_listReferences;
        private readonly ParallelRange m_prConvertedFrom;
        /// <summary>
        /// The all-passages instance has null References and no reference text, so code that reads
        /// References must test IsAllPassages first.
        /// </summary>
        private static readonly ParallelRange s_rangeAllPassages =
            new ParallelRange(OurResources.ReadingPlanRangeAllPassages, false, false, true, false, null, null, null, null, null);
        /// <summary>
        /// Both separators have null References, and Equals treats any two separators as equal, so
        /// these two compare equal despite their different titles.
        /// </summary>
        private static readonly ParallelRange s_rangeCommonDivisionsSeparator =
            new ParallelRange(OurResources.ReadingPlanRangeSeparatorCommonDivisions, true, false, false, false, null, null, null, null, null);
        private static readonly ParallelRange s_rangePrebuiltSeparator =
            new ParallelRange(OurResources.ReadingPlanRangeSeparatorPrebuilt, true, false, false, false, null, null, null, null, null);

        // Do not use for reading plan customizer
        public ParallelRange(string strTitle, bool bIsUserDefined, ReadOnlyCollection<ReadOnlyCollection<DataTypeReference>> listReferences)
            : this(strTitle, false, bIsUserDefined, false, listReferences, null)
        {
        }

        // Use for reading plan customizer
        public ParallelRange(string strTitle, bool bIsUserDefined, ReadOnlyCollection<ReadOnlyCollection<DataTypeReference>> listReferences, ParallelRange prConvertedFrom)
            : this(strTitle, false, bIsUserDefined, false, listReferences, prConvertedFrom)
        {
        }

        // Use for prebuilt tools
        public ParallelRange(string strTitle, bool bIsUserDefined, string strReferenceTextShort, string strReferenceTextLong, ReadOnlyCollection<ReadOnlyCollection<DataTypeReference>> listReferences)
            : this(strTitle, false, bIsUserDefined, false, false, null, strReferenceTextShort, strReferenceTextLong, listReferences, null)
        {
        }

        /// <summary>
        /// A prebuilt-custom range gets an empty, not null, reference list and null reference text;
        /// the stable strPrebuiltCustomName, not the localized title, is what Equals matches on.
        /// </summary>
        public static ParallelRange CreatePrebuiltCustom(string strTitle, string strPrebuiltCustomName)
        {
            return new ParallelRange(strTitle, false, false, false, c_bIsPrebuiltCustom, strPrebuiltCustomName, null, null, ListUtility.CreateReadOnlyCollection<ReadOnlyCollection<DataTypeReference>>(), null);
        }


        // Used only for reading plan customizer, never stored in a plan document
        public static ParallelRange AllPassages
        {
            get
            {
                return s_rangeAllPassages;
            }
        }

        public static ParallelRange CommonDivisionsSeparator
        {
            get
            {
                return s_rangeCommonDivisionsSeparator;
            }
        }

        public static ParallelRange PrebuiltSeparator
        {
            get
            {
                return s_rangePrebuiltSeparator;
            }
        }

        public string Title
        {
            get
            {
                return m_strTitle;
            }
        }

        public string ReferenceTextShort
        {
            get
            {
                return m_strReferenceTextShort;
            }
        }

        public string ReferenceTextLong
        {
            get
            {
                return m_strReferenceTextLong;
            }
        }

        public bool IsSeparator
        {
            get
            {
                return m_bIsSeparator;
            }
        }

        public bool IsAllPassages
        {
            get
            {
                return m_bIsAllPassages;
            }
        }

        public bool IsPrebuiltCustom
        {
            get
            {
                return m_bIsPrebuiltCustom;
            }
        }

        public string PrebuiltCustomName
        {
            get
            {
                return m_strPrebuiltCustomName;
            }
        }

        public ReadOnlyCollection<ReadOnlyCollection<DataTypeReference>> References
        {
            get
            {
                return m_listReferences;
            }
        }

        public bool IsUserDefined
        {
            get
            {
                return m_bIsUserDefined;
            }
        }

        public ParallelRange ConvertedFrom
        {
            get { return m_prConvertedFrom; }
        }


        /// <summary>
        /// This will check that, if the parallel range is using a prebuilt name, it is the same prebuilt name, instead of checking for matching strings.
        /// </summary>
        public bool Equals(ParallelRange rangeOther)
        {
            // Checks run in order: two all-passages ranges are equal, then two separators, then
            // two prebuilt-custom ranges with the same name, whatever their titles. Otherwise
            // titles must match, user-defined flags must match, and references are compared
            // parallel by parallel and element by element in order, so the same references in
            // another order are unequal.
            if (m_bIsAllPassages && rangeOther.m_bIsAllPassages)
            {
                return true;
            }
            if (m_bIsSeparator && rangeOther.m_bIsSeparator)
            {
                return true;
            }
            if (m_bIsPrebuiltCustom && rangeOther.m_bIsPrebuiltCustom && m_strPrebuiltCustomName == rangeOther.m_strPrebuiltCustomName)
            {
                return true;
            }
            // A null title never matches here, not even another null title.
            if (null != m_strTitle && m_strTitle == rangeOther.m_strTitle && m_bIsUserDefined == rangeOther.m_bIsUserDefined)
            {
                // Both lists null counts as equal; exactly one null counts as unequal.
                if (null == m_listReferences && null == rangeOther.m_listReferences)
                {
                    return true;
                }
                if (null == m_listReferences || null == rangeOther.m_listReferences)
                {
                    return false;
                }
                if (m_listReferences.Count != rangeOther.m_listReferences.Count)
                {
                    return false;
                }
                // Example: [[A,B],[C]] against [[A,B],[C,D]] passes the outer count check (2 and
                // 2), matches the first parallel, then fails on the second parallel's count (1
                // against 2).
                for (int i = 0; i < m_listReferences.Count; i++)
                {
                    ReadOnlyCollection<DataTypeReference> outer = m_listReferences[i];
                    ReadOnlyCollection<DataTypeReference> outerOther = rangeOther.m_listReferences[i];
                    if (outer.Count != outerOther.Count)
                    {
                        return false;
                    }
                    for (int j = 0; j < outer.Count; j++)
                    {
                        if (outer[j] != outerOther[j])
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// Renders each inner list as one piece, abbreviated for the short text and in full for the
        /// long text, and joins the pieces with the localized separator; two parallels give two
        /// pieces with one separator between them. A null list leaves both outputs null.
        /// </summary>
        public static void RenderReferences(ReadOnlyCollection<ReadOnlyCollection<DataTypeReference>> listReferences, out string strReferenceTextShort, out string strReferenceTextLong)
        {
            strReferenceTextShort = null;
            strReferenceTextLong = null;
            if (listReferences != null)
            {
                strReferenceTextShort = StringUtility.JoinFormat(listReferences.Select(x => x.RenderCurrentCulture(DataTypeRenderStyle.Abbreviated)), OurResources.ReadingPlanParallelRangeSeparator);
                strReferenceTextLong = StringUtility.JoinFormat(listReferences.Select(x => x.RenderCurrentCulture()), OurResources.ReadingPlanParallelRangeSeparator);
            }
        }


        /// <summary>
        /// The chained full constructor runs first and stores null text; the null check and
        /// rendering then run, filling the readonly text fields through out parameters, which C#
        /// allows inside a constructor.
        /// </summary>
        ParallelRange(string strTitle, bool bIsSeparator, bool bIsUserDefined, bool bIsAllPassages, ReadOnlyCollection<ReadOnlyCollection<DataTypeReference>> listReferences, ParallelRange prConvertedFrom)
            : this(strTitle, bIsSeparator, bIsUserDefined, bIsAllPassages, false, null, null, null, listReferences, prConvertedFrom)
        {
            if (null == listReferences)
            {
                throw new ArgumentNullException("listReferences");
            }
            RenderReferences(listReferences, out m_strReferenceTextShort, out m_strReferenceTextLong);
        }


        /// <summary>
        /// Stores every argument as given with no checks; only the six-argument overload above
        /// validates references and renders text.
        /// </summary>
        ParallelRange(string strTitle, bool bIsSeparator, bool bIsUserDefined, bool bIsAllPassages, bool bIsPrebuiltCustom, string strPrebuiltCustomName, string strReferenceTextShort, string strReferenceTextLong, ReadOnlyCollection<ReadOnlyCollection<DataTypeReference>> listReferences, ParallelRange prConvertedFrom)
        {
            m_strTitle = strTitle;
            m_strReferenceTextLong = strReferenceTextLong;
            m_strReferenceTextShort = strReferenceTextShort;
            m_bIsSeparator = bIsSeparator;
            m_bIsUserDefined = bIsUserDefined;
            m_bIsAllPassages = bIsAllPassages;
            m_bIsPrebuiltCustom = bIsPrebuiltCustom;
            m_strPrebuiltCustomName = strPrebuiltCustomName;
            m_listReferences = listReferences;
            m_prConvertedFrom = prConvertedFrom;
        }

        /// <summary>
        /// Serializes through a private shape so that only title, references and ConvertedFrom
        /// reach JSON; the kind flags and rendered text are left out.
        /// </summary>
        private sealed class CustomJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(ParallelRange) == objectType;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                ParallelRange prSerialize = (ParallelRange)value;
                // ConvertedFrom is itself a ParallelRange, so it is written through this same
                // converter and nests as deep as the chain of conversions.
                serializer.Serialize(writer, new ParallelRangeJson { Title = prSerialize.Title, References = prSerialize.References, ConvertedFrom = prSerialize.ConvertedFrom });
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                ParallelRangeJson prDeserialize = serializer.Deserialize<ParallelRangeJson>(reader);
                // Each range read back is user defined and goes through the rendering constructor,
                // so its text is rendered again in the current culture; an absent references
                // property stays null and makes that constructor throw ArgumentNullException.
                return new ParallelRange(prDeserialize.Title, true, prDeserialize.References, prDeserialize.ConvertedFrom);
            }

            private sealed class ParallelRangeJson
            {
                /// <summary>
                /// Null values are omitted on write, so an absent property reads back as null.
                /// </summary>
                [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
                public string Title { get; set; }

                [JsonProperty("references", NullValueHandling = NullValueHandling.Ignore)]
                public ReadOnlyCollection<ReadOnlyCollection<DataTypeReference>> References { get; set; }

                [JsonProperty("convertedFrom", NullValueHandling = NullValueHandling.Ignore)]
                public ParallelRange ConvertedFrom { get; set; }
            }
        }
    }
}
