using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Adds markup (highlights, borders, inserted text) to the text a resource display shows; the
	/// display regenerates the markup whenever a filter raises <see cref="Changed"/>.
	/// </summary>
	[ObjectiveCVisible]
	public abstract class VisualFilter
	{
		/// <summary>
		/// Raised when the filter's settings change, so its markup must be generated again.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Adds this filter's markup for the target's text range to the target.
		/// </summary>
		public void GenerateMarkup(ResourceMarkupTarget target)
		{
			if (target == null)
				throw new ArgumentNullException("target");
			GenerateMarkupCore(target);
		}

		protected abstract void GenerateMarkupCore(ResourceMarkupTarget target);

		protected void RaiseChanged()
		{
			EventHandlerUtility.Raise(Changed, this);
		}
	}
}
