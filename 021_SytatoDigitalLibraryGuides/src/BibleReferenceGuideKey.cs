/*
 * Identifies a Bible reference, optionally qualified by a pericope title or a source resource id.
 * Instances come only from the static factories or from LoadFromDictionary, because the
 * constructor is private. OnSave writes the same "ref", "pericopeTitle" and "sourceResourceId"
 * entries that LoadFromDictionary reads back. Equality and hashing use all three fields, while
 * IsEquivalentTo compares only the references and NormalizedKey drops both qualifiers. The sort
 * keys, data type name and rendered text all come from the wrapped reference.
 */
using System;

using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Guides
{
    [ObjectiveCVisible]
    public sealed class BibleReferenceGuideKey : GuideKey, IEquatable<BibleReferenceGuideKey>
    {
        private static readonly Logger Log = LogManager.GetLogger("BibleReferenceGuideKey");
        /// <summary>
        /// Non-null for every instance, since the factories reject null and LoadFromDictionary
        /// returns null instead of building a key. The sort key, DataType and Render members rely
        /// on this and dereference it without checks.
        /// </summary>
        private readonly BibleReference m_reference;
        /// <summary>
        /// Null means the key has no pericope title. OnSave then omits the entry, so a save and
        /// load keeps it null.
        /// </summary>
        private readonly string m_strPericopeTitle;
        private readonly string m_strSourceResourceId;

        public static BibleReferenceGuideKey Create(BibleReference reference)
        {
            if (null == reference)
            {
                throw new ArgumentNullException("reference");
            }

            return new BibleReferenceGuideKey(reference, null, null);
        }

        public static BibleReferenceGuideKey Create(BibleReference reference, string strPericopeTitle)
        {
            if (null == reference)
            {
                throw new ArgumentNullException("reference");
            }

            if (null == strPericopeTitle)
            {
                throw new ArgumentNullException("strPericopeTitle");
            }

            return new BibleReferenceGuideKey(reference, strPericopeTitle, null);
        }

        /// <summary>
        /// Same as Create(reference, pericopeTitle);
        /// </summary>
        public static BibleReferenceGuideKey CreateWithPericopeTitle(BibleReference reference, string pericopeTitle)
        {
            return Create(reference, pericopeTitle);
        }

        /// <summary>
        /// A null source id is accepted here and produces a key equal to Create(reference).
        /// </summary>
        public static BibleReferenceGuideKey CreateWithSourceReference(BibleReference reference, string strSourceResourceId)
        {
            if (null == reference)
            {
                throw new ArgumentNullException("reference");
            }

            return new BibleReferenceGuideKey(reference, null, strSourceResourceId);
        } // CreateWithSourceReference

        /// <summary>
        /// Does no validation, so each caller checks the reference first.
        /// </summary>
        private BibleReferenceGuideKey(BibleReference reference, string strPericopeTitle, string strSourceResourceId)
        {
            m_reference = reference;
            m_strPericopeTitle = strPericopeTitle;
            m_strSourceResourceId = strSourceResourceId;
        }

        public BibleReference Reference
        {
            get { return m_reference; }
        }

        public string PericopeTitle
        {
            get { return m_strPericopeTitle; }
        }

        public string SourceResourceId
        {
            get { return m_strSourceResourceId; }
        }

        public override GuideKeyKind Kind
        {
            get { return GuideKeyKind.BibleReference; }
        }

        public override string DataType
        {
            get { return m_reference.DataType.Name; }
        }

        public override byte[] StartSortKey
        {
            get { return m_reference.GetStartSortKey(); }
        }

        public override byte[] PastEndSortKey
        {
            get { return m_reference.GetPastEndSortKey(); }
        }

        /// <summary>
        /// Two keys that differ only in title or source id normalize to equal keys.
        /// </summary>
        public override GuideKey NormalizedKey()
        {
            return Create(m_reference);
        }

        public override string Render(ResourceLists resourceLists)
        {
            return DataTypeUtility.RenderCurrentCulture(m_reference, DataTypeRenderStyle.Short);
        }

        public bool Equals(BibleReferenceGuideKey other)
        {
            // String == compares values ordinally, and two nulls count as equal. A key with a
            // title therefore never equals the same reference without one.
            return other != null
                && m_reference.Equals(other.m_reference) 
                && m_strPericopeTitle == other.m_strPericopeTitle
                && m_strSourceResourceId == other.m_strSourceResourceId;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BibleReferenceGuideKey);
        }

        public override bool Equals(GuideKey other)
        {
            return Equals(other as BibleReferenceGuideKey);
        }

        public override int GetHashCode()
        {
            // Combines exactly the fields Equals compares, so equal keys hash alike. The argument
            // order differs from Equals, which does not affect that consistency.
            return HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(m_reference), ObjectUtility.GetHashCode(m_strSourceResourceId), ObjectUtility.GetHashCode(m_strPericopeTitle));
        }

        public override bool IsEquivalentTo(GuideKey other, ResourceLists resourceLists)
        {
            // Any other key kind fails the cast and yields false.
            return IsEquivalentTo(other as BibleReferenceGuideKey);
        }

        public bool IsEquivalentTo(BibleReferenceGuideKey other)
        {
            // Ignores title and source id, so keys that are unequal under Equals can still be
            // equivalent.
            return other != null && DataTypeUtility.EqualWithConversion(m_reference, other.m_reference);
        }

        public static BibleReferenceGuideKey LoadFromDictionary(ParametersDictionary dictKey)
        {
            if ( dictKey == null ) throw new ArgumentNullException( "dictKey" );

            BibleReference reference = null;
            string referenceString = null;
            try
            {
                // A missing "ref" entry leaves reference null, and the method returns null.
                if ( dictKey.TryGetValue( "ref", out referenceString ) )
                {
                    // If the loaded reference is not a BibleReference, the cast gives null and no
                    // key is built.
                    reference = DataTypeManager.Instance.LoadReference(referenceString) as BibleReference;
                }
            }
            catch( FormatException )
            {
                // A malformed reference string is logged and handled like a missing one, so the
                // caller gets null rather than an exception.
                Log.Info("{0} was not a valid bible reference.", referenceString);        
            }

            if ( reference == null )
                return null;

            string strPericopeTitle;
            // A missing entry leaves the value null, which matches OnSave omitting null fields.
            dictKey.TryGetValue("pericopeTitle", out strPericopeTitle);

            string strSourceResourceId;
            dictKey.TryGetValue("sourceResourceId", out strSourceResourceId);

            return new BibleReferenceGuideKey(reference, strPericopeTitle, strSourceResourceId);
        }

        protected override void OnSave(ParametersDictionaryBuilder dictionary)
        {
            // Always written, because LoadFromDictionary returns null without it.
            dictionary.Add("ref", m_reference.SaveToString());

            if (m_strPericopeTitle != null)
            {
                dictionary.Add("pericopeTitle", m_strPericopeTitle);
            }

            if (m_strSourceResourceId != null)
            {
                dictionary.Add("sourceResourceId", m_strSourceResourceId);
            }
        }

        /// <summary>
        /// Gives the base class the wrapped reference through the same value as the Reference
        /// property.
        /// </summary>
        protected override DataTypeReference ReferenceCore
        {
            get { return Reference; }
        }
    }
}
