/*
 * Represents one navigator result that points at a data type reference, optionally labelled with a
 * pericope title. It renders its own display and rich text through the services' DataTypeLists,
 * placing any preferred data types ahead of the cached Bible list. Navigate invokes the callback
 * supplied at construction with the reference and title. Equality and hashing use only the
 * reference, so items that differ in title, kind or preferred types still compare equal.
 */
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.RichText;
using Sytato.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.Utility.DataTypeNavigator
{
    [ObjectiveCVisible]
    public sealed class DataTypeNavigatorItem : TextNavigatorItem, IEquatable<DataTypeNavigatorItem>
    {
        private readonly DataTypeReference m_dtr;
        private readonly string m_strPericopeTitle;
        private readonly DataTypeNavigatorResultKind m_kind;
        private readonly Action<DataTypeReference, string> m_fnNavigate;
        private readonly IDigitalLibraryServices m_services;
        private readonly ReadOnlyCollection<DataType> m_collPreferredDataTypes;

        public DataTypeNavigatorItem(IDigitalLibraryServices services, Action<DataTypeReference, string> fnNavigate, DataTypeNavigatorResultKind kind, DataTypeReference dtr, string strPericopeTitle, IEnumerable<DataType> seqPreferredDataTypes)
        {
            if (services == null)
            {
                throw new ArgumentNullException("services");
            }
            if (fnNavigate == null)
            {
                throw new ArgumentNullException("fnNavigate");
            }
            if (dtr == null)
            {
                throw new ArgumentNullException("dtr");
            }
            m_services = services;
            m_kind = kind;
            m_dtr = dtr;
            m_fnNavigate = fnNavigate;
            m_strPericopeTitle = strPericopeTitle;
            // Null is kept as null, so rendering later falls back to the cached Bible list alone.
            if (seqPreferredDataTypes == null)
            {
                m_collPreferredDataTypes = null;
            }
            else
            {
                m_collPreferredDataTypes = seqPreferredDataTypes.ToReadOnlyCollection();
            }
        }

        public DataTypeNavigatorResultKind ResultKind
        {
            get { return m_kind; }
        }

        public string PericopeTitle
        {
            get { return m_strPericopeTitle; }
        }

        /// <summary>
        /// This is an iterator: nothing is rendered until it is enumerated, and each enumeration
        /// builds a new context. Given a title T, the output is T, then " (", the rendered
        /// reference, then ")".
        /// </summary>
        public IEnumerable<RichTextElement> ItemText
        {
            get
            {
                if (PericopeTitle != null)
                {
                    yield return new RichTextRun() { Text = PericopeTitle };
                    yield return new RichTextRun() { Text = " (" };
                }
                BibleRenderContext context;
                if (Reference.DataType is BibleDataType)
                {
                    ICollection<BibleDataType> preferredDataTypes;
                    if (m_collPreferredDataTypes != null)
                    {
                        var list = m_collPreferredDataTypes.OfType<BibleDataType>().Concat(m_services.DataTypeLists.GetBibleDataTypes()).ToList();
                        preferredDataTypes = list;
                    }
                    else
                    {
                        preferredDataTypes = m_services.DataTypeLists.GetBibleDataTypes();
                    }
                    // Unlike the context built in DataTypeLists, this one also enables equivalent
                    // verses.
                    context = new BibleRenderContext(null, preferredDataTypes) { CanRenderVerseMapTitle = true, CanRenderEquivalentVerses = true };
                }
                else
                {
                    // Non-Bible references are rendered with a null context.
                    context = null;
                }
                foreach (var element in Reference.RenderRichTextCurrentCulture(DataTypeRenderStyle.DefaultReference, context))
                {
                    yield return element;
                }
                if (PericopeTitle != null)
                {
                    yield return new RichTextRun() { Text = ")" };
                }
            }
        }

        public DataTypeReference Reference
        {
            get { return m_dtr; }
        }

        public string InterestingDataTypeTitle
        {
            get
            {
                DataTypeFormatInfo info = m_dtr.DataType.CurrentCultureFormatInfo;
                // don't show the label for Bible types
                if ((m_dtr is BibleReference) == false)
                {
                    // use the AbbreviatedTitle if it exists, else use Title
                    if (StringUtility.IsNullOrEmpty(info.AbbreviatedTitle))
                    {
                        return info.Title;
                    }
                    return info.AbbreviatedTitle;
                }
                return null;
            }
        }

        public override string DisplayText
        {
            // Gives plain text at the default target length, unlike ItemText, which gives rich
            // text in the DefaultReference style.
            get { return m_dtr.RenderToDefaultTargetLength(m_services.DataTypeLists.GetReferenceRenderContext(m_dtr, m_collPreferredDataTypes)); }
        }

        public override bool Equals(TextNavigatorItem other)
        {
            // "as" turns any other subtype into null, which then compares unequal.
            return Equals(other as DataTypeNavigatorItem);
        }

        public bool Equals(DataTypeNavigatorItem other)
        {
            // The cast makes this a plain reference check instead of the overloaded
            // TextNavigatorItem operator.
            if ((object)other == null) { return false; }
            // Title, kind and preferred types are ignored, matching GetHashCode, which also uses
            // only the reference.
            return other.m_dtr == m_dtr;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DataTypeNavigatorItem);
        }

        public override int GetHashCode()
        {
            return m_dtr.GetHashCode();
        }

        public override void Navigate()
        {
            // The title is passed as given and may be null.
            m_fnNavigate(m_dtr, m_strPericopeTitle);
        }
    }
}
