using System;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices.ResourceLists
{
	/// <summary>
	/// Represents a resource list defined in terms of a single resource.
	/// </summary>
	public sealed class SingleResourceList : ResourceList
	{
		/// <summary>
		/// Creates an instance of the <see cref="SingleResourceList"/> class.
		/// </summary>
		public SingleResourceList()
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="SingleResourceList"/> class.
		/// </summary>
		/// <param name="resourceId">The resource identifier.</param>
		/// <exception cref="ArgumentNullException"><paramref name="resourceId"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="resourceId"/> is empty.</exception>
		public SingleResourceList(string resourceId)
		{
			if (resourceId == null)
				throw new ArgumentNullException("resourceId");
			if (resourceId.Length == 0)
				throw new ArgumentException("resourceId must not be empty.", "resourceId");

			// The id is required and non-empty here, but the dictionary constructor below does not
			// enforce non-empty.
			m_resourceId = resourceId;
		}

		/// <summary>
		/// Creates an instance of the <see cref="SingleResourceList"/> class from a serialized instance of the <see cref="ParametersDictionary"/> class.
		/// </summary>
		/// <param name="parametersDictionary">A parameters dictionary which has already been validated and whose key/value pairs have been sorted.</param>
		/// <exception cref="ArgumentException"><paramref name="parametersDictionary"/> does not contain a resource ID.</exception>
		public SingleResourceList(ParametersDictionary parametersDictionary)
		{
			string resourceId;
			// ResourceId is the only required key; any other keys present are ignored.
			if (!parametersDictionary.TryGetValue("ResourceId", out resourceId))
				throw new ArgumentException("parametersDictionary must contain a ResourceId.", "parametersDictionary");

			m_resourceId = resourceId;
		}

		/// <summary>
		/// The resource list kind.
		/// </summary>
		public override ResourceListKind Kind
		{
			get { return ResourceListKind.Single; }
		}

		/// <summary>
		/// Converts this instance to a serialized <see cref="ParametersDictionary"/> containing key/value pairs in sorted order.
		/// </summary>
		/// <returns>A parameters dictionary.</returns>
		public override ParametersDictionary ToParametersDictionary()
		{
			var parametersDictionaryBuilder = new ParametersDictionaryBuilder();

			parametersDictionaryBuilder.Add("", "Single");
			// The id is stored as a single value, so unlike the multiple-resource lists it may
			// contain commas.
			parametersDictionaryBuilder.Add("ResourceId", ResourceId);

			return parametersDictionaryBuilder.ToParametersDictionary();
		}

		/// <summary>
		/// The resource identifier.
		/// </summary>
		public string ResourceId
		{
			get { return m_resourceId; }
		}

		/// <summary>
		/// Determines whether another resource list is equivalent to this one.
		/// </summary>
		/// <param name="other">Another resource list.</param>
		/// <returns>True if the resource lists are the same; false if not.</returns>
		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var otherAsTyped = other as SingleResourceList;
			// Equivalence is ordinal equality of the resource id alone.
			return otherAsTyped != null && ResourceId == otherAsTyped.ResourceId;
		}

		private readonly string m_resourceId;
	}
}
