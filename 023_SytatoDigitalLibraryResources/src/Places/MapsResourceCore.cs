/*
 * Reads map data from a database named mapsresource.db inside an encrypted volume and serves it to
 * MapsResource, the shim it creates. Each query method opens its own connector and connection
 * inside using blocks, so no connection is kept between calls. Maps are looked up by their string
 * Key, and their links to other data live in DataTypeReferences rows that store a data type name
 * and the reference as bytes. Language support comes from MapsResourceMetadata, built in the
 * constructor with the connector factory once the database name is set.
 */
namespace Sytato.DigitalLibrary.Resources.Places
{
	using Sytato.DataTypes;
	using Sytato.DataTypes.Specific;
	using Sytato.DigitalLibrary.Resources.Core;
	using Sytato.RichText;
	using Sytato.Utility;
	using Sytato.Utility.Data;
	using Sytato.Utility.Logging;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System;
	using System.Data;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;

	[SuppressMessage ( "Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated by the resource manager." )]
	internal sealed class MapsResourceCore : EncryptedVolumeResourceCore
	{
		#region Private Constants

		private const string c_strSqlGetMap = @"
			select Id from Maps where Key = @Key limit 1;";

		/// <summary>
		/// A row matches when its sort-key range overlaps the reference's range. Example: a
		/// reference from 10 to past-end 20 matches a stored 15 to 25 but not 20 to 30, since 20 is
		/// not below 20. Distinct drops a map linked more than once.
		/// </summary>
		private const string c_strSqlGetMapIds = @"
			select distinct Maps.Key from Maps
				inner join DataTypeReferences on
					DataTypeReferences.AllReferencedMapId = Maps.Id 
				where DataTypeReferences.DataType = @DataType and
					DataTypeReferences.StartSortKey < @PastEndSortKey and
					DataTypeReferences.PastEndSortKey > @StartSortKey;";

		private const string c_strSqlGetMapPlaces = @"
			select DataTypeReferences.Reference from DataTypeReferences
				inner join Maps on
					DataTypeReferences.AllReferencedMapId = Maps.Id and
					Maps.Key = @Key
				where DataTypeReferences.DataType = @BkDataType;";

		private const string c_strSqlGetSingleMapId = @"
			select Id from Maps where Key = @Key limit 1;";

		/// <summary>
		/// Uses ReferencedMapId, where the other two queries join on AllReferencedMapId, and is
		/// given the map's row id found by the previous query.
		/// </summary>
		private const string c_strSqlGetMapReferences = @"
			select DataType, Reference from DataTypeReferences where ReferencedMapId = @RecordId;";

		#endregion Private Constants

		#region Private Static Fields

		private static readonly Logger Log = LogManager.GetLogger ( "MapsResourceCore" );

		#endregion Private Static Fields

		#region Private Fields

		private readonly MapsResourceMetadata m_metadata;

		#endregion Private Fields

		#region Overridden Methods

		protected override Resource CreateShim ()
		{
			return new MapsResource ( this );
		}

		#endregion Overridden Methods

		#region Public Properties

		public bool SupportsCurrentUserLanguage
		{
			// Compares only the Language part of the current culture's LanguageName with the
			// metadata's languages.
			get { return m_metadata.SupportedUserLanguages.Contains ( Globalization.Culture.Current.LanguageName.Language ); }
		}

		public bool CurrentUserLanguageIsFallback
		{
			get { return m_metadata.FallbackLanguage == Globalization.Culture.Current.LanguageName.Language; }
		}

		public bool FallbackIsEnglish
		{
			get { return m_metadata.FallbackLanguage == Globalization.Culture.EnglishUS.LanguageName.Language; }
		}

		#endregion Public Properties

		#region Internal Methods

		internal Map GetMap ( string strMapId )
		{
			using ( IConnector conn = CreateConnector () )
			using ( conn.OpenConnection () )
			{
				var value = conn.ExecuteScalar<long?> ( c_strSqlGetMap, "Key", strMapId );
				// A key with no row gives null instead of throwing; otherwise the map is built on
				// the open connection, with the shim cast to MapsResource.
				return value == null ? null : new Map ( new MapEntity ( conn, value.Value, m_metadata ), (MapsResource) Shim, this );
			}
		}

