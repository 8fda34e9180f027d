/*
 * Names the same thirteen actions that AvailableActionsDto flags, in a different order.
 */
namespace Lorvinix.DocumentSharing.Contracts
{
	/// <summary>
	/// Values are implicit and follow declaration order, starting with Delete at 0, so reordering
	/// or inserting members changes them.
	/// </summary>
	public enum DocumentActionDto
	{
		Delete,
		Undelete,
		Duplicate,
		Rename,
		Collaborate,
		EndCollaboration,
		Connect,
		Disconnect,
		Publish,
		UpdatePublication,
		WithdrawPublication,
		Copy,
		UpdateCopy
	}
}
