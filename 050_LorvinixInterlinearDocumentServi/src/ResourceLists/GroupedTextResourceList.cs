using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices.ResourceLists
{
	/// <summary>
	/// Represents a resource list defined in terms of multiple resources.
	/// </summary>
	public sealed class GroupedTextResourceList : ResourceList
	{
		/// <summary>
		/// Creates an instance of the <see cref="GroupedTextResourceList"/> class.
		/// </summary>
		public GroupedTextResourceList()
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="GroupedTextResourceList"/> class.
		/// </summary>
		/// <param name="title">The resource title.</param>
		/// <param name="resourceIds">The list of resource identifiers.</param>
		/// <exception cref="ArgumentNullException"><paramref name="title"/> or <paramref name="resourceIds"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="title"/> is empty</exception>
		public GroupedTextResourceList(string title, IEnumerable<string> resourceIds)
		{
			if (title == null)
				throw new ArgumentNullException("title");
			if (title.Length == 0)
				throw new ArgumentException("title must not be empty.", "title");
			if (resourceIds == null)
				throw new ArgumentNullException("resourceIds");

			m_title = title;
			// The identifiers are copied in order. They are not checked for null, empty, or
			// embedded commas, any of which would change the list after a comma-joined round trip.
			m_resourceIds = resourceIds.ToReadOnlyCollection();
		}

		/// <summary>
		/// Creates an instance of the <see cref="GroupedTextResourceList"/> class from a serialized instance of the <see cref="ParametersDictionary"/> class.
		/// </summary>
		/// <param name="parametersDictionary">A parameters dictionary which has already been validated and whose key/value pairs have been sorted.</param>
		/// <exception cref="ArgumentException"><paramref name="parametersDictionary"/> does not contain a title or resource list.</exception>
		public GroupedTextResourceList(ParametersDictionary parametersDictionary)
		{
			string title;
			if (!parametersDictionary.TryGetValue("Title", out title))
				throw new ArgumentException("parametersDictionary must contain a Title.", "parametersDictionary");

			string resourceIds;
			// ResourceIds is required, but an empty value is allowed and yields an empty list.
			if (!parametersDictionary.TryGetValue("ResourceIds", out resourceIds))
				throw new ArgumentException("parametersDictionary must contain ResourceIds.", "parametersDictionary");

			m_title = title;
			// Empty entries are dropped, so "a,,b" reads as two ids and "" as none. An id that was
			// empty in the original list is therefore lost on reload.
			m_resourceIds = new ReadOnlyCollection<string>(resourceIds.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
		}

		/// <summary>
		/// The resource list kind.
		/// </summary>
		public override ResourceListKind Kind
		{
			get { return ResourceListKind.GroupedText; }
		}

		/// <summary>
		/// Converts this instance to a serialized <see cref="ParametersDictionary"/> containing key/value pairs in sorted order.
		/// </summary>
		/// <returns>A parameters dictionary.</returns>
		public override ParametersDictionary ToParametersDictionary()
		{
			var parametersDictionaryBuilder = new ParametersDictionaryBuilder();

			parametersDictionaryBuilder.Add("", "GroupedText");
			parametersDictionaryBuilder.Add("Title", Title);
			// Ids are joined with commas, so ["a","b"] serializes as "a,b". An id containing a
			// comma would split into two on reload.
			parametersDictionaryBuilder.Add("ResourceIds", ResourceIds.Join(","));

			return parametersDictionaryBuilder.ToParametersDictionary();
		}

		/// <summary>
		/// The resource title.
		/// </summary>
		public string Title
		{
			get { return m_title; }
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
			var otherAsTyped = other as GroupedTextResourceList;
			// ResourceIds are compared in order, so the same ids in a different order are not
			// equivalent; the title must also match.
			return otherAsTyped != null && otherAsTyped.Title == Title && otherAsTyped.ResourceIds.AreEqual(ResourceIds);
		}

		private readonly string m_title;
		private readonly ReadOnlyCollection<string> m_resourceIds;
	}
}
