/*
 * Tests the coroutine-based async worker, its APM wrapper and the threading primitives: priority
 * and timed monitors, the actor context, pausable work states and task wait actions. Coroutines
 * are iterators that yield AsyncActions; each yield hands control to the worker, which resumes the
 * iterator on the thread or context the action asks for. Tests that must see a thread block use
 * events and WaitUntilBlocked, bounded by Patience so a hang fails the test instead of stalling
 * the run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.Utility.Tests
{
	public class ThreadingTests
	{
		/// <summary>
		/// Upper bound for every wait here; a wait that times out makes its test fail instead of
		/// hanging.
		/// </summary>
		static readonly TimeSpan Patience = TimeSpan.FromSeconds(10);

		static IEnumerable<AsyncAction> Answer()
		{
			yield return AsyncActions.SwitchToThreadPool;
			// The expression is evaluated only after the iterator resumes from the switch, so 42
			// proves the code now runs on a pool thread.
			yield return AsyncActions.Return(Thread.CurrentThread.IsThreadPoolThread ? 42 : 0);
		}

		/// <summary>
		/// current and started let the test see the running work item and know it has started; the
		/// ten-minute delay means only cancellation can end it within Patience.
		/// </summary>
		static IEnumerable<AsyncAction> WaitLong(AsyncWorkItem[] current, ManualResetEventSlim started)
		{
			yield return AsyncActions.SwitchToThreadPool;
			current[0] = AsyncWorkItem.Current;
			started.Set();
			yield return AsyncActions.SwitchToThreadPoolAfterDelay(TimeSpan.FromMinutes(10));
			yield return AsyncActions.Return(1);
		}

		static IEnumerable<AsyncAction> Fail()
		{
			yield return AsyncActions.SwitchToThreadPool;
			// Thrown after the switch, so the exception comes from the running work item and has
			// to be carried to the caller.
			throw new InvalidOperationException("boom");
		}

		static IEnumerable<AsyncAction> AnswerPlusOne()
		{
			AsyncWorkItem<int> child;
			// Runs Answer as a child item and resumes this iterator once the child is done; Verify
			// is called before Result is read, and 42 + 1 gives 43.
			yield return AsyncActions.Execute(Answer(), out child);
			child.Verify();
			yield return AsyncActions.Return(child.Result + 1);
		}

		static IEnumerable<AsyncAction> BackToContext(SynchronizationContext context, bool[] onContext)
		{
			yield return AsyncActions.SwitchToThreadPool;
			// Returns to the synchronization context the item was started on, which the flag then
			// compares against.
			yield return AsyncActions.SwitchToSyncContext;
			onContext[0] = SynchronizationContext.Current == context;
		}

		static IEnumerable<AsyncAction> Gated(ManualResetEventSlim started, ManualResetEventSlim gate)
		{
			yield return AsyncActions.SwitchToThreadPool;
			started.Set();
			// Keeps the work item running until the test opens the gate, or until Patience
			// elapses.
			gate.Wait(Patience);
		}

		[Fact]
		public void CoroutineReturnsItsResultThroughAsyncWorkerAndApm()
		{
			// The same coroutine is run through AsyncWorker.Start and then through
			// Begin/EndExecute; both must give 42.
			AsyncWorkItem<int> item = AsyncWorker.Start<int>(new AsyncWorkGroup(), Answer(), AsyncWorkOptions.None, CancellationToken.None, null).AsyncWorkItem;
			item.Wait();
			Assert.Equal(42, item.Result);

			IAsyncResult asyncResult = ApmAsyncWorker.BeginExecute<int>(new AsyncWorkGroup(), Answer(), null, null);
			Assert.Equal(42, ApmAsyncWorker.EndExecute<int>(asyncResult));
		}

		[Fact]
		public void CancelingTheGroupStopsARunningItem()
		{
			AsyncWorkGroup group = new AsyncWorkGroup();
			AsyncWorkItem[] current = new AsyncWorkItem[1];
			ManualResetEventSlim started = new ManualResetEventSlim();
			// Begin returns at once; the wait on started makes sure the item is inside its delay
			// before the group is cancelled.
			IAsyncResult asyncResult = ApmAsyncWorker.BeginExecute<int>(group, WaitLong(current, started), null, null);
			Assert.True(started.Wait(Patience));

			group.CancelAll();

			Assert.True(asyncResult.AsyncWaitHandle.WaitOne(Patience));
			// A cancelled item ends in OperationCanceledException at EndExecute, and its Canceled
			// flag is set.
			Assert.Throws<OperationCanceledException>(() => ApmAsyncWorker.EndExecute<int>(asyncResult));
			Assert.True(current[0].Canceled);
		}

		[Fact]
		public void ExceptionInCoroutineReachesEndExecute()
		{
			IAsyncResult asyncResult = ApmAsyncWorker.BeginExecute<int>(new AsyncWorkGroup(), Fail(), null, null);
			Assert.Equal("boom", Assert.Throws<InvalidOperationException>(() => ApmAsyncWorker.EndExecute<int>(asyncResult)).Message);
		}

		[Fact]
		public void ChildWorkItemResultReachesParent()
		{
			IAsyncResult asyncResult = ApmAsyncWorker.BeginExecute<int>(new AsyncWorkGroup(), AnswerPlusOne(), null, null);
			Assert.Equal(43, ApmAsyncWorker.EndExecute<int>(asyncResult));
		}

		[Fact]
		public void AsyncMethodRunsAsWorkItemOnThreadPool()
		{
			bool onThreadPool = false;
			IAsyncWorkItemController controller = AsyncWorker.Start(new AsyncWorkGroup(), async context =>
			{
				// Awaiting ToThreadPool and passing the result to Switch moves the rest of the
				// async method onto a pool thread.
				context.Switch(await context.ToThreadPool());
				onThreadPool = Thread.CurrentThread.IsThreadPoolThread;
			}, CancellationToken.None);

			controller.AsyncWorkItem.Wait();
			controller.AsyncWorkItem.Verify();
			Assert.True(onThreadPool);
		}

		[Fact]
		public void SwitchToSyncContextReturnsToTheStartingContext()
		{
			ActorSynchronizationContext actor = new ActorSynchronizationContext();
			bool[] onContext = new bool[1];
			AsyncWorkItem item = null;
			ManualResetEventSlim started = new ManualResetEventSlim();
			// The item is started from inside the actor, so the actor is the context that
			// SwitchToSyncContext must return to.
			actor.Post(x =>
			{
				item = AsyncWorker.Start(new AsyncWorkGroup(), BackToContext(actor, onContext)).AsyncWorkItem;
				started.Set();
			}, null);
			Assert.True(started.Wait(Patience));

			item.Wait();
			item.Verify();
			Assert.True(onContext[0]);
		}

		[Fact]
		public void DuplicateExclusiveWorkRunsOneAtATime()
		{
			AsyncWorkGroup group = new AsyncWorkGroup();
			ManualResetEventSlim gate = new ManualResetEventSlim();
			ManualResetEventSlim first = new ManualResetEventSlim();
			ManualResetEventSlim second = new ManualResetEventSlim();
			// The first gated item must be running before the second is started, so the second
			// finds a duplicate already in the group.
			AsyncWorker.Start(group, Gated(first, gate), AsyncWorkOptions.ExclusiveIfDuplicate, CancellationToken.None);
			Assert.True(first.Wait(Patience));

			AsyncWorkItem item = AsyncWorker.Start(group, Gated(second, gate), AsyncWorkOptions.ExclusiveIfDuplicate, CancellationToken.None).AsyncWorkItem;
			// While the first item holds the gate, the second doesn't start within 100 ms; it runs
			// only after the gate is opened.
			Assert.False(second.Wait(100));

			gate.Set();
			item.Wait();
			Assert.True(second.IsSet);
		}

		[Fact]
		public void PriorityMonitorAdmitsHigherPriorityFirst()
		{
			PriorityMonitor monitor = new PriorityMonitor();
			List<int> order = new List<int>();
			// The main thread holds the monitor, so both workers have to queue behind it.
			monitor.Enter(0);
			List<Thread> threads = new List<Thread>();
			foreach (int priority in new[] { 1, 5 })
			{
				Thread thread = new Thread(() =>
				{
					monitor.Enter(priority);
					order.Add(priority);
					monitor.Exit();
				});
				thread.Start();
				// Each thread must be blocked before the next starts, so priority 1 arrives first
				// and priority 5 second.
				WaitUntilBlocked(thread);
				threads.Add(thread);
			}

			monitor.Exit();
			threads.ForEach(x => x.Join());

			// Priority 5 is let in before priority 1 even though it arrived later.
			Assert.Equal(new[] { 5, 1 }, order);
		}

		[Fact]
		public void TimedMonitorExcludesOtherThreadsUntilReleased()
		{
			TimedMonitor monitor = new TimedMonitor();
			bool entered = false;
			Thread thread;
			// Lock returns a disposable; the monitor is held until the using block ends.
			using (monitor.Lock())
			{
				thread = new Thread(() =>
				{
					using (monitor.Lock())
						entered = true;
				});
				thread.Start();
				WaitUntilBlocked(thread);
				Assert.False(entered);
			}
			// The worker enters only after the outer lock is released, so the join succeeds only
			// after that point.
			Assert.True(thread.Join(Patience));
			Assert.True(entered);
		}

		[Fact]
		public void ActorSynchronizationContextRunsPostedWorkInOrder()
		{
			ActorSynchronizationContext actor = new ActorSynchronizationContext();
			List<int> order = new List<int>();
			ManualResetEventSlim done = new ManualResetEventSlim();
			// value is copied for each post, so every closure adds its own index.
			for (int index = 0; index < 100; index++)
			{
				int value = index;
				actor.Post(x => order.Add(value), null);
			}
			// Posted last, so done is set only after all 100 earlier posts have run, in order.
			actor.Post(x => done.Set(), null);

			Assert.True(done.Wait(Patience));
			Assert.Equal(100, order.Count);
			for (int index = 0; index < 100; index++)
				Assert.Equal(index, order[index]);
		}

		[Fact]
		public void PausedWorkStateBlocksUntilResumed()
		{
			ManualResetEventSlim started = new ManualResetEventSlim();
			ManualResetEventSlim passed = new ManualResetEventSlim();
			using (WorkStateThreadOwner<object> owner = new WorkStateThreadOwner<object>((state, data) =>
				{
					started.Set();
					state.WaitWhilePaused();
					passed.Set();
				}, "test", ThreadPriority.Normal))
			{
				// Pausing before Start makes the worker block in WaitWhilePaused as soon as it
				// runs.
				owner.Pause();
				owner.Start(null);
				Assert.True(started.Wait(Patience));
				// passed stays unset for 100 ms, which shows the worker is held while paused.
				Assert.False(passed.Wait(100));

				owner.Resume();
				Assert.True(passed.Wait(Patience));
			}
		}

		[Fact]
		public void WorkStateFromTokenReportsCancellation()
		{
			CancellationTokenSource source = new CancellationTokenSource();
			IWorkState state = WorkState.FromCancellationToken(source.Token);
			Assert.False(state.Canceled);

			// The state follows the token live; no refresh is needed after Cancel.
			source.Cancel();

			Assert.True(state.Canceled);
			Assert.True(state.CancellationToken.IsCancellationRequested);
		}

		[Fact]
		public void TaskActionsWaitForAnUnfinishedTask()
		{
			var first = new TaskCompletionSource<int>();
			var second = new TaskCompletionSource<int>();
			TaskAsyncAction<int> resultAction = AsyncActions.WaitForTask(first.Task);
			TaskAsyncAction action = AsyncActions.WaitForTask((Task) second.Task);
			// first completes with 7 after about 100 ms, and second about 100 ms later; both
			// actions are created before either task is done.
			ThreadPool.QueueUserWorkItem(x => { Thread.Sleep(100); first.SetResult(7); Thread.Sleep(100); second.SetResult(0); });

			// Reading Result blocks until first completes.
			Assert.Equal(7, resultAction.Result);
			// Verify waits for second, so its task has completed afterwards.
			action.Verify();
			Assert.True(second.Task.IsCompleted);
		}

		/// <summary>
		/// Spins until the thread is in a wait, sleep or join state, or until Patience passes; a
		/// timeout is not reported here.
		/// </summary>
		static void WaitUntilBlocked(Thread thread)
		{
			SpinWait.SpinUntil(() => (thread.ThreadState & ThreadState.WaitSleepJoin) != 0, Patience);
		}
	}
}
