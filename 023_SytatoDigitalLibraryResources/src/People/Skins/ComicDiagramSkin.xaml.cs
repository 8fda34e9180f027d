/*
 * Defines the Comic diagram skin. Its constructor loads the XAML markup, Kind always reports
 * Comic, Title reads OurResources, and GridSize returns a static 10 by 10 size, the same grid as
 * CartoonDiagramSkin.
 */
using System.Windows;

using Sytato.Utility.Windows.Controls;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Resources.People.Skins
{
	public sealed partial class ComicDiagramSkin : DiagramSkin
	{
		public static readonly DiagramSkinKind ComicDiagramSkinKind = DiagramSkinKind.Comic;

		public ComicDiagramSkin()
		{
			this.InitializeComponent();
		}

		public override DiagramSkinKind Kind
		{
			get
			{
				return ComicDiagramSkinKind;
			}
		}

		public override string Title
		{
			get
			{
				return OurResources.ComicDiagramSkinTitle;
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
