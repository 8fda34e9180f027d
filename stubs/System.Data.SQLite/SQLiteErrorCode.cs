// Stand-in for System.Data.SQLite's SQLiteErrorCode: the SQLite result codes the tree names.
namespace System.Data.SQLite
{
	/// <summary>
	/// SQLite result codes (primary codes; extended codes carry the primary code in the low byte).
	/// </summary>
	public enum SQLiteErrorCode
	{
		Ok = 0,
		Error = 1,
		Busy = 5,
		Locked = 6,
		Corrupt = 11,
		Full = 13,
		Schema = 17,
		NotADb = 26,
		Warning = 28,
		NonExtendedMask = 0xFF,
	}
}
