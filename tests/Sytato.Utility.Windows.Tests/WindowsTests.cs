/*
 * Exercises WPF utility types: behaviors that run only when their predicate allows, a collection
 * that batches additions into one change notice, a read-only wrapper over a live list, a data
 * model whose change notices reach listeners through its dispatcher, and a coerce-callback
 * generator that ignores objects of another type. The dispatcher test relies on two helpers used
 * in turn. OnOtherThread runs an action on a new thread and blocks until it ends. Pump then runs
 * the current dispatcher's queue until a Background-priority operation ends a nested frame, so
 * updates queued by the other thread have run before the next step.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Xunit;

namespace Sytato.Utility.Windows.Tests
{
	public class WindowsTests
	{
		[Fact]
		public void BehaviorRunsOnlyWhenItCan()
		{
			var seen = new List<int>();
			// The predicate n > 0 decides each call: 5 runs and returns true, while -1 returns
			// false without calling seen.Add, so seen holds only 5.
			IBehavior behavior = new Behavior<int>(seen.Add, n => n > 0);

			Assert.True(behavior.TryExecute(5));
			Assert.False(behavior.TryExecute(-1));
			Assert.Equal(new[] { 5 }, seen);
			// A typed behavior refuses a parameter of another type.
			Assert.Throws<InvalidCastException>(() => behavior.TryExecute("x"));

			int runs = 0;
			IBehavior parameterless = new Behavior(() => runs++);
			Assert.True(parameterless.TryExecute());
			Assert.Equal(1, runs);
			// The parameterless behavior takes no parameter.
			Assert.ThrowsAny<Exception>(() => parameterless.TryExecute(1));
			// The count stays at 1, so the refused call never ran the action.
			Assert.Equal(1, runs);
		}

		[Fact]
		public void AddRangeRaisesOneNotice()
		{
			var collection = new ObservableCollectionEx<string> { "a" };
			var notices = new List<NotifyCollectionChangedEventArgs>();
			collection.CollectionChanged += (s, e) => notices.Add(e);

			collection.AddRange(new[] { "b", "c" });
			// An empty range raises no notice, which is why exactly one notice is seen.
			collection.AddRange(new string[0]);

			var notice = Assert.Single(notices);
			Assert.Equal(NotifyCollectionChangedAction.Add, notice.Action);
			// The start index is the count before the add: "a" sits at 0, so "b" lands at 1.
			Assert.Equal(1, notice.NewStartingIndex);
			Assert.Equal(new[] { "b", "c" }, notice.NewItems);
			Assert.Equal(new[] { "a", "b", "c" }, collection);
		}

		[Fact]
		public void ImmutableObservableCollectionWrapsAndRefusesChanges()
		{
			var list = new List<int> { 1, 2 };
			IList<int> collection = new ImmutableObservableCollection<int>(list);

			// Adding to the list after wrapping shows through the wrapper, so it reads the list
			// rather than a copy taken at construction.
			list.Add(3);
			Assert.Equal(new[] { 1, 2, 3 }, collection);
			Assert.True(collection.IsReadOnly);
			Assert.Throws<NotSupportedException>(() => collection.Add(4));
			Assert.Throws<NotSupportedException>(() => collection[0] = 9);
			Assert.Throws<ArgumentNullException>(() => new ImmutableObservableCollection<int>(null));
		}

		[Fact]
		public void DataModelChangesReachListenersOnItsDispatcher()
		{
			var dispatcher = Dispatcher.CurrentDispatcher;
			var model = new WorkModel();
			var changes = new List<string>();
			// Each entry pairs the property name with the value read when the event is raised:
			// IsWorking for that property, Active for any other.
			model.PropertyChanged += (s, e) => changes.Add(e.PropertyName + "=" + (e.PropertyName == "IsWorking" ? model.IsWorking : model.Active));

			// Disposing the value Activate returns, at the end of the using block, produces the
			// final IsActive=False.
			using (((IActivatable) model).Activate())
			{
				// Work started and ended on other threads lands on the model's dispatcher; the count is read when the
				// queued update runs, so work that has ended by then leaves IsWorking false.
				Scope work = null;
				OnOtherThread(() => work = model.Work());
				Pump(dispatcher);
				OnOtherThread(() => work.Dispose());
				Pump(dispatcher);
				// Work started and disposed before the pump leaves the count at zero when the
				// queued update runs, so no third IsWorking entry appears among the four expected.
				OnOtherThread(() => model.Work().Dispose());
				Pump(dispatcher);
			}

			Assert.Equal(new[] { "IsActive=True", "IsWorking=True", "IsWorking=False", "IsActive=False" }, changes);
			// Reading from another thread is refused.
			Exception readError = null, createError = null;
			OnOtherThread(() => readError = Record.Exception(() => model.IsWorking));
			// Constructing a model off the test's thread fails the same way reading one does.
			OnOtherThread(() => createError = Record.Exception(() => new WorkModel()));
			Assert.IsType<InvalidOperationException>(readError);
			Assert.IsType<InvalidOperationException>(createError);
		}

		[Fact]
		public void CoercionSkipsObjectsOfAnotherType()
		{
			// WPF calls an attached property's coercer for every object the property is set on.
			var coerce = DependencyPropertyUtility.GenerateCoerceValueCallback<CoercedTarget, int>(target => value => value * 2);

			// A plain DependencyObject is not a CoercedTarget, so 3 passes through unchanged; a
			// CoercedTarget gets 3 * 2 = 6.
			Assert.Equal(3, coerce(new DependencyObject(), 3));
			Assert.Equal(6, coerce(new CoercedTarget(), 3));
		}

		private static void OnOtherThread(Action action)
		{
			// Join blocks until the action ends, so values it assigns to captured variables can be
			// read right after.
			var thread = new System.Threading.Thread(() => action());
			thread.Start();
			thread.Join();
		}

		private static void Pump(Dispatcher dispatcher)
		{
			var frame = new DispatcherFrame();
			// The frame-ending callback is queued at Background priority, below normal operations,
			// so work already queued at higher priority runs first; PushFrame returns once
			// Continue is false.
			dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f => ((DispatcherFrame) f).Continue = false), frame);
			Dispatcher.PushFrame(frame);
		}

		private sealed class CoercedTarget : DependencyObject
		{
		}

		/// <summary>
		/// Exposes DataModel's StartWorking and IsActive to the test.
		/// </summary>
		private sealed class WorkModel : DataModel
		{
			public Scope Work()
			{
				return StartWorking();
			}

			public bool Active
			{
				get { return IsActive; }
			}
		}
	}
}
