/*
 * Resource list of the All kind, with an optional title and resource type. It can be built empty,
 * from explicit values or from a ParametersDictionary. ToParametersDictionary writes it in the
 * layout that ResourceList.LoadFromParametersDictionary reads: the kind name under the empty key,
 * then Title and, when set, ResourceType.
 */
using System;
using System.Collections.Generic;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;

namespace Lorvinix.InterlinearDocumentServices.ResourceLists
{
    public sealed class AllResourceList : ResourceList
    {
        /// <summary>
        /// Leaves both Title and ResourceType null.
        /// </summary>
        public AllResourceList()
        {
        }

        public AllResourceList(string title, string resourceType)
        {
            if (title == null)
                throw new ArgumentNullException("title");
            if (title.Length == 0)
                throw new ArgumentException("title must not be empty.", "title");

            m_title = title;
            m_resourceType = resourceType;
        }

        /// <summary>
        /// A Title entry must be present, but its value is not checked for emptiness as it is in
        /// the two-argument constructor.
        /// </summary>
        public AllResourceList(ParametersDictionary parametersDictionary)
        {
            string title;
            if (!parametersDictionary.TryGetValue("Title", out title))
                throw new ArgumentException("parametersDictionary must contain a Title.", "parametersDictionary");

            m_title = title;
            m_resourceType = parametersDictionary.GetValueOrDefault("ResourceType");
        }

        public override ResourceListKind Kind
        {
            get
            {
                return ResourceListKind.All;
            }
        }

        public override ParametersDictionary ToParametersDictionary()
        {
            var builder = new ParametersDictionaryBuilder();
            // The kind name is written under the empty key, where LoadFromParametersDictionary
            // looks for it before choosing this class.
            builder.Add("", "All");
            builder.Add("Title", this.Title);
            // ResourceType is written only when non-null, so after a round trip it is read back
            // from an absent entry.
            this.ResourceType.IfNotNull(x => builder.Add("ResourceType", x));

            return builder.ToParametersDictionary();
        }

        public string Title
        {
            get
            {
                return m_title;
            }
        }

        public string ResourceType
        {
            get
            {
                return m_resourceType;
            }
        }

        /// <summary>
        /// Reached from ResourceList.IsEquivalentTo after the null and kind checks; compares the
        /// title and the resource type ordinally.
        /// </summary>
        protected override bool IsEquivalentToCore(ResourceList other)
        {
            var otherTyped = other as AllResourceList;
            return
                otherTyped != null &&
                otherTyped.Title == this.Title &&
                otherTyped.ResourceType == this.ResourceType;
        }

        private readonly string m_title;

        private readonly string m_resourceType;
    }
}
