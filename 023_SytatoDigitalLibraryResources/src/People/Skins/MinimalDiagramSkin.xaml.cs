/*
 * Defines the Minimal diagram skin, with markup loaded by InitializeComponent, Kind Minimal and a
 * Title from OurResources. Unlike the square grids of the other skins here, its GridSize is 20
 * wide by 6 high.
 */
using System.Windows;

using Sytato.Utility.Windows.Controls;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Resources.People.Skins
{
	public sealed partial class MinimalDiagramSkin : DiagramSkin
	{
		public static readonly DiagramSkinKind MinimalDiagramSkinKind = DiagramSkinKind.Minimal;

		public MinimalDiagramSkin()
		{
			this.InitializeComponent();
		}

		public override DiagramSkinKind Kind
		{
			get
			{
				return MinimalDiagramSkinKind;
			}
		}

		public override string Title
		{
			get
			{
				return OurResources.MinimalDiagramSkinTitle;
			}
		}

		public override Size GridSize
		{
			get
			{
				return s_sizeGrid;
			}
		}

		private static readonly Size s_sizeGrid = new Size(20d, 6d);
	}
}