		internal ReadOnlyCollection<RichTextElement> GetMapTitle ( string strMapId )
		{
			using ( IConnector conn = CreateConnector () )
			using ( conn.OpenConnection () )
				return MapsUtility.LoadMapRichText ( MapsUtility.GetMapTitleRichText ( conn, strMapId, m_metadata ) );
		}

		internal ReadOnlyCollection<string> GetMapIds ( string strPlaceId )
		{
			// A place id is wrapped as a knowledge-base reference so it goes through the sort-key
			// range query below.
			return GetMapIds ( CommonDataTypes.BibleKnowledgebase.CreateReference ( strPlaceId ) );
		}

		internal ReadOnlyCollection<string> GetMapIds ( DataTypeReference reference )
		{
			using ( IConnector conn = CreateConnector () )
			using ( conn.OpenConnection () )
			using ( var reader = conn.ExecuteReader ( c_strSqlGetMapIds, "DataType", reference.DataType.Name, "PastEndSortKey", reference.GetPastEndSortKey (), "StartSortKey", reference.GetStartSortKey () ) )
			{
				return reader.ReadToEnd ( r => r.GetString ( 0 ) );
			}
		}

		internal ReadOnlyCollection<string> GetMapPlaces ( string strMapId )
		{
			ReadOnlyCollection<byte[]> references;
			using ( IConnector conn = CreateConnector () )
			using ( conn.OpenConnection () )
			using ( var reader = conn.ExecuteReader ( c_strSqlGetMapPlaces, "Key", strMapId, "BkDataType", CommonDataTypes.BibleKnowledgebase.Name ) )
			{
				references = reader.ReadToEnd ( record =>
				{
					// GetBytes with a null buffer returns the column's length, which sizes the
					// array for the second call that copies the bytes.
					int nLength = (int) record.GetBytes ( 0, 0, null, 0, 0 );
					byte[] pbResult = new byte[nLength];
					record.GetBytes ( 0, 0, pbResult, 0, nLength );
					return pbResult;
				} );
			}
			// Only Location references are kept, each reduced to its Value string, so other
			// knowledge-base kinds linked to the map are dropped.
			return references.Select ( str => CommonDataTypes.BibleKnowledgebase.LoadReference ( str ) ).Where ( reference => reference.Kind == BibleKnowledgebaseKind.Location ).Select ( reference => reference.Value ).ToList ().AsReadOnly ();
		}

		internal ReadOnlyCollection<DataTypeReference> GetMapReferences ( string strMapId )
		{
			using ( IConnector conn = CreateConnector () )
			using ( conn.OpenConnection () )
			{
				var value = conn.ExecuteScalar<long?> ( c_strSqlGetSingleMapId, "Key", strMapId );
				// Null means no map has that key, while a found map with no loadable references
				// gives an empty collection.
				if ( value == null )
					return null;

				using ( var reader = conn.ExecuteReader ( c_strSqlGetMapReferences, "RecordId", value.Value ) )
				{
					var references = reader.ReadToEnd ( record =>
					{
						int nLength = (int) record.GetBytes ( 1, 0, null, 0, 0 );
						byte[] pbResult = new byte[nLength];
						record.GetBytes ( 1, 0, pbResult, 0, nLength );

						try
						{
							// Column 0 names the data type, which picks the loader for the bytes
							// read from column 1.
							return DataTypeManager.Instance.DataTypes[ record.GetString ( 0 ) ].LoadReference ( pbResult );
						}
						catch ( FormatException )
						{
							Log.Warn ( "Failed to load DataTypeReference associated with Map: {0}", strMapId );
							return null;
						}
					} );

					return references.WhereNotNull ().ToList ().AsReadOnly ();
				}
			}
		}

		#endregion Internal Methods

		#region Construction

		internal MapsResourceCore ( EncryptedVolume volume )
			: base ( volume )
		{
			// The database name is set before the metadata is given the connector factory on the
			// next line.
			SetDatabaseName ( "mapsresource.db" );
			m_metadata = new MapsResourceMetadata ( CreateConnector );
		}

		#endregion Construction
	}
}
