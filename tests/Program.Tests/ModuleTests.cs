/*
 * Drives the module's load, unload, exit lists, lock and CRT settings through Module1's own entry
 * points, and runs Main with a captured console. A test that unloads the domain calls Native.Load
 * at its end, so the next test finds the module loaded again. AddToAppDomainExitList adds to the
 * per-domain list in the same way _atexit_m adds to the process list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CrtImplementationDetails;
using Xunit;

public unsafe class ModuleTests
{
	private static readonly List<int> ran = new List<int>();

	private static void First()
	{
		ran.Add(1);
	}

	private static void Second()
	{
		ran.Add(2);
	}

	private static int AddToAppDomainExitList(delegate*<void> func)
	{
		fixed (uint* size = &Module1.__exit_list_size_app_domain)
		fixed (void*** end = &Module1.__onexitend_app_domain)
		fixed (void*** begin = &Module1.__onexitbegin_app_domain)
		{
			return Module1._atexit_helper(func, size, end, begin);
		}
	}

	[Fact]
	public void LoadRunsEveryStepAndUnloadLeavesTheDefaultDomain()
	{
		Assert.Equal(Progress.State.Completed, Module1.nativeState);
		Assert.Equal(Progress.State.Completed, Module1.perProcessState);
		Assert.Equal(Progress.State.Completed, Module1.perAppDomainState);
		Assert.Equal(1, Module1.isInitialized);
		Assert.False(Module1.NeedsNativeInitialization());
		Assert.True(Module1.IsLockValid());
		// Unloading brings the domain count to 0, puts the native startup state back to
		// uninitialized and drops the lock.
		Module1.DomainUnload(null, EventArgs.Empty);
		Assert.Equal(0, Module1.appDomainCount);
		Assert.Equal(__enative_startup_state.__uninitialized, Module1.__native_startup_state);
		Assert.True(Module1.NeedsNativeInitialization());
		Assert.False(Module1.IsLockValid());
		Native.Load();
		Assert.Equal(1, Module1.appDomainCount);
		Assert.Equal(Progress.State.Completed, Module1.nativeState);
		Assert.True(Module1.IsLockValid());
	}

	[Fact]
	public void AppDomainExitListRunsLastAddedFirstAndOnlyOnce()
	{
		ran.Clear();
		Assert.Equal(0, AddToAppDomainExitList(&First));
		Assert.Equal(0, AddToAppDomainExitList(&Second));
		// A null function is refused with -1 and not added.
		Assert.Equal(-1, AddToAppDomainExitList(null));
		Module1.DomainUnload(null, EventArgs.Empty);
		// The list runs the last added first: Second, then First.
		Assert.Equal(new[] { 2, 1 }, ran);
		Module1.DomainUnload(null, EventArgs.Empty);
		// The second unload finds the list already run and calls nothing.
		Assert.Equal(2, ran.Count);
		Native.Load();
	}

	[Fact]
	public void ExitListGrowsFrom32To64SlotsWhenFull()
	{
		ran.Clear();
		for (int index = 0; index < 32; index++)
		{
			Assert.Equal(0, AddToAppDomainExitList(&First));
		}
		Assert.Equal(32u, Module1.__exit_list_size_app_domain);
		// The 33rd entry doubles the list from 32 to 64 slots. All 33 entries run, Second first.
		Assert.Equal(0, AddToAppDomainExitList(&Second));
		Assert.Equal(64u, Module1.__exit_list_size_app_domain);
		Module1.DomainUnload(null, EventArgs.Empty);
		Assert.Equal(33, ran.Count);
		Assert.Equal(2, ran[0]);
		Native.Load();
	}

	[Fact]
	public void TheLockLivesUntilItsLastReference()
	{
		int references = Module1.lockRefCount;
		Module1.AddLockRef();
		Assert.True(Module1.EnterLockIfValid());
		Assert.True(Module1.ExitLockIfValid());
		// One more removal than the count read before AddLockRef ends the lock. After that a new
		// exit list entry is refused.
		for (int index = 0; index <= references; index++)
		{
			Assert.True(Module1.IsLockValid());
			Module1.RemoveLockRef();
		}
		Assert.False(Module1.IsLockValid());
		Assert.False(Module1.EnterLockIfValid());
		Assert.Equal(-1, AddToAppDomainExitList(&First));
		for (int index = 0; index < references; index++)
		{
			// Restores the count the lock had when the test began.
			Assert.True(Module1.InitializeLock());
		}
	}

	[Fact]
	public void CrtSettingsTakeTheModulesModes()
	{
		Module1._fmode = 0x8000;
		Module1._commode = 0x4000;
		Module1.InitializeCrtSettings();
		// InitializeCrtSettings copies the module's modes to the C runtime's, also when they are
		// 0.
		Assert.Equal(0x8000, *Module1.__p__fmode());
		Assert.Equal(0x4000, *Module1.__p__commode());
		Module1._fmode = 0;
		Module1._commode = 0;
		Module1.InitializeCrtSettings();
		Assert.Equal(0, *Module1.__p__fmode());
	}

	[Fact]
	public void MainPrintsDistanceAndDirectionAndRejectsWhatIsNoNumber()
	{
		TextWriter output = Console.Out, error = Console.Error;
		try
		{
			StringWriter written = new StringWriter();
			Console.SetOut(written);
			Console.SetError(written);
			Assert.Equal(0, Module1.Main(new[] { "0", "0", "3", "4" }));
			// The format 0.## drops trailing zeros, so the distance prints as 5 and the direction
			// as 53.13.
			Assert.Equal("distance 5\ndirection 53.13 degrees\n", written.ToString().Replace("\r", ""));
			written.GetStringBuilder().Clear();
			Assert.Equal(1, Module1.Main(new[] { "0", "0", "x", "4" }));
			Assert.Equal("error: 'x' is not a number\n", written.ToString().Replace("\r", ""));
			written.GetStringBuilder().Clear();
			Assert.Equal(1, Module1.Main(new string[0]));
			Assert.StartsWith("usage:", written.ToString());
		}
		finally
		{
			Console.SetOut(output);
			Console.SetError(error);
		}
	}
}
