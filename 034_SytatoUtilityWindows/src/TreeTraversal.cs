namespace Sytato.Utility.Windows
{
	/// <summary>
	/// The order in which a tree search visits descendants. The tree utilities search depth first (parents before
	/// their children, first child first) or breadth first (level by level); the other names are the spellings
	/// callers use for those two orders.
	/// </summary>
	public enum TreeTraversal
	{
		DepthFirst,
		BreadthFirst,
		Default = DepthFirst,
		PreOrder = DepthFirst,
		ParentFirst = DepthFirst,
		DepthBackward = DepthFirst,
		MultipleLevels = DepthFirst,
		Breadth = BreadthFirst,
		BreadthFirstExcludingRoot = BreadthFirst,
	}
}
