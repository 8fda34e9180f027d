/*
 * Holds bit flags for twelve search processors, each on its own bit, so sets combine with OR; for
 * example, Bible | Help is 0x22.
 */
using System;

namespace Sytato.DigitalLibrary
{
	[Flags]
	public enum SearchProcessors
	{
		None = 0,
		Atlas = 1,
		Bible = 2,
		BooksLorvinixCom = 4,
		CommunityTags = 8,
		Factbook = 0x10,
		Help = 0x20,
		Library = 0x40,
		LibraryCatalog = 0x80,
		LorvinixMedia = 0x100,
		OnlineMedia = 0x200,
		PersonalBooks = 0x400,
		UserDocuments = 0x800,
		/// <summary>
		/// 0xfff sets bits 0 to 11, which is exactly the union of all twelve flags.
		/// </summary>
		All = 0xfff
	}
}
