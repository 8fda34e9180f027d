/*
 * Identifies one people diagram by its id so it can be saved, loaded, encoded as a LorvinixUri
 * parameter and compared as a MediaReference. Saving writes the id under the key "DiagramId" and
 * Load reads it back from that key, while the URI form encodes and decodes just the id. Both Load
 * and the URI path build the object through the constructor, so its null and empty checks apply to
 * loaded values too.
 */
namespace Sytato.DigitalLibrary.Resources.People
{
	using Sytato.Utility;
	using System;


	public sealed class BiblicalPeopleDiagramReference : MediaReference
	{
		#region Public Constants

		public static readonly string ReferenceName = "Diagram";
		/// <summary>
		/// Used only in GetHashCode, mixed with the id's hash.
		/// </summary>
		private const string c_strBiblicalPeopleDiagramsResourceId = "staticpeoplegraphs";

		#endregion Public Constants

		#region Private Fields

		private readonly string m_strDiagramId;

		#endregion Private Fields

		#region Public Constructors

		public BiblicalPeopleDiagramReference ( string strDiagramId )
		{
			if ( strDiagramId == null )
				throw new ArgumentNullException ( "strDiagramId" );

			if ( strDiagramId == String.Empty )
				throw new ArgumentException ( "strDiagramId" );

			m_strDiagramId = strDiagramId;
		}

		#endregion Public Constructors

		#region Public Properties

		public string DiagramId { get { return m_strDiagramId; } }
		public override string Name { get { return ReferenceName; } }

		#endregion Public Properties

		#region Protected Override Methods

		protected override void SaveCore ( ParametersDictionaryBuilder builder )
		{
			builder.Add ( "DiagramId", m_strDiagramId );
		}

		#endregion Protected Override Methods

		#region Public Methods

		public static BiblicalPeopleDiagramReference Load ( ParametersDictionary paramsSaved )
		{
			if ( paramsSaved == null )
				throw new ArgumentNullException ( "paramsSaved" );

			// A null or empty stored id makes the constructor below throw.
			string strDiagramId = paramsSaved.GetValueOrDefault ( "DiagramId" );
			return new BiblicalPeopleDiagramReference ( strDiagramId );
		}

		public static MediaReference TryLoadFromLorvinixUriEncodedParameter ( string str )
		{
			return new BiblicalPeopleDiagramReference ( LorvinixUri.Decode ( str ) );
		}

		public override string SaveToLorvinixUriEncodedParameter ( LibraryCatalog libraryCatalog )
		{
			return LorvinixUri.Encode ( m_strDiagramId );
		}

		#endregion Public Methods

		#region Non-Public Methods

		/// <summary>
		/// Two references are equal only when both are this type and their ids match by ordinal
		/// string comparison.
		/// </summary>
		public override bool Equals ( MediaReference other )
		{
			var reference = other as BiblicalPeopleDiagramReference;
			return reference != null && reference.DiagramId == m_strDiagramId;
		}

		public override int GetHashCode ()
		{
			// Equal references share an id and hence a hash, which keeps GetHashCode consistent
			// with Equals.
			return HashCodeUtility.CombineHashCodes ( c_strBiblicalPeopleDiagramsResourceId.GetHashCode (), m_strDiagramId.GetHashCode () );
		}

		#endregion Non-Public Methods
	}
}
