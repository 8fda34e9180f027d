/*
 * Defines the Cartoon diagram skin: a sealed, XAML-backed DiagramSkin whose constructor loads its
 * markup through InitializeComponent, whose Title comes from OurResources, and whose GridSize is a
 * shared 10 by 10 size, as in ComicDiagramSkin.
 */
using System.Windows;

using Sytato.Utility.Windows.Controls;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Resources.People.Skins
{
	public sealed partial class CartoonDiagramSkin : DiagramSkin
	{
		public static readonly DiagramSkinKind CartoonDiagramSkinKind = DiagramSkinKind.Cartoon;

		public CartoonDiagramSkin()
		{
			this.InitializeComponent();
		}

		public override DiagramSkinKind Kind
		{
			get
			{
				return CartoonDiagramSkinKind;
			}
		}

		public override string Title
		{
			get
			{
				return OurResources.CartoonDiagramSkinTitle;
			}
		}

		public override Size GridSize
		{
			get
			{
				return s_sizeGrid;
			}
		}

		private static readonly Size s_sizeGrid = new Size(10d, 10d);
	}
}
