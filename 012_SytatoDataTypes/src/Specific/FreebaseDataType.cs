namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// A data type for 'Freebase'.
	/// </summary>
	public sealed class FreebaseDataType : StringDataTypeBase
	{
		#region Factory Methods

		/// <summary>
		/// Creates a new instance of this type given a reference to the associated manager and the name of this data type.
		/// </summary>
		/// <param name="dtm">The manager asking for the instance.</param>
		/// <param name="strName">The name of this data type.</param>
		/// <returns>
		/// A newly created instance of this data type.
		/// </returns>
		/// <remarks>
		/// The factory (<see cref="Factory.DataType.CreateDelegate" />) will be called in an uninitialized instance.
		/// <para>Do not call any properties or methods that require a fully initialized instance.</para>
		/// <para>This includes <see cref="DataTypeManager.GetString(DataTypeReference)" /> and other related methods,
		/// along with all methods on <see cref="StandardDataType{T}" /> and derived classes.</para>
		/// </remarks>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Initialization happens before the instance reaches the manager, so callers never see
			// it half built.
			FreebaseDataType dt = new FreebaseDataType(strName);
			dt.Initialize();
			return dt;
		}
		#endregion

		/// <summary>
		/// Returns a reference constructed from given string data.
		/// </summary>
		/// <param name="strValue">The string to convert from.</param>
		/// <returns>
		/// A new instance of a reference to this data type created from an instance of the appropriate type.
		/// </returns>
		/// <exception cref="System.FormatException">Thrown if the value is not of a valid format.</exception>
		protected override StringReference TryCreateReferenceCore(string strValue)
		{
			// No extra validation happens here. Whatever passed the base checks, a non-empty value
			// or a regex match when one is configured, becomes a reference.
			return new StringReference(this, strValue);
		}

		/// <summary>
		/// Keeping the constructor private routes all construction through Create, which
		/// initializes the instance.
		/// </summary>
		private FreebaseDataType(string strName)
			: base(strName)
		{
		}
	}
}
