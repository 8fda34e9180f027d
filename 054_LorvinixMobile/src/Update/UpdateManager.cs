namespace Lorvinix.Mobile.Update
{
	/// <summary>
	/// The app's update channel ("stable", "beta", "internal") and its update check. The update service itself is not
	/// in the tree: UpdateSoon has nothing to ask, so it does nothing.
	/// </summary>
	public class UpdateManager
	{
		public UpdateManager()
		{
			Channel = "stable";
		}

		public virtual string Channel { get; set; }

		public virtual void UpdateSoon()
		{
		}
	}
}
