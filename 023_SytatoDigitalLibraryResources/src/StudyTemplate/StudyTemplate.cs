/*
 * Builds a read-only study template from an XML reader positioned on its root element. The root's
 * attributes supply the section format strings and numbering styles, and its Type attribute picks
 * the kind. Its child elements become a tree of study items. GetStudyItems and CreateStudyItem
 * call each other recursively: each element's own children are converted first, then a factory
 * looked up by the element's local name builds the item. An element whose name has no factory
 * yields null and is dropped, so its whole subtree is lost.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.StudyTemplate
{
    public sealed class StudyTemplate
    {
        private readonly StudyTemplateKind m_kind;
        private readonly ReadOnlyCollection<StudyItem> m_collStudyItems;
        private readonly string m_strSectionFormat;
        private readonly string m_strSectionInnerContextFormat;
        private readonly string m_strSectionContextFormat;
        private readonly string m_strSectionNumberOuterStyle;
        private readonly string m_strSectionNumberInnerStyle;
        private readonly string m_strSectionNumberStyle;

        public StudyTemplate(XmlReader reader)
        {
            // Attributes must be read before XElement.Load at the end of the constructor, because
            // that load moves the reader past the element. A missing attribute leaves its field
            // null.
            m_strSectionFormat = reader.GetAttribute("SectionFormat");
            m_strSectionInnerContextFormat = reader.GetAttribute("SectionInnerContextFormat");
            m_strSectionContextFormat = reader.GetAttribute("SectionContextFormat");
            m_strSectionNumberOuterStyle = reader.GetAttribute("SectionNumberOuterStyle");
            m_strSectionNumberInnerStyle = reader.GetAttribute("SectionNumberInnerStyle");
            m_strSectionNumberStyle = reader.GetAttribute("SectionNumberStyle");

            string strType = reader.GetAttribute("Type");
            // Only the exact, case-sensitive text "Person" selects Person; a missing Type or any
            // other value falls back to Standard.
            m_kind = strType == StudyTemplateKind.Person.ToString() ?
                StudyTemplateKind.Person : StudyTemplateKind.Standard;

            // XElement.Load reads the reader's current element with its subtree, so the caller
            // must already have positioned the reader on the root element.
            m_collStudyItems = GetStudyItems(XElement.Load(reader));
        }

        public StudyTemplateKind Kind { get { return m_kind; } }
        public ReadOnlyCollection<StudyItem> StudyItems { get { return m_collStudyItems; } }

        public string SectionFormat { get { return m_strSectionFormat; } }
        public string SectionInnerContextFormat { get { return m_strSectionInnerContextFormat; } }
        public string SectionContextFormat { get { return m_strSectionContextFormat; } }
        public string SectionNumberOuterStyle { get { return m_strSectionNumberOuterStyle; } }
        public string SectionNumberInnerStyle { get { return m_strSectionNumberInnerStyle; } }
        public string SectionNumberStyle { get { return m_strSectionNumberStyle; } }

        private ReadOnlyCollection<StudyItem> GetStudyItems(XElement elemItem)
        {
            // ToList builds the whole tree once, inside the constructor. Example: a root holding
            // Section (which holds Note and Foo) and Bar gives one Section item whose only child
            // is a Note, because Foo and Bar have no factory.
            return elemItem.Elements().Select(elemChild => CreateStudyItem(elemChild)).WhereNotNull().ToList().AsReadOnly();
        }

        private StudyItem CreateStudyItem(XElement elemItem)
        {
            // A name with no entry leaves funcCreator null. The children are still converted
            // before that check, so an unknown element's descendants are built and then thrown
            // away.
            var funcCreator = s_dictNameToStudyItem.GetValueOrDefault(elemItem.Name.LocalName);
            return funcCreator != null ? funcCreator(elemItem, GetStudyItems(elemItem)) : null;
        }

        /// <summary>
        /// Keys are matched case-sensitively against the element's local name, without its
        /// namespace. Some names map to differently named classes: ArticleLinkList builds
        /// StudyItemSearch, and CharacterReferenceLinks builds StudyItemCharacterSearch.
        /// </summary>
        private static readonly ReadOnlyDictionary<string, Func<XElement, IEnumerable<StudyItem>, StudyItem>>
            s_dictNameToStudyItem = new Dictionary<string, Func<XElement, IEnumerable<StudyItem>, StudyItem>>
            {
                { "ArticleLinkList", (element, seqChildren) => new StudyItemSearch(element, seqChildren) },
                { "Basic", (element, seqChildren) => new StudyItemBasic(element, seqChildren) },
                { "BiblicalPeople", (element, seqChildren) => new StudyItemBiblicalPeople(element, seqChildren) },
                { "CharacterKeyLinks", (element, seqChildren) => new StudyItemCharacterKeyLinks(element, seqChildren) },
                { "CharacterReferenceLinks", (element, seqChildren) => new StudyItemCharacterSearch(element, seqChildren) },
                { "Imperatives", (element, seqChildren) => new StudyItemImperatives(element, seqChildren) },
                { "ImportantWords", (element, seqChildren) => new StudyItemImportantWords(element, seqChildren) },
                { "InlineResource", (element, seqChildren) => new StudyItemInlineResource(element, seqChildren) },
                { "InterestingWords", (element, seqChildren) => new StudyItemInterestingWords(element, seqChildren) },
                { "LiteraryTyping", (element, seqChildren) => new StudyItemLiteraryTyping(element, seqChildren) },
                { "Note", (element, seqChildren) => new StudyItemNote(element, seqChildren) },
                { "ParallelPassages", (element, seqChildren) => new StudyItemParallelPassages(element, seqChildren) },
                { "ResourceList", (element, seqChildren) => new StudyItemResourceList(element, seqChildren) },
                { "Section", (element, seqChildren) => new StudyItemSection(element, seqChildren) },
                { "SentenceDiagram", (element, seqChildren) => new StudyItemSentenceDiagrams(element, seqChildren) },
            }.AsReadOnly();
    }
}
