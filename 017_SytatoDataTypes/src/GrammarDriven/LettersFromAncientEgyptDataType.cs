using Sytato.DataTypes.Database;

namespace Sytato.DataTypes.GrammarDriven
{
	#region Public Classes

	/// <summary>
	/// This class is used for the Letters From Ancient Egypt data type. <see cref="GrammarDrivenDataTypeBase"/> 
	/// for more details about this class.
	/// </summary>
	public sealed class LettersFromAncientEgyptDataType : GrammarDrivenDataTypeBase
	{
		#region Public Constructors

		/// <summary>
		/// This method serves as the, one-and-only, constructor for a new instance.
		/// </summary>
		/// <param name="strName">The name for the new instance.</param>
		public LettersFromAncientEgyptDataType( string strName )
			: base( strName ) { }

		#endregion Public Constructors

		#region Public Static Methods

		/// <summary>
		/// This method is used by the <see cref="DataTypeManager"/> to create new instances of this class.
		/// </summary>
		/// <param name="dtm">A <see cref="DataTypeManager"/> to create this instance for.</param>
		/// <param name="strName">The name for the new instance.</param>
		/// <returns>A fully constructed and initialized database access object.</returns>
		public static DataType Create( DataTypeManager dtm, string strName )
		{
			// Create the new instance
			LettersFromAncientEgyptDataType dt = new LettersFromAncientEgyptDataType( strName );

			// Initialize it
			dt.Initialize();

			// Return it
			return dt;
		}

		#endregion Public Static Methods
		#region Public Properties

		protected override string[] StartHierarchy
		{
			get
			{
				return new[] { "start-field1" };
			}
		}

		protected override string[] EndHierarchy
		{
			get
			{
				return new[] { "end-field1" };
			}
		}

		#endregion Public Properties
	}

	#endregion Public Classes
}
