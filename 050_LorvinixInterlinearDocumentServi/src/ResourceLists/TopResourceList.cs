using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices.ResourceLists
{
	/// <summary>
	/// Represents a resource list defined in terms of a data type.
	/// </summary>
	public sealed class TopResourceList : ResourceList
	{
		/// <summary>
		/// Creates an instance of the <see cref="TopResourceList"/> class.
		/// </summary>
		public TopResourceList()
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="TopResourceList"/> class.
		/// </summary>
		/// <param name="title">The title of the resource list.</param>
		/// <param name="dataType">The data type.</param>
		/// <param name="resourceType">The resource type.</param>
		/// <param name="resultLimit">The maximum number of resources to return.</param>
		/// <exception cref="ArgumentNullException"><paramref name="title"/> or <paramref name="dataType"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="title"/> or <paramref name="dataType"/> is empty.</exception>
		public TopResourceList(string title, string dataType, string resourceType, int resultLimit)
		{
			if (title == null)
				throw new ArgumentNullException("title");
			if (title.Length == 0)
				throw new ArgumentException("title must not be empty.", "title");
			// Unlike ByDataTypeResourceList, this kind requires a non-empty data type.
			if (dataType == null)
				throw new ArgumentNullException("dataType");
			if (dataType.Length == 0)
				throw new ArgumentException("dataType must not be empty.", "dataType");

			m_title = title;
			m_dataType = dataType;
			m_resourceType = resourceType;
			// resultLimit is not range-checked, so zero or negative values are kept and serialized
			// unchanged.
			m_resultLimit = resultLimit;
		}

		/// <summary>
		/// Creates an instance of the <see cref="TopResourceList"/> class from a serialized instance of the <see cref="ParametersDictionary"/> class.
		/// </summary>
		/// <param name="parametersDictionary">A parameters dictionary which has already been validated and whose key/value pairs have been sorted.</param>
		/// <exception cref="ArgumentException"><paramref name="parametersDictionary"/> does not contain a title, data type, or limit.</exception>
		public TopResourceList(ParametersDictionary parametersDictionary)
		{
			string title;
			if (!parametersDictionary.TryGetValue("Title", out title))
				throw new ArgumentException("parametersDictionary must contain a Title.", "parametersDictionary");

			string dataType;
			if (!parametersDictionary.TryGetValue("DataType", out dataType))
				throw new ArgumentException("parametersDictionary must contain a DataType.", "parametersDictionary");

			string resultLimit;
			// ResultLimit is required and must parse as an int.
			if (!parametersDictionary.TryGetValue("ResultLimit", out resultLimit))
				throw new ArgumentException("parametersDictionary must contain a ResultLimit.", "parametersDictionary");

			m_title = title;
			m_dataType = dataType;
			// int.Parse uses the current culture, while serialization writes the invariant form. A
			// non-numeric or out-of-range value throws FormatException or OverflowException rather
			// than ArgumentException.
			m_resultLimit = int.Parse(resultLimit);
			// ResourceType is optional; a missing key yields null.
			m_resourceType = parametersDictionary.GetValueOrDefault("ResourceType");
		}

		/// <summary>
		/// The resource list kind.
		/// </summary>
		public override ResourceListKind Kind
		{
			get { return ResourceListKind.Top; }
		}

		/// <summary>
		/// Converts this instance to a serialized <see cref="ParametersDictionary"/> containing key/value pairs in sorted order.
		/// </summary>
		/// <returns>A parameters dictionary.</returns>
		public override ParametersDictionary ToParametersDictionary()
		{
			var parametersDictionaryBuilder = new ParametersDictionaryBuilder();

			parametersDictionaryBuilder.Add("", "Top");
			parametersDictionaryBuilder.Add("Title", Title);
			parametersDictionaryBuilder.Add("DataType", DataType);
			// The limit is written with the invariant culture; for example, 25 is written as "25".
			parametersDictionaryBuilder.Add("ResultLimit", ResultLimit.ToString(CultureInfo.InvariantCulture));

			// A null resource type is omitted, so it reloads as null.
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
		/// The data type backing the list.
		/// </summary>
		public string DataType
		{
			get { return m_dataType; }
		}

		/// <summary>
		/// The resource type backing the list.
		/// </summary>
		public string ResourceType
		{
			get { return m_resourceType; }
		}

		/// <summary>
		/// The maximum number of resources to return.
		/// </summary>
		public int ResultLimit
		{
			get { return m_resultLimit; }
		}

		/// <summary>
		/// Determines whether another resource list is equivalent to this one.
		/// </summary>
		/// <param name="other">Another resource list.</param>
		/// <returns>True if the resource lists are the same; false if not.</returns>
		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var otherAsTyped = other as TopResourceList;
			// All four fields must match for equivalence; string fields use ordinal equality, with
			// null equal only to null.
			return otherAsTyped != null && otherAsTyped.Title == Title && otherAsTyped.DataType == DataType && otherAsTyped.ResultLimit == ResultLimit && otherAsTyped.ResourceType == ResourceType;
		}

		private readonly string m_title;
		private readonly string m_dataType;
		private readonly string m_resourceType;
		private readonly int m_resultLimit;
	}
}
