using System;
using System.Xml;

using Sytato.Utility;
using Sytato.Utility.IfNotNull;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Sync settings saved as attributes of one preferences element. Missing attributes fall back
	/// to the same defaults the constructor sets, so older files still load.
	/// </summary>
	public sealed class SyncPreferences : PreferencesBase
	{
	#region Constants

		/// <summary>
		/// Tick zero in UTC stands for "never synced", so the first download asks for everything.
		/// This is a public mutable field and not a const, so any code can reassign it.
		/// </summary>
		public static DateTime SyncDateMinValue = new DateTime( 0, DateTimeKind.Utc );
		
		private const string c_strClientIdElementName = "ClientId";
		private const string c_strLastSyncVersionElementName = "LastSyncVersion";
		/// <summary>
		/// The attribute name carries a numeric suffix, so values saved under any other name are
		/// ignored and the date starts again from SyncDateMinValue.
		/// </summary>
		private const string c_strMostRecentSyncDateElementName = "MostRecentSyncDate4";
		private const string c_strMostRecentCollaboratingSyncDateElementName = "MostRecentCollaboratingSyncDate";
		private const string c_strOldestUnknownSyncDateElementName = "OldestUnknownSyncDate";
		private const string c_strOldestUnknownCollaboratingSyncDateElementName = "OldestUnknownCollaboratingSyncDate";
		private const string c_strDownloadPeriodMillisecondsElementName = "DownloadPeriodMilliseconds";
		private const string c_strQueueUploadsMillisecondsElementName = "QueueUploadsMilliseconds";

		/// <summary>
		/// Five minutes gives 300000 ms; ten seconds below gives 10000 ms. Both fit easily in an
		/// int.
		/// </summary>
		private static readonly int s_nDefaultPeriod = (int) TimeSpan.FromMinutes( 5 ).TotalMilliseconds;
		private static readonly int s_nDefaultQueueUploads = (int) TimeSpan.FromSeconds( 10 ).TotalMilliseconds;

	#endregion

	#region Construction

		public SyncPreferences()
		{
			DownloadPeriodMilliseconds = s_nDefaultPeriod;
			QueueUploadsMilliseconds = s_nDefaultQueueUploads;
			MostRecentSyncDate = SyncDateMinValue;
			MostRecentCollaboratingSyncDate = SyncDateMinValue;
			// Each new preferences object gets a fresh client id; it stays stable only once it has
			// been saved and loaded again.
			ClientId = Guid.NewGuid();
			LastSyncVersion = new Version();
		}

	#endregion

	#region Public Properties

		/// <summary>
		/// Gets and sets the Sync Client ID.
		/// </summary>
		public Guid ClientId
		{ get; set; }

		/// <summary>
		/// Gets and sets the date of the most recent sync.
		/// </summary>
		public DateTime MostRecentSyncDate
		{ get; set; }

		/// <summary>
		/// Gets and sets the date of the most recent collaborating content sync.
		/// </summary>
		public DateTime MostRecentCollaboratingSyncDate
		{ get; set; }

		/// <summary>
		/// Gets and sets the download period in milliseconds.
		/// </summary>
		public int DownloadPeriodMilliseconds
		{ get; set; }

		/// <summary>
		/// Gets and sets the upload queue period in milliseconds.
		/// </summary>
		public int QueueUploadsMilliseconds
		{ get; set; }

		/// <summary>
		/// Gets and sets the oldest SyncDate we've synced with an unknown schema.
		/// </summary>
		public DateTime? OldestUnknownSchemaSyncDate
		{ get; set; }

		/// <summary>
		/// Gets and sets the oldest collaborating content SyncDate we've synced with an unknown schema.
		/// </summary>
		public DateTime? OldestUnknownSchemaCollaboratingSyncDate
		{ get; set; }

		/// <summary>
		/// Gets and sets the most recent version with which we've synced our items.
		/// </summary>
		public Version LastSyncVersion
		{ get; set; }

		#endregion

	#region Private Methods

		protected override void OnLoad( XmlReader reader )
		{
			// Every attribute is optional. A missing attribute takes its default, but a present
			// yet malformed value throws from the parser.
			ClientId = reader.GetAttribute( c_strClientIdElementName ).IfNotNull( ( string s ) => new Guid( s ), Guid.NewGuid() );
			// An empty Version is 0.0; OnSave writes only the parts that are set, so this value
			// round-trips.
			LastSyncVersion = reader.GetAttribute( c_strLastSyncVersionElementName ).IfNotNull( ( string s ) => new Version( s ), new Version() );
			DownloadPeriodMilliseconds = reader.GetAttribute( c_strDownloadPeriodMillisecondsElementName ).IfNotNull( XmlConvert.ToInt32, s_nDefaultPeriod );
			QueueUploadsMilliseconds = reader.GetAttribute( c_strQueueUploadsMillisecondsElementName ).IfNotNull( XmlConvert.ToInt32, s_nDefaultQueueUploads );
			MostRecentSyncDate = reader.GetAttribute( c_strMostRecentSyncDateElementName ).IfNotNull( DateTimeUtility.ParseIso8601, SyncDateMinValue );
			MostRecentCollaboratingSyncDate = reader.GetAttribute( c_strMostRecentCollaboratingSyncDateElementName ).IfNotNull( DateTimeUtility.ParseIso8601, SyncDateMinValue );
			// The unknown-schema dates stay null when absent; OnSave writes them only when they
			// have a value, so null round-trips.
			OldestUnknownSchemaSyncDate = reader.GetAttribute( c_strOldestUnknownSyncDateElementName ).IfNotNull( ( string s ) => (DateTime?)DateTimeUtility.ParseIso8601( s ), (DateTime?) null );
			OldestUnknownSchemaCollaboratingSyncDate = reader.GetAttribute( c_strOldestUnknownCollaboratingSyncDateElementName ).IfNotNull( ( string s ) => (DateTime?)DateTimeUtility.ParseIso8601( s ), (DateTime?) null );
		}

		protected override void OnSave( XmlWriter writer )
		{
			XmlWriterUtility.WriteAttribute( writer, c_strClientIdElementName, ClientId.ToString() );
			// ToString() writes only the parts that are set, for example 0.0 or 1.2.3.4.
			XmlWriterUtility.WriteAttribute( writer, c_strLastSyncVersionElementName, LastSyncVersion.ToString() );
			XmlWriterUtility.WriteAttribute( writer, c_strMostRecentSyncDateElementName, DateTimeUtility.ToIso8601( MostRecentSyncDate ) );
			XmlWriterUtility.WriteAttribute( writer, c_strMostRecentCollaboratingSyncDateElementName, DateTimeUtility.ToIso8601( MostRecentCollaboratingSyncDate ) );
			if( OldestUnknownSchemaSyncDate.HasValue )
				XmlWriterUtility.WriteAttribute( writer, c_strOldestUnknownSyncDateElementName, DateTimeUtility.ToIso8601( OldestUnknownSchemaSyncDate.Value ) );
			if( OldestUnknownSchemaCollaboratingSyncDate.HasValue )
				XmlWriterUtility.WriteAttribute( writer, c_strOldestUnknownCollaboratingSyncDateElementName, DateTimeUtility.ToIso8601( OldestUnknownSchemaCollaboratingSyncDate.Value ) );
			XmlWriterUtility.WriteAttribute( writer, c_strDownloadPeriodMillisecondsElementName, XmlConvert.ToString( DownloadPeriodMilliseconds ) );
			XmlWriterUtility.WriteAttribute( writer, c_strQueueUploadsMillisecondsElementName, XmlConvert.ToString( QueueUploadsMilliseconds ) );
		}

	#endregion
	}
}
