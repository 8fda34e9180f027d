/*
 * Combines progress from several index builds into one weighted percentage and publishes it to
 * another process through shared memory and a signalled event. Each AddIndexerProgress call
 * returns a progress object that owns two adjacent slots: one for document and postings indexing,
 * one for merging. Start must follow every Add call, because it sizes the value arrays, turns each
 * slot's weight into a fraction of the total, and starts a 15-second timer. Each timer tick
 * recomputes the weighted sum. Pause and Resume gate publishing, and Stop pauses before disposing
 * the timer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace BRIVIVEX.Indexer
{
	public abstract class IndexerProgressReporterBase : IDisposable
	{
		private const double c_fResourceScale = 0.85;

		// For use with SetProgress / ReportProgress
		private readonly object m_lock;
		/// <summary>
		/// Slot weights, two per AddIndexerProgress call: the resource count, then the merge cost.
		/// </summary>
		private readonly List<double> m_progressComponents;
		private double[] m_aProgressValues;
		private double[] m_aProgressScales;
		private CrossProcessMemory m_memoryProgress;
		private CrossProcessEvent m_eventProgressChanged;
		private bool m_bPaused;
		private Timer m_timer;

		protected IndexerProgressReporterBase(IndexerProgram program)
		{
			m_lock = new object();
			m_progressComponents = new List<double>();
			m_memoryProgress = IndexerProcess.CreateProgressMemory(program.UserId);
			m_eventProgressChanged = IndexerProcess.CreateProgressChangedEvent(program.UserId);
		}

		public void AddIndexerProgress(int resourcesToIndex, int mergeSourceCount, out IIndexerProgress indexerProgress)
		{
			// The base index is the count before adding, so this object writes slots baseIndex and
			// baseIndex + 1.
			indexerProgress = new OurIndexerProgress(this, m_progressComponents.Count);
			m_progressComponents.Add(resourcesToIndex);

			// Merge weight examples: 500 resources and 20 sources give 520 / 25 = 20.8, while 10
			// and 5 give 0.6, raised to 1. A zero in either input gives weight 0, so the merge
			// slot adds nothing.
			double postMergeLimit = resourcesToIndex == 0 || mergeSourceCount == 0 ? 0 : Math.Max(1, (resourcesToIndex + mergeSourceCount) / 25.0);
			m_progressComponents.Add(postMergeLimit);
		}

		/// <summary>
		/// Initializes the progress reporter to start accepting progress update reports.
		/// </summary>
		/// <remarks>Call this method after all <see cref="IIndexerProgress"/> values have been obtained.</remarks>
		public void Start()
		{
			m_aProgressValues = new double[m_progressComponents.Count];
			m_aProgressScales = new double[m_progressComponents.Count];

			// The floor of 1 keeps the division defined when every weight is zero; all scales then
			// become 0. With weights 500 and 20.8, the scales are about 0.96 and 0.04.
			double fTotalCost = Math.Max(1, m_progressComponents.Sum());
			for (int i = 0; i < m_aProgressScales.Length; i++)
			{
				m_aProgressScales[i] = m_progressComponents[i] / fTotalCost;
			}

			if (m_timer != null)
				DisposableUtility.Dispose(ref m_timer);
			// Any existing timer is disposed first so that a repeated Start leaves only one timer
			// running.
			m_timer = new Timer(Timer_Tick, null, TimeSpan.FromSeconds(15), TimeSpan.FromSeconds(15));

			ReportProgress();
			ShowBeginIndexingNotification();
		}

		public void Pause()
		{
			lock (m_lock)
			{
				m_bPaused = true;
			}
		}


		public void Resume()
		{
			lock (m_lock)
			{
				m_bPaused = false;
			}
		}

		/// <summary>
		/// Stops the indexer progress by disposing the timer. Does not remove the indexer progress component from the global indexer progress.
		/// </summary>
		public void Stop()
		{
			Pause();

			Log.Info("Stopping IndexerProgress timer.");

			DisposableUtility.Dispose(ref m_timer);
		}

		/// <summary>
		/// Each slot holds a fraction from 0 to 1, and Start must have run because it creates the
		/// arrays. The lock serialises writes that come from indexing threads.
		/// </summary>
		private void SetProgress(int index, double fProgress)
		{
			if (fProgress < 0 || fProgress > 1)
				throw new ArgumentOutOfRangeException("fProgress");

			lock (m_lock)
			{
				m_aProgressValues[index] = fProgress;
			}
		}

		private void ReportProgress()
		{
			if (m_bPaused)
				return;

			double fCumulativeProgress = 0;
			for (int i = 0; i < m_aProgressValues.Length; i++)
				fCumulativeProgress += m_aProgressValues[i] * m_aProgressScales[i];

			double fTotalPercentage = fCumulativeProgress * 100;
			// At whole-percent precision, 99.5 and above would round to 100.
			if (fTotalPercentage >= 99.5)
				fTotalPercentage = 99.4; // Don't report 100% until we're actually done.

			UpdateProgress(fTotalPercentage);

			Log.Debug("Progress components: {0}. Overall progress: {1:f2}%.", StringUtility.Join(m_aProgressValues.Select(p => (p * 100).ToString("f1", CultureInfo.InvariantCulture)), ", "), fTotalPercentage);
			ShowIndexingProgressNotification(fTotalPercentage);
		}

		protected virtual double ResourceScale { get { return c_fResourceScale; } }

		/// <summary>
		/// Called initially to show the notification of when the indexer began the indexing phase.
		/// </summary>
		protected abstract void ShowBeginIndexingNotification();

		/// <summary>
		/// Shows the notification of the progress of the indexer.
		/// </summary>
		/// <param name="fProgressPercentage">The progress percentage.</param>
		protected abstract void ShowIndexingProgressNotification(double fProgressPercentage);

		protected abstract Logger Log { get; }

		private sealed class OurIndexerProgress : IIndexerProgress
		{
			private const double c_fOtherMergeScale = 0.05;

			private readonly IndexerProgressReporterBase m_progressReporter;
			private readonly int m_baseIndex;
			private int m_nDocumentCount;
			private double m_fResourceScale;
			private double m_fPostingsScale;

			public OurIndexerProgress(IndexerProgressReporterBase progressReporter, int baseIndex)
			{
				m_progressReporter = progressReporter;
				m_baseIndex = baseIndex;
			}

			/// <summary>
			/// Splits the indexing slot between the per-thread document phase and the postings
			/// phase. With ResourceScale 0.85 and 4 threads, the per-thread share is 0.2125 and
			/// postings get 0.15. The document share is therefore 0.2125 / 0.3625 ≈ 0.586 and
			/// postings ≈ 0.414.
			/// </summary>
			public void Initialize(int nDocumentCount, int nThreadCount)
			{
				if (nDocumentCount < 0)
					throw new ArgumentOutOfRangeException("nDocumentCount");
				if (nThreadCount < 1)
					throw new ArgumentOutOfRangeException("nThreadCount");
				// A second call is accepted only if the first one passed zero documents.
				Verify.IsTrue(0 == m_nDocumentCount);

				m_nDocumentCount = nDocumentCount;

				double fResourceScale = m_progressReporter.ResourceScale;
				double fResourcePerThreadScale = fResourceScale / nThreadCount;

				double fPostingsPerThreadScale = 1.0 - c_fResourceScale;

				double fThreadPhaseTotalScale = (fResourcePerThreadScale + fPostingsPerThreadScale);
				m_fResourceScale = fResourcePerThreadScale / fThreadPhaseTotalScale;

				m_fPostingsScale = 1.0 - m_fResourceScale;
			}

			public void SetDocumentIndexingProgress(double fDocumentsIndexed)
			{
				double fDocumentPhaseProgress = fDocumentsIndexed * m_fResourceScale / m_nDocumentCount;
				m_progressReporter.SetProgress(m_baseIndex, fDocumentPhaseProgress);

				// Logging happens only when the count is a whole number, so fractional updates
				// stay quiet.
				if (fDocumentsIndexed == (int)fDocumentsIndexed)
					m_progressReporter.Log.Info("{0:n0} of {1:n0} resources indexed; current phase progress is {2:f1}%", (int)fDocumentsIndexed, m_nDocumentCount, fDocumentPhaseProgress * 100);
			}

			public void SetPostingsIndexingProgress(double fProgress)
			{
				double fPostingsIndexingProgress = fProgress * m_fPostingsScale;
				// Postings progress starts where the document phase ends, so the slot climbs
				// steadily from m_fResourceScale to 1.
				m_progressReporter.SetProgress(m_baseIndex, m_fResourceScale + fPostingsIndexingProgress);
			}

			private const double c_fPostingsMergeLimit = 0.95;

			public void SetOtherMergeProgress(double fProgress)
			{
				double fOtherMergeProgress = fProgress * c_fOtherMergeScale;
				// Other merging covers 0 to 0.05 of the merge slot.
				m_progressReporter.SetProgress(m_baseIndex + 1, fOtherMergeProgress + 0);
			}

			public void SetPostingsMergeProgress(double fProgress)
			{
				double fPostingsMergeProgress = fProgress * c_fPostingsMergeLimit;
				// Postings merging continues from 0.05 up to 0.05 + 0.95 = 1.
				m_progressReporter.SetProgress(m_baseIndex + 1, c_fOtherMergeScale + fPostingsMergeProgress);
			}

			// The search engine's interface gained this phase later; no index builder reports it, so it has no slot here.
			public void SetTermDocumentIndexingProgress(double fProgress)
			{
			}
		}

		private void Timer_Tick(object state)
		{
			ReportProgress();
		}

		private void UpdateProgress(double percentage)
		{
			Log.Debug("Notifying cross process progress");

			// The percentage travels as the eight raw bytes of a double. The event then tells the
			// reader to reread those bytes.
			m_memoryProgress.SetBytes(BitConverter.GetBytes(percentage));
			m_eventProgressChanged.RaiseEvent();
		}

		#region IDisposable Members

		/// <summary>
		/// Disposes the timer first so that no tick can write to the cross-process memory after it
		/// is released.
		/// </summary>
		public void Dispose()
		{
			DisposableUtility.Dispose(ref m_timer);
			DisposableUtility.Dispose(ref m_memoryProgress);
			DisposableUtility.Dispose(ref m_eventProgressChanged);
		}

		#endregion
	}
}
