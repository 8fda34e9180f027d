namespace Lorvinix.Sync.Patch
{
	/// <summary>
	/// Thrown when a patch doesn't give the item it was made from (its patch check differs).
	/// </summary>
	public class SyncItemPatchException : SyncItemException
	{
		public SyncItemPatchException(string message)
			: base(message)
		{
		}
	}
}
