/*
 * Derives stable identifiers and values for migrating older highlight data into notes documents.
 * Document and revision Guids are name-based Guids from GuidUtility.Create, so the same inputs
 * always give the same Guid and repeated migrations produce matching ids instead of duplicates. It
 * also builds prefixed import ids and maps older ARGB highlight colors onto replacement values.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
	public static class NotesMigrationUtility
	{
		/// <summary>
		/// Namespaces keep document and revision Guids apart even for equal input names; the
		/// revision namespace equals NotesItemRevisionData.NotesItemRevisionImportNamespace.
		/// </summary>
		private static readonly Guid s_notesDocumentImportNamespace = new Guid( "80de6d5e-0ccd-4f40-b214-8e40c9a2006e" );
		private static readonly Guid s_notesItemRevisionImportNamespace = new Guid( "bd39fb8f-1357-46a8-ba7f-8a9216177cb1" );

		public static readonly string HighlightImportIdPrefix = "Highlight:";

		public static readonly string MissingStylePaletteTitle = "Miscellaneous Highlights";
		public static readonly string MissingStylePaletteId = "8268fd7f-da37-4ace-9465-59e9be92af6c";

		public static Guid CreateDocGuidFromPaletteTitle( int userId, string paletteTitle )
		{
			return CreateDocGuidFromPaletteTitle( userId.ToString(), paletteTitle );
		}

		/// <summary>
		/// The name is userId + '/' + paletteTitle, so user "42" with palette "Work" hashes
		/// "42/Work"; the int overload feeds the same string through ToString().
		/// </summary>
		public static Guid CreateDocGuidFromPaletteTitle( string userId, string paletteTitle )
		{
			return GuidUtility.Create( s_notesDocumentImportNamespace, userId + '/' + paletteTitle );
		}

		/// <summary>
		/// The string is only checked for ISO 8601 form and then hashed as given, so two spellings
		/// of the same instant yield different Guids.
		/// </summary>
		public static Guid CreateNotesItemRevisionGuidFromSyncDate( string syncDateString )
		{
			System.DateTime dummy;
			if ( !DateTimeUtility.TryParseIso8601( syncDateString, out dummy ) )
				throw new InvalidOperationException( "syncDateString must be in Iso8601 format." );

			return NotesItemRevisionGuidFromSyncDate( syncDateString );
		}

		/// <summary>
		/// Requiring Utc makes the ISO 8601 text, and therefore the Guid, independent of the local
		/// time zone.
		/// </summary>
		public static Guid CreateNotesItemRevisionGuidFromSyncDate( DateTime syncDate )
		{
			if ( syncDate.Kind != DateTimeKind.Utc )
				throw new InvalidOperationException( "syncDate must be UTC." );

			return NotesItemRevisionGuidFromSyncDate( DateTimeUtility.ToIso8601( syncDate ) );
		}

		/// <summary>
		/// Null or empty gives null rather than a bare prefix; "abc" becomes "Highlight:abc".
		/// </summary>
		public static string CreateNotesImportIdFromHighlightImportId( string highlightImportId )
		{
			if ( string.IsNullOrEmpty( highlightImportId ) )
				return null;
			return HighlightImportIdPrefix + highlightImportId;
		}

		private static Guid NotesItemRevisionGuidFromSyncDate( string syncDateString )
		{
			return GuidUtility.Create( s_notesItemRevisionImportNamespace, syncDateString );
		}

		/// <summary>
		/// The unchecked casts let ARGB values above int.MaxValue appear as int constants. Listed
		/// colors map to their replacements, some to themselves, and any other value is returned
		/// unchanged.
		/// </summary>
		public static int MapOldColorValueToNewColorValue( int oldArgb )
		{
			switch ( oldArgb )
			{
			case unchecked( ( int )0xFF990000 ): return unchecked( ( int )0xFFA60000 );
			case unchecked( ( int )0xFFFF0000 ): return unchecked( ( int )0xFFFF0000 );
			case unchecked( ( int )0xFFFF6666 ): return unchecked( ( int )0xFFFF8080 );
			case unchecked( ( int )0xFF993D00 ): return unchecked( ( int )0xFFA65D00 );
			case unchecked( ( int )0xFFFF6600 ): return unchecked( ( int )0xFFFF9900 );
			case unchecked( ( int )0xFFFFA366 ): return unchecked( ( int )0xFFFFCC80 );
			case unchecked( ( int )0xFF999900 ): return unchecked( ( int )0xFF999900 );
			case unchecked( ( int )0xFFFFFF00 ): return unchecked( ( int )0xFFEEEE00 );
			case unchecked( ( int )0xFFFFFF66 ): return unchecked( ( int )0xFFF6F680 );
			case unchecked( ( int )0xFF007A00 ): return unchecked( ( int )0xFF008000 );
			case unchecked( ( int )0xFF00CC00 ): return unchecked( ( int )0xFF00CC00 );
			case unchecked( ( int )0xFF66E066 ): return unchecked( ( int )0xFF80E680 );
			case unchecked( ( int )0xFF003D99 ): return unchecked( ( int )0xFF0060A6 );
			case unchecked( ( int )0xFF0066FF ): return unchecked( ( int )0xFF0080FF );
			case unchecked( ( int )0xFF66A3FF ): return unchecked( ( int )0xFF80BFFF );
			case unchecked( ( int )0xFF3D007A ): return unchecked( ( int )0xFF502184 );
			case unchecked( ( int )0xFF6600CC ): return unchecked( ( int )0xFF8033CC );
			case unchecked( ( int )0xFFA366E0 ): return unchecked( ( int )0xFFBF99E5 );
			case unchecked( ( int )0xFF5C007A ): return unchecked( ( int )0xFF640046 );
			case unchecked( ( int )0xFF9900CC ): return unchecked( ( int )0xFF990066 );
			case unchecked( ( int )0xFFC266E0 ): return unchecked( ( int )0xFFCC80B2 );
			default: return oldArgb;
			}
		}
		
	}
}
