/*
 * Defines the Classic diagram skin. It pairs markup loaded by InitializeComponent with a fixed
 * Kind of Classic, a Title taken from OurResources, and a 9 by 9 grid held in one static Size that
 * every instance shares.
 */
using System.Windows;

using Sytato.Utility.Windows.Controls;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Resources.People.Skins
{
	public sealed partial class ClassicDiagramSkin : DiagramSkin
	{
		public static readonly DiagramSkinKind ClassicDiagramSkinKind = DiagramSkinKind.Classic;

		public ClassicDiagramSkin()
		{
			this.InitializeComponent();
		}

		public override DiagramSkinKind Kind
		{
			get
			{
				return ClassicDiagramSkinKind;
			}
		}

		public override string Title
		{
			get
			{
				return OurResources.ClassicDiagramSkinTitle;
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
