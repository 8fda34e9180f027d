/*
 * Defines the concrete resource list kinds. Each one is a sealed ResourceList that fixes its Kind
 * string and maps its settings to camel-case JSON names. Through RequiredMembers, each kind gives
 * the base class the names of the properties it must have set. Optional ones, such as
 * ResourceType, are simply left out of that list. CompositeResourceList is the one kind that nests
 * other lists, and it extends validation so that checking the outer list also runs Validate on
 * each inner one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ResourceLists
{
	public sealed class AllResourceList : ResourceList
	{
		public override string Kind => "All";

		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("resourceType")]
		public string ResourceType { get; set; }

		/// <summary>
		/// The names are plain strings, so renaming the Title property without changing this entry
		/// would leave the two out of step.
		/// </summary>
		protected override IEnumerable<string> RequiredMembers => new[] { "Title" };
	}

	public sealed class ByDataTypeResourceList : ResourceList
	{
		public override string Kind => "ByDataType";

		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("dataType")]
		public string DataType { get; set; }

		protected override IEnumerable<string> RequiredMembers => new[] { "Title", "DataType" };
	}

	public sealed class CompositeResourceList : ResourceList
	{
		public override string Kind => "Composite";

		[JsonProperty("providers")]
		public ReadOnlyCollection<ResourceList> Providers { get; set; }

		/// <summary>
		/// Only Providers itself is named here; the lists inside it are checked by ValidateCore
		/// below, not through this list.
		/// </summary>
		protected override IEnumerable<string> RequiredMembers => new[] { "Providers" };

		protected override void ValidateCore()
		{
			// Validation recurses: a provider that is itself a CompositeResourceList validates its
			// own providers, so a whole tree of lists is checked from its root.
			Providers.ForEach(x => x.Validate());
		}
	}

	public sealed class CollectionResourceList : ResourceList
	{
		public override string Kind => "Collection";

		[JsonProperty("collectionName")]
		public string CollectionName { get; set; }

		[JsonProperty("resourceType")]
		public string ResourceType { get; set; }

		protected override IEnumerable<string> RequiredMembers => new[] { "CollectionName" };
	}

	public sealed class GroupedTextResourceList : ResourceList
	{
		public override string Kind => "GroupedText";

		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("resourceIds")]
		public ReadOnlyCollection<string> ResourceIds { get; set; }

		protected override IEnumerable<string> RequiredMembers => new[] { "Title", "ResourceIds" };
	}

	public sealed class MultipleResourceList : ResourceList
	{
		public override string Kind => "Multiple";

		[JsonProperty("resourceIds")]
		public ReadOnlyCollection<string> ResourceIds { get; set; }

		protected override IEnumerable<string> RequiredMembers => new[] { "ResourceIds" };
	}

	public sealed class MyContentResourceList : ResourceList
	{
		public override string Kind => "MyContent";

		[JsonProperty("title")]
		public string Title { get; set; }

		protected override IEnumerable<string> RequiredMembers => new[] { "Title" };
	}

	public sealed class OpenResourceList : ResourceList
	{
		public override string Kind => "Open";

		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("resourceType")]
		public string ResourceType { get; set; }

		protected override IEnumerable<string> RequiredMembers => new[] { "Title" };
	}

	public sealed class SingleResourceList : ResourceList
	{
		public override string Kind => "Single";

		[JsonProperty("resourceId")]
		public string ResourceId { get; set; }

		protected override IEnumerable<string> RequiredMembers => new[] { "ResourceId" };
	}

	public sealed class TopResourceList : ResourceList
	{
		public override string Kind => "Top";

		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("dataType")]
		public string DataType { get; set; }

		/// <summary>
		/// ResultLimit is not among the required members, so a JSON object without "resultLimit"
		/// leaves it at the int default of 0.
		/// </summary>
		[JsonProperty("resultLimit")]
		public int ResultLimit { get; set; }

		[JsonProperty("resourceType")]
		public string ResourceType { get; set; }

		protected override IEnumerable<string> RequiredMembers => new[] { "Title", "DataType" };
	}
}
