/*
 * Vibrant diagram skin: reports kind Vibrant, a localized title and an 8 by 8 grid. It keeps the
 * base gap width, and its visuals load from markup.
 */
using System;
using System.Windows;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.People.Skins
{
	public sealed partial class VibrantDiagramSkin : DiagramSkin
	{
		public static readonly DiagramSkinKind VibrantDiagramSkinKind = DiagramSkinKind.Vibrant;

		private static readonly Size s_sizeGrid = new Size(8,8);

		public override DiagramSkinKind Kind
		{
			get { return VibrantDiagramSkinKind; }
		}

		public override String Title
		{
			get { return OurResources.VibrantDiagramSkinTitle; }
		}

		public override Size GridSize
		{
			get { return s_sizeGrid; }
		}

		public VibrantDiagramSkin()
		{
			InitializeComponent();
		}
	}
}
