using System;

using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources
{
	/// <summary>
	/// Represents a uniquely identifiable media source within a library.
	/// </summary>
	[ObjectiveCVisible]
	public abstract class MediaReference : IEquatable<MediaReference>
	{
		public override bool Equals(object obj)
		{
			// Objects of any other type reach the typed overload as null, so overrides must handle
			// a null argument.
			return Equals(obj as MediaReference);
		}

		public static bool operator ==(MediaReference left, MediaReference right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(MediaReference left, MediaReference right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}

		/// <summary>
		/// Gets the name that is used to uniquely identify the file within its repository.
		/// </summary>
		public abstract string Name { get; }

		protected abstract void SaveCore(ParametersDictionaryBuilder builder);

		/// <summary>
		/// Gets the string representation of this instance as a parameters dictionary.
		/// The parameters written by the derived type are followed by the name, stored under the empty key.
		/// </summary>
		public string Save()
		{
			var builder = new ParametersDictionaryBuilder();
			SaveCore(builder);

			// The empty key is reserved for the name written below, so a derived type that sets it
			// is rejected rather than having its value overwritten.
			if (builder.ContainsKey(String.Empty))
			{
				throw new InvalidOperationException(String.Format("The empty string key should not be set by overrided implementations: {0}", GetType()));
			}

			Verify.IsFalse(String.IsNullOrEmpty(this.Name));
			builder[String.Empty] = this.Name;

			return builder.ToParametersDictionary().ToString();
		}

		public abstract string SaveToLorvinixUriEncodedParameter(LibraryCatalog libraryCatalog);

		public abstract bool Equals(MediaReference reference);

		/// <summary>
		/// Forces derived types to hash the same values their Equals compares.
		/// </summary>
		public abstract override int GetHashCode();
	}
}
