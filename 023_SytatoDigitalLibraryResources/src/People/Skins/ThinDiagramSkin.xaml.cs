/*
 * Defines the Thin diagram skin. Its constructor loads the markup, and its overrides report Kind
 * Thin, a Title read from OurResources and a fixed 8 by 8 grid size held in a static field.
 */
using System.Windows;

using Sytato.Utility.Windows.Controls;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Resources.People.Skins
{
	public sealed partial class ThinDiagramSkin : DiagramSkin
	{
		public static readonly DiagramSkinKind ThinDiagramSkinKind = DiagramSkinKind.Thin;

		public ThinDiagramSkin()
		{
			this.InitializeComponent();
		}

		public override DiagramSkinKind Kind
		{
			get
			{
				return ThinDiagramSkinKind;
			}
		}

		public override string Title
		{
			get
			{
				return OurResources.ThinDiagramSkinTitle;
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
