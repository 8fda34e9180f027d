using System;

using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// The data type representing lexical word senses.
	/// </summary>
	public sealed class WordSenseDataType : StringDataTypeBase
	{
		/// <summary>
		/// Implements <see cref="DataType.CreateDataType"/>.
		/// </summary>
		/// <param name="dtm">The <see cref="DataTypeManager"/> to associate this data type with.</param>
		/// <param name="strName">The canonical name of this data type.</param>
		/// <returns>The newly created data type.</returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Initialize runs after construction, which does no work that needs
			// DataTypeManager.Instance.
			var dt = new WordSenseDataType(strName);
			dt.Initialize();
			return dt;
		}


		/// <summary>
		/// Creates a new word sense reference from the given word sense id.
		/// </summary>
		/// <param name="senseId">The word sense id to initialize with, or null.</param>
		/// <returns>
		/// A <see cref="WordSenseReference"/> corresponding to the given inputs.  An empty data type may be
		/// returned if <paramref name="senseId"/> is null.
		/// </returns>
		/// <exception cref="FormatException">The given input was in an invalid word sense reference format.</exception>
		public new WordSenseReference CreateReference(string senseId)
		{
			// The cast relies on TryCreateReferenceCore building only WordSenseReference
			// instances; a null result casts to null.
			return (WordSenseReference)base.CreateReference(senseId);
		}

		/// <summary>
		/// Tries to create a word sense reference from the given string value.
		/// </summary>
		/// <param name="senseId">The word sense id to initialize with.</param>
		/// <returns>
		/// A <see cref="WordSenseReference"/> corresponding to the given inputs, or null if the given
		/// <paramref name="senseId"/> is not a valid word sense id.
		/// </returns>
		public new WordSenseReference TryCreateReference(string senseId)
		{
			// Same cast as CreateReference; a null result stays null.
			return (WordSenseReference)base.TryCreateReference(senseId);
		}

		/// <inheritdoc cref="DataType.LoadReference(string)" />
		/// <exception cref="FormatException"><paramref name="senseId"/> was not in a valid format.</exception>
		public new WordSenseReference LoadReference(string senseId)
		{
			// These overloads hide the base loaders, which return the base reference type, so that
			// callers get a WordSenseReference.
			return (WordSenseReference)base.LoadReference(senseId);
		}

		/// <inheritdoc cref="DataType.LoadReference(byte[])" />
		/// <exception cref="FormatException">
		/// <paramref name="aby" /> did not contain a valid word sense reference.
		/// </exception>
		public new WordSenseReference LoadReference(Byte[] aby)
		{
			return (WordSenseReference)base.LoadReference(aby);
		}

		/// <inheritdoc cref="DataType.LoadReference(byte[],int,out int)" />
		/// <exception cref="FormatException">
		/// <paramref name="aby"/> did not contain a valid word sense reference.
		/// </exception>
		public new WordSenseReference LoadReference(byte[] aby, int offset, out int bytesRead)
		{
			return (WordSenseReference)base.LoadReference(aby, offset, out bytesRead);
		}

		/// <summary>
		/// Creates a new word sense reference for the given string value.
		/// </summary>
		/// <param name="strValue">The value of the reference that needs loading.</param>
		/// <returns>The newly created reference object.</returns>
		protected override StringReference TryCreateReferenceCore(string strValue)
		{
			// Checks no format and never returns null; every value passed in becomes a reference.
			return new WordSenseReference(this, strValue);
		}

		/// <summary>
		/// Performs initialization of this data type which doesn't depend on a running
		/// <see cref="DataTypeManager.Instance"/>.
		/// </summary>
		/// <param name="strName">The <see cref="DataType.Name"/> of the new instance.</param>
		private WordSenseDataType(string strName)
			: base(strName)
		{
		}
	}
}
