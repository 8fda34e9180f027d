namespace Sytato.DigitalLibrary.Resources.PericopeSets
{
	using System;
	using System.Collections.ObjectModel;
	using System.Linq;
	using Sytato.DataTypes;
	using Sytato.Utility;


	/// <summary>
	/// An individual pericope set inside a <c>PericopeSetsResource</c>.
	/// </summary>
	/// <remarks>
	/// Instances of this class are available via properties such as
	/// <see cref="PericopeSetsResource.AllPericopeSets"/> or 
	/// <see cref="PericopeSetsResource.ThematicBiblePericopeSets"/>.
	/// </remarks>
	/// <seealso cref="PericopeSetsResource"/>
	[ObjectiveCVisible]
	public sealed class PericopeSet
	{
		/// <summary>
		/// These pericope sets are not thematic, but instead divisions we provide for convenience.
		/// </summary>
		private static readonly string[] s_astrNonThematicPericopeSets = { "eusebiancanons", "Petucha", "Parashat" };

		#region PericopeSet class
		/// <summary>
		/// Initializes a <c>PericopeSet</c>, only called by 
		/// <c>PericopeSetsResource</c>.
		/// </summary>
		internal PericopeSet( string strName, string strTitle, string strShortTitle, string strLanguage, string strDataType, string strSourceResourceId, PericopeSetsResource resPericopeSets )
		{
			m_strName = strName;
			m_strTitle = strTitle;
			m_strShortTitle = strShortTitle;
			// An unrecognised or null language string falls back to the neutral language rather
			// than failing, so every set always has a language.
			m_language = LanguageName.TryCreate( strLanguage ) ?? LanguageName.Neutral;
			// The data type is looked up by name at construction, so whatever the manager's
			// indexer does with an unknown name happens here, before the set exists.
			m_dataType = DataTypeManager.Instance.DataTypes[ strDataType ];
			m_strSourceResourceId = strSourceResourceId;
			// Thematic status is decided only by an exact, case-sensitive match of the system name
			// against the fixed list, so "eusebiancanons" is non-thematic but "EusebianCanons"
			// would count as thematic.
			m_bIsThematic = !s_astrNonThematicPericopeSets.Contains( strName );

			// Each set keeps its owning resource so that GetPericopes and FindPericopes can
			// delegate back to it; the set holds no pericope data itself.
			m_resPericopeSets = resPericopeSets;
		}
		#endregion

		#region Public properties
		/// <summary> Gets the name corresponding to the system name of this pericope set.</summary>
		public string Name
		{
			get
			{
				return m_strName;
			}
		}

		/// <summary>
		/// Gets the title of this pericope set. The title may be localized.
		/// </summary>
		public string Title
		{
			get
			{
				return m_strTitle;
			}
		}

		/// <summary>
		/// Gets the short title of this pericope set. The short title may be localized.
		/// </summary>
		public string ShortTitle
		{
			get
			{
				return m_strShortTitle;
			}
		}

		/// <summary>
		/// Gets the data type this pericope set is for.
		/// </summary>
		public DataType DataType
		{
			get
			{
				return m_dataType;
			}
		}

		/// <summary> 
		/// Gets the language of this pericope set. The pericopes are expected to reference text in this language.
		/// </summary>
		public LanguageName Language
		{
			get
			{
				return m_language;
			}
		}

		/// <summary> Gets the resource ID of the pericope set's source. </summary>
		/// <remarks> 
		/// For the Bible, this is of the form <c>someresourceid</c>, for the Bible pericopes, and <c>someresourceid:pericopesets</c> for the pericope
		/// sets in the same resource. For the Talmud and Mishna, this is only the resource ID.
		/// </remarks>
		public string SourceResourceId
		{
			get
			{
				return m_strSourceResourceId;
			}
		}

		/// <summary>Gets whether or not this pericope set is thematic. Pericope sets that aren't thematic may be convenience groupings 
		/// such as <c>Parashat</c> or <i>Petucha</i>.</summary>
		public bool IsThematic
		{
			get
			{
				return m_bIsThematic;
			}
		}
		#endregion

		#region Non-public Properties
		internal PericopeSetsResource PericopeSetsResource
		{
			get
			{
				return m_resPericopeSets;
			}
		}
		#endregion

		#region Public and internal methods
		/// <summary>
		/// Gets all of the pericopes in this pericope set.
		/// </summary>
		/// <returns> A list of pericopes, in the order in which they appear in the original manuscript.</returns>
		public ReadOnlyCollection<Pericope> GetPericopes()
		{
			// The owning resource checks for null and keeps itself alive for the duration of the
			// read.
			return m_resPericopeSets.GetPericopes( this );
		}

		/// <summary>
		/// Searches for pericopes according to the specified query.
		/// </summary>
		/// <param name="pericopeQuery">A <c>PericopeQuery</c> describing the search. This may not be <c>null</c>.</param>
		/// <returns>A list of pericopes that this query matched.</returns>
		public ReadOnlyCollection<Pericope> FindPericopes( PericopeQuery pericopeQuery )
		{
			// The query is run against a one-element sequence holding only this set, so results
			// never come from other sets in the resource.
			return m_resPericopeSets.FindPericopes( EnumerableUtility.Enumerate( this ), pericopeQuery );
		}
		#endregion

		#region Private Members
		private readonly string m_strName;
		private readonly string m_strTitle;
		private readonly string m_strShortTitle;
		private readonly LanguageName m_language;
		private readonly DataType m_dataType;
		private readonly string m_strSourceResourceId;
		private readonly bool m_bIsThematic;

		private readonly PericopeSetsResource m_resPericopeSets;
		#endregion
	}
}
