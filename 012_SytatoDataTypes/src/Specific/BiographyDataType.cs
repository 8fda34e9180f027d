namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// A data type for 'Biography'.
	/// </summary>
	public sealed class BiographyDataType : StringDataTypeBase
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
			// The instance is initialized here before being returned, so the manager never holds
			// one in a partly set-up state.
			BiographyDataType dt = new BiographyDataType(strName);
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
			// Any value that passed the base checks is accepted: non-empty, or matching the
			// configured regex when one exists.
			return new StringReference(this, strValue);
		}

		/// <summary>
		/// The constructor is private so that Create, which also initializes, is the only way to
		/// obtain an instance.
		/// </summary>
		private BiographyDataType(string strName)
			: base(strName)
		{
		}
	}
}
