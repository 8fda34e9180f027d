using System.Reflection;
using Sytato.DigitalLibrary.Resources.ClauseVisualizer;
using Xunit;

namespace Sytato.DigitalLibrary.Resources.Tests
{
	public sealed class ClauseVisualizerTests
	{
		[Theory]
		[InlineData(@"a_b\_c", "a b_c")]
		[InlineData(@"x\\y z", @"x\y*z")]
		public void Ldls3TextReferencesDecodeEscapesAndSpaces(string encoded, string decoded)
		{
			MethodInfo decode = typeof(ClauseVisualizerResource).GetMethod("DecodeLdls3TextReference", BindingFlags.NonPublic | BindingFlags.Static);

			Assert.Equal(decoded, decode.Invoke(null, new object[] { encoded }));
		}
	}
}
