namespace Sytato.Utility.Windows
{
	/// <summary>
	/// A command that view models expose to views: it says whether it can run with a parameter, and runs.
	/// </summary>
	[ObjectiveCVisible]
	public interface IBehavior
	{
		/// <summary>
		/// Returns true if the behavior can run with the parameter.
		/// </summary>
		bool CanExecute(object parameter);

		/// <summary>
		/// Runs the behavior with the parameter.
		/// </summary>
		void Execute(object parameter);
	}
}
