using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices.ResourceLists
{
	/// <summary>
	/// Represents a resource list defined in terms of multiple resources.
	/// </summary>
	public sealed class MultipleResourceList : ResourceList
	{
		/// <summary>
		/// Creates an instance of the <see cref="MultipleResourceList"/> class.
		/// </summary>
		public MultipleResourceList()
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="MultipleResourceList"/> class.
		/// </summary>
		/// <param name="resourceIds">The list of resource identifiers.</param>
		/// <exception cref="ArgumentNullException"><paramref name="resourceIds"/> is null.</exception>
		public MultipleResourceList(IEnumerable<string> resourceIds)
		{
			if (resourceIds == null)
				throw new ArgumentNullException("resourceIds");

			// The ids are copied in order; null or empty entries are not rejected here.
			m_resourceIds = resourceIds.ToReadOnlyCollection();
		}

		/// <summary>
		/// Creates an instance of the <see cref="MultipleResourceList"/> class from a serialized instance of the <see cref="ParametersDictionary"/> class.
		/// </summary>
		/// <param name="parametersDictionary">A parameters dictionary which has already been validated and whose key/value pairs have been sorted.</param>
		/// <exception cref="ArgumentException"><paramref name="parametersDictionary"/> does not contain a resource list.</exception>
		public MultipleResourceList(ParametersDictionary parametersDictionary)
		{
			string resourceIds;
			if (!parametersDictionary.TryGetValue("ResourceIds", out resourceIds))
				throw new ArgumentException("parametersDictionary must contain ResourceIds.", "parametersDictionary");

			// Splitting on commas with empty entries removed means an empty ResourceIds value
			// gives an empty list, and empty ids never survive a round trip.
			m_resourceIds = new ReadOnlyCollection<string>(resourceIds.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
		}

		/// <summary>
		/// Converts this instance to a serialized <see cref="ParametersDictionary"/> containing key/value pairs in sorted order.
		/// </summary>
		/// <returns>A parameters dictionary.</returns>
		public override ParametersDictionary ToParametersDictionary()
		{
			var parametersDictionaryBuilder = new ParametersDictionaryBuilder();

			parametersDictionaryBuilder.Add("", "Multiple");
			// For example, ["a","b"] is written as "a,b"; an id containing a comma would not
			// round-trip intact.
			parametersDictionaryBuilder.Add("ResourceIds", ResourceIds.Join(","));

			return parametersDictionaryBuilder.ToParametersDictionary();
		}

		/// <summary>
		/// The resource list kind.
		/// </summary>
		public override ResourceListKind Kind
		{
			get { return ResourceListKind.Multiple; }
		}

		/// <summary>
		/// The list of resource identifiers.
		/// </summary>
		public ReadOnlyCollection<string> ResourceIds
		{
			get { return m_resourceIds; }
		}

		/// <summary>
		/// Determines whether another resource list is equivalent to this one.
		/// </summary>
		/// <param name="other">Another resource list.</param>
		/// <returns>True if the resource lists are the same; false if not.</returns>
		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var otherAsTyped = other as MultipleResourceList;
			// Ids are compared in order, so the same set of ids in a different order is not
			// equivalent.
			return otherAsTyped != null && ResourceIds.AreEqual(otherAsTyped.ResourceIds);
		}

		private readonly ReadOnlyCollection<string> m_resourceIds;
	}
}
