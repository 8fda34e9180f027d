using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices.ResourceLists
{
	/// <summary>
	/// Represents a resource list which the user may select from the user's library.
	/// </summary>
	public sealed class OpenResourceList : ResourceList
	{
		/// <summary>
		/// Creates an instance of the <see cref="OpenResourceList"/> class.
		/// </summary>
		public OpenResourceList()
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="OpenResourceList"/> class.
		/// </summary>
		/// <param name="title">A title to display for the resource list.</param>
		/// <param name="resourceType">An optional type of resource to return from that list.</param>
		/// <exception cref="ArgumentNullException"><paramref name="title"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="title"/> is empty.</exception>
		public OpenResourceList(string title, string resourceType)
		{
			if (title == null)
				throw new ArgumentNullException("title");
			if (title.Length == 0)
				throw new ArgumentException("title must not be empty.", "title");

			m_title = title;
			// resourceType is optional; null means no type filter and is not serialized.
			m_resourceType = resourceType;
		}

		/// <summary>
		/// Creates an instance of the <see cref="OpenResourceList"/> class from a serialized instance of the <see cref="ParametersDictionary"/> class.
		/// </summary>
		/// <param name="parametersDictionary">A parameters dictionary which has already been validated and whose key/value pairs have been sorted.</param>
		/// <exception cref="ArgumentException"><paramref name="parametersDictionary"/> does not contain a title.</exception>
		public OpenResourceList(ParametersDictionary parametersDictionary)
		{
			string title;
			if (!parametersDictionary.TryGetValue("Title", out title))
				throw new ArgumentException("parametersDictionary must contain a Title.", "parametersDictionary");

			m_title = title;
			// A missing ResourceType key gives null, matching the null passed to the other
			// constructor.
			m_resourceType = parametersDictionary.GetValueOrDefault("ResourceType");
		}

		/// <summary>
		/// The resource list kind.
		/// </summary>
		public override ResourceListKind Kind
		{
			get { return ResourceListKind.Open; }
		}

		/// <summary>
		/// Converts this instance to a serialized <see cref="ParametersDictionary"/> containing key/value pairs in sorted order.
		/// </summary>
		/// <returns>A parameters dictionary.</returns>
		public override ParametersDictionary ToParametersDictionary()
		{
			var parametersDictionaryBuilder = new ParametersDictionaryBuilder();

			parametersDictionaryBuilder.Add("", "Open");
			parametersDictionaryBuilder.Add("Title", Title);

			// A null resource type is left out, so it reloads as null; an empty string is written
			// and reloads as empty.
			ResourceType.IfNotNull(x => parametersDictionaryBuilder.Add("ResourceType", x));

			return parametersDictionaryBuilder.ToParametersDictionary();
		}

		/// <summary>
		/// The title of the resource list.
		/// </summary>
		public string Title
		{
			get { return m_title; }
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
			var otherAsTyped = other as OpenResourceList;
			// Title and ResourceType must both match ordinally, with null equal only to null.
			return otherAsTyped != null && otherAsTyped.Title == Title && otherAsTyped.ResourceType == ResourceType;
		}

		private readonly string m_title;
		private readonly string m_resourceType;
	}
}
