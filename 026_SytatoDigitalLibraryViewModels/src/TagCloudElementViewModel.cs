/*
 * Extends a tag cloud element with plain settable brushes for normal and highlighted drawing and a
 * rotation, passing construction arguments straight to the base class.
 */
using System.Windows.Media;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels
{
	[ObjectiveCVisible]
	public class TagCloudElementViewModel : TagCloudElement
	{
		public TagCloudElementViewModel(string strContent, double fWeight)
			: base(strContent, fWeight)
		{
		}

		public TagCloudElementViewModel(WeightedWord word)
			: base(word)
		{
		}

		/// <summary>
		/// Both brushes stay null until a caller assigns them, since the class sets no default.
		/// </summary>
		public Brush NormalBrush
		{
			get;
			set;
		}

		public Brush HighlightBrush
		{
			get;
			set;
		}

		public double Rotation
		{
			get;
			set;
		}
	}
}
