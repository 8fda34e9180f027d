/*
 * Turns older passage-list data into sync items. LoadFromXml parses an XML document into a
 * PassageListSyncItem holding an optional resource list and an ordered list of references and
 * headings. GetRankFromPositionIndex maps a list position to a rank spaced by
 * PassageListSyncItem.DefaultRankGap. Missing or unexpected elements surface as FormatException
 * from the helpers, while malformed XML fails in XElement.Parse. A recursive parser also rebuilds
 * ResourceList subclasses from ParametersDictionary text, choosing the subclass by a kind name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Sytato.Utility;
using Lorvinix.Documents.Contracts.PassageLists;
using Lorvinix.Documents.Contracts.ResourceLists;

namespace Lorvinix.Documents.Contracts.PassageLists
{
    public static class PassageListsMigrationUtility
    {
        /// <summary>
        /// Ranks start one gap above zero and stay evenly spaced: index 0 gives DefaultRankGap and
        /// index 2 gives 3 × DefaultRankGap.
        /// </summary>
        public static long GetRankFromPositionIndex(long positionIndex)
        {
            return (positionIndex + 1) * PassageListSyncItem.DefaultRankGap;
        }

        public static void LoadFromXml(string xml, out PassageListSyncItem passageListSyncItem)
        {
            XElement document = XElement.Parse(xml);
            passageListSyncItem = new PassageListSyncItem();

            // Without the attribute ResourceList stays null; with it, the attribute text is parsed
            // as a ParametersDictionary and passed to ResourceList.LoadFromParametersDictionary.
            XAttribute previewResourceListProviderAttr = document.Attribute("PreviewResourceListProvider");
            passageListSyncItem.ResourceList = previewResourceListProviderAttr != null
                ? ResourceList.LoadFromParametersDictionary(new ParametersDictionary(previewResourceListProviderAttr.Value))
                : null;

            // GetRequiredElement throws a FormatException naming "Items" when the element is
            // absent.
            XElement itemsElement = GetRequiredElement(document, "Items");
            if (itemsElement == null)
                throw CreateMissingElementException("items");

            var items = new List<PassageListItem>();
            PassageListItem passageListItem;
            // Child order becomes list order; an empty Items element gives an empty collection.
            foreach (XElement itemElement in itemsElement.Elements())
            {
                passageListItem = new PassageListItem();
                // A Ref element sets only Reference and a Head only Head, so each item carries
                // exactly one of the two; any other element name aborts the load with a
                // FormatException naming "ref/head".
                if (itemElement.Name == "Ref")
                    passageListItem.Reference = itemElement.Value;
                else if (itemElement.Name == "Head")
                    passageListItem.Head = itemElement.Value;
                else
                    throw CreateMissingElementException("ref/head");
                items.Add(passageListItem);
            }
            passageListSyncItem.Items = new ReadOnlyCollection<PassageListItem>(items);
        }

        /// <summary>
        /// Rebuilds a ResourceList from ParametersDictionary text, choosing the subclass by the
        /// entry under the empty key, such as "All", "Top" or "Composite".
        /// </summary>
        private static ResourceList GetResourceListFromParametersDictionary(string dictionaryContent)
        {
            var dictionary = new ParametersDictionary(dictionaryContent);
            switch (dictionary[""])
            {
                case "All":
                    // ResourceType is the only field read with GetValueOrDefault, here and in the
                    // Collection, Open and Top cases; the rest use the indexer.
                    return new AllResourceList
                        {
                            Title = dictionary["Title"],
                            ResourceType = dictionary.GetValueOrDefault("ResourceType")
                        };
                case "ByDataType":
                    return new ByDataTypeResourceList
                        {
                            Title = dictionary["Title"],
                            DataType = dictionary["DataType"]
                        };
                case "Composite":
                    var providers = new List<ResourceList>();
                    // Each entry other than the kind entry holds serialized dictionary text for
                    // one provider and is parsed recursively, so composites can nest; the keys of
                    // those entries are not used.
                    foreach (var pair in dictionary.Where(x => x.Key != ""))
                    {
                        providers.Add(GetResourceListFromParametersDictionary(pair.Value));
                    }
                    return new CompositeResourceList
                        {
                            Providers = new ReadOnlyCollection<ResourceList>(providers)
                        };
                case "Collection":
                    return new CollectionResourceList
                        {
                            CollectionName = dictionary["CollectionName"],
                            ResourceType = dictionary.GetValueOrDefault("ResourceType")
                        };
                case "GroupedText":
                    // ResourceIds is a comma-separated string: "a,b,c" gives three ids, and an
                    // empty value gives one empty id, because Split keeps empty fields.
                    var groupedTextResourceIds = new ReadOnlyCollection<string>(dictionary["ResourceIds"].Split(','));
                    return new GroupedTextResourceList
                        {
                            Title = dictionary["Title"],
                            ResourceIds = groupedTextResourceIds
                        };
                case "Multiple":
                    var multipleResourceIds = new ReadOnlyCollection<string>(dictionary["ResourceIds"].Split(','));
                    return new MultipleResourceList
                        {
                            ResourceIds = multipleResourceIds
                        };
                case "MyContent":
                    return new MyContentResourceList
                    {
                        Title = dictionary["Title"]
                    };
                case "Open":
                    return new OpenResourceList
                        {
                            Title = dictionary["Title"],
                            ResourceType = dictionary.GetValueOrDefault("ResourceType")
                        };
                case "Single":
                    return new SingleResourceList
                        {
                            ResourceId = dictionary["ResourceId"]
                        };
                case "Top":
                    // int.Parse throws FormatException for a non-numeric ResultLimit and
                    // OverflowException for a value outside the Int32 range.
                    return new TopResourceList
                        {
                            Title = dictionary["Title"],
                            DataType = dictionary["DataType"],
                            ResultLimit = int.Parse(dictionary["ResultLimit"]),
                            ResourceType = dictionary.GetValueOrDefault("ResourceType")
                        };
                default:
                    // An unrecognized kind throws ArgumentOutOfRangeException rather than
                    // FormatException.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns the named child or throws, so callers never receive null.
        /// </summary>
        private static XElement GetRequiredElement(XElement fatherElement, string elementName)
        {
            XElement element = fatherElement.Element(elementName);
            if (element == null)
                throw CreateMissingElementException(elementName);
            return element;
        }

        /// <summary>
        /// Builds the exception and returns it; the caller throws it.
        /// </summary>
        private static FormatException CreateMissingElementException(string element)
        {
            return new FormatException("Missing element \"" + element + "\" in XML word find source.");
        }

        private static FormatException CreateMissingAttributeException(string attribute, string element)
        {
            return new FormatException("Missing attribute \"" + attribute + "\" in element \"" + element +
                                       "\" in XML word find source.");
        }
    }
}
