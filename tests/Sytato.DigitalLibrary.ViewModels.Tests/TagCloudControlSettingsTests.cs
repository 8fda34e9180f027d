using System.Collections.Generic;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.ViewModels.Tests
{
	/// <summary>
	/// The settings 019's tag cloud control hands its view model (the control itself is WPF).
	/// </summary>
	public sealed class TagCloudControlSettingsTests
	{
		// A shaped cloud with the control's settings (Flow layout, High quality, padding 4) is accepted.
		[Fact]
		public void ShapedCloudTakesTheControlSettings()
		{
			var settings = new TagCloudSettings { Width = 400, Height = 300, FontFamily = "Arial", MinFontSize = 10, MaxFontSize = 40,
				IsFlatCloud = false, Layout = TagCloudLayout.Flow, Quality = TagCloudQuality.High, Padding = 4, Measurer = new NoMeasurer() };

			var cloud = new TagCloudViewModel(new[] { new TagCloudElement("grace", 3), new TagCloudElement("faith", 9) }, settings);

			Assert.Equal(2, cloud.Elements.Count);
		}

		private sealed class NoMeasurer : ITagCloudMeasurer
		{
			public IEnumerable<AsyncAction> BuildBitGridFromWordRender(BitGrid grid, string strText, string strFontFamily, int nSampleDensity, int nRenderWidth, int nRenderHeight, int nPadding)
			{
				yield break;
			}
		}
	}
}
