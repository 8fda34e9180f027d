/*
 * Checks two string encodings used by clause searching. One decodes escaped text references; the
 * other escapes text so that SQLite GLOB treats it literally.
 */
using System.Reflection;
using Sytato.DigitalLibrary.Resources.ClauseSearch;
using Sytato.DigitalLibrary.Resources.ClauseVisualizer;
using Xunit;

namespace Sytato.DigitalLibrary.Resources.Tests
{
	public sealed class ClauseVisualizerTests
	{
		/// <summary>
		/// Worked cases: an underscore becomes a space and an escaped underscore stays an
		/// underscore, so a_b\_c gives "a b_c". A doubled backslash gives one backslash and a space
		/// becomes '*', so x\\y z gives x\y*z.
		/// </summary>
		[Theory]
		[InlineData(@"a_b\_c", "a b_c")]
		[InlineData(@"x\\y z", @"x\y*z")]
		public void Ldls3TextReferencesDecodeEscapesAndSpaces(string encoded, string decoded)
		{
			// The decoder is private and static, so it is found by name through reflection;
			// renaming it breaks this test.
			MethodInfo decode = typeof(ClauseVisualizerResource).GetMethod("DecodeLdls3TextReference", BindingFlags.NonPublic | BindingFlags.Static);

			Assert.Equal(decoded, decode.Invoke(null, new object[] { encoded }));
		}

		[Fact]
		public void GlobEscapedTextMatchesOnlyItselfAsAPrefix()
		{
			// The text holds each GLOB special character: *, ?, [ and backslash.
			const string text = @"a*b?[c\";
			using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=:memory:"))
			{
				connection.Open();
				using (var command = connection.CreateCommand())
				{
					// The first expression must match, since the escaped text followed by '*'
					// accepts the text plus any suffix. The second puts other characters where *
					// and ? stand and must not match, so the escaped characters no longer act as
					// wildcards.
					command.CommandText = "select @Text || 'z' glob @Pattern, 'aXbY[c\\z' glob @Pattern";
					foreach (var pair in new[] { new[] { "@Text", text }, new[] { "@Pattern", ClauseSearchUtility.GlobEscape(text) + "*" } })
					{
						var parameter = command.CreateParameter();
						parameter.ParameterName = pair[0];
						parameter.Value = pair[1];
						command.Parameters.Add(parameter);
					}
					using (var reader = command.ExecuteReader())
					{
						Assert.True(reader.Read());
						Assert.Equal(new long[] { 1, 0 }, new[] { reader.GetInt64(0), reader.GetInt64(1) });
					}
				}
			}
		}
	}
}
