using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using System.Text.RegularExpressions;

namespace Lorvinix.InterlinearDocumentServices.ResourceLists
{
	/// <summary>
	/// Represents a resource list defined in terms of a list of subsidiary resource lists.
	/// </summary>
	public sealed class CompositeResourceList : ResourceList
	{
		/// <summary>
		/// Creates an instance of the <see cref="CompositeResourceList"/> class.
		/// </summary>
		public CompositeResourceList()
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="CompositeResourceList"/> class.
		/// </summary>
		/// <param name="providers">The list of resource lists.</param>
		/// <exception cref="ArgumentNullException"><paramref name="providers"/> is null.</exception>
		public CompositeResourceList(IEnumerable<ResourceList> providers)
		{
			if (providers == null)
				throw new ArgumentNullException("providers");

			// The providers are copied into a read-only collection, so changes the caller later
			// makes to the source sequence do not alter this list.
			m_providers = providers.ToReadOnlyCollection();
		}

		/// <summary>
		/// Creates an instance of the <see cref="CompositeResourceList"/> class from a serialized instance of the <see cref="ParametersDictionary"/> class.
		/// </summary>
		/// <param name="parametersDictionary">A parameters dictionary which has already been validated and whose key/value pairs have been sorted.</param>
		public CompositeResourceList(ParametersDictionary parametersDictionary)
		{
			var providers = new List<ResourceList>();

			// The empty key holds the kind name "Composite" and is skipped; every other key must
			// be a provider entry.
			foreach (var providerPair in parametersDictionary.Where(x => x.Key != ""))
			{
				// The pattern is anchored only at the start, so "Provider0x" also passes; any key
				// without that prefix is rejected with a FormatException.
				if (!Regex.IsMatch(providerPair.Key, @"^Provider\d+"))
					throw new FormatException("Composite resource list contains unexpected key: \"" + providerPair.Key + "\"");

				// Each value is itself a serialized dictionary, parsed and dispatched by its own
				// kind, so composites may nest. Providers are added in the dictionary's key order.
				providers.Add(ResourceList.LoadFromParametersDictionary(new Sytato.Utility.ParametersDictionary(providerPair.Value)));
			}

			m_providers = providers.AsReadOnly();
		}

		/// <summary>
		/// Converts this instance to a serialized <see cref="ParametersDictionary"/> containing key/value pairs in sorted order.
		/// </summary>
		/// <returns>A parameters dictionary.</returns>
		public override ParametersDictionary ToParametersDictionary()
		{
			var parametersDictionaryBuilder = new ParametersDictionaryBuilder();
			parametersDictionaryBuilder.Add("", "Composite");

			for (var i = 0; i < Providers.Count; i++)
			{
				var provider = Providers[i];
				// Keys are "Provider0", "Provider1", and so on. A sorted dictionary puts
				// "Provider10" before "Provider2", so with eleven or more providers the reloaded
				// order can differ from the original.
				parametersDictionaryBuilder.Add("Provider{0}".FormatInvariant(i), provider.ToParametersDictionary().ToString());
			}

			return parametersDictionaryBuilder.ToParametersDictionary();
		}

		/// <summary>
		/// The resource list kind.
		/// </summary>
		public override ResourceListKind Kind
		{
			get { return ResourceListKind.Composite; }
		}

		/// <summary>
		/// The list of resource lists.
		/// </summary>
		public ReadOnlyCollection<ResourceList> Providers
		{
			get { return m_providers; }
		}

		/// <summary>
		/// Determines whether another resource list is equivalent to this one.
		/// </summary>
		/// <param name="other">Another resource list.</param>
		/// <returns>True if the resource lists are the same; false if not.</returns>
		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var otherAsTyped = other as CompositeResourceList;
			// Providers are compared pairwise in order using resource-list equivalence, so the
			// same providers in a different order are not equivalent.
			return otherAsTyped != null && otherAsTyped.Providers.AreEqual(Providers, Equivalence.GetEqualityComparer<ResourceList>());
		}

		private readonly ReadOnlyCollection<ResourceList> m_providers;
	}
}
