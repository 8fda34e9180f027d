/*
 * Data classes that describe which syntax query object types are offered. The options hold a
 * read-only collection of types, and each type carries a title, a rank, a level-skipping flag, its
 * features, and option groups that hold XML for the user interface. The constructors start every
 * collection empty, so lookups can run before any data is assigned.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Syntax
{
	[ObjectiveCVisible]
	public class SyntaxQueryOptions
    {
		public ReadOnlyCollection<SyntaxQueryObjectType> ObjectTypes { get; set; }

        public SyntaxQueryObjectType GetTypeOptions(string strType)
        {
            // Returns null when no type matches, and throws if two types share the same Type
            // string.
            return ObjectTypes.SingleOrDefault(t => t.Type == strType);
        }

        public SyntaxQueryOptions()
        {
            // Starting empty means GetTypeOptions returns null instead of failing on a null
            // collection.
            ObjectTypes = ListUtility.CreateReadOnlyCollection<SyntaxQueryObjectType>();
        }
	}

	[ObjectiveCVisible]
	public class SyntaxQueryObjectType
    {
		public string Type { get; set; }

		public string Title { get; set; }
		public int Rank { get; set; }

		public bool SkipsLevels { get; set; }
		public ReadOnlyCollection<SyntaxQueryObjectFeature> Features { get; set; }
		public ReadOnlyCollection<SyntaxQueryObjectOptionGroup> OptionGroups { get; set; }

        public SyntaxQueryObjectType()
        {
            // Both collections start empty, so callers can enumerate them before any data is
            // assigned.
            Features = ListUtility.CreateReadOnlyCollection<SyntaxQueryObjectFeature>();
            OptionGroups = ListUtility.CreateReadOnlyCollection<SyntaxQueryObjectOptionGroup>();
        }
	}

	[ObjectiveCVisible]
	public class SyntaxQueryObjectFeature
    {
		public string Label { get; set; }
		public string Name { get; set; }
		public string TargetFeature { get; set; }
		public bool CanAgree { get; set; }
		public bool List { get; set; }
	}

	[ObjectiveCVisible]
	public class SyntaxQueryObjectOptionGroup
    {
		public string Title { get; set; }
		public string Id { get; set; }
		public System.Xml.Linq.XElement UserInterface { get; set; }
	}
}
