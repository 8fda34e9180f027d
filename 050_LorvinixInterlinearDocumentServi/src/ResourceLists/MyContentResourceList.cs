using System;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices.ResourceLists
{
	/// <summary>
	/// Represents a resource list defined in terms of resources within the user's "My Content" collection.
	/// </summary>
	public sealed class MyContentResourceList : ResourceList
	{
		/// <summary>
		/// Creates an instance of the <see cref="MyContentResourceList"/> class.
		/// </summary>
		public MyContentResourceList()
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="MyContentResourceList"/> class.
		/// </summary>
		/// <param name="title">The title of the resource list.</param>
		/// <exception cref="ArgumentNullException"><paramref name="title"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="title"/> is empty.</exception>
		public MyContentResourceList(string title)
		{
			if (title == null)
				throw new ArgumentNullException("title");
			if (title.Length == 0)
				throw new ArgumentException("title must not be empty.", "title");

			// The title is the only state this kind carries, so it alone determines equivalence.
			m_title = title;
		}

		/// <summary>
		/// Creates an instance of the <see cref="MyContentResourceList"/> class from a serialized instance of the <see cref="ParametersDictionary"/> class.
		/// </summary>
		/// <param name="parametersDictionary">A parameters dictionary which has already been validated and whose key/value pairs have been sorted.</param>
		/// <exception cref="ArgumentException"><paramref name="parametersDictionary"/> does not contain a title.</exception>
		public MyContentResourceList(ParametersDictionary parametersDictionary)
		{
			string title;
			// Unlike the string constructor, this path accepts an empty Title read from the
			// dictionary.
			if (!parametersDictionary.TryGetValue("Title", out title))
				throw new ArgumentException("parametersDictionary must contain a Title.", "parametersDictionary");

			m_title = title;
		}

		/// <summary>
		/// The resource list kind.
		/// </summary>
		public override ResourceListKind Kind
		{
			get { return ResourceListKind.MyContent; }
		}

		/// <summary>
		/// Converts this instance to a serialized <see cref="ParametersDictionary"/> containing key/value pairs in sorted order.
		/// </summary>
		/// <returns>A parameters dictionary.</returns>
		public override ParametersDictionary ToParametersDictionary()
		{
			var parametersDictionaryBuilder = new ParametersDictionaryBuilder();

			// "MyContent" must match the mapper's kind name for this list to be read back
			// correctly.
			parametersDictionaryBuilder.Add("", "MyContent");
			parametersDictionaryBuilder.Add("Title", Title);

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
		/// Determines whether another resource list is equivalent to this one.
		/// </summary>
		/// <param name="other">Another resource list.</param>
		/// <returns>True if the resource lists are the same; false if not.</returns>
		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var otherAsTyped = other as MyContentResourceList;
			// Two lists are equivalent exactly when their titles are ordinally equal.
			return otherAsTyped != null && otherAsTyped.Title == Title;
		}

		private readonly string m_title;
	}
}
