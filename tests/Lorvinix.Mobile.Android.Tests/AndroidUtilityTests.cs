/*
 * Unit tests for the Android utility helpers: TimeUtility unit conversions, UuidUtility parsing
 * and file round trips, FormatSpans placeholder substitution, and
 * EditorActionUtility.HandleEnterKey.
 */
using System;
using System.IO;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Lorvinix.Mobile.Android.Utility.DateTime;
using Xunit;

namespace Lorvinix.Mobile.Android.Tests
{
	public sealed class AndroidUtilityTests
	{
		[Fact]
		public void TimeUtilityConverts()
		{
			// 1,999,999 ns gives 1 ms, so the conversion truncates rather than rounds.
			Assert.Equal(1, TimeUtility.NanosecondsToMilliseconds(1999999));
			Assert.Equal(300000, TimeUtility.MinutesToMilliseconds(5));
			Assert.Equal(86400000, TimeUtility.DaysToMilliseconds(1));
			Assert.Equal(7200, TimeUtility.HoursToSeconds(2));
			Assert.Equal(1.5, TimeUtility.MillisecondsToSeconds(1500));
			Assert.Equal(1.0, TimeUtility.MillisecondsToDays(86400000));
		}

		[Fact]
		public void UuidsParseAndRoundTripThroughAFile()
		{
			// 32 hex digits without dashes parse into the dashed 8-4-4-4-12 form.
			Assert.Equal("0123abcd-0123-4567-89ab-0123456789ab", UuidUtility.ParseUuid("0123abcd0123456789ab0123456789ab").ToString());
			Assert.Throws<ArgumentException>(() => UuidUtility.ParseUuid("0123"));
			// TryParseUuid returns null for non-hex digits or a null string instead of throwing.
			Assert.Null(UuidUtility.TryParseUuid("0123abcd-0123-4567-89ab-0123456789zz"));
			Assert.Null(UuidUtility.TryParseUuid(null));

			var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			// A file that does not exist yields null.
			Assert.Null(UuidUtility.TryReadFromFile(path));
			Assert.True(UuidUtility.WriteToFile(path, "0123abcd-0123-4567-89ab-0123456789ab"));
			Assert.Equal(UuidUtility.ParseUuid("0123abcd0123456789ab0123456789ab"), UuidUtility.TryReadFromFile(path));
			File.Delete(path);
		}

		[Fact]
		public void FormatSpansReplacesPlaceholders()
		{
			var bold = new SpannableString("B");
			bold.SetSpan(new Java.Lang.Object(), 0, 1, SpanTypes.ExclusiveExclusive);
			var text = "x {1} y {0}{1} z".FormatSpans(new SpannableString("A"), bold);
			Assert.Equal("x B y AB z", text.ToString());
			// The starts are positions in the finished text. Only "B" carries a span, so the spans
			// are its two copies: after "x " at 2 and after "x B y A" at 7.
			Assert.Equal(new[] { 2, 7 }, new[] { text.Spans[0].Start, text.Spans[1].Start });

			// Throws in three cases: a placeholder index beyond the arguments, an argument that is
			// never used, or no arguments at all.
			Assert.Throws<ArgumentException>(() => "{0} {2}".FormatSpans(new SpannableString("A"), bold));
			Assert.Throws<ArgumentException>(() => "{0}".FormatSpans(new SpannableString("A"), bold));
			Assert.Throws<ArgumentException>(() => "none".FormatSpans());
		}

		[Fact]
		public void EnterRunsOnKeyUpAndDoneAtOnce()
		{
			int runs = 0;
			// Enter key-down is consumed (true) without running the action. Key-up runs it, and
			// ImeAction.Done runs it even with a null event.
			Assert.True(EditorActionUtility.HandleEnterKey(ImeAction.Unspecified, new KeyEvent(KeyEventActions.Down, Keycode.Enter), () => runs++));
			Assert.Equal(0, runs);
			Assert.True(EditorActionUtility.HandleEnterKey(ImeAction.Unspecified, new KeyEvent(KeyEventActions.Up, Keycode.Enter), () => runs++));
			Assert.True(EditorActionUtility.HandleEnterKey(ImeAction.Done, null, () => runs++));
			Assert.Equal(2, runs);
			// A canceled Enter key-up, or a key-up of another key, returns false and does not run
			// the action.
			Assert.False(EditorActionUtility.HandleEnterKey(ImeAction.Unspecified, new KeyEvent(KeyEventActions.Up, Keycode.Enter) { IsCanceled = true }, () => runs++));
			Assert.False(EditorActionUtility.HandleEnterKey(ImeAction.Unspecified, new KeyEvent(KeyEventActions.Up, Keycode.Back), () => runs++));
		}
	}
}
