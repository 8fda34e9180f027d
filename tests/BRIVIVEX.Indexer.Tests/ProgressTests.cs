/*
 * Drives IndexerProgressReporterBase through a subclass that keeps the last percentage shown. Each
 * test adds one indexer progress, starts the reporter, initializes the progress, updates it and
 * stops. Report calls the private ReportProgress by reflection instead of waiting for the timer.
 * It then reads the double that was published in the user's progress memory.
 */
using System;
using System.Reflection;
using BRIVIVEX.Indexer;
using Sytato.SearchEngine;
using Sytato.Utility.Logging;
using Xunit;

namespace BRIVIVEX.Indexer.Tests
{
	public class ProgressTests
	{
		// The progress figures the reporter publishes in the cross-process progress memory.
		[Fact]
		public void ReporterPublishesCombinedProgress()
		{
			var program = new TestIndexerProgram("progress-" + Guid.NewGuid().ToString("N"));
			using (var reporter = new TestReporter(program))
			{
				IIndexerProgress progress;
				reporter.AddIndexerProgress(100, 50, out progress);
				reporter.Start();
				progress.Initialize(10, 4);

				progress.SetDocumentIndexingProgress(5);
				// The published figure rises from 27.65 to 94.34 to 99.4 as later phases report,
				// checked to two decimal places.
				Assert.Equal(27.65, Report(reporter, program), 2);
				// The same figure reaches ShowIndexingProgressNotification.
				Assert.Equal(27.65, reporter.LastShown, 2);

				progress.SetPostingsIndexingProgress(1);
				Assert.Equal(94.34, Report(reporter, program), 2);

				progress.SetPostingsMergeProgress(1);
				Assert.Equal(99.4, Report(reporter, program), 2);

				// While paused nothing is published.
				reporter.Pause();
				// After Pause, setting progress back has no effect on the published value, which
				// stays at 99.4.
				progress.SetPostingsIndexingProgress(0);
				Assert.Equal(99.4, Report(reporter, program), 2);
				reporter.Stop();
			}
		}

		[Fact]
		public void ProgressOutOfRangeIsRefused()
		{
			var program = new TestIndexerProgram("progress-" + Guid.NewGuid().ToString("N"));
			using (var reporter = new TestReporter(program))
			{
				IIndexerProgress progress;
				reporter.AddIndexerProgress(10, 0, out progress);
				reporter.Start();
				progress.Initialize(10, 1);
				// A document progress of 20 is beyond the 10 given to Initialize, and
				// Initialize(1, 0) is refused as well.
				Assert.Throws<ArgumentOutOfRangeException>(() => progress.SetDocumentIndexingProgress(20));
				Assert.Throws<ArgumentOutOfRangeException>(() => progress.Initialize(1, 0));
				reporter.Stop();
			}
		}

		// Runs the reporter's timer tick now instead of after 15 s, then reads the published double.
		static double Report(IndexerProgressReporterBase reporter, TestIndexerProgram program)
		{
			typeof(IndexerProgressReporterBase).GetMethod("ReportProgress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(reporter, null);
			// The progress memory is opened by user ID, and its first eight bytes are read as a
			// double.
			using (var memory = IndexerProcess.CreateProgressMemory(program.UserId))
				return BitConverter.ToDouble(memory.GetBytes(), 0);
		}

		/// <summary>
		/// The notification overrides do nothing except record the percentage, so the tests run
		/// without a user interface.
		/// </summary>
		sealed class TestReporter : IndexerProgressReporterBase
		{
			public TestReporter(IndexerProgram program) : base(program) { }
			public double LastShown { get; private set; }
			protected override void ShowBeginIndexingNotification() { }
			protected override void ShowIndexingProgressNotification(double fProgressPercentage) { LastShown = fProgressPercentage; }
			protected override Logger Log { get { return LogManager.GetLogger("TestReporter"); } }
		}
	}
}
