/*
 * Defines the Torbevex diagram skin: InitializeComponent loads its markup, Kind returns Torbevex,
 * Title comes from OurResources, and GridSize returns a static 9 by 9 size, the same as
 * ClassicDiagramSkin.
 */
using System.Windows;

using Sytato.Utility.Windows.Controls;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Resources.People.Skins
{
	public sealed partial class TorbevexDiagramSkin : DiagramSkin
	{
		public static readonly DiagramSkinKind TorbevexDiagramSkinKind = DiagramSkinKind.Torbevex;

		public TorbevexDiagramSkin()
		{
			this.InitializeComponent();
		}

		public override DiagramSkinKind Kind
		{
			get
			{
				return TorbevexDiagramSkinKind;
			}
		}

		public override string Title
		{
			get
			{
				return OurResources.TorbevexDiagramSkinTitle;
			}
		}

		public override Size GridSize
		{
			get
			{
				return s_sizeGrid;
			}
		}

		private static readonly Size s_sizeGrid = new Size(9d, 9d);
	}
}
