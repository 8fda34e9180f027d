using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices.ResourceLists
{
	/// <summary>
	/// A utility for mapping values of <see cref="ResourceListKind"/> to string values and vice versa
	/// </summary>
	public static class ResourceListKindMapper
	{
		/// <summary>
		/// Maps a <see cref="string"/> value to a <see cref="ResourceListKind"/> value.
		/// </summary>
		/// <param name="kind">A value of type <see cref="string"/>.</param>
		/// <returns>A value of type <see cref="ResourceListKind"/>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="kind"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="kind"/> is empty or not recognized.</exception>
		public static ResourceListKind Map(string kind)
		{
			if (kind == null)
				throw new ArgumentNullException("kind");
			if (kind.Length == 0)
				throw new ArgumentException("kind must not be empty.", "kind");

			// Lookup is case-sensitive, so "single" is rejected while "Single" is accepted.
			if (!s_mappings.ContainsKey(kind))
				throw new ArgumentException("kind is not a valid value.", "kind");

			return s_mappings[kind];
		}

		/// <summary>
		/// Map <see cref="ResourceListKind"/> values to <see cref="string"/> values.
		/// </summary>
		/// <param name="kind">A value of type <see cref="ResourceListKind"/>.</param>
		/// <returns>A value of  type <see cref="string"/>.</returns>
		/// <exception cref="ArgumentException"><paramref name="kind"/> is not recognized.</exception>
		public static string Map(ResourceListKind kind)
		{
			// An enum value that is cast from an integer and has no entry in the table is rejected
			// here.
			if (!s_reverseMappings.ContainsKey(kind))
				throw new ArgumentException("kind must be a valid value.", "kind");

			return s_reverseMappings[kind];
		}

		static ResourceListKindMapper()
		{
			// These names are the values the ToParametersDictionary methods write under the empty
			// key, so renaming an entry breaks reading previously saved data.
			s_mappings = new Dictionary<string, ResourceListKind>
				{
					{ "All", ResourceListKind.All },
					{ "ByDataType", ResourceListKind.ByDataType },
					{ "Collection", ResourceListKind.Collection },
					{ "Composite", ResourceListKind.Composite },
					{ "GroupedText", ResourceListKind.GroupedText },
					{ "Multiple", ResourceListKind.Multiple },
					{ "MyContent", ResourceListKind.MyContent },
					{ "Open", ResourceListKind.Open },
					{ "Single", ResourceListKind.Single },
					{ "Top", ResourceListKind.Top }
				}.AsReadOnly();
			// The reverse table requires every kind to appear only once as a value; a duplicate
			// value would make ToDictionary throw when the type initializes.
			s_reverseMappings = s_mappings.ToDictionary(x => x.Value, x => x.Key).AsReadOnly();
		}

		private static readonly ReadOnlyDictionary<string, ResourceListKind> s_mappings;
		private static readonly ReadOnlyDictionary<ResourceListKind, string> s_reverseMappings;
	}
}
