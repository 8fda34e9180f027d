/*
 * Identifies a table-of-contents entry only by its book and entry number, while its title,
 * position, parent and children throw NotSupportedException. It saves as the book's resource
 * parameter string holding the number under Entry, and compares by number and equivalent book.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Lorvinix
{
	/// <summary>
	/// An entry of a Lorvinix book's table of contents, by its number. The entries' titles and tree are read by the
	/// native engine.
	/// </summary>
	internal sealed class LorvinixResourceContentsEntry : ResourceContentsEntry
	{
		readonly LorvinixResource m_resource;
		readonly int m_nEntry;

		public LorvinixResourceContentsEntry( LorvinixResource resource, int nEntry )
			: base( resource )
		{
			m_resource = resource;
			m_nEntry = nEntry;
		}

		public override string Title
		{
			get { throw new NotSupportedException( "The Lorvinix book engine is not available." ); }
		}

		public override ResourcePosition Position
		{
			get { throw new NotSupportedException( "The Lorvinix book engine is not available." ); }
		}

		public override ResourceContentsEntry Parent
		{
			get { throw new NotSupportedException( "The Lorvinix book engine is not available." ); }
		}

		public override ReadOnlyCollection<ResourceContentsEntry> Children
		{
			get { throw new NotSupportedException( "The Lorvinix book engine is not available." ); }
		}

		public override string SaveToString()
		{
			return m_resource.CreateResourceParameters( "Entry", m_nEntry.ToString( CultureInfo.InvariantCulture ) ).ToString();
		}

		public override bool Equals( ResourceContentsEntry other )
		{
			LorvinixResourceContentsEntry entry = other as LorvinixResourceContentsEntry;
			// Equivalent books share a core or have the same id and version, so entries from two
			// shims of one book compare equal.
			return entry != null && m_resource.IsEquivalentTo( entry.m_resource ) && m_nEntry == entry.m_nEntry;
		}

		public override int GetHashCode()
		{
			// Hashes the resource id rather than the book object, so entries that are equal
			// through equivalent books also hash alike.
			return HashCodeUtility.CombineHashCodes( m_resource.ResourceId.GetHashCode(), m_nEntry );
		}
	}
}
