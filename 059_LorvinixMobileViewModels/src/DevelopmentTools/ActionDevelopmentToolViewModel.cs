/*
 * Development tool that runs an action when picked from the tools list.
 */
namespace Lorvinix.Mobile.ViewModels.DevelopmentTools
{
	public abstract class ActionDevelopmentToolViewModel
		: DevelopmentToolViewModel
	{
		protected ActionDevelopmentToolViewModel(string title)
		: base(title)
		{
		}

		public abstract void Execute();
	}
}
