/*
 * Loads a record's automatic references from a database connector. The constructor first reads the
 * record's summary counts, then reads every reference instance whose Craw value is above
 * CrawThreshold. Each instance's stored data type reference is rebuilt and paired with its count.
 * All data is read during construction, and the object is read-only afterwards.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary
{
	public sealed class AutoReference
	{
		private readonly DataTypeReference					m_reference;
		private readonly int								m_nCount;

		/// <summary>
		/// The reference must not be null; the count is stored unchecked.
		/// </summary>
		internal AutoReference( DataTypeReference reference, int nCount )
		{
			if( reference == null )
				throw new ArgumentNullException( "reference" );

			m_reference		= reference;
			m_nCount		= nCount;
		}

		public DataTypeReference		Reference		{ get { return m_reference; } }
		public int						Count			{ get { return m_nCount; } }
	}

	public sealed class AutoReferences
	{
		/// <summary>
		/// The filter is strict, so an instance with Craw exactly 0.2 is left out.
		/// </summary>
		private const double									c_crawThreshold = 0.2;

		// defined as a constant so it can be inlined by the compiler
		public static double CrawThreshold { get { return c_crawThreshold; } }

		private const string									c_strSqlGetAutoreferencesInfo =
			"select SourceResourceCount, TotalReferences from AutoReferences where Id = @RecordId limit 1;";

		[Obsolete]
		public int										SourceResourceCount		{ get { return m_nSourceResourceCount; } }
		private readonly int										m_nSourceResourceCount;

		[Obsolete]
		public int										TotalReferences			{ get { return m_nTotalReferences; } }
		private readonly int										m_nTotalReferences;

		private const string									c_strSqlGetReferences =
			@"
			select DataTypeReferences.DataType, DataTypeReferences.Reference, AutoReferenceInstances.Count from AutoReferenceInstances
				inner join DataTypeReferences on AutoReferenceInstances.DataTypeReferenceId = DataTypeReferences.Id
				where AutoReferenceInstances.AutoReferencesId = @RecordId and AutoReferenceInstances.Craw > @CrawThreshold;";

		public ReadOnlyCollection<AutoReference>			References				{ get { return m_listReferences; } }
		private readonly ReadOnlyCollection<AutoReference>			m_listReferences;

		internal AutoReferences( Sytato.Utility.Data.IConnector conn, long nRecordId )
		{
			if( conn == null )
				throw new ArgumentNullException( "conn" );

			using( var reader = conn.ExecuteReader( c_strSqlGetAutoreferencesInfo, "RecordId", nRecordId ) )
			{
				// The record's summary row must exist; if Read returns false, Verify stops
				// construction.
				Verify.IsTrue( reader.Read() );
				m_nSourceResourceCount		= reader.GetInt32( 0 );
				m_nTotalReferences			= reader.GetInt32( 1 );
			}
			// DisposeAfter releases reader2 once ReadToEnd has built the whole list. Each row's
			// data type name selects the type that loads its stored reference bytes.
			var reader2 = conn.ExecuteReader( c_strSqlGetReferences, "RecordId", nRecordId, "CrawThreshold", CrawThreshold );
			m_listReferences = reader2.DisposeAfter( reader => reader.ReadToEnd( r => new AutoReference(
				DataTypeManager.Instance.DataTypes[r.GetString( 0 )].LoadReference( r.GetValue<byte[]>( 1 ) ),
				r.GetInt32( 2 ) ) ) );
		}
	}
}
