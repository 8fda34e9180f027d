/*
 * Wraps a raw extension term as a library term that records which field it targets and how to
 * match it. The factories copy the raw term's name, data, fields and markup unchanged. Each
 * factory sets exactly one of the two field kinds and leaves the other null. Select terms carry
 * the given values, while None and Any terms always get an empty value list.
 */
using System.Collections.Generic;
using System.Linq;
using Sytato.SearchEngine;

namespace Sytato.DigitalLibrary.Searching
{
	public sealed class LibraryExtensionQueryTerm : ExtensionQueryTerm
	{
		/// <summary>
		/// Private, so every instance comes from a factory below. Each factory passes exactly one
		/// non-null field argument, which callers can test to tell the two field kinds apart.
		/// </summary>
		private LibraryExtensionQueryTerm(IEnumerable<string> values, ResourceField? resourceField, LibraryCatalogAdditionalField? additionalField,
			LibrarySearchKind queryKind, string name, string data, IEnumerable<QueryTermFields> fields, IEnumerable<QueryTermMarkup> markup)
				: base(name, data, fields, markup)
		{
			// A null sequence becomes an empty list, so Values is never null. ToList copies the
			// input, so later changes to the caller's sequence do not affect this term.
			Values = values?.ToList() ?? new List<string>();
			QueryKind = queryKind;

			ResourceField = resourceField;
			AdditionalField = additionalField;
		}

		public LibrarySearchKind QueryKind { get; }
		public IReadOnlyList<string> Values { get; }

		public ResourceField? ResourceField { get; }
		public LibraryCatalogAdditionalField? AdditionalField { get; }

		/// <summary>
		/// Select form, for a resource field: the term matches the listed values. The None and Any
		/// forms below pass null values, so their Values list is empty.
		/// </summary>
		public static LibraryExtensionQueryTerm Create(IEnumerable<string> values, ResourceField field,
			RawExtensionQueryTerm originalTerm) =>
				new LibraryExtensionQueryTerm(values, field, null, LibrarySearchKind.Select, originalTerm.Name, originalTerm.Data,
					originalTerm.Fields, originalTerm.Markup);

		public static LibraryExtensionQueryTerm CreateNone(ResourceField field, RawExtensionQueryTerm originalTerm) =>
			new LibraryExtensionQueryTerm(null, field, null, LibrarySearchKind.None, originalTerm.Name, originalTerm.Data, originalTerm.Fields,
				originalTerm.Markup);

		public static LibraryExtensionQueryTerm CreateAny(ResourceField field, RawExtensionQueryTerm originalTerm) =>
			new LibraryExtensionQueryTerm(null, field, null, LibrarySearchKind.Any, originalTerm.Name, originalTerm.Data, originalTerm.Fields,
				originalTerm.Markup);

		/// <summary>
		/// Same three kinds as above, but for an additional catalog field; ResourceField stays null
		/// in all three.
		/// </summary>
		public static LibraryExtensionQueryTerm Create(IEnumerable<string> values, LibraryCatalogAdditionalField field,
			RawExtensionQueryTerm originalTerm) =>
				new LibraryExtensionQueryTerm(values, null, field, LibrarySearchKind.Select, originalTerm.Name, originalTerm.Data,
					originalTerm.Fields, originalTerm.Markup);

		public static LibraryExtensionQueryTerm CreateNone(LibraryCatalogAdditionalField field, RawExtensionQueryTerm originalTerm) =>
			new LibraryExtensionQueryTerm(null, null, field, LibrarySearchKind.None, originalTerm.Name, originalTerm.Data, originalTerm.Fields,
				originalTerm.Markup);

		public static LibraryExtensionQueryTerm CreateAny(LibraryCatalogAdditionalField field, RawExtensionQueryTerm originalTerm) =>
			new LibraryExtensionQueryTerm(null, null, field, LibrarySearchKind.Any, originalTerm.Name, originalTerm.Data, originalTerm.Fields,
				originalTerm.Markup);
	}
}
