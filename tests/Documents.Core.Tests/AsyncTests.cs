/*
 * Tests the Async control-flow helpers (For, While, ForEach, their slice variants, If, Try and
 * Using) with steps that either return null, meaning they finished inline, or return a WorkItem
 * that runs later. Each test first checks what has already run when the helper returns. It then
 * drives the rest with Wait or GetResult and checks order, counts, cleanup and how exceptions come
 * out. Deferred is the one helper the tests share to make a step asynchronous, and no state is
 * shared between tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Documents.Core;
using Xunit;

namespace Documents.Core.Tests
{
	public class AsyncTests
	{
		/// <summary>
		/// Wraps the action in a work item with DispatchAsync continuation; the tests rely on it
		/// not running before the returned item is driven by Wait or GetResult, and a null return
		/// making it an untyped step.
		/// </summary>
		private static WorkItem Deferred(Action action)
		{
			return WorkItem.Create(() => { action(); return null; }, WorkItemContinuationType.DispatchAsync);
		}

		[Fact]
		public void ForRunsEveryIndexInOrderWhenAStepIsDeferred()
		{
			var seen = new List<int>();
			// Indices are 0, 2, 4, 6, 8; index 4 returns a deferred item while the others complete
			// inline through If(true, ...), so only 0 and 2 run before For returns.
			WorkItem loop = Async.For(0, 10, 2, i => i == 4 ? Deferred(() => seen.Add(i)) : Async.If(true, () => { seen.Add(i); return null; }));

			Assert.Equal(new[] { 0, 2 }, seen);
			// Wait runs the deferred step for 4 and then continues the loop with 6 and 8, keeping
			// index order.
			loop.Wait();
			Assert.Equal(new[] { 0, 2, 4, 6, 8 }, seen);
		}

		[Fact]
		public void SynchronousChainsFinishBeforeTheCallReturns()
		{
			int count = 0;
			// Every step returns null, so all five run before For returns and the result is either
			// null or already completed.
			WorkItem loop = Async.For(0, 5, 1, i => { count++; return null; });
			Assert.Equal(5, count);
			Assert.True(loop == null || loop.IsCompleted);
			// An empty range (3 to 3) and a false condition never call their bodies, which would
			// throw, and nothing pending means null is returned.
			Assert.Null(Async.For(3, 3, 1, i => { throw new InvalidOperationException(); }));
			Assert.Null(Async.If(false, () => { throw new InvalidOperationException(); }));
		}

		[Fact]
		public void LongLoopsDoNotOverflowTheStack()
		{
			int forCount = 0, whileCount = 0, eachCount = 0;
			// A hundred thousand inline steps for each loop kind; each must finish without running
			// out of stack.
			Async.For(0, 100000, 1, i => { forCount++; return null; }).Wait();
			Async.While(() => whileCount < 100000, () => { whileCount++; return null; }).Wait();
			Async.ForEach(new int[100000], x => { eachCount++; return null; }).Wait();

			int deferredCount = 0;
			// Every thousandth index is deferred, so 100 steps resume through Wait while the rest
			// run inline between them; all 100000 must still be counted.
			Async.For(0, 100000, 1, i => i % 1000 == 0 ? Deferred(() => deferredCount++) : Async.If(true, () => { deferredCount++; return null; })).Wait();

			Assert.Equal(new[] { 100000, 100000, 100000, 100000 }, new[] { forCount, whileCount, eachCount, deferredCount });
		}

		[Fact]
		public void SliceLoopsYieldAndResumeAtTheNextItem()
		{
			var seen = new List<int>();
			// After the call only index 0 has run: its body returns false (0 % 2 is not 1) and the
			// loop hands back control, resuming at index 1 once it is waited on.
			WorkItem loop = Async.ForSlice(0, 6, 1, i => { seen.Add(i); return i % 2 == 1; });
			Assert.Equal(new[] { 0 }, seen);
			loop.Wait();
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, seen);

			seen.Clear();
			// Every body returns false, yet waiting still visits each of the three items once, in
			// order.
			Async.ForEachSlice(new[] { 10, 11, 12 }, x => { seen.Add(x); return false; }).Wait();
			Assert.Equal(new[] { 10, 11, 12 }, seen);

			int n = 0;
			// The body returns false only when n becomes 2; the loop still continues after that
			// and stops when n < 4 fails, leaving n at 4.
			Async.WhileSlice(() => n < 4, () => ++n != 2).Wait();
			Assert.Equal(4, n);
		}

		/// <summary>
		/// An iterator whose finally block runs when the enumerator is disposed or runs past its
		/// last item, so Disposed counts enumerator cleanups.
		/// </summary>
		private sealed class CountingEnumerable : IEnumerable<int>
		{
			public int Disposed;
			public IEnumerator<int> GetEnumerator()
			{
				try
				{
					yield return 1;
					yield return 2;
				}
				finally
				{
					this.Disposed++;
				}
			}

			IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
		}

		[Fact]
		public void ForEachDisposesTheEnumeratorAfterTheLastItemOrAFailure()
		{
			var items = new CountingEnumerable();
			// Each item's step is deferred, so the enumerator is still open when ForEach returns;
			// after Wait it must have been disposed exactly once.
			WorkItem loop = Async.ForEach(items, x => Deferred(() => { }));
			Assert.Equal(0, items.Disposed);
			loop.Wait();
			Assert.Equal(1, items.Disposed);

			var failing = new CountingEnumerable();
			// The first deferred step throws; Wait must rethrow it and the enumerator must still
			// have been disposed once.
			WorkItem failed = Async.ForEach(failing, x => Deferred(() => { throw new FormatException(); }));
			Assert.Throws<FormatException>(() => failed.Wait());
			Assert.Equal(1, failing.Disposed);
		}

		[Fact]
		public void FinallyRunsOnceOnSuccessAndOnFailure()
		{
			int finallyCount = 0;
			// The try body is deferred, so finally runs during Wait, once.
			Async.Try(() => Deferred(() => { }), @finally: () => finallyCount++).Wait();
			Assert.Equal(1, finallyCount);

			// A body that throws inline makes Try itself throw, after finally has run: count 2.
			Assert.Throws<FormatException>(() => Async.Try(() => { throw new FormatException(); }, @finally: () => finallyCount++));
			Assert.Equal(2, finallyCount);

			WorkItem failed = Async.Try(() => Deferred(() => { throw new FormatException(); }), @finally: () => finallyCount++);
			// With a deferred failure finally has not run yet when Try returns; it runs during
			// Wait, bringing the count to 3.
			Assert.Equal(2, finallyCount);
			Assert.Throws<FormatException>(() => failed.Wait());
			Assert.Equal(3, finallyCount);

			// The typed overload passes the body's result 7 through GetResult; the second argument
			// here is the finally action, which runs once more (count 4).
			Assert.Equal(7, Async.Try(() => Deferred(() => { }).Then(() => 7), () => finallyCount++).GetResult());
			Assert.Equal(4, finallyCount);
		}

		[Fact]
		public void CatchHandlesItsExceptionTypeOnlyAndFinallyFollows()
		{
			var log = new List<string>();
			// An inline FormatException is handled, then finally runs; nothing is left pending, so
			// Try returns null.
			Assert.Null(Async.Try<FormatException>(() => { throw new FormatException(); }, e => log.Add("catch"), () => log.Add("finally")));
			Async.Try<FormatException>(() => Deferred(() => { throw new FormatException(); }), e => log.Add("catch2"), () => log.Add("finally2")).Wait();
			Assert.Equal(new[] { "catch", "finally", "catch2", "finally2" }, log);

			log.Clear();
			// An ArgumentException does not match the catch type, so only finally runs and the
			// exception escapes, both inline and deferred; the log ends with two finally entries.
			Assert.Throws<ArgumentException>(() => Async.Try<FormatException>(() => { throw new ArgumentException(); }, e => log.Add("catch"), () => log.Add("finally")));
			WorkItem other = Async.Try<FormatException>(() => Deferred(() => { throw new ArgumentException(); }), e => log.Add("catch"), () => log.Add("finally"));
			Assert.Throws<ArgumentException>(() => other.Wait());
			Assert.Equal(new[] { "finally", "finally" }, log);

			// When the catch handles the failure, Then(() => 5) never runs and the typed result is
			// the default 0.
			Assert.Equal(0, Async.Try<FormatException, int>(() => Deferred(() => { throw new FormatException(); }).Then(() => 5), e => { }).GetResult());
		}

		[Fact]
		public void LaterCatchClausesSeeOnlyTheTrysUnhandledException()
		{
			var log = new List<string>();
			// The ArgumentException skips the FormatException clause and is handled by the second
			// one, then finally runs.
			Async.Try<FormatException, ArgumentException>(() => Deferred(() => { throw new ArgumentException(); }),
				e => log.Add("format"), e => log.Add("argument"), () => log.Add("finally")).Wait();
			Assert.Equal(new[] { "argument", "finally" }, log);

			// An exception thrown by the first handler is not handled by the second clause.
			WorkItem rethrown = Async.Try<FormatException, ArgumentException>(() => Deferred(() => { throw new FormatException(); }),
				e => { throw new ArgumentException(); }, e => log.Add("wrong"));
			Assert.Throws<ArgumentException>(() => rethrown.Wait());

			log.Clear();
			// Only the third clause matches the thrown InvalidOperationException, so only "3" is
			// logged.
			Async.Try<FormatException, ArgumentException, InvalidOperationException>(() => Deferred(() => { throw new InvalidOperationException(); }),
				e => log.Add("1"), e => log.Add("2"), e => log.Add("3")).Wait();
			Assert.Equal(new[] { "3" }, log);
		}

		/// <summary>
		/// Counts Dispose calls so the tests can check disposal happens once and when.
		/// </summary>
		private sealed class Resource : IDisposable
		{
			public int Disposed;
			public void Dispose() { this.Disposed++; }
		}

		[Fact]
		public void UsingDisposesAfterTheStatementCompletesOrFails()
		{
			var resource = new Resource();
			// The result reads r.Disposed inside the statement, so 40 shows the resource was not
			// yet disposed when the value was made; disposal comes after.
			WorkItem<int> item = Async.Using(resource, r => Deferred(() => { }).Then(() => r.Disposed + 40));
			Assert.Equal(0, resource.Disposed);
			Assert.Equal(40, item.GetResult());
			Assert.Equal(1, resource.Disposed);

			var failing = new Resource();
			// A deferred body that throws still gets the resource disposed exactly once, and Wait
			// rethrows.
			WorkItem failed = Async.Using(failing, r => Deferred(() => { throw new FormatException(); }));
			Assert.Throws<FormatException>(() => failed.Wait());
			Assert.Equal(1, failing.Disposed);
		}

		[Fact]
		public void AFailedStepStopsTheChainAndItsFailureReachesTheDriver()
		{
			var log = new List<int>();
			// Each step is deferred; index 2 throws, so 3 and 4 never run, the log holds 0 and 1,
			// and Wait rethrows the failure.
			WorkItem loop = Async.For(0, 5, 1, i => Deferred(() => { if (i == 2) throw new FormatException(); log.Add(i); }));
			Assert.Throws<FormatException>(() => loop.Wait());
			Assert.Equal(new[] { 0, 1 }, log);
			// GetResult can be called on a null WorkItem<int> reference and gives 0.
			Assert.Equal(0, ((WorkItem<int>)null).GetResult());
		}
	}
}
