using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;
using CrtImplementationDetails;

internal partial class Module1
{
	// The C runtime's state.
	internal static uint __native_dllmain_reason = uint.MaxValue;

	internal static uint __native_vcclrit_reason = uint.MaxValue;

	internal static __enative_startup_state __native_startup_state;

	internal static int _fmode;

	internal static int _commode;

	internal static int __globallocalestatus = -1;

	internal static bool isPerProcessInitialized;

	internal static bool isNativeInitialized;

	internal static bool isNativeInitializedByModule;

	internal static bool isDefaultDomainEntered;

	// The number of domains that loaded the module.
	internal static int appDomainCount;

	// The process exit list: its size in slots, and its encoded begin and end.
	internal static uint __exit_list_size;

	internal unsafe static void** __onexitbegin_m;

	internal unsafe static void** __onexitend_m;

	// Loads the module as the C++/CLI loader does.
	[SecuritySafeCritical]
	unsafe static Module1()
	{
		LanguageSupport languageSupport;
		LanguageSupportConstruct(&languageSupport);
		try
		{
			LanguageSupportInitialize(&languageSupport);
		}
		finally
		{
			LanguageSupportDestruct(&languageSupport);
		}
	}

	/// <summary>
	/// With four numbers X1 Y1 X2 Y2, prints the distance and the direction in degrees from the
	/// first point to the second.
	/// </summary>
	internal unsafe static int Main(string[] args)
	{
		InitializeCrtSettings();
		if (args.Length != 4)
		{
			Console.WriteLine("usage: Program X1 Y1 X2 Y2");
			return 1;
		}
		double[] p = new double[4];
		for (int index = 0; index < 4; index++)
		{
			IntPtr text = Marshal.StringToHGlobalAnsi(args[index]);
			int isNumber = IsNkZahl((sbyte*)text.ToPointer());
			Marshal.FreeHGlobal(text);
			if (isNumber == 0)
			{
				Console.Error.WriteLine("error: '{0}' is not a number", args[index]);
				return 1;
			}
			// IsNkZahl allows blanks anywhere and lets "." or "-" through; those read as 0.
			double.TryParse(args[index].Replace(" ", ""), NumberStyles.Float, CultureInfo.InvariantCulture, out p[index]);
		}
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "distance {0:0.##}", Abstand2Pkt(p[0], p[1], p[2], p[3])));
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "direction {0:0.##} degrees", CalcWkl(p[2] - p[0], p[3] - p[1])));
		return 0;
	}

	/// <summary>
	/// Whether the module has per-process initialisation to do: its per-process initializer is
	/// RegisterReleaseManagedClassFactories.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasPerProcess()
	{
		return true;
	}

	/// <summary>
	/// Whether the module has native initialisation to do: as a mixed module it starts the native C
	/// runtime.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasNative()
	{
		return true;
	}

	/// <summary>
	/// Enters the default domain. This process has no other, so the call made there runs here.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void EnterDefaultDomain()
	{
		DefaultDomainNoop(null);
		isDefaultDomainEntered = true;
	}

	[SecurityCritical]
	internal unsafe static void LeaveDefaultDomain()
	{
		if (isDefaultDomainEntered)
		{
			DefaultDomainExitCallback(null);
		}
	}

	/// <summary>
	/// The load steps. Each names itself first, so that a failure reports the step that was
	/// running, and moves its state from Started to Completed.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void RunLoadSteps(LanguageSupport* c)
	{
		if (NeedsNativeInitialization())
		{
			InitializeDefaultAppDomain(c);
		}
		if (HasNative() && !isNativeInitialized && __native_startup_state == __enative_startup_state.__uninitialized)
		{
			GcRootAssign((gcroot*)c, "The C++ module failed to load during native initialization.\n");
			nativeState = Progress.State.Started;
			__native_startup_state = __enative_startup_state.__initializing;
			__native_startup_state = __enative_startup_state.__initialized;
			isNativeInitializedByModule = true;
			isNativeInitialized = true;
			nativeState = Progress.State.Completed;
		}
		if (HasPerProcess() && !isPerProcessInitialized)
		{
			GcRootAssign((gcroot*)c, "The C++ module failed to load during process initialization.\n");
			perProcessState = Progress.State.Started;
			_initatexit_m();
			RegisterReleaseManagedClassFactories();
			isPerProcessInitialized = true;
			perProcessState = Progress.State.Completed;
		}
		GcRootAssign((gcroot*)c, "The C++ module failed to load during appdomain initialization.\n");
		perAppDomainState = Progress.State.Started;
		_initatexit_app_domain();
		perAppDomainState = Progress.State.Completed;
		InitializeUninitializer(c);
		isInitialized = 1;
	}

	[SecurityCritical]
	internal unsafe static void AllocLockHandle(object value)
	{
		lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	[SecuritySafeCritical]
	internal static object GetLockObject()
	{
		ValueType handle = GetLockHandle();
		return (handle != null) ? ((GCHandle)handle).Target : null;
	}

	[SecurityCritical]
	internal unsafe static void FreeLockHandle()
	{
		((GCHandle)GetLockHandle()).Free();
		lockHandle = null;
	}

	[SecurityCritical]
	internal unsafe static int _atexit_m(delegate*<void> func)
	{
		fixed (uint* size = &__exit_list_size)
		fixed (void*** end = &__onexitend_m)
		fixed (void*** begin = &__onexitbegin_m)
		{
			return _atexit_helper(func, size, end, begin);
		}
	}

	[SecurityCritical]
	internal unsafe static void _exit_callback()
	{
		fixed (void*** end = &__onexitend_m)
		fixed (void*** begin = &__onexitbegin_m)
		{
			_exit_list_run(end, begin);
		}
	}

	[SecurityCritical]
	internal unsafe static void _app_exit_callback()
	{
		fixed (void*** end = &__onexitend_app_domain)
		fixed (void*** begin = &__onexitbegin_app_domain)
		{
			_exit_list_run(end, begin);
		}
	}

	/// <summary>
	/// Runs an exit list from its last entry to its first, frees it and drops the lock reference
	/// that _initatexit_m or _initatexit_app_domain took for it. A list not made, or already run,
	/// is null and left alone.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void _exit_list_run(void*** __ponexitend_e, void*** __ponexitbegin_e)
	{
		if (*__ponexitbegin_e == null)
		{
			return;
		}
		void** begin = (void**)DecodePointer(*__ponexitbegin_e);
		void** end = (void**)DecodePointer(*__ponexitend_e);
		while (--end >= begin)
		{
			delegate*<void> func = (delegate*<void>)(*end);
			if (func != null)
			{
				*end = null;
				func();
			}
		}
		Marshal.FreeHGlobal(new IntPtr(begin));
		*__ponexitbegin_e = null;
		*__ponexitend_e = null;
		TerminateLock();
	}

	/// <summary>
	/// Destroys the module's CAtlReleaseManagedClassFactories object at process exit. The module
	/// registers no COM class factory, so there is none for it to release.
	/// </summary>
	internal static void ReleaseManagedClassFactoriesDestruct()
	{
	}

	/// <summary>
	/// Gets a buffer of at least nLength characters and sets the string's length to nLength.
	/// </summary>
	internal unsafe static sbyte* GetBufferSetLength(ATL.CSimpleStringT* c, int nLength)
	{
		sbyte* buffer = GetBuffer(c, nLength);
		ReleaseBuffer((int)c, nLength);
		return buffer;
	}

	/// <summary>
	/// Releases the buffer of the string at address str: sets its length and writes the
	/// terminator. A length of -1 counts up to the terminator, within the allocation.
	/// </summary>
	internal unsafe static void ReleaseBuffer(int str, int nNewLength)
	{
		ATL.CSimpleStringT* c = (ATL.CSimpleStringT*)str;
		ATL.CStringData* data = GetStringData(c);
		if (nNewLength == -1)
		{
			nNewLength = SafeStringLength((sbyte*)(*(int*)c), (uint)(*(int*)((nint)data + 8)));
		}
		*(int*)((nint)data + 4) = nNewLength;
		*(sbyte*)((nint)(*(int*)c) + nNewLength) = 0;
	}

	/// <summary>
	/// Forks the string: gives it its own data of nLength characters with the old text, and drops
	/// one reference on the old data, which is freed with the last.
	/// </summary>
	internal unsafe static void Fork(ATL.CSimpleStringT* c, int nLength)
	{
		ATL.CStringData* oldData = GetStringData(c);
		int oldLength = *(int*)((nint)oldData + 4);
		ATL.CStringData* newData = (ATL.CStringData*)NativeAllocate((uint)(nLength + 17));
		if (newData == null)
		{
			ThrowMemoryException();
		}
		*(int*)newData = *(int*)oldData;
		*(int*)((nint)newData + 4) = oldLength;
		*(int*)((nint)newData + 8) = nLength;
		*(int*)((nint)newData + 12) = 1;
		int nCharsToCopy = ((oldLength < nLength) ? oldLength : nLength) + 1;
		CopyChars((sbyte*)GetChars(newData), (uint)nCharsToCopy, (sbyte*)GetChars(oldData), nCharsToCopy);
		if (InterlockedDecrement((int*)((nint)oldData + 12)) <= 0)
		{
			NativeFree(oldData);
		}
		Attach(c, newData);
	}

	/// <summary>
	/// Reallocates an unshared string to nLength characters. Its data has one reference, so the
	/// fork copies the text and frees the old data.
	/// </summary>
	internal unsafe static void Reallocate(ATL.CSimpleStringT* c, int nLength)
	{
		Fork(c, nLength);
	}

	/// <summary>
	/// Assigns _Count characters. A pointer inside the string itself is moved to the front in
	/// place; otherwise the text goes to the heap when it does not fit the capacity.
	/// </summary>
	internal unsafe static std.basic_string* Assign(std.basic_string* c, sbyte* _Ptr, uint _Count)
	{
		uint capacity = (uint)(*(int*)((nint)c + 20));
		sbyte* text = (16 <= capacity) ? ((sbyte*)(*(int*)c)) : ((sbyte*)c);
		if (Inside(c, _Ptr))
		{
			uint rest = Size(c) - (uint)(_Ptr - text);
			if (_Count > rest)
			{
				_Count = rest;
			}
		}
		else if (capacity < _Count)
		{
			if (MaxSize(c) < _Count)
			{
				ThrowHResult(-2147024809);
			}
			Tidy(c);
			capacity = _Count | 15u;
			text = (sbyte*)@new(capacity + 1);
			*(int*)c = (int)text;
			*(int*)((nint)c + 20) = (int)capacity;
		}
		Move(text, _Ptr, _Count);
		*(int*)((nint)c + 16) = (int)_Count;
		sbyte terminator = 0;
		AssignChar(text + _Count, &terminator);
		return c;
	}

	/// <summary>
	/// Takes over the other iterator's container link, the proxy at offset 0.
	/// </summary>
	internal unsafe static void IteratorBaseAssign(std._Iterator_base12* c, std._Iterator_base12* _Right)
	{
		*(int*)c = *(int*)_Right;
	}
}
