/*
 * Compressed diagram skin: reports kind Compressed, a localized title, a 4 by 3.2 grid and a gap
 * width of 2. Its visuals come from the partial class's markup through InitializeComponent.
 */
using System;
using System.Windows;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.People.Skins
{
	public sealed partial class CompressedDiagramSkin : DiagramSkin
	{
		public static readonly DiagramSkinKind CompressedDiagramSkinKind = DiagramSkinKind.Compressed;

		/// <summary>
		/// Shared by every instance and returned by GridSize.
		/// </summary>
		private static readonly Size s_sizeGrid = new Size(4, 3.2);

		public override DiagramSkinKind Kind
		{
			get { return CompressedDiagramSkinKind; }
		}

		public override String Title
		{
			get { return OurResources.CompressedDiagramSkinTitle; }
		}

		public override Size GridSize
		{
			get { return s_sizeGrid; }
		}

		protected override Double GapWidth
		{
			get { return 2; }
		}

		public CompressedDiagramSkin()
		{
			InitializeComponent();
		}
	}
}
