/*
 * Builds the "bhscapp" apparatus data type, whose values are three dot-separated numbers,
 * optionally followed by a dot and an addition value. Create supplies that pattern and calls
 * Initialize. TryCreateReferenceCore matches a value, resolves the numbers as a Bible reference,
 * and returns null if either step fails.
 */
using Sytato.DataTypes.Bible;
using Sytato.Utility.IfNotNull;
using System;
using System.Text.RegularExpressions;

namespace Sytato.DataTypes.Specific
{
	public sealed class BhsApparatusDataType : ApparatusDataTypeBase
	{
		#region Public Methods

		public static DataType Create( DataTypeManager dtm, string strName ) {
			if ( !strName.Equals( "bhscapp", StringComparison.Ordinal ) )
				throw new ArgumentOutOfRangeException( "strName" );

			var bhsApp = new BhsApparatusDataType( strName, new Regex( @"^(?'BibleReference'\d+\.\d+\.\d+)(\.(?'AdditionValue'[1-9]1?))?$", RegexOptions.ExplicitCapture ) );
			bhsApp.Initialize();

			return bhsApp;
		}

		#endregion

		#region Protected Methods

		protected override ApparatusReference TryCreateReferenceCore( string strValue ) {
			var match = m_reReference.Match( strValue );
			if ( !match.Success )
				return null;

			var reference = BibleDataType.LoadReference( string.Format( c_strStringBibleReference, BibleDataType.Name, s_reZeroPadding.Replace( match.Groups["BibleReference"].Value, string.Empty ) ) );
			if ( reference == null )
				return null;

			return new ApparatusReference( this, reference, match.Groups["AdditionValue"].IfNotNull( group => group.Value, string.Empty ) );
		}

		#endregion

		private readonly Regex m_reReference;
		private static readonly Regex s_reZeroPadding = new Regex( @"(?:\.0)+$" );
		private const string c_strStringBibleReference = "{0}.{1}";

		public BhsApparatusDataType( string strName, Regex reReference )
			: base( strName ) {
			m_reReference = reReference;
		}
	}
}
