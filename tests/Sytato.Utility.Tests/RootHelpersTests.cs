/*
 * Tests assorted root helpers: logging through Trace, citation fields converted to CSL, the OAuth
 * origin header, a vector distance matrix, three-way merging, list diffs, a bit grid, by-ref
 * disposal, scopes and string segments. Each test builds its inputs inline and checks exact
 * outputs. The logging test changes the process-wide Trace listener list, so it removes its own
 * listener in a finally block. The private Item type gives the merge test keys and values to
 * compare.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Citations;
using Sytato.Utility.Logging;
using Sytato.Utility.OAuth;
using Xunit;

namespace Sytato.Utility.Tests
{
	public class RootHelpersTests
	{
		// A Trace logger installed through LogManager writes "<time> <thread> <level> <name> <message>".
		[Fact]
		public void LoggingThroughTraceLogger()
		{
			// Collects everything Trace writes while the listener is attached, so the output can
			// be matched after the test.
			var writer = new StringWriter();
			var listener = new TextWriterTraceListener(writer);
			Trace.Listeners.Add(listener);
			try
			{
				// The logger is fetched before LogManager.Initialize runs, and it still writes
				// through the trace core installed afterwards.
				Logger log = LogManager.GetLogger("RootHelpersTestsLogger");
				LogManager.Initialize(name => new TraceLoggerCore(name));
				log.Info("read {0} items", 3);
				// Disposing the TimedInfo result writes the "step" line with a bracketed suffix,
				// which the second regex checks.
				using (log.TimedInfo("step"))
				{
				}
				log.Error(new InvalidOperationException("boom"), "failed {0}", "x");
				// Flushing before the listener is removed makes sure buffered text reaches the
				// StringWriter.
				Trace.Flush();
			}
			finally
			{
				// Trace.Listeners is shared by the whole process, so the listener is removed even
				// when an assertion or the logger throws.
				Trace.Listeners.Remove(listener);
			}

			// Only lines that name this logger are kept, because other Trace output in the process
			// may land in the same writer.
			string[] lines = writer.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None).Where(x => x.Contains("RootHelpersTestsLogger")).ToArray();
			Assert.Matches(@"^\d{4}-\d\d-\d\dT[\d:.]+Z? \d+ Info RootHelpersTestsLogger read 3 items$", lines[0]);
			Assert.Matches(@" Info RootHelpersTestsLogger step \(.+\)$", lines[1]);
			Assert.EndsWith(" Error RootHelpersTestsLogger failed x", lines[2]);
			// The exception's message is written somewhere in the output, though not on the
			// "failed x" line itself.
			Assert.Contains("boom", writer.ToString());
		}

		[Fact]
		public void CitationFieldsToCsl()
		{
			// "au" holds authors separated by ';'; a "Family, Given" entry becomes a family/given
			// pair, and an entry with no comma becomes a literal name.
			var csl = CslCitationFormatUtility.ConvertCitationFieldsToCslFields(new Dictionary<string, string>
			{
				{ "type", "text.serial.journal" }, { "at", "On X" }, { "au", "Smith, John; Acme Press" },
			});

			Assert.Equal("article-journal", csl["type"]);
			Assert.Equal("On X", csl["title"]);
			// The author value is an array of per-person dictionaries, one for each name in the
			// "au" field.
			var authors = (Dictionary<string, string>[]) csl["author"];
			Assert.Equal("Smith", authors[0]["family"]);
			Assert.Equal("John", authors[0]["given"]);
			Assert.Equal("Acme Press", authors[1]["literal"]);
		}

		[Fact]
		public void CitationTypeIsInferredFromTitles()
		{
			// With no explicit type, a lone "bt" field gives "book", while "bt" together with "at"
			// gives "chapter".
			Assert.Equal("book", CslCitationFormatUtility.ConvertCitationFieldsToCslFields(new Dictionary<string, string> { { "bt", "B" } })["type"]);
			Assert.Equal("chapter", CslCitationFormatUtility.ConvertCitationFieldsToCslFields(new Dictionary<string, string> { { "bt", "B" }, { "at", "A" } })["type"]);
		}

		[Fact]
		public void OAuthOriginHeaderRoundTrip()
		{
			// The URI holds a comma, yet the header value must not, so the comma is encoded and
			// decoded again on parsing.
			string value = OAuthOriginHeader.CreateHeaderValue("GET", "http://x/y?a=1,2");
			Assert.DoesNotContain(",", value);
			OAuthOriginHeader.ParseHeaderValue(value, out string method, out string uri);
			Assert.Equal("GET", method);
			Assert.Equal("http://x/y?a=1,2", uri);

			// An empty URI comes back from parsing as null while the method survives.
			OAuthOriginHeader.ParseHeaderValue(OAuthOriginHeader.CreateHeaderValue("GET", ""), out method, out uri);
			Assert.Equal("GET", method);
			Assert.Null(uri);
			// A value with only a method and no URI part leaves the method null as well.
			OAuthOriginHeader.ParseHeaderValue("GET", out method, out uri);
			Assert.Null(method);
		}

		[Fact]
		public void VectorDistanceMatrix()
		{
			// Each name is paired with a sparse count vector; the distance is the angle between
			// two vectors.
			var matrix = DistanceMatrix<string>.ComputeVectors(new[] { "p", "q", "r" }, new IDictionary<string, int>[]
			{
				new Dictionary<string, int> { { "a", 2 }, { "b", 1 } },
				new Dictionary<string, int> { { "a", 1 } },
				new Dictionary<string, int> { { "c", 5 } },
			});

			// p=(a:2,b:1) and q=(a:1): cos = 2/√5 and sin = 1/√5, so the angle is atan(0.5).
			Assert.Equal(Math.Atan(0.5), matrix.Distance(0, 1), 6);
			Assert.Equal(matrix.Distance(0, 1), matrix.Distance(1, 0), 9);
			// q and r share no keys, so their vectors are orthogonal and the distance is π/2.
			Assert.Equal(Math.PI / 2, matrix.Distance(1, 2), 6);
			// Names must be distinct; two "p" entries throw ArgumentException.
			Assert.Throws<ArgumentException>(() => DistanceMatrix<string>.ComputeVectors(new[] { "p", "p" }, new IDictionary<string, int>[2]));
		}

		[Fact]
		public void ThreeWayMerge()
		{
			// Original 1, Newer 1, Older 2: only Older changed the value, so the merge takes 2.
			var triple = new MergeTriple<Item> { Original = new Item("o", 1), Newer = new Item("n", 1), Older = new Item("d", 2) };
			Assert.Equal(2, triple.MergeProperty(x => x.Value));
			// With Newer at 3 and Older at 2 both sides changed, and the merge returns Newer's 3.
			triple.Newer = new Item("n", 3);
			Assert.Equal(3, triple.MergeProperty(x => x.Value));

			// Older appends c, Newer inserts x at the front: both insertions are kept in place.
			var collections = new MergeTriple<Item[]>
			{
				Original = new[] { new Item("a", 0), new Item("b", 0) },
				Older = new[] { new Item("a", 0), new Item("b", 0), new Item("c", 0) },
				Newer = new[] { new Item("x", 0), new Item("a", 0), new Item("b", 0) },
			};
			// Items are matched by Key, so x is inserted at the front, c is appended, and a and b
			// are kept once.
			var merged = collections.MergeCollection(x => x, x => x.Key, t => new[] { t.Newer });
			Assert.Equal("xabc", string.Concat(merged.Select(x => x.Key)));

			// A triple with no Original can't be merged and throws InvalidOperationException.
			Assert.Throws<InvalidOperationException>(() => new MergeTriple<Item> { Older = new Item("d", 0) }.MergeProperty(x => x.Value));
		}

		[Fact]
		public void FindDifferencesReportsReplacedRanges()
		{
			// "abcde" vs "axcdef": b is replaced by x at index 1, and f is added at the end; each
			// range is (start, length).
			var diffs = ListUtility.FindDifferences("abcde".ToList(), "axcdef".ToList()).ToList();
			Assert.Equal(2, diffs.Count);
			Assert.Equal(new IndexRange(1, 1), diffs[0].First);
			Assert.Equal(new IndexRange(1, 1), diffs[0].Second);
			// The appended f shows up as an empty range at index 5 of the first list against one
			// element in the second.
			Assert.Equal(new IndexRange(5, 0), diffs[1].First);
			Assert.Equal(new IndexRange(5, 1), diffs[1].Second);
		}

		[Fact]
		public void BitGridSetAndShrink()
		{
			// A grid 20 wide and 10 high; the indexer takes a word column and a row, and bit x of
			// a row sits at 1 << x.
			var grid = new BitGrid(20, 10);
			grid.SetBitAt(3, 4);
			Assert.NotEqual(0, grid.GetBitAt(3, 4));
			Assert.Equal(0, grid.GetBitAt(4, 4));
			Assert.Equal(1 << 3, grid[0, 4]);

			// Shrinking leaves width 8 around the one set bit at x=3, so only word column 0
			// remains and [1,0] is out of range.
			grid.ShrinkWrapToFit();
			Assert.Equal(8, grid.Width);
			Assert.NotEqual(0, grid.GetBitAt(3, 4));
			Assert.Throws<ArgumentOutOfRangeException>(() => grid[1, 0]);
		}

		[Fact]
		public void DisposeByRefDisposesAndClears()
		{
			var stream = new MemoryStream();
			MemoryStream reference = stream;
			// The stream is disposed and the variable passed by ref is set to null.
			DisposableUtility.Dispose(ref reference);
			Assert.Null(reference);
			Assert.Throws<ObjectDisposedException>(() => stream.ReadByte());

			object notDisposable = "x";
			// An object that isn't IDisposable is still cleared to null.
			DisposableUtility.DisposeObject(ref notDisposable);
			Assert.Null(notDisposable);
		}

		[Fact]
		public void ScopeRunsOnceUnlessCancelledOrTransferred()
		{
			int nRuns = 0;
			Scope scope = Scope.Create(() => nRuns++);
			// Transfer hands the action to the returned scope, so disposing the original no longer
			// runs it.
			Scope moved = scope.Transfer();
			scope.Dispose();
			Assert.Equal(0, nRuns);
			moved.Dispose();
			// A second Dispose doesn't run the action again; it runs once in total.
			moved.Dispose();
			Assert.Equal(1, nRuns);

			scope = Scope.Create(() => nRuns++);
			// A cancelled scope runs nothing when it is disposed.
			scope.Cancel();
			scope.Dispose();
			Assert.Equal(1, nRuns);
		}

		[Fact]
		public void StringSegmentsSliceTheirOwner()
		{
			var text = "say *hi* now";
			// Covers "*hi*" at offsets 4 to 8 of "say *hi* now"; the regex runs within that range
			// only.
			var seg = new StringSegment(text, 4, 4);
			Match match = seg.Match(new Regex(@"\*(?<c>\w+)\*"));
			// Redirect turns the group into a segment of the same owner string, at offset 5,
			// length 2.
			StringSegment content = seg.Redirect(match.Groups["c"]);
			Assert.Equal("hi", content.ToString());
			// Before and After reach the rest of the owner string, not only the rest of seg.
			Assert.Equal("say *", content.Before().ToString());
			Assert.Equal("* now", content.After().ToString());
			// "* now" starts at 7 and seg ends at 8, so the overlap is the one closing asterisk.
			Assert.Equal("*", content.After().Intersect(seg).ToString());
			// "say" (0–3) and seg (4–8) don't overlap, so the intersection is empty.
			Assert.Equal(0, new StringSegment(text, 0, 3).Intersect(seg).Length);
			// A trailing separator yields a final empty segment.
			Assert.Equal(new[] { "1", "2", "" }, new StringSegment("1.2.").Split(new Regex(@"\.")).Select(x => x.ToString()));
			// Offset 10 plus length 5 runs past the 12-character string.
			Assert.Throws<ArgumentOutOfRangeException>(() => new StringSegment(text, 10, 5));
		}

		/// <summary>
		/// Equivalence compares Key and Value, so two distinct Item objects with equal fields count
		/// as the same.
		/// </summary>
		private sealed class Item : IHasEquivalence<Item>
		{
			public Item(string key, int value)
			{
				Key = key;
				Value = value;
			}

			public string Key { get; }
			public int Value { get; }

			public bool IsEquivalentTo(Item other) => other != null && Key == other.Key && Value == other.Value;
		}
	}
}
