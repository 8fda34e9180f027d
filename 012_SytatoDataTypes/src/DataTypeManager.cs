using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Schema;

using Sytato.Utility;
using Sytato.Utility.Logging;
using System.Collections.ObjectModel;
using Ionic.Zlib;
using System.Collections.Concurrent;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes
{
	/// <summary>
	/// Top-level manager for all data types.
	/// </summary>
	/// <remarks>
	/// This class is the manager for all data types.  It has built in to it all
	/// the data types supported by this library.  Through this class you can
	/// obtain particular data types and have references converted to strings.
	/// </remarks>
	[ObjectiveCVisible]
	public sealed class DataTypeManager
	{
		#region Constructors

		/// <summary>
		/// Locates one embedded file inside the compressed resource. Position is the byte offset
		/// where its zlib stream starts; Length is the number of bytes it decompresses to.
		/// </summary>
		private struct CompressedEntry
		{
			public int Length;
			public int Position;
		} // CompressedEntry

		private static readonly Logger Log = LogManager.GetLogger( "DataTypeManager" );

		/// <summary>
		/// Initializes the <see cref="DataTypeManager"/> via reflection by registering
		/// each recognized subclass.
		/// </summary>
		private DataTypeManager( )
		{
			using ( Scope scope = LogUtility.TimedInfo( Log, "Initializing data type manager." ) )
			{
				m_compressedInfos = new Dictionary<string, CompressedEntry>( );
				using ( Stream index = typeof( DataTypeManager ).Assembly.GetManifestResourceStream( "Sytato.DataTypes.DataTypes.idx" ) )
				{
					Verify.IsNotNull( index );
					using ( var reader = new BinaryReader( index ) )
					{
						// Index layout: an Int32 count, then for each entry a length-prefixed
						// name, an Int32 position and an Int32 length. C# evaluates the indexer
						// key first, then the initializer members in written order, so swapping
						// Position and Length would read them swapped. A repeated name keeps its
						// last entry.
						var count = reader.ReadInt32( );
						for ( int i = 0; i < count; ++i )
							m_compressedInfos[reader.ReadString( )] = new CompressedEntry
							{
								Position = reader.ReadInt32( ),
								Length = reader.ReadInt32( )
							};
					}
				}

				var dictDataTypes = new Dictionary<string, LazyObject<DataType>>( );
				using ( Stream stream = GetDataTypeInfoStream( "index.xml" ) )
				{
					// With no resolver, external DTDs or entities referenced by the XML aren't
					// fetched.
					var settings = new XmlReaderSettings { XmlResolver = null };
					XmlReader reader = XmlReader.Create( stream, settings );
					using ( reader )
					{
						Verify.IsTrue( reader.IsStartElement( "data-types" ) );
						reader.ForEachChildNode( readerDataType =>
						{
							Verify.IsTrue( readerDataType.IsStartElement( "data-type" ) );

							string strDataTypeName = readerDataType.GetAttribute( "name", string.Empty );
							string strDataTypeClass = readerDataType.GetAttribute( "class", string.Empty );
							Log.Debug( "Registering data type {0} ({1}).",  strDataTypeName, strDataTypeClass );
							// Add throws ArgumentException on a duplicate name in index.xml. Only
							// the name and class are read here; the class is loaded and Create is
							// called on first access through the LazyObject.
							dictDataTypes.Add( strDataTypeName, new LazyObject<DataType>( ( ) =>
							{
								Log.Debug( "Creating data type {0} ({1}).",  strDataTypeName, strDataTypeClass );
								// The class name lookup is case-sensitive and throws
								// TypeLoadException if the class isn't in this assembly.
								Type ty = this.GetType( ).Assembly.GetType( strDataTypeClass, true, false );
								try
								{
									Func<DataTypeManager, String, DataType> FnCreate = DelegateBuilder<DataType>.FromMethod<DataTypeManager, string>( ty, "Create" );
									return FnCreate( this, strDataTypeName );
								}
								catch ( ArgumentException ex )
								{
									// Any ArgumentException raised inside the try, including one
									// thrown by Create itself, is reported with this message.
									throw new InvalidOperationException( "Data type class " + strDataTypeClass + " does not have a static Create method that matches Func<DataTypeManager, string, DataType>.", ex );
								}
							} ) );
						} );
					}

				}

				m_dictDataTypes = dictDataTypes;

				// The wrapper resolves the lazy entry on lookup. Reading DataTypes[name] creates
				// that type, and enumerating DataTypes creates all of them.
				m_dictDataTypesReadOnly = new ReadOnlyDictionary<string, DataType>( new OurDataTypeDictionary( m_dictDataTypes ) );

				// Loaded on the first alias lookup. FindDataTypeByAlias binary-searches this list,
				// so aliases.txt must already be sorted by alias in ordinal, case-insensitive
				// order. Each line is an alias, a tab, then a data type name; a line without a tab
				// makes Substring throw ArgumentOutOfRangeException.
				m_listAliasToDatatype = new LazyObject<List<Pair<string, string>>>( ( ) =>
					{
						var collection = new List<Pair<string, string>>( );
						using ( Stream instr = GetDataTypeInfoStream( "aliases.txt" ) )
						using ( var sr = new StreamReader( instr ) )
						{
							string line;
							while ( ( line = sr.ReadLine( ) ) != null )
							{
								int nTabIndex = line.IndexOf( "\t" );
								collection.Add( new Pair<string, string>( line.Substring( 0, nTabIndex ), line.Substring( nTabIndex + 1 ) ) );
							}
						}
						collection.TrimExcess( );
						return collection;
					} );
			}
		} // DataTypeManager( )

		#endregion Constructors

		#region Static Fields

		/// <summary>
		/// Built during type initialization. An exception in the constructor surfaces as
		/// TypeInitializationException on every later use of the class.
		/// </summary>
		private static readonly DataTypeManager s_instance = new DataTypeManager( );

		#endregion Static Fields

		#region Fields

		private readonly Dictionary<string, CompressedEntry> m_compressedInfos;

		private readonly LazyObject<List<Pair<string, string>>> m_listAliasToDatatype;

		// This dictionary does not contain default data types and does not contain aliases.
		private readonly Dictionary<string, LazyObject<DataType>> m_dictDataTypes;
		private readonly ReadOnlyDictionary<string, DataType> m_dictDataTypesReadOnly;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets the singleton instance of data type manager.
		/// </summary>
		public static DataTypeManager Instance
		{ 
			get { return s_instance; }
		} // Instance

		/// <summary>
		/// Gets the collection of data types, which is a dictionary in mapping data type names to instances of
		/// <see cref="DataType"/>.
		/// </summary>
		public ReadOnlyDictionary<string, DataType> DataTypes
		{
			get { return m_dictDataTypesReadOnly; }
		} // DataTypes

		#endregion Properties

		#region Methods

		public DataType FindDataTypeByAlias( string strAlias )
		{
			int nIndexFound;
			// The comparer orders by alias ignoring case, matching the order aliases.txt must
			// already have. The second part of the found pair must be a key of DataTypes.
			int cResult = ListUtility.BinarySearchForKey( m_listAliasToDatatype.Value, strAlias,
				delegate( Pair<string, string> pairFirst, string strKey )
				{
					return String.Compare( pairFirst.First, strKey, StringComparison.OrdinalIgnoreCase );
				},
				out nIndexFound );

			return cResult > 0 ? m_dictDataTypesReadOnly[m_listAliasToDatatype.Value[nIndexFound].Second] : null;
		} // FindDataTypeByAlias(strAlias)

		/// <summary>
		/// Re-creates a reference from a string representation of a reference created by
		/// <see cref="DataTypeReference.SaveToString"/>.
		/// </summary>
		/// <param name="str">The string representation.</param>
		/// <returns>The newly created reference, or null if the string cannot be converted to a valid reference.</returns>
		public DataTypeReference LoadReference( string str )
		{
			if ( null == str )
				throw new ArgumentNullException( "str" );

			// Requires a non-empty data type name before the first dot: "X.1.8.a" looks up "X". No
			// dot, a leading dot, or an unknown name all give FormatException. The whole string,
			// prefix included, is passed to the data type.
			if ( 0 < str.IndexOf( '.' ) )
			{
				string strDataType = str.Substring( 0, str.IndexOf( '.' ) );

				DataType dt;

				if ( m_dictDataTypesReadOnly.TryGetValue( strDataType, out dt ) )
				{
					return dt.LoadReference( str );
				}
			}

			throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", str ) );
		} // LoadReference()

		#endregion Methods

		#region Internal Methods

		/// <summary>
		/// Gets an input stream for the internally stored DataTypes XML file.
		/// </summary>
		/// <returns>Returns a <see cref="Stream"/> object given a path to where
		/// the DataTypes file is embedded as a resource for this assembly.</returns>
		internal Stream GetDataTypeInfoStream( string path )
		{
			CompressedEntry entry;
			// Unknown paths return null rather than throwing.
			if ( !m_compressedInfos.TryGetValue( path, out entry ) )
				return null;
			// Each call reopens the resource, seeks to the entry and inflates exactly Length bytes
			// into memory. The stream is rewound so callers read from the start.
			var result = new MemoryStream( entry.Length );
			using ( Stream compressed = typeof( DataTypeManager ).Assembly.GetManifestResourceStream( "Sytato.DataTypes.DataTypes.dat" ) )
			{
				Verify.IsNotNull( compressed );
				compressed.Seek( entry.Position, SeekOrigin.Begin );
				using ( var decompressor = new ZlibStream( compressed, CompressionMode.Decompress ) )
					decompressor.CopyStream( result, entry.Length );
			}
			result.Position = 0;
			return result;
		}

		#endregion Internal Methods

		private sealed class OurDataTypeDictionary : ReadOnlyDictionaryBase<string, DataType>
		{
			readonly Dictionary<string, LazyObject<DataType>> m_dict;

			public OurDataTypeDictionary( Dictionary<string, LazyObject<DataType>> dict )
			{
				m_dict = dict;
			}

			public override int Count { get { return m_dict.Count; } }

			public override bool TryGetValue( string key, out DataType value )
			{
				LazyObject<DataType> lazy;
				if ( m_dict.TryGetValue( key, out lazy ) )
				{
					value = lazy.Value;
					return true;
				}
				value = null;
				return false;
			}

			public override ICollection<string> Keys { get { return m_dict.Keys; } }

			public override IEnumerator<KeyValuePair<string, DataType>> GetEnumerator( )
			{
				foreach ( var v in m_dict )
					yield return new KeyValuePair<string, DataType>( v.Key, v.Value.Value );
			}
		}
	} // class DataTypeManager
} // namespace Sytato.DataTypes
