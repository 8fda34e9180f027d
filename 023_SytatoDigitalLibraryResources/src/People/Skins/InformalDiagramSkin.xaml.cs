/*
 * Defines the Informal diagram skin: the constructor loads the XAML part, Kind returns Informal,
 * Title is read from OurResources, and GridSize returns one static 8 by 8 Size that all instances
 * share.
 */
using System.Windows;

using Sytato.Utility.Windows.Controls;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Resources.People.Skins
{
	public sealed partial class InformalDiagramSkin : DiagramSkin
	{
		public static readonly DiagramSkinKind InformalDiagramSkinKind = DiagramSkinKind.Informal;

		public InformalDiagramSkin()
		{
			this.InitializeComponent();
		}

		public override DiagramSkinKind Kind
		{
			get
			{
				return InformalDiagramSkinKind;
			}
		}

		public override string Title
		{
			get
			{
				return OurResources.InformalDiagramSkinTitle;
			}
		}

		public override Size GridSize
		{
			get
			{
				return s_sizeGrid;
			}
		}

		private static readonly Size s_sizeGrid = new Size(8d, 8d);
	}
}
