using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	using DT = WordNumberDataType;
	using Ref = WordNumberReference;

	/// <summary>
	/// A data type representing references to a specific word in the Bible.  The format for
	/// word number references is of the form:
	/// </summary>
	/// <remarks>
	/// Corpus identifier / word number data
	/// </remarks>
	public sealed class WordNumberDataType : StringDataTypeBase
	{
		/// <summary>
		/// Implements <see cref="DataType.CreateDataType"/>.
		/// </summary>
		/// <param name="dtm">The <see cref="DataTypeManager"/> to associate this data type with.</param>
		/// <param name="strName">The canonical name of this data type.</param>
		/// <returns>The newly created data type.</returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			WordNumberDataType dt = new WordNumberDataType(strName);

			// Initialize runs after the constructor, which does no work that needs
			// DataTypeManager.Instance.
			dt.Initialize();
			return dt;
		}

		/// <inheritdoc/>
		protected override StringReference TryCreateReferenceCore(string strValue)
		{
			// Values without '/' give null here instead of reaching the constructor, which would
			// throw FormatException.
			if (!Ref.IsValidWordNumberReference(strValue))
			{
				return null;
			}
			return new Ref(this, strValue);
		}

		/// <summary>
		/// Performs initialization which doesn't depend on a running
		/// <see cref="DataTypeManager.Instance"/>.
		/// </summary>
		/// <param name="strName">The <see cref="DataType.Name"/> of the new instance.</param>
		private WordNumberDataType(string strName)
			: base(strName)
		{
		}
	}
}
