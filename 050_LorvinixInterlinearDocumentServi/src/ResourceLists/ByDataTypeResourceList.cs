using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;
using Lorvinix.InterlinearDocumentServices.ResourceLists;

namespace Lorvinix.InterlinearDocumentServices.ResourceLists
{
	/// <summary>
	/// Represents a resource list defined in terms of a data type.
	/// </summary>
	public sealed class ByDataTypeResourceList : ResourceList
	{
		/// <summary>
		/// Creates an instance of the <see cref="ByDataTypeResourceList"/> class.
		/// </summary>
		public ByDataTypeResourceList()
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="ByDataTypeResourceList"/> class.
		/// </summary>
		/// <param name="title">The title of the resource list.</param>
		/// <param name="dataType">The data type.</param>
		/// <exception cref="ArgumentNullException"><paramref name="title"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="title"/> is empty.</exception>
		public ByDataTypeResourceList(string title, string dataType)
		{
			if (title == null)
				throw new ArgumentNullException("title");
			if (title.Length == 0)
				throw new ArgumentException("title must not be empty.", "title");

			// Title is checked as non-null and non-empty, but dataType may be null and is kept as
			// given; a null DataType is left out when serialized.
			m_title = title;
			m_dataType = dataType;
		}

		/// <summary>
		/// Creates an instance of the <see cref="ByDataTypeResourceList"/> class from a serialized instance of the <see cref="ParametersDictionary"/> class.
		/// </summary>
		/// <param name="parametersDictionary">A parameters dictionary which has already been validated and whose key/value pairs have been sorted.</param>
		/// <exception cref="ArgumentException"><paramref name="parametersDictionary"/> does not contain a title.</exception>
		public ByDataTypeResourceList(ParametersDictionary parametersDictionary)
		{
			string title;
			// This constructor does not repeat the non-empty check, so an empty Title value in the
			// dictionary is accepted as is.
			if (!parametersDictionary.TryGetValue("Title", out title))
				throw new ArgumentException("parametersDictionary must contain a Title.", "parametersDictionary");

			m_title = title;
			// A missing DataType key gives null, which matches an instance built with a null
			// dataType, so a round trip keeps equivalence.
			m_dataType = parametersDictionary.GetValueOrDefault("DataType");
		}

		/// <summary>
		/// The resource list kind.
		/// </summary>
		public override ResourceListKind Kind
		{
			get { return ResourceListKind.ByDataType; }
		}

		/// <summary>
		/// Converts this instance to a serialized <see cref="ParametersDictionary"/> containing key/value pairs in sorted order.
		/// </summary>
		/// <returns>A parameters dictionary.</returns>
		public override ParametersDictionary ToParametersDictionary()
		{
			var parametersDictionaryBuilder = new ParametersDictionaryBuilder();

			// The empty key holds the kind name, which ResourceListKindMapper maps back to
			// ByDataType, so it must match that table's "ByDataType" entry exactly.
			parametersDictionaryBuilder.Add("", "ByDataType");
			parametersDictionaryBuilder.Add("Title", Title);

			// DataType is written only when non-null, so a null data type round-trips as an absent
			// key rather than as an empty string.
			DataType.IfNotNull(x => parametersDictionaryBuilder.Add("DataType", x));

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
		/// The data type backing the list.
		/// </summary>
		public string DataType
		{
			get { return m_dataType; }
		}

		/// <summary>
		/// Determines whether another resource list is equivalent to this one.
		/// </summary>
		/// <param name="other">Another resource list.</param>
		/// <returns>True if the resource lists are the same; false if not.</returns>
		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var otherAsTyped = other as ByDataTypeResourceList;
			// Equivalence compares the title and data type with ordinal string equality, so two
			// nulls count as equal and case differences do not.
			return otherAsTyped != null && otherAsTyped.Title == Title && otherAsTyped.DataType == DataType;
		}

		private readonly string m_title;
		private readonly string m_dataType;
	}
}
