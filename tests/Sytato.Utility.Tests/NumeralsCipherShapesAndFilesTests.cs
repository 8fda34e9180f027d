/*
 * Covers several utility areas in one class: numeral systems written and read as text, format
 * providers that chain to a fallback, and a Salsa20 keystream. It also covers seeded hand-drawn
 * shapes, gesture matching, platform string services, file helpers with retries, ISO 8601 date
 * text and a packable word graph. The tests are independent of one another, and only the file test
 * touches disk, in a temporary folder it removes in finally.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.Utility.Numerals;
using Sytato.Utility.Platform;
using Sytato.Utility.Security.Cryptography;
using Xunit;

namespace Sytato.Utility.Tests
{
	public class NumeralsCipherShapesAndFilesTests
	{
		// Numerals to and from text
		[Fact]
		public void NumeralsConvertBothWays()
		{
			Assert.Equal("ΒΒ", GreekNumerals.ToUpperCaseString(26));
			Assert.Equal(26, GreekNumerals.ToInteger("ββ"));
			Assert.Equal(320, SinoKoreanNumerals.ToInteger("삼백이십"));
			// The expected values fit the number times 100 plus the letter's place in the
			// alphabet: 12b is 12 × 100 + 2 = 1202.
			Assert.Equal(1202, NumberLetterNumerals.ToInteger("12b"));
			Assert.Equal("12B", NumberLetterNumerals.ToUpperCaseString(1202));
			Assert.Equal(3202, NumberNumberLetterNumerals.ToInteger("3.2b"));
			Assert.Equal(14, RomanNumerals.ToInteger("XIV"));
			Assert.Equal("mcmxciv", RomanNumerals.ToLowerCaseString(1994));
			Assert.Equal("bb", AlphabeticNumerals.ToLowerCaseString(28));
			Assert.Equal(58, AlphabeticExtendedGreekNumerals.ToInteger("FΑ"));
			Assert.Equal(320, ChineseNumerals.ToInteger("三百二十"));
			Assert.Equal(23, NativeKoreanNumerals.ToInteger("스물셋"));
		}

		[Fact]
		public void ExtendedGreekLowerCaseReadsBack()
		{
			// 500 holds nineteen 26s, the count whose capital falls in the Greek block's gap.
			Assert.Equal(500, AlphabeticExtendedGreekNumerals.ToInteger(AlphabeticExtendedGreekNumerals.ToLowerCaseString(500)));
		}

		[Fact]
		public void NumeralsRejectMalformedText()
		{
			Assert.Equal(0, RomanNumerals.ToInteger("IIII"));
			Assert.Equal(0, RomanNumerals.ToInteger("Xi"));
			// 28 comes out as the second letter written twice, one past the 26 single letters. A
			// mix of letters such as ab is therefore no numeral and reads as 0.
			Assert.Equal(0, AlphabeticNumerals.ToInteger("ab"));
			Assert.Equal(0, GreekNumerals.ToInteger("αβ"));
			Assert.Equal(-1, NumberLetterNumerals.ToInteger("5ddddd")); // letter value 108 would spill into the number
			Assert.Null(SinoKoreanNumerals.ToInteger("영"));
			Assert.Null(ChineseNumerals.ToInteger("三三"));
			// A leading 百 with no count still reads as one hundred, and the digit after it counts
			// tens, giving 130. A repeated digit with no unit between, as in 三三, gives null.
			Assert.Equal(130, ChineseNumerals.ToInteger("百三"));
			Assert.Throws<ArgumentOutOfRangeException>(() => GreekNumerals.ToUpperCaseString(0));
		}

		[Fact]
		public void NumeralFormatProvidersChainToTheirFallback()
		{
			IFormatProvider provider = GreekNumerals.GetFormatProvider(RomanNumerals.GetFormatProvider(AlphabeticNumerals.GetFormatProvider(null)));
			Assert.Equal("β IV c 500 0", string.Format(provider, "{0:greek} {1:I} {2:abc} {3:greek} {4:N0}", 2, 4, 3, 500, 0.2));
		}

		// Salsa20/20 keystream; expected bytes from libsodium's crypto_stream_salsa20
		[Fact]
		public void Salsa20KeystreamMatchesReferenceAtAnyOffset()
		{
			var cipher = new Salsa20Cipher(Enumerable.Range(0, 32).Select(x => (byte) x).ToArray(), new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
			byte[] whole = new byte[256];
			cipher.GenerateKeystream(0, 256, whole, 0);
			byte[] part = new byte[20];
			// Offset 130 lies inside the keystream's third 64-byte block, so this checks that
			// generation can start mid-block and write at an offset in the output. The 16 bytes
			// must equal those at 130 in the whole run.
			cipher.GenerateKeystream(130, 16, part, 4);

			Assert.Equal("2d8626a68e241c92749dc7efa74b6ee4", ToHex(whole, 0, 16));
			Assert.Equal("e152867a25534320f73c0ef3af0c815e", ToHex(whole, 130, 16));
			Assert.Equal(ToHex(whole, 130, 16), ToHex(part, 4, 16));
			Assert.Throws<ArgumentException>(() => new Salsa20Cipher(new byte[24], new byte[8]));
		}

		// Hand-drawn shapes and gesture recognition
		[Fact]
		public void HandDrawnShapesRepeatForTheSameSeed()
		{
			// Called twice with identical arguments, the creator must give identical segments, so
			// the figure's randomness depends only on its arguments.
			Func<BezierFigureData> create = () => HandDrawnUtility.CreateRectangleData(100, 50, 7, 2.0, 40, 5, 5, 5, 40, 5, 5, 5, 1, 1, 1, 0);
			BezierFigureData first = create(), second = create();

			Assert.True(first.IsClosed);
			Assert.True(first.IsFilled);
			Assert.Equal(25, first.StartY); // corner radius capped at half the height
			Assert.Equal(8, first.Segments.Count);
			Assert.Equal(first.Segments.Select(x => x.X1 + "," + x.Y2), second.Segments.Select(x => x.X1 + "," + x.Y2));
			Assert.False(first.Segments[4].IsStroked); // no bottom border

			BezierFigureData half = HandDrawnUtility.CreateHalfEllipseData(true, 10, 20, 100, 40, true, new Random(1), 3.0);
			Assert.False(half.IsFilled);
			// The second segment of the half ellipse ends at x = 110, which is 10 + 100, the
			// second and fourth arguments.
			Assert.Equal(110, half.Segments[1].X3);
		}

		[Fact]
		public void GestureMatchesItsScaledAndMovedCopy()
		{
			var square = Points(0, 0, 10, 0, 10, 10, 0, 10, 0, 0);
			var bigSquare = Points(50, 50, 80, 50, 80, 80, 50, 80, 50, 50);
			var zigzag = Points(0, 0, 10, 10, 20, 0, 30, 10, 40, 0);
			// The big square is the template scaled by three and moved by 50. After
			// NormalizePoints it must still score above 0.95 against the template.
			var template = DollarGestureUtility.NormalizePoints(square, true);

			// The best angle is searched from −45° to 45° in steps of π/90, which is 2°.
			double same = DollarGestureUtility.DistanceAtBestAngle(DollarGestureUtility.NormalizePoints(bigSquare, true), template, -Math.PI / 4, Math.PI / 4, Math.PI / 90);
			double other = DollarGestureUtility.DistanceAtBestAngle(DollarGestureUtility.NormalizePoints(zigzag, true), template, -Math.PI / 4, Math.PI / 4, Math.PI / 90);

			Assert.True(DollarGestureUtility.ComputeScore(same) > 0.95);
			Assert.True(other > same * 10);
		}

		// Platform services
		[Fact]
		public void PlatformServicesCreateUserAgentAndNormalize()
		{
			PlatformServices services = PlatformServicesFactory.Create();
			string culture = System.Globalization.CultureInfo.CurrentCulture.Name;

			// The product token carries only the major and minor version, while the full version
			// goes in the comment with the current culture. A null platform comes out as Win.
			Assert.Equal("Reader/2.5 (2.5.1; " + culture + "; Win)", services.CreateUserAgent("Reader", new Version(2, 5, 1), null));
			Assert.Equal("Reader/2.5 (2.5.1; " + culture + "; Mac)", services.CreateUserAgent("Reader", new Version(2, 5, 1), "Mac"));
			Assert.Equal("\u00e9", services.NormalizeString("e\u0301"));
			Assert.Equal("e\u0301", services.DecomposeString("\u00e9"));
		}

		// File helpers
		[Fact]
		public void FileHelpersDeleteReadOnlyFilesAndReportFailures()
		{
			string dir = Path.Combine(Path.GetTempPath(), "coreB-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				string file = Path.Combine(dir, "a.txt"), other = Path.Combine(dir, "b.txt");
				File.WriteAllText(file, "a");
				File.WriteAllText(other, "b");
				File.SetAttributes(file, FileAttributes.ReadOnly);

				Assert.False(FileUtility.TryMove(other, file)); // the destination exists
				Assert.True(FileUtility.TryDelete(file));
				Assert.False(File.Exists(file));
				Assert.True(FileUtility.TryMove(other, file));
				Assert.False(FileUtility.TryMove(other, file)); // the source is gone
				Assert.Throws<ArgumentNullException>(() => FileUtility.TryReplaceFile(null, file, null));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void RetryOnSharingViolationRethrowsOtherErrorsAtOnce()
		{
			int calls = 0;
			// An IOException without the HResult used below is rethrown after the first call,
			// without any retry.
			Assert.Throws<IOException>(() => FileUtility.RetryOnSharingViolation("test", () => { calls++; throw new IOException("disk full"); }, TimeSpan.FromSeconds(5)));
			Assert.Equal(1, calls);

			calls = 0;
			// An IOException carrying this HResult is retried, and the action succeeds on its
			// third call, inside the five-second limit.
			FileUtility.RetryOnSharingViolation("test", () => { if (++calls < 3) throw new IOException("in use", unchecked((int) 0x80070020)); }, TimeSpan.FromSeconds(5));
			Assert.Equal(3, calls);
		}

		// the ISO 8601 text that the logs and the local databases store
		[Fact]
		public void IsoDatesRoundTripAndSortAsText()
		{
			var whole = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
			var later = whole.AddMilliseconds(500);
			Assert.Equal(later, DateTimeUtility.ParseIso8601(later.ToIso8601()));
			Assert.True(string.CompareOrdinal(whole.ToIso8601(), later.ToIso8601()) < 0);
			// A time written with a +01:00 offset reads back as the same instant in UTC, one hour
			// earlier on the clock.
			Assert.Equal(whole, DateTimeUtility.ParseIso8601("2020-01-02T04:04:05+01:00"));
			Assert.Null(DateTimeUtility.TryParseIso8601("not a date"));
		}

		// the word graph behind data-type value checks and lemma prefix lookups
		[Fact]
		public void WordGraphFindsWordsAndPrefixesAfterPacking()
		{
			var graph = DirectedAcyclicWordGraph.Create(new[] { "cart", "car", "cat", "dog", "dot", "car" });
			var loaded = DirectedAcyclicWordGraph.Load(graph.ToPackedArray());

			Assert.True(loaded.Contains("car"));
			Assert.False(loaded.Contains("ca"));
			Assert.False(loaded.Contains("carts"));
			// A prefix match includes the prefix itself when it is a word and comes out in
			// alphabetical order. An empty prefix lists each word once, although car was given
			// twice.
			Assert.Equal(new[] { "car", "cart" }, loaded.GetWordsMatchingPrefix("car"));
			Assert.Equal(new[] { "car", "cart", "cat", "dog", "dot" }, graph.GetWordsMatchingPrefix(""));
			Assert.Throws<FormatException>(() => DirectedAcyclicWordGraph.Load(new uint[] { 'a' }));
		}

		static ReadOnlyCollection<MathPoint> Points(params double[] xy)
		{
			return Enumerable.Range(0, xy.Length / 2).Select(i => new MathPoint(xy[2 * i], xy[2 * i + 1])).ToList().AsReadOnly();
		}

		static string ToHex(byte[] bytes, int offset, int count)
		{
			return BitConverter.ToString(bytes, offset, count).Replace("-", "").ToLowerInvariant();
		}
	}
}
