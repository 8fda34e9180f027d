/*
 * Maps search field names and their titles and aliases to SearchField objects, loaded once from an
 * XML index embedded in the assembly. The private constructor of the single shared Instance reads
 * each field element and registers it through AddSearchField. After that the lookups only read the
 * two dictionaries. Titles and aliases go into the same alias dictionary, so both resolve to the
 * same field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Sytato.SearchEngine;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	 /// <summary>
	 /// SearchFieldManager provides a simple map between field names/field aliases and 
	 /// field names.
	 /// </summary>
	 public class SearchFieldManager : IFieldNameResolver
	 {
	 #region Field Accessor Methods

		/// <summary>
		/// Finds the field for the specified alias.
		/// </summary>
		/// <param name="strAlias">The alias.</param>
		/// <returns>The search field.</returns>
		public SearchField FindFieldByAlias( string strAlias )
		{
			// Exact-key lookup with the dictionary's default ordinal, case-sensitive comparison;
			// ResolveField is the case-insensitive path.
			return m_dictAliasesToField.GetValueOrDefault( strAlias );
		}

		/// <summary>
		/// Finds the field by its common name.
		/// </summary>
		/// <param name="strName">The name of the field.</param>
		/// <returns>The search field.</returns>
		public SearchField FindFieldByName( string strName )
		{
			return m_dictNameToField.GetValueOrDefault( strName );
		}

		/// <summary>
		/// Resolves the field alias.   This is the SearchEngine Field Name Resolver.
		/// </summary>
		/// <param name="fieldAlias">The field alias.</param>
		/// <returns>The resolved field.</returns>
		public string ResolveField( string fieldAlias )
		{
			// Scans every alias key with a current-culture, case-insensitive comparison and
			// returns the owning field's Name, or the input unchanged when nothing matches; for
			// example, if "Author" is registered for a field named "auth", both "author" and
			// "AUTHOR" give "auth", while "xyz" gives "xyz".
			return m_dictAliasesToField.Keys
				.Where( x => fieldAlias.Equals( x, System.StringComparison.CurrentCultureIgnoreCase ) )
				.Select( x => m_dictAliasesToField[x].Name )
				.FirstOrDefault() ?? fieldAlias;
		}

		#endregion Field Accessor Methods

		#region Private Methods

		/// <summary>
		/// Built when the type is initialized; an error in the index, such as a duplicate name or
		/// alias, makes that initialization throw and leaves the manager unusable.
		/// </summary>
		static readonly public SearchFieldManager Instance = new SearchFieldManager();

		private SearchFieldManager()
		{
			m_dictNameToField = new Dictionary<string, SearchField>();
			m_dictAliasesToField = new Dictionary<string, SearchField>();

			XDocument documentIndex = OpenSearchFieldIndexXml();
			XElement rootElement = documentIndex.Element( "search-fields" );
			IEnumerable<XElement> childElements = from elem in rootElement.Elements( "field" ) select elem;

			foreach( XElement currentElement in childElements )
			{
				IEnumerable<XElement> fieldElements = from elem in currentElement.Elements() where elem.Name == "title" || elem.Name == "alias" select elem;
				// Both title and alias elements become aliases; the boolean marks the ones that
				// came from a title element.
				IEnumerable<SearchFieldAlias> searchFieldAliases = from elem in fieldElements select new SearchFieldAlias( (string)elem, ( new LanguageName( elem.GetXmlLang() ) ), elem.Name == "title" );

				IEnumerable<XElement> descElements = from elem in currentElement.Elements( "desc" ) select elem;
				IEnumerable<SearchFieldLocalizableText> searchFieldDescs = from elem in descElements select new SearchFieldLocalizableText( (string)elem, ( new LanguageName( elem.GetXmlLang() ) ) );

				SearchField field = new SearchField( (string)currentElement.Attribute( "name" ), searchFieldAliases, searchFieldDescs );
				AddSearchField( field );
			}
		}

		private void AddSearchField( SearchField field )
		{
			var aliases = (from a in field.Aliases select a.Text).ToSet();
			// Both duplicate checks run before any insertion, so a rejected field leaves the two
			// dictionaries as they were.
			if( m_dictNameToField.ContainsKey( field.Name ) )
				throw new System.ArgumentException( "Field name already exists: " + field.Name );

			if( aliases.Any( a => m_dictAliasesToField.ContainsKey( a ) ) )
			{
				// The message lists each clashing alias together with the name of the field that
				// already holds it.
				string strErrorAliases = aliases.Where( a => m_dictAliasesToField.ContainsKey( a ) )
					.Select( a => "<field name=\"{0}\"><title/alias>{1}</>".FormatInvariant( m_dictAliasesToField[a].Name, a ) ).Join( ", " );
				throw new System.ArgumentException( "Alias already exists; aliases must be unique (per field).  Duplicate aliases:" + strErrorAliases );
			}

			m_dictNameToField.Add( field.Name, field );
			aliases.ForEach( a => m_dictAliasesToField.Add( a, field ) );
		}

		private XDocument OpenSearchFieldIndexXml()
		{
			// If no embedded resource has this name, the stream is null and XmlReader.Create
			// throws.
			using( System.IO.Stream stream = GetType().Assembly.GetManifestResourceStream( "Sytato.DigitalLibrary.SearchFieldInfo.index.xml" ) )
			using( System.Xml.XmlReader reader = System.Xml.XmlReader.Create( stream ) )
			{
				return XDocument.Load( reader );
			}
		}

		#endregion Private Methods

		#region Private Data

		private readonly Dictionary<string, SearchField> m_dictNameToField;
		private readonly Dictionary<string, SearchField> m_dictAliasesToField;

		#endregion Private Data
	}
}
