/*
 * A read-only row of legend cells; LegendViewModel requires one cell per column.
 */
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels
{
	[ObjectiveCVisible]
	public sealed class LegendRow : ReadOnlyCollection<LegendCell>
	{
		public LegendRow(params LegendCell[] cells) : base(cells) { }
	}
}
