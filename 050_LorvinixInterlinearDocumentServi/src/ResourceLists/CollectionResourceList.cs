using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices.ResourceLists
{
	/// <summary>
	/// Represents a resource list defined in terms of a resource collection name.
	/// </summary>
	public sealed class CollectionResourceList : ResourceList
	{
		/// <summary>
		/// Creates an instance of the <see cref="CollectionResourceList"/> class.
		/// </summary>
		public CollectionResourceList()
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="CollectionResourceList"/> class.
		/// </summary>
		/// <param name="collectionName">The collection name.</param>
		/// <param name="resourceType">The resource type.</param>
		/// <exception cref="ArgumentNullException"><paramref name="collectionName"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="collectionName"/> is empty.</exception>
		public CollectionResourceList(string collectionName, string resourceType)
		{
			if (collectionName == null)
				throw new ArgumentNullException("collectionName");
			if (collectionName.Length == 0)
				throw new ArgumentException("collectionName must not be empty.", "collectionName");

			// Only collectionName is validated; resourceType is optional and may be null.
			m_collectionName = collectionName;
			m_resourceType = resourceType;
		}

		/// <summary>
		/// Creates an instance of the <see cref="CollectionResourceList"/> class from a serialized instance of the <see cref="ParametersDictionary"/> class.
		/// </summary>
		/// <param name="parametersDictionary">A parameters dictionary which has already been validated and whose key/value pairs have been sorted.</param>
		/// <exception cref="ArgumentException"><paramref name="parametersDictionary"/> does not contain a collection name.</exception>
		public CollectionResourceList(ParametersDictionary parametersDictionary)
		{
			string collectionName;
			// The dictionary constructor skips the non-empty check, so an empty CollectionName
			// value read from parameters is kept.
			if (!parametersDictionary.TryGetValue("CollectionName", out collectionName))
				throw new ArgumentException("parametersDictionary must contain a CollectionName.", "parametersDictionary");

			m_collectionName = collectionName;
			// A missing ResourceType key yields null, which matches the null case of the other
			// constructor.
			m_resourceType = parametersDictionary.GetValueOrDefault("ResourceType");
		}

		/// <summary>
		/// The resource list kind.
		/// </summary>
		public override ResourceListKind Kind
		{
			get { return ResourceListKind.Collection; }
		}

		/// <summary>
		/// Converts this instance to a serialized <see cref="ParametersDictionary"/> containing key/value pairs in sorted order.
		/// </summary>
		/// <returns>A parameters dictionary.</returns>
		public override ParametersDictionary ToParametersDictionary()
		{
			var parametersDictionaryBuilder = new ParametersDictionaryBuilder();

			// "Collection" must match the kind name in ResourceListKindMapper so the dictionary
			// can be read back as this type.
			parametersDictionaryBuilder.Add("", "Collection");
			parametersDictionaryBuilder.Add("CollectionName", CollectionName);

			// ResourceType is omitted when null; an empty string, by contrast, is written and read
			// back as empty, which is not equivalent to null.
			ResourceType.IfNotNull(x => parametersDictionaryBuilder.Add("ResourceType", x));

			return parametersDictionaryBuilder.ToParametersDictionary();
		}

		/// <summary>
		/// The collection name.
		/// </summary>
		public string CollectionName
		{
			get { return m_collectionName; }
		}

		/// <summary>
		/// The resource type backing the list.
		/// </summary>
		public string ResourceType
		{
			get { return m_resourceType; }
		}

		/// <summary>
		/// Determines whether another resource list is equivalent to this one.
		/// </summary>
		/// <param name="other">Another resource list.</param>
		/// <returns>True if the resource lists are the same; false if not.</returns>
		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var otherAsTyped = other as CollectionResourceList;
			// Both CollectionName and ResourceType must match ordinally, with null equal only to
			// null.
			return otherAsTyped != null && otherAsTyped.CollectionName == CollectionName && otherAsTyped.ResourceType == ResourceType;
		}

		private readonly string m_collectionName;
		private readonly string m_resourceType;
	}
}
