// The native types that Module1 reaches by offset, as the decompiler shows a native C++ type:
// only the 32-bit size, no fields.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// RunLoadSteps moves this state from __uninitialized through __initializing to __initialized, and
/// starts native initialisation only while it is still __uninitialized. Unloading the domain sets
/// it back, as ModuleTests checks.
/// </summary>
internal enum __enative_startup_state
{
	__uninitialized,
	__initializing,
	__initialized
}

/// <summary>
/// It declares no members, so any value of it is only a cast number.
/// </summary>
internal enum _HEAP_INFORMATION_CLASS
{
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct _iobuf
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HWND__
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HINSTANCE__
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HKEY__
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct tagMSG
{
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct tm
{
}

/// <summary>
/// Size 48 in the 32-bit C runtime layout. WindowsTests reads the file size from offset 20.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
internal struct stat
{
}

[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
internal struct _stat64i32
{
}

[StructLayout(LayoutKind.Sequential, Size = 320)]
[NativeCppClass]
internal struct _WIN32_FIND_DATAA
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct _SECURITY_ATTRIBUTES
{
}

[StructLayout(LayoutKind.Sequential, Size = 68)]
[NativeCppClass]
internal struct _STARTUPINFOA
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _PROCESS_INFORMATION
{
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct _RTL_CRITICAL_SECTION
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct tagVARIANT
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _GUID
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _s__ThrowInfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct _startupinfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct _IMAGE_DOS_HEADER
{
}

[StructLayout(LayoutKind.Sequential, Size = 248)]
[NativeCppClass]
internal struct _IMAGE_NT_HEADERS
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct CFileFind
{
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct CStdioFile
{
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct CFileException
{
}

[StructLayout(LayoutKind.Sequential, Size = 72)]
[NativeCppClass]
internal struct CArchive
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CDumpContext
{
}

namespace ATL
{
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct CString
	{
	}

	/// <summary>
	/// Four bytes: the address of the characters. The CStringData header sits in the 16 bytes
	/// before them.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct CSimpleStringT
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct CStringT
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[NativeCppClass]
	internal struct CStrBufT
	{
	}

	/// <summary>
	/// Four ints in this order: manager, length, allocated length and reference count, as Fork
	/// writes them at offsets 0 to 12. The characters follow, so Fork allocates nLength + 17 bytes:
	/// the header plus one byte for the terminator.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[NativeCppClass]
	internal struct CStringData
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct CAtlTransactionManager
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[NativeCppClass]
	internal struct CComCriticalSection
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct CComBSTR
	{
	}

	/// <summary>
	/// Sixteen bytes. WindowsTests writes the type tag as a short at offset 0 and the value at
	/// offset 8.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[NativeCppClass]
	internal struct CComVariant
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct CFileTimeSpan
	{
	}

	/// <summary>
	/// One handle. HandleCopyConstruct moves it to the copy and sets the source to 0.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct CHandle
	{
	}

	/// <summary>
	/// Size 1, as an empty C++ class has. ReleaseManagedClassFactoriesDestruct has nothing to
	/// release for it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct CAtlReleaseManagedClassFactories
	{
	}

	/// <summary>
	/// The key handle sits at offset 0. RegKeyCopyConstruct moves it and leaves the other two ints
	/// of both objects at 0.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct CRegKey
	{
	}
}

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct exception
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct runtime_error
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 20)]
	[NativeCppClass]
	internal struct system_error
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 40)]
	[NativeCppClass]
	internal struct ios_base
	{
		[StructLayout(LayoutKind.Sequential, Size = 20)]
		[NativeCppClass]
		internal struct failure
		{
		}
	}

	/// <summary>
	/// 24 bytes: a 16-byte inline buffer or heap pointer at 0, the size at 16 and the capacity at
	/// 20. Assign reads the text from the inline buffer while the capacity is below 16.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[NativeCppClass]
	internal struct basic_string
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct allocator
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct gn
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct jn
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[NativeCppClass]
	internal struct _String_val
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct _Lockit
	{
	}

	/// <summary>
	/// Four bytes: a pointer to a facet. LocaleCopyConstruct copies the pointer and raises the
	/// count in the facet's second int.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct locale
	{
		[StructLayout(LayoutKind.Sequential, Size = 8)]
		[NativeCppClass]
		internal struct facet
		{
		}
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct _Exception_ptr
	{
	}

	/// <summary>
	/// The container link, the proxy, is at offset 0 and is the one word IteratorBaseAssign copies.
	/// A copy construct clears the second word.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct _Iterator_base12
	{
	}
}
