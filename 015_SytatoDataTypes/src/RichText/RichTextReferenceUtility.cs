/*
 * Extension methods that turn saved reference strings back into DataTypeReference objects for the
 * rich-text elements. A strict serializer hands each string straight to
 * DataTypeManager.Instance.LoadReference, while a lenient one uses
 * DataTypeUtility.TryLoadReference and logs a warning instead of failing.
 */
namespace Sytato.DataTypes.RichText
{
	using Sytato.DataTypes;
	using Sytato.RichText;
	using System.Collections.ObjectModel;
	using Sytato.Utility;
	using Sytato.Utility.Logging;
	using System;
	using System.Linq;
	public static class RichTextReferenceUtility
	{
		public static DataTypeReference LoadReference(this RichTextSerializer serializer, string savedReference)
		{
			if (savedReference == null)
				return null;
			if (serializer.IsStrict)
				return DataTypeManager.Instance.LoadReference(savedReference);
			var reference = DataTypeUtility.TryLoadReference(savedReference);
			if (reference == null)
				Log.Warn("Could not load reference: {0}", savedReference);
			return reference;
		}

		/// <summary>
		/// In strict mode the cast throws InvalidCastException when the loaded reference is not a
		/// T; in lenient mode a wrong type gives null and the same warning as a failed load.
		/// </summary>
		public static T LoadReference<T>(this RichTextSerializer serializer, string savedReference) where T : DataTypeReference
		{
			if (savedReference == null)
				return null;
			if (serializer.IsStrict)
				return (T) DataTypeManager.Instance.LoadReference(savedReference);
			var reference = DataTypeUtility.TryLoadReference(savedReference) as T;
			if (reference == null)
				Log.Warn("Could not load reference as {0}: {1}", typeof (T).Name, savedReference);
			return reference;
		}

		public static ReadOnlyCollection<DataTypeReference> LoadReferences(this RichTextSerializer serializer, string savedReferences)
		{
			if (string.IsNullOrEmpty(savedReferences))
				return null;
			if (serializer.IsStrict)
				return savedReferences.Split(' ').Select(DataTypeManager.Instance.LoadReference).ToReadOnlyCollection();
			var loadedReferences = savedReferences.Split(' ').Select(DataTypeUtility.TryLoadReference).ToReadOnlyCollection();
			// With input a b c where b fails to load, one warning names the whole string and only
			// a and c are returned.
			if (loadedReferences.Any(x => x == null))
			{
				Log.Warn("Could not load a reference from: {0}", savedReferences);
				return loadedReferences.WhereNotNull().ToReadOnlyCollection().NullIfEmpty();
			}
			return loadedReferences;
		}

		static readonly Logger Log = LogManager.GetLogger("RichTextReferenceUtility");
	}
}
