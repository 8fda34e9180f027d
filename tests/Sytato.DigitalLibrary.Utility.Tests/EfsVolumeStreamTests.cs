using System;
using System.IO;
using System.Runtime.Serialization;
using Sytato.DigitalLibrary.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	public sealed class EfsVolumeStreamTests
	{
		// Only a stream opened from an EFS volume (a ComStream) is wrapped; the volume itself is native and not here.
		[Fact]
		public void WrapsOnlyAStreamOpenedFromTheVolume()
		{
			var volume = (EfsVolume) FormatterServices.GetUninitializedObject(typeof(EfsVolume));

			var ex = Assert.Throws<ArgumentException>(() => new EfsVolumeStream(volume, new MemoryStream()));
			Assert.Equal("stream", ex.ParamName);
			Assert.Equal("volume", Assert.Throws<ArgumentNullException>(() => new EfsVolumeStream(null, new MemoryStream())).ParamName);
		}
	}
}
