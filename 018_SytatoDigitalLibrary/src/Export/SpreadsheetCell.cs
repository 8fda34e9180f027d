namespace Sytato.DigitalLibrary.Export
{
	/// <summary>
	/// Holds spreadsheet cell information.
	/// </summary>
	public sealed class SpreadsheetCell
	{
		private readonly string m_value;
		private readonly SpreadsheetCellType m_type;

		/// <summary>
		/// Initializes a new instance of the <see cref="SpreadsheetCell"/> class.
		/// </summary>
		/// <param name="value">The value.</param>
		public SpreadsheetCell(string value)
			: this(value, SpreadsheetCellType.String)
		{
		}

		/// <summary>
		/// The value is stored as given, including null, and the type is kept unchanged. The
		/// single-argument constructor uses String.
		/// </summary>
		public SpreadsheetCell(string value, SpreadsheetCellType type)
		{
			m_value = value;
			m_type = type;
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <value>The value.</value>
		public string Value
		{
			get { return m_value; }
		}

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		public SpreadsheetCellType Type
		{
			get { return m_type; }
		}
	}
}
