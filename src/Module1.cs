/*
 * Connects native and managed code in one module. It declares P/Invoke entry points into the
 * Windows API, the C runtime, MFC and the C++ standard library, wraps several of them in thin
 * helpers, and adds string, angle and number-parsing utilities that work on null-terminated byte
 * strings. The CString and std::basic_string helpers read those objects at fixed byte offsets and
 * store pointers in 4-byte int slots, so they depend on 32-bit pointers and on the 16-byte header
 * that sits before CString characters. Module load and unload run through
 * LanguageSupportInitialize, Cleanup, DomainUnload and the default-domain exit callback, which
 * share appDomainCount. Exit callbacks live in HGlobal arrays whose begin and end pointers are
 * stored encoded, and _atexit_helper changes them only while it holds the reference-counted lock
 * object.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using CrtImplementationDetails;

internal partial class Module1
{
	/// <summary>
	/// DomainUnload sets this to 1 through Interlocked.Exchange, so the exit callbacks run at most
	/// once per domain; ResetUninitialized puts it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int isUninitialized;

	/// <summary>
	/// The four Progress.State fields record how far each setup stage got; each one has a Reset
	/// method that returns it to Uninitialized.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State vtablesState;

	/// <summary>
	/// Cleared by ResetProcessInitialized.
	/// </summary>
	[FixedAddressValueType]
	internal static bool isProcessInitialized;

	[FixedAddressValueType]
	internal static Progress.State nativeState;

	/// <summary>
	/// DomainUnload does nothing while this is 0; ResetInitialized clears it.
	/// </summary>
	[FixedAddressValueType]
	internal static int isInitialized;

	[FixedAddressValueType]
	internal static Progress.State perAppDomainState;

	[FixedAddressValueType]
	internal static Progress.State perProcessState;

	/// <summary>
	/// Capacity, in entries, of the per-appdomain exit list; _initatexit_app_domain starts it at 32
	/// and _atexit_helper grows it.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Start of that list, held as an EncodePointer value; it must go through DecodePointer before
	/// use.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void** __onexitbegin_app_domain;

	/// <summary>
	/// One past the last registered entry, also encoded; begin equal to end means the list is
	/// empty.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void** __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value of the lock object, or null when no lock exists; GetLockHandle turns it
	/// back into a GCHandle.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* lockHandle;

	/// <summary>
	/// Number of InitializeLock calls not yet matched by TerminateLock; when RemoveLockRef brings
	/// it to zero, the handle is freed.
	/// </summary>
	[FixedAddressValueType]
	internal static int lockRefCount;

	/// <summary>
	/// Decodes pointers produced by EncodePointer; _atexit_helper uses this pair to read and store
	/// the exit list bounds.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* DecodePointer(void* Ptr);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_encoded_null")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _encoded_null();

	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* EncodePointer(void* Ptr);

	[DllImport("ADVAPI32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int IsTextUnicode(void* p0, int p1, int* p2);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint fread(void* p0, uint p1, uint p2, _iobuf* p3);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_strdup", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* strdup(sbyte* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_strupr", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* strupr(sbyte* p0);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint GetPrivateProfileStringA(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, uint p4, sbyte* p5);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint GetPrivateProfileIntA(sbyte* p0, sbyte* p1, int p2, sbyte* p3);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_unlink", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int unlink(sbyte* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "strstr", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* NativeStrStr(sbyte* p0, sbyte* p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int feof(_iobuf* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* fgets(sbyte* p0, int p1, _iobuf* p2);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void _splitpath(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4);

	[DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int KillTimer(HWND__* p0, uint p1);

	[DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int DispatchMessageA(tagMSG* p0);

	[DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int TranslateMessage(tagMSG* p0);

	[DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int IsDialogMessageA(HWND__* p0, tagMSG* p1);

	[DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int PeekMessageA(tagMSG* p0, HWND__* p1, uint p2, uint p3, uint p4);

	[DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HWND__* GetFocus();

	[DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int MessageBoxA(HWND__* p0, sbyte* p1, sbyte* p2, uint p3);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fileno", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int fileno(_iobuf* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int _access(sbyte* p0, int p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int fclose(_iobuf* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "strchr", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* NativeStrChr(sbyte* p0, int p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe _iobuf* fopen(sbyte* p0, sbyte* p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint strftime(sbyte* p0, uint p1, sbyte* p2, tm* p3);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe tm* _localtime64(long* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe long _time64(long* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_stricmp", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int stricmp(sbyte* p0, sbyte* p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int _fstat64i32(int p0, _stat64i32* p1);

	/// <summary>
	/// The mfc100 imports use ThisCall, so the first argument is the object whose member function
	/// is called.
	/// </summary>
	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void CStringConstruct(ATL.CString* p0, sbyte* p1);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void CStringConstruct(ATL.CString* p0, ATL.CString* p1);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* CStringGetPointer(ATL.CString* p0);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CSimpleStringT* StringGetSimple(ATL.CStringT* p0);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int StringFind(ATL.CStringT* p0, sbyte* p1);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int StringReplace(ATL.CStringT* p0, int p1, int p2);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int StringFindChar(ATL.CStringT* p0, sbyte p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint strnlen(sbyte* p0, uint p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_mkdir", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int mkdir(sbyte* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void exit(int p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int system(sbyte* p0);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int FindClose(void* p0);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int FindNextFileA(void* p0, _WIN32_FIND_DATAA* p1);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* FindFirstFileA(sbyte* p0, _WIN32_FIND_DATAA* p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void NativeStringRelease(sbyte* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* memmove(void* p0, void* p1, uint p2);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void NativeStringFree(sbyte* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??2@YAPAXI@Z", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* @new(uint p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "??0exception@std@@QAE@ABQBD@Z", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.exception* ExceptionConstruct(std.exception* p0, sbyte** p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "free", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void NativeFree(void* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "??1exception@std@@UAE@XZ", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ExceptionDestruct(std.exception* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "??0exception@std@@QAE@ABV01@@Z", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.exception* ExceptionConstruct(std.exception* p0, std.exception* p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxDetectRethrow(void* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int RemoveDirectoryA(sbyte* p0);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int FileFindMatchesMask(CFileFind* p0, uint p1);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CStringT* FileFindGetFilePath(CFileFind* p0, ATL.CStringT* p1);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int FileFindNextFile(CFileFind* p0);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int FileFindFindFile(CFileFind* p0, sbyte* p1, uint p2);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FileFindDestruct(CFileFind* p0);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CFileFind* FileFindConstruct(CFileFind* p0);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FileRemove(sbyte* p0, ATL.CAtlTransactionManager* p1);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int CopyFileA(sbyte* p0, sbyte* p1, int p2);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int MoveFileA(sbyte* p0, sbyte* p1);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int CreateDirectoryA(sbyte* p0, _SECURITY_ATTRIBUTES* p1);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void StdioFileDestruct(CStdioFile* p0);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int StdioFileOpen(CStdioFile* p0, sbyte* p1, uint p2, CFileException* p3);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void StdioFileClose(CStdioFile* p0);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CStdioFile* StdioFileConstruct(CStdioFile* p0);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* CStringGetBuffer(ATL.CString* p0, int p1);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint GetModuleFileNameA(HINSTANCE__* p0, sbyte* p1, uint p2);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CStringT* StringConstruct(ATL.CStringT* p0, ATL.CStringT* p1);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CStringT* StringConstruct(ATL.CStringT* p0, sbyte* p1);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* CStringGetData(ATL.CString* p0);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void CStringDestruct(ATL.CString* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int memcpy_s(void* p0, uint p1, void* p2, uint p3);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CStringT* StringAssign(ATL.CStringT* p0, ATL.CStringT* p1);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void StringDestruct(ATL.CStringT* p0);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void AfxThrowMemoryException();

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void AfxThrowOleException(int p0);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int InterlockedDecrement(int* p0);

	[DllImport("mfc100.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CStringT* StringConstruct(ATL.CStringT* p0);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint WinExec(sbyte* p0, uint p1);

	[DllImport("SHELL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HINSTANCE__* ShellExecuteA(HWND__* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4, int p5);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??3@YAXPAX@Z", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* p0);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint GetLastError();

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int CloseHandle(void* p0);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint WaitForSingleObject(void* p0, uint p1);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int CreateProcessA(sbyte* p0, sbyte* p1, _SECURITY_ATTRIBUTES* p2, _SECURITY_ATTRIBUTES* p3, int p4, uint p5, void* p6, sbyte* p7, _STARTUPINFOA* p8, _PROCESS_INFORMATION* p9);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "malloc", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* NativeAllocate(uint p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int atoi(sbyte* p0);

	[DllImport("MSVCP100.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "?_Incref@facet@locale@std@@QAEXXZ", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FacetAddRef(std.locale.facet* p0);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

	[DllImport("OLEAUT32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint SysStringByteLen(char* p0);

	[DllImport("OLEAUT32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe char* SysAllocStringByteLen(sbyte* p0, uint p1);

	[DllImport("OLEAUT32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __ExceptionPtrCopy(void* p0, void* p1);

	[DllImport("MSVCP100.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "??0_Lockit@std@@QAE@H@Z", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std._Lockit* LockitConstruct(std._Lockit* p0, int p1);

	[DllImport("MSVCP100.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "??1_Lockit@std@@QAE@XZ", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LockitDestruct(std._Lockit* p0);

	/// <summary>
	/// These three declarations have no DllImport; MethodImplOptions.Unmanaged marks them as native
	/// code inside this image.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* _getFiberPtrId();

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?terminate@@YAXXZ", ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int NativeInitialize();

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __set_app_type(int p0);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int HeapSetInformation(void* p0, _HEAP_INFORMATION_CLASS p1, void* p2, uint p3);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int _configthreadlocale(int p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int* __p__commode();

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int _XcptFilter(uint p0, _EXCEPTION_POINTERS* p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int* __p__fmode();

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int _query_new_mode();

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __wgetmainargs(int* p0, char*** p1, char*** p2, int p3, _startupinfo* p4);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HINSTANCE__* GetModuleHandleW(char* p0);

	/// <summary>
	/// Forwards to _fstat64i32 by reinterpreting the pointer, so the caller's stat buffer must have
	/// the _stat64i32 layout.
	/// </summary>
	internal unsafe static int fstat(int _Desc, stat* _Stat)
	{
		return _fstat64i32(_Desc, (_stat64i32*)_Stat);
	}

	/// <summary>
	/// Mode 0 of _access tests only whether the path exists; a zero result becomes 1, and any
	/// failure, including a missing file, becomes 0.
	/// </summary>
	internal unsafe static int FileExists(sbyte* filename)
	{
		return (_access(filename, 0) == 0) ? 1 : 0;
	}

	/// <summary>
	/// Turns each space byte (32) into an underscore (95) in place and stops at the terminator. Ptr
	/// must point to a terminated string and must not be null; an empty string is left unchanged.
	/// </summary>
	internal unsafe static void Blanks2Underscore(sbyte* Ptr)
	{
		if (*Ptr != 0)
		{
			do
			{
				if (*Ptr == 32)
				{
					*Ptr = 95;
				}
				Ptr++;
			}
			while (*Ptr != 0);
		}
	}

	/// <summary>
	/// Replaces every SC byte with RC in place and returns at once on null or empty input. The
	/// terminator test comes after each advance, so the loop ends at the original terminator even
	/// when RC is zero.
	/// </summary>
	internal unsafe static void ReplaceAllCharInString(sbyte* Ptr, sbyte SC, sbyte RC)
	{
		sbyte* cursor = Ptr;
		if (Ptr != null && *Ptr != 0)
		{
			while (true)
			{
				if (*cursor == SC)
				{
					*cursor = RC;
				}
				cursor++;
				if (*cursor == 0)
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Rewrites Str in place: space and the listed punctuation bytes become underscores, and seven
	/// bytes above 127 become plain ASCII letters. Example: 'a b.c' becomes 'a_b_c'.
	/// </summary>
	internal unsafe static void PrepStrNoSpChar(sbyte* Str)
	{
		int index = 0;
		while (true)
		{
			// The length is measured again on every pass; no case writes a zero byte, so it stays
			// the same for the whole loop.
			sbyte* end = Str;
			if (*Str != 0)
			{
				do
				{
					end++;
				}
				while (*end != 0);
			}
			int length = (int)(end - Str);
			if (index >= length)
			{
				break;
			}
			switch (Str[index])
			{
			case 32:
			case 37:
			case 38:
			case 42:
			case 43:
			case 44:
			case 46:
			case 47:
			case 58:
			case 59:
			case 92:
				Str[index] = 95;
				break;
			// The negative cases are bytes above 127 read through the signed sbyte type; each one
			// maps to a single ASCII letter.
			case -28:
				Str[index] = 97;
				break;
			case -60:
				Str[index] = 65;
				break;
			case -10:
				Str[index] = 111;
				break;
			case -42:
				Str[index] = 79;
				break;
			case -4:
				Str[index] = 117;
				break;
			case -36:
				Str[index] = 85;
				break;
			case -33:
				Str[index] = 115;
				break;
			}
			index++;
		}
	}

	/// <summary>
	/// Uses the same mapping as PrepStrNoSpChar except that spaces are kept, so 'a b.c' becomes 'a
	/// b_c'.
	/// </summary>
	internal unsafe static void PrepStrNoUmlaute(sbyte* Str)
	{
		int index = 0;
		while (true)
		{
			sbyte* end = Str;
			if (*Str != 0)
			{
				do
				{
					end++;
				}
				while (*end != 0);
			}
			int length = (int)(end - Str);
			if (index >= length)
			{
				break;
			}
			switch (Str[index])
			{
			case 37:
			case 38:
			case 42:
			case 43:
			case 44:
			case 46:
			case 47:
			case 58:
			case 59:
			case 92:
				Str[index] = 95;
				break;
			case -28:
				Str[index] = 97;
				break;
			case -60:
				Str[index] = 65;
				break;
			case -10:
				Str[index] = 111;
				break;
			case -42:
				Str[index] = 79;
				break;
			case -4:
				Str[index] = 117;
				break;
			case -36:
				Str[index] = 85;
				break;
			case -33:
				Str[index] = 115;
				break;
			}
			index++;
		}
	}

	/// <summary>
	/// Euclidean distance between two points. Example: (0,0) and (3,4) give sqrt(9 + 16) = 5.
	/// </summary>
	internal static double Abstand2Pkt(double P1X, double P1Y, double P2X, double P2Y)
	{
		double dx = P1X - P2X;
		double dy = P1Y - P2Y;
		return Math.Sqrt(Math.Abs(dy * dy + dx * dx));
	}

	/// <summary>
	/// Angle of the vector (x, y) from the positive x axis, in radians from 0 up to but not
	/// including 2π. The acos of |x| over the length gives the angle within a quadrant, and the
	/// sign tests move it into the right one.
	/// </summary>
	internal static double CalcWkl_B(double x, double y)
	{
		double result = default(double);
		// On the y axis the quadrant rule cannot decide, so the three cases are set directly: the
		// origin gives 0, straight up gives π/2 and straight down gives 3π/2.
		if (x == 0.0)
		{
			if (y == 0.0)
			{
				result = 0.0;
			}
			else if (y > 0.0)
			{
				result = 1.5707963267948966;
			}
			else
			{
				result = 4.71238898038469;
			}
		}
		else
		{
			// Example: x = -1, y = 1 gives acos(1/√2) = π/4; x is negative and y positive, so the
			// result is π - π/4 = 3π/4.
			double angle = Math.Acos(Math.Abs(x) / Math.Sqrt(x * x + y * y));
			if (x > 0.0)
			{
				// Below the x axis the angle is measured back from 2π; y = 0 counts as on or above
				// the axis, so (1, 0) gives 0.
				result = ((!(y >= 0.0)) ? (6.283185307179586 - angle) : angle);
			}
			else if (x < 0.0)
			{
				// Left half: y > 0 gives π - angle, and y ≤ 0 gives π + angle, so (-1, 0) gives π.
				result = ((!(y <= 0.0)) ? (3.141592653589793 - angle) : (angle + 3.141592653589793));
			}
			else
			{
				result = 0.0;
			}
		}
		return result;
	}

	/// <summary>
	/// Direction of (dx, dy) in degrees, from 0 up to but not including 360. Atan2 returns -180 to
	/// 180, and adding 360 before the remainder lifts negative values: dx = 0, dy = -1 gives -90,
	/// then 270.
	/// </summary>
	internal static double CalcWkl(double dx, double dy)
	{
		double angle = Math.Atan2(dy, dx) * 57.29577951308232;
		return (angle + 360.0) % 360.0;
	}

	/// <summary>
	/// Equality with an absolute tolerance of 1E-06; the _4NK and _2NK variants below use 0.0001
	/// and 0.01. Example: Gleich_2NK(1.004, 1.0) is true, while Gleich(1.004, 1.0) is false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool Gleich(double w1, double w2)
	{
		return (Math.Abs(w1 - w2) < 1E-06) ? true : false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool Gleich_4NK(double w1, double w2)
	{
		return (Math.Abs(w1 - w2) < 0.0001) ? true : false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool Gleich_2NK(double w1, double w2)
	{
		return (Math.Abs(w1 - w2) < 0.01) ? true : false;
	}

	/// <summary>
	/// True when wert lies within 1E-06 of zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool Gleich_0(double wert)
	{
		return (Math.Abs(wert) < 1E-06) ? true : false;
	}

	/// <summary>
	/// Returns 1 when the string holds only digits, spaces and at most one + or - sign, else 0.
	/// Spaces anywhere are skipped and the sign may stand at any position, so ' -12 ' and '1 2'
	/// both return 1, and so does a string of spaces only; null or empty returns 0.
	/// </summary>
	internal unsafe static int IsInteger(sbyte* AStr)
	{
		if (AStr == null || *AStr == 0)
		{
			return 0;
		}
		sbyte* end = AStr;
		do
		{
			end++;
		}
		while (*end != 0);
		int length = (int)(end - AStr);
		int signSeen = 0;
		for (int index = 0; index < length; index++)
		{
			sbyte c = AStr[index];
			if (c == 32)
			{
				continue;
			}
			// Only the first sign is skipped; a second + or - falls through to the digit test and
			// fails. Example: '+-1' returns 0.
			if (signSeen == 0 && (c == 43 || c == 45))
			{
				signSeen = 1;
				continue;
			}
			if (c < 48 || c > 57)
			{
				return 0;
			}
		}
		return 1;
	}

	/// <summary>
	/// Same rules as IsInteger plus at most one '.'. Example: '-3.5' returns 1, while '1.2.3'
	/// returns 0 as soon as the second dot is seen; a lone '.' returns 1.
	/// </summary>
	internal unsafe static int IsNkZahl(sbyte* AStr)
	{
		if (AStr == null || *AStr == 0)
		{
			return 0;
		}
		sbyte* end = AStr;
		do
		{
			end++;
		}
		while (*end != 0);
		int length = (int)(end - AStr);
		int signSeen = 0;
		int dotCount = 0;
		for (int index = 0; index < length; index++)
		{
			sbyte c = AStr[index];
			if (c == 46)
			{
				dotCount++;
				if (dotCount > 1)
				{
					return 0;
				}
			}
			else if (c != 32)
			{
				if (signSeen == 0 && (c == 43 || c == 45))
				{
					signSeen = 1;
					continue;
				}
				if (c < 48 || c > 57)
				{
					return 0;
				}
			}
		}
		return 1;
	}

	/// <summary>
	/// Opening angle, in radians, of an arc from start point SP to end point EP around centre MP.
	/// GNr 2 measures from start to end through decreasing angles, and any other value through
	/// increasing angles; the result lies above 0 and at most 2π.
	/// </summary>
	internal static double CalcOeffnungswinkel_B(int GNr, double SPX, double SPY, double EPX, double EPY, double MPX, double MPY)
	{
		double result = default(double);
		// When start and end are within 0.0001 on both axes, the arc is a full circle, so 2π is
		// returned before any angle is computed.
		if (Math.Abs(SPX - EPX) < 0.0001 && Math.Abs(SPY - EPY) < 0.0001)
		{
			return 6.283185307179586;
		}
		double startAngle = CalcWkl_B(SPX - MPX, SPY - MPY);
		double endAngle = CalcWkl_B(EPX - MPX, EPY - MPY);
		double diff = startAngle - endAngle;
		// Example with start 0.5 and end 1.5 radians: GNr 2 gives 2π - 1.0, about 5.28, and any
		// other GNr gives 1.0.
		if (GNr == 2)
		{
			if (Math.Abs(diff) < 0.0001)
			{
				result = 6.283185307179586;
			}
			else if (startAngle > endAngle)
			{
				result = diff;
			}
			else
			{
				result = 6.283185307179586 - (endAngle - startAngle);
			}
		}
		else if (Math.Abs(diff) < 0.0001)
		{
			// Start and end angles that are nearly the same also count as a full circle here.
			result = 6.283185307179586;
		}
		else if (startAngle < endAngle)
		{
			result = endAngle - startAngle;
		}
		else
		{
			result = 6.283185307179586 - diff;
		}
		return result;
	}

	/// <summary>
	/// Folds a degree value into 0 up to but not including 360 for inputs of at least -360, because
	/// the C# remainder keeps the sign: 370 gives 10 and -90 gives 270, but -400 gives -40.
	/// </summary>
	internal static double NormWinkel_360(double ww)
	{
		return (ww + 360.0) % 360.0;
	}

	/// <summary>
	/// Folds through the same step, then shifts values above 180 down by 360, so the result runs
	/// from above -180 up to 180. Example: 270 gives -90, and 180 stays 180.
	/// </summary>
	internal static double NormWinkel_180(double ww)
	{
		double result;
		if ((ww = (ww + 360.0) % 360.0) > 180.0)
		{
			result = ww - 360.0;
		}
		else
		{
			result = ww;
		}
		return result;
	}

	/// <summary>
	/// The degree versions of the trig functions divide the argument by 180/π before the call.
	/// Example: dsin(30) gives 0.5.
	/// </summary>
	internal static double dsin(double w)
	{
		return Math.Sin(w / 57.29577951308232);
	}

	internal static double dcos(double w)
	{
		return Math.Cos(w / 57.29577951308232);
	}

	internal static double dtan(double w)
	{
		return Math.Tan(w / 57.29577951308232);
	}

	/// <summary>
	/// The inverse functions return degrees by multiplying the radian result by 180/π; for example,
	/// dacos(0) gives 90.
	/// </summary>
	internal static double dasin(double s)
	{
		return Math.Asin(s) * 57.29577951308232;
	}

	internal static double dacos(double c)
	{
		return Math.Acos(c) * 57.29577951308232;
	}

	internal static double datan(double t)
	{
		return Math.Atan(t) * 57.29577951308232;
	}

	internal static double datan2(double y, double x)
	{
		return Math.Atan2(y, x) * 57.29577951308232;
	}

	/// <summary>
	/// Writes the point at distance Abst from (_SPX, _SPY) in the direction WklXyDeg degrees,
	/// measured from the x axis. Example: an angle of 90 and a distance of 10 from (0,0) give about
	/// (0, 10). The return value is always 0.
	/// </summary>
	internal unsafe static int PunktImWinkelUndAbstand(double _SPX, double _SPY, double WklXyDeg, double Abst, double* _EPX, double* _EPY)
	{
		double radians = WklXyDeg / 57.29577951308232;
		*_EPX = Math.Cos(radians) * Abst + _SPX;
		*_EPY = Math.Sin(radians) * Abst + _SPY;
		return 0;
	}

	/// <summary>
	/// The ANSI wrappers that follow pass their arguments unchanged to the matching A-suffixed or
	/// runtime import and return its result.
	/// </summary>
	internal unsafe static uint GetPrivateProfileString(sbyte* lpAppName, sbyte* lpKeyName, sbyte* lpDefault, sbyte* lpReturnedString, uint nSize, sbyte* lpFileName)
	{
		return GetPrivateProfileStringA(lpAppName, lpKeyName, lpDefault, lpReturnedString, nSize, lpFileName);
	}

	internal unsafe static uint GetPrivateProfileInt(sbyte* lpAppName, sbyte* lpKeyName, int nDefault, sbyte* lpFileName)
	{
		return GetPrivateProfileIntA(lpAppName, lpKeyName, nDefault, lpFileName);
	}

	internal unsafe static sbyte* strstr(sbyte* _Str, sbyte* _SubStr)
	{
		return NativeStrStr(_Str, _SubStr);
	}

	internal unsafe static int DispatchMessage(tagMSG* lpMsg)
	{
		return DispatchMessageA(lpMsg);
	}

	internal unsafe static int MessageBox(HWND__* hWnd, sbyte* lpText, sbyte* lpCaption, uint uType)
	{
		return MessageBoxA(hWnd, lpText, lpCaption, uType);
	}

	internal unsafe static sbyte* strchr(sbyte* _Str, int _Ch)
	{
		return NativeStrChr(_Str, _Ch);
	}

	/// <summary>
	/// LocalTime and Time call the 64-bit time functions, just as LocalTime64 and Time64 further
	/// down do.
	/// </summary>
	internal unsafe static tm* LocalTime(long* _Time)
	{
		return _localtime64(_Time);
	}

	internal unsafe static long Time(long* _Time)
	{
		return _time64(_Time);
	}

	/// <summary>
	/// Lays out the buffer helper as three ints: the string at offset 0, the character pointer at
	/// offset 4 and the release length at offset 8. Flag bit 1 stores -1 as the release length; bit
	/// 2 takes the buffer through GetBufferSetLength instead of the in-place path.
	/// </summary>
	internal unsafe static ATL.CStrBufT* CStrBufConstruct(ATL.CStrBufT* c, ATL.CSimpleStringT* str, int nMinLength, uint dwFlags)
	{
		*(int*)c = (int)str;
		*(int*)((nint)c + 4) = 0;
		int length;
		if ((dwFlags & 1) != 0)
		{
			length = -1;
		}
		else
		{
			length = nMinLength;
		}
		*(int*)((nint)c + 8) = length;
		if ((dwFlags & 2) != 0)
		{
			*(int*)((nint)c + 4) = (int)GetBufferSetLength(str, nMinLength);
		}
		else
		{
			// The in-place path makes the same test as GetBuffer: a negative length throws, and
			// PrepareWrite2 runs when the buffer is shared or too small.
			if (nMinLength < 0)
			{
				ThrowHResult(-2147024809);
			}
			// The CString characters are preceded by a 16-byte header; its int at +8 is the
			// allocated length and its int at +12 the reference count.
			ATL.CStringData* data = (ATL.CStringData*)((nint)(*(int*)str) - 16);
			// The OR is negative when either term is negative, that is, when there is more than
			// one owner or fewer allocated characters than nMinLength. Example: one owner, 10
			// allocated and 20 wanted give 0 | -10, so PrepareWrite2 runs.
			if ((1 - *(int*)((nint)data + 12) | *(int*)((nint)data + 8) - nMinLength) < 0)
			{
				PrepareWrite2(str, nMinLength);
			}
			*(int*)((nint)c + 4) = *(int*)str;
		}
		return c;
	}

	internal unsafe static void CStrBufDestruct(ATL.CStrBufT* c)
	{
		// Passes the string and the stored release length back to ReleaseBuffer. The -1 set by flag
		// bit 1 travels through here unchanged.
		ReleaseBuffer(*(int*)c, *(int*)((nint)c + 8));
	}

	/// <summary>
	/// Returns the character pointer that CStrBufConstruct stored at offset 4.
	/// </summary>
	internal unsafe static sbyte* CStrBufGetBuffer(ATL.CStrBufT* c)
	{
		return (sbyte*)(*(int*)((nint)c + 4));
	}

	/// <summary>
	/// Returns a pointer to at least nMinBufferLength characters with a single owner; a negative
	/// length throws through ThrowHResult.
	/// </summary>
	internal unsafe static sbyte* GetBuffer(ATL.CSimpleStringT* c, int nMinBufferLength)
	{
		if (nMinBufferLength < 0)
		{
			ThrowHResult(-2147024809);
		}
		ATL.CStringData* data = (ATL.CStringData*)((nint)(*(int*)c) - 16);
		if ((1 - *(int*)((nint)data + 12) | *(int*)((nint)data + 8) - nMinBufferLength) < 0)
		{
			PrepareWrite2(c, nMinBufferLength);
		}
		return (sbyte*)(*(int*)c);
	}

	/// <summary>
	/// Counts characters up to sizeInXChar through strnlen, so an unterminated buffer stops at that
	/// bound; null gives 0.
	/// </summary>
	internal unsafe static int SafeStringLength(sbyte* psz, uint sizeInXChar)
	{
		if (psz == null)
		{
			return 0;
		}
		return (int)strnlen(psz, sizeInXChar);
	}

	/// <summary>
	/// The header sits 16 bytes before the character pointer held in the first int of the string
	/// object.
	/// </summary>
	internal unsafe static ATL.CStringData* GetStringData(ATL.CSimpleStringT* c)
	{
		return (ATL.CStringData*)((nint)(*(int*)c) - 16);
	}

	/// <summary>
	/// Makes the same test and returns the same pointer as GetBuffer.
	/// </summary>
	internal unsafe static sbyte* PrepareWrite(ATL.CSimpleStringT* c, int nLength)
	{
		if (nLength < 0)
		{
			ThrowHResult(-2147024809);
		}
		ATL.CStringData* data = (ATL.CStringData*)((nint)(*(int*)c) - 16);
		if ((1 - *(int*)((nint)data + 12) | *(int*)((nint)data + 8) - nLength) < 0)
		{
			PrepareWrite2(c, nLength);
		}
		return (sbyte*)(*(int*)c);
	}

	/// <summary>
	/// Keeps the current length when it is larger than nLength, so the buffer never ends up smaller
	/// than its contents.
	/// </summary>
	internal unsafe static void PrepareWrite2(ATL.CSimpleStringT* c, int nLength)
	{
		ATL.CStringData* data = (ATL.CStringData*)((nint)(*(int*)c) - 16);
		int dataLength = *(int*)((nint)data + 4);
		if (dataLength > nLength)
		{
			nLength = dataLength;
		}
		// A shared buffer is never grown in place; it goes through Fork instead, so other owners
		// keep their data.
		if (*(int*)((nint)data + 12) > 1)
		{
			Fork(c, nLength);
			return;
		}
		// Growth rule: 1.5 times the old allocation, or plus 1 MiB once past 1 GiB, and never less
		// than nLength. Example: 100 allocated and 120 needed give 150; 100 allocated and 200
		// needed give 200.
		int allocLength = *(int*)((nint)data + 8);
		if (allocLength < nLength)
		{
			int newLength = allocLength;
			if (newLength > 1073741824)
			{
				newLength = newLength + 1048576;
			}
			else
			{
				newLength = newLength / 2 + newLength;
			}
			if (newLength < nLength)
			{
				newLength = nLength;
			}
			Reallocate(c, newLength);
		}
	}

	/// <summary>
	/// Copies nChars bytes with memcpy_s, which checks them against nDestLen; its error code is not
	/// returned.
	/// </summary>
	internal unsafe static void CopyChars(sbyte* pchDest, uint nDestLen, sbyte* pchSrc, int nChars)
	{
		memcpy_s((void*)pchDest, nDestLen, (void*)pchSrc, (uint)nChars);
	}

	internal static void ThrowMemoryException()
	{
		ThrowHResult(-2147024882);
	}

	/// <summary>
	/// Points the string at the characters that follow the 16-byte header of pData.
	/// </summary>
	internal unsafe static void Attach(ATL.CSimpleStringT* c, ATL.CStringData* pData)
	{
		*(int*)c = (int)((nint)pData + 16);
	}

	/// <summary>
	/// Layout used here: a 16-byte inline buffer or heap pointer at offset 0, the size at 16 and
	/// the capacity at 20. A capacity of 16 or more means the characters are on the heap, so they
	/// are freed; the object is then reset to an empty inline string with capacity 15.
	/// </summary>
	internal unsafe static void Tidy(std.basic_string* c)
	{
		if (16u <= (uint)(*(int*)((nint)c + 20)))
		{
			delete((void*)(*(int*)c));
		}
		*(int*)((nint)c + 20) = 15;
		*(int*)((nint)c + 16) = 0;
		*(sbyte*)c = 0;
	}

	[SpecialName]
	internal unsafe static std.allocator* StdCopyConstruct(std.allocator* c, std.allocator* h)
	{
		return c;
	}

	internal unsafe static std._String_val* StringValConstruct(std._String_val* c, std.allocator* _Al)
	{
		return c;
	}

	internal unsafe static std.allocator* AllocatorConstruct(std.allocator* c)
	{
		return c;
	}

	internal unsafe static void StringValDestruct(std._String_val* c)
	{
	}

	/// <summary>
	/// True when _Ptr points into the current characters, at or after the start and before start
	/// plus size, so the terminator itself gives false. The start is the heap pointer when capacity
	/// is 16 or more, else the inline buffer; null gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool Inside(std.basic_string* c, sbyte* _Ptr)
	{
		if (_Ptr != null)
		{
			uint capacity = (uint)(*(int*)((nint)c + 20));
			sbyte* start = (sbyte*)c;
			if (16 <= capacity)
			{
				start = (sbyte*)(*(int*)c);
			}
			if ((nuint)_Ptr >= (nuint)start)
			{
				uint size = (uint)(*(int*)((nint)c + 16));
				sbyte* begin = (sbyte*)c;
				if (16 <= capacity)
				{
					begin = (sbyte*)(*(int*)c);
				}
				if ((nuint)size + (nuint)begin > (nuint)_Ptr)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Reads the size field at offset 16.
	/// </summary>
	internal unsafe static uint Size(std.basic_string* c)
	{
		return (uint)(*(int*)((nint)c + 16));
	}

	/// <summary>
	/// memmove allows the source and target ranges to overlap.
	/// </summary>
	internal unsafe static sbyte* Move(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		return (sbyte*)memmove((void*)_First1, (void*)_First2, _Count);
	}

	/// <summary>
	/// Fixed limits: the allocator reports uint.MaxValue and the string reports 4294967294
	/// characters.
	/// </summary>
	internal unsafe static uint MaxAllocatorSize(std.allocator* c)
	{
		return uint.MaxValue;
	}

	internal unsafe static uint MaxSize(std.basic_string* c)
	{
		return 4294967294u;
	}

	/// <summary>
	/// Frees _Ptr through the runtime operator delete.
	/// </summary>
	internal unsafe static void Deallocate(std.allocator* c, sbyte* _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	internal unsafe static void AssignChar(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	/// <summary>
	/// Counts the bytes before the terminator; an empty string gives 0.
	/// </summary>
	internal unsafe static uint Length(sbyte* _First)
	{
		sbyte* end = _First;
		if (*_First != 0)
		{
			do
			{
				end++;
			}
			while (*end != 0);
		}
		return (uint)((int)end - (int)_First);
	}

	/// <summary>
	/// Measures the terminated string, then calls the counted Assign overload; _Ptr must not be
	/// null.
	/// </summary>
	internal unsafe static std.basic_string* Assign(std.basic_string* c, sbyte* _Ptr)
	{
		sbyte* end = _Ptr;
		if (*_Ptr != 0)
		{
			do
			{
				end++;
			}
			while (*end != 0);
		}
		int length = (int)end - (int)_Ptr;
		return Assign(c, _Ptr, (uint)length);
	}

	/// <summary>
	/// Sets the object to an empty inline string before the assign, so that Assign starts from a
	/// valid state.
	/// </summary>
	internal unsafe static std.basic_string* StdStringConstruct(std.basic_string* c, sbyte* _Ptr)
	{
		*(int*)((nint)c + 20) = 15;
		*(int*)((nint)c + 16) = 0;
		*(sbyte*)c = 0;
		// The length is measured the same way as in Length.
		sbyte* end = _Ptr;
		if (*_Ptr != 0)
		{
			do
			{
				end++;
			}
			while (*end != 0);
		}
		int length = (int)end - (int)_Ptr;
		Assign(c, _Ptr, (uint)length);
		return c;
	}

	internal unsafe static int CopyFile(sbyte* lpExistingFileName, sbyte* lpNewFileName, int bFailIfExists)
	{
		return CopyFileA(lpExistingFileName, lpNewFileName, bFailIfExists);
	}

	internal unsafe static int MoveFile(sbyte* lpExistingFileName, sbyte* lpNewFileName)
	{
		return MoveFileA(lpExistingFileName, lpNewFileName);
	}

	internal unsafe static int CreateDirectory(sbyte* lpPathName, _SECURITY_ATTRIBUTES* lpSecurityAttributes)
	{
		return CreateDirectoryA(lpPathName, lpSecurityAttributes);
	}

	/// <summary>
	/// True when more than one owner shares the string data; the count is the int at offset 12.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsShared(ATL.CStringData* c)
	{
		return ((*(int*)((nint)c + 12) > 1) ? true : false) ? true : false;
	}

	internal unsafe static tm* LocalTime64(long* _Time)
	{
		return _localtime64(_Time);
	}

	internal unsafe static long Time64(long* _Time)
	{
		return _time64(_Time);
	}

	/// <summary>
	/// The out-of-memory code goes to AfxThrowMemoryException; every other code goes to
	/// AfxThrowOleException with hr.
	/// </summary>
	internal static void ThrowHResult(int hr)
	{
		if (hr == -2147024882)
		{
			AfxThrowMemoryException();
		}
		AfxThrowOleException(hr);
	}

	/// <summary>
	/// The characters start right after the 16-byte header.
	/// </summary>
	internal unsafe static void* GetChars(ATL.CStringData* c)
	{
		return (void*)((nint)c + 16);
	}

	/// <summary>
	/// Deletes the critical section and always reports 0.
	/// </summary>
	internal unsafe static int CriticalSectionTerm(ATL.CComCriticalSection* c)
	{
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)c);
		return 0;
	}

	/// <summary>
	/// Copies the BSTR by its byte length, so embedded zero bytes are kept. A null source gives a
	/// null copy with no error; a failed allocation for a non-null source stores null and then
	/// throws the out-of-memory code.
	/// </summary>
	[SpecialName]
	internal unsafe static ATL.CComBSTR* ComBstrCopyConstruct(ATL.CComBSTR* c, ATL.CComBSTR* src)
	{
		char* copy;
		uint bstr = (uint)(*(int*)src);
		if (bstr == 0)
		{
			copy = null;
		}
		else
		{
			copy = SysAllocStringByteLen((sbyte*)(*(int*)src), SysStringByteLen((char*)bstr));
		}
		*(int*)c = (int)copy;
		if (*(int*)src != 0 && copy == null)
		{
			ThrowHResult(-2147024882);
		}
		return c;
	}

	/// <summary>
	/// Same copy as the constructor, but the new string goes back to the caller, who then owns it;
	/// a null source gives null.
	/// </summary>
	internal unsafe static char* ComBstrCopy(ATL.CComBSTR* c)
	{
		uint bstr = (uint)(*(int*)c);
		if (bstr == 0)
		{
			return null;
		}
		return SysAllocStringByteLen((sbyte*)(*(int*)c), SysStringByteLen((char*)bstr));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ComBstrIsNull(ATL.CComBSTR* c)
	{
		return ((*(int*)c == 0) ? true : false) ? true : false;
	}

	/// <summary>
	/// The type field is zeroed first so VariantCopy finds an empty destination. On failure the
	/// type field is set to 10 and hr is stored at offset 8 before the throw, so the object holds
	/// the error code.
	/// </summary>
	[SpecialName]
	internal unsafe static ATL.CComVariant* ComVariantCopyConstruct(ATL.CComVariant* c, ATL.CComVariant* varSrc)
	{
		*(short*)c = 0;
		int hr = VariantCopy((tagVARIANT*)c, (tagVARIANT*)varSrc);
		if (hr < 0)
		{
			*(short*)c = 10;
			*(int*)((nint)c + 8) = hr;
			ThrowHResult(hr);
		}
		return c;
	}

	internal unsafe static int ComVariantCopy(ATL.CComVariant* c, tagVARIANT* pSrc)
	{
		return VariantCopy((tagVARIANT*)c, pSrc);
	}

	/// <summary>
	/// Same failure handling as the copy constructor, for an object that already exists.
	/// </summary>
	internal unsafe static void ComVariantInternalCopy(ATL.CComVariant* c, tagVARIANT* pSrc)
	{
		int hr = VariantCopy((tagVARIANT*)c, pSrc);
		if (hr < 0)
		{
			*(short*)c = 10;
			*(int*)((nint)c + 8) = hr;
			ThrowHResult(hr);
		}
	}

	/// <summary>
	/// Copies the single 64-bit span value.
	/// </summary>
	[SpecialName]
	internal unsafe static ATL.CFileTimeSpan* FileTimeSpanCopyConstruct(ATL.CFileTimeSpan* c, ATL.CFileTimeSpan* span)
	{
		*(long*)c = *(long*)span;
		return c;
	}

	internal static int _AfxInitManaged()
	{
		return 0;
	}

	[SpecialName]
	internal unsafe static CArchive* ArchiveCopyConstruct(CArchive* c, CArchive* arSrc)
	{
		StringConstruct((ATL.CStringT*)((nint)c + 20));
		return c;
	}

	[SpecialName]
	internal unsafe static CDumpContext* DumpContextCopyConstruct(CDumpContext* c, CDumpContext* dcSrc)
	{
		return c;
	}

	/// <summary>
	/// Moves ownership: the source slot is zeroed, so only the new object keeps the handle.
	/// </summary>
	[SpecialName]
	internal unsafe static ATL.CHandle* HandleCopyConstruct(ATL.CHandle* c, ATL.CHandle* h)
	{
		void* handle = (void*)(*(int*)h);
		*(int*)h = 0;
		*(int*)c = (int)handle;
		return c;
	}

	internal unsafe static void HandleAttach(ATL.CHandle* c, void* h)
	{
		*(int*)c = (int)h;
	}

	/// <summary>
	/// Gives up the handle without closing it by returning it and zeroing the slot.
	/// </summary>
	internal unsafe static void* HandleDetach(ATL.CHandle* c)
	{
		void* result = (void*)(*(int*)c);
		*(int*)c = 0;
		return result;
	}

	internal unsafe static ATL.CAtlReleaseManagedClassFactories* ReleaseManagedClassFactoriesConstruct(ATL.CAtlReleaseManagedClassFactories* c)
	{
		return c;
	}

	/// <summary>
	/// Registers ReleaseManagedClassFactoriesDestruct on the module exit list through _atexit_m.
	/// </summary>
	internal unsafe static void RegisterReleaseManagedClassFactories()
	{
		_atexit_m(&ReleaseManagedClassFactoriesDestruct);
	}

	/// <summary>
	/// Moves the key handle from key to c and zeroes the other two ints of both objects, so only c
	/// holds the key afterwards.
	/// </summary>
	[SpecialName]
	internal unsafe static ATL.CRegKey* RegKeyCopyConstruct(ATL.CRegKey* c, ATL.CRegKey* key)
	{
		HKEY__* hKey = (HKEY__*)(*(int*)key);
		*(int*)key = 0;
		*(int*)((nint)key + 4) = 0;
		*(int*)((nint)key + 8) = 0;
		*(int*)c = (int)hKey;
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		return c;
	}

	/// <summary>
	/// Returns the key and clears all three fields without closing the key.
	/// </summary>
	internal unsafe static HKEY__* RegKeyDetach(ATL.CRegKey* c)
	{
		HKEY__* hKey = (HKEY__*)(*(int*)c);
		*(int*)c = 0;
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		return hKey;
	}

	/// <summary>
	/// Takes hKey and clears the two other fields; a key held before is overwritten without being
	/// closed.
	/// </summary>
	internal unsafe static void RegKeyAttach(ATL.CRegKey* c, HKEY__* hKey)
	{
		*(int*)c = (int)hKey;
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
	}

	[SpecialName]
	internal unsafe static std._Exception_ptr* ExceptionPtrCopyConstruct(std._Exception_ptr* c, std._Exception_ptr* _Rhs)
	{
		__ExceptionPtrCopy((void*)c, (void*)_Rhs);
		return c;
	}

	/// <summary>
	/// Both fields are zeroed first so IteratorBaseAssign starts from an unattached iterator.
	/// </summary>
	[SpecialName]
	internal unsafe static std._Iterator_base12* IteratorBaseCopyConstruct(std._Iterator_base12* c, std._Iterator_base12* _Right)
	{
		*(int*)c = 0;
		*(int*)((nint)c + 4) = 0;
		IteratorBaseAssign(c, _Right);
		return c;
	}

	internal unsafe static void IteratorBaseDestruct(std._Iterator_base12* c)
	{
	}

	[SpecialName]
	internal unsafe static std.gn* StdCopyConstruct(std.gn* c, std.gn* h)
	{
		return c;
	}

	/// <summary>
	/// Each of the standard exception types here is destroyed through the base std::exception
	/// destructor.
	/// </summary>
	internal unsafe static void RuntimeErrorDestruct(std.runtime_error* c)
	{
		ExceptionDestruct((std.exception*)c);
	}

	/// <summary>
	/// Copies the facet pointer and raises its reference count, so both locales share one facet.
	/// </summary>
	[SpecialName]
	internal unsafe static std.locale* LocaleCopyConstruct(std.locale* c, std.locale* _Right)
	{
		void* facet = (void*)(*(int*)_Right);
		*(int*)c = (int)facet;
		FacetAddRef((std.locale.facet*)facet);
		return c;
	}

	internal unsafe static void SystemErrorDestruct(std.system_error* c)
	{
		ExceptionDestruct((std.exception*)c);
	}

	internal unsafe static void FailureDestruct(std.ios_base.failure* c)
	{
		ExceptionDestruct((std.exception*)c);
	}

	[SpecialName]
	internal unsafe static std.jn* StdCopyConstruct(std.jn* c, std.jn* h)
	{
		return c;
	}

	/// <summary>
	/// __native_dllmain_reason holds uint.MaxValue outside DllMain; IsInProcessAttach and
	/// IsInProcessDetach test it for 1 and 0.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInDllMain()
	{
		return (__native_dllmain_reason != uint.MaxValue) ? true : false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInProcessAttach()
	{
		return __native_dllmain_reason == 1u;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInProcessDetach()
	{
		return __native_dllmain_reason == 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInVcclrit()
	{
		return (__native_vcclrit_reason != uint.MaxValue) ? true : false;
	}

	/// <summary>
	/// Returns true when no DllMain call is active, when the vcclrit reason is set, or in DllMain
	/// for a reason other than process attach (1) or detach (0).
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSafeForManagedCode()
	{
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			return true;
		}
		return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
	}

	/// <summary>
	/// Wraps both the failure that stopped the load and a later failure raised during cleanup.
	/// </summary>
	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds handler to the module uninitializer; InitializeUninitializer uses this to hook
	/// DomainUnload.
	/// </summary>
	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Builds a Guid from the native layout: a 32-bit field at 0, two 16-bit fields at 4 and 6,
	/// then eight single bytes from 8 to 15.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static Guid ToGuid(_GUID* guid)
	{
		Guid result = new Guid(*(int*)guid, *(short*)((nint)guid + 4), *(short*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
		return result;
	}

	[SecuritySafeCritical]
	internal unsafe static int DefaultDomainNoop(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True while per-process setup is pending, or while native setup is pending and the native
	/// startup state is still uninitialized.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsNativeInitialization()
	{
		return (HasPerProcess() && !isPerProcessInitialized) || (HasNative() && !isNativeInitialized && __native_startup_state == __enative_startup_state.__uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeInitializationDone()
	{
		return isDefaultDomainEntered;
	}

	/// <summary>
	/// Each Reset helper sets one state field back to its start value.
	/// </summary>
	internal static void ResetInitialized()
	{
		isInitialized = 0;
	}

	internal static void ResetUninitialized()
	{
		isUninitialized = 0;
	}

	internal static void ResetProcessInitialized()
	{
		isProcessInitialized = false;
	}

	internal static void ResetPerAppDomainState()
	{
		perAppDomainState = Progress.State.Uninitialized;
	}

	internal static void ResetNativeState()
	{
		nativeState = Progress.State.Uninitialized;
	}

	internal static void ResetPerProcessState()
	{
		perProcessState = Progress.State.Uninitialized;
	}

	internal static void ResetVtablesState()
	{
		vtablesState = Progress.State.Uninitialized;
	}

	[SecurityCritical]
	internal unsafe static void InitializeDefaultAppDomain(LanguageSupport* c)
	{
		// The failure message is stored first, so a failure while entering the default domain
		// reports this step.
		GcRootAssign((gcroot*)c, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		EnterDefaultDomain();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void InitializeUninitializer(LanguageSupport* c)
	{
		// Stores the message for this step before DomainUnload is hooked to the unload events.
		GcRootAssign((gcroot*)c, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(DomainUnload);
	}

	[SecurityCritical]
	internal static void RunExitCallbacks()
	{
		_app_exit_callback();
	}

	[SecurityCritical]
	internal unsafe static int DefaultDomainExitCallback(void* cookie)
	{
		// Runs the process exit callbacks first, then clears the per-process flag, and only after
		// that the native state.
		_exit_callback();
		isPerProcessInitialized = false;
		// The C runtime exit and the state reset run only when isNativeInitializedByModule is set,
		// and it is cleared so they cannot run twice.
		if (isNativeInitializedByModule)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			isNativeInitializedByModule = false;
		}
		isNativeInitialized = false;
		return 0;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	[SecurityCritical]
	internal static void DomainUnload(object source, EventArgs arguments)
	{
		// Needs isInitialized to be set; the Exchange lets only the first of several unload events
		// through.
		if (isInitialized != 0 && Interlocked.Exchange(ref isUninitialized, 1) == 0)
		{
			// The counter is decremented before the callbacks run. Only the call that brings it to
			// zero runs LeaveDefaultDomain.
			bool lastUnload = Interlocked.Decrement(ref appDomainCount) == 0;
			RunExitCallbacks();
			if (lastUnload)
			{
				LeaveDefaultDomain();
			}
		}
	}

	/// <summary>
	/// Undoes the appDomainCount increment that LanguageSupportInitialize made, after a load
	/// failure. An exception raised here is wrapped with the original one in a nested load
	/// exception.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void Cleanup(LanguageSupport* c, Exception innerException)
	{
		try
		{
			bool lastUnload = Interlocked.Decrement(ref appDomainCount) == 0;
			RunExitCallbacks();
			if (lastUnload)
			{
				LeaveDefaultDomain();
			}
		}
		catch (Exception nestedException)
		{
			ThrowNestedModuleLoadException(innerException, nestedException);
		}
		catch
		{
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	/// <summary>
	/// The LanguageSupport object is used as a gcroot that holds the current failure message.
	/// </summary>
	[SecurityCritical]
	internal unsafe static LanguageSupport* LanguageSupportConstruct(LanguageSupport* c)
	{
		GcRootConstruct((gcroot*)c);
		return c;
	}

	[SecurityCritical]
	internal unsafe static void LanguageSupportDestruct(LanguageSupport* c)
	{
		GcRootDestruct((gcroot*)c);
	}

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void LanguageSupportInitialize(LanguageSupport* c)
	{
		// The counter increment sits in the finally block of a constrained region, so a thread
		// abort cannot split it from setting pinnedLanguageSupport; Cleanup then undoes the
		// increment only when it happened.
		bool pinnedLanguageSupport = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			GcRootAssign((gcroot*)c, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref appDomainCount);
				pinnedLanguageSupport = true;
			}
			RunLoadSteps(c);
		}
		catch (Exception ex)
		{
			if (pinnedLanguageSupport)
			{
				Cleanup(c, ex);
			}
			// GcRootGet returns the message stored last, so the load exception carries the text of
			// the latest step that set one.
			ThrowModuleLoadException(GcRootGet((gcroot*)c), ex);
		}
		catch
		{
			if (pinnedLanguageSupport)
			{
				Cleanup(c, null);
			}
			ThrowModuleLoadException(GcRootGet((gcroot*)c), null);
		}
	}

	/// <summary>
	/// Allocates a normal GCHandle with no target and keeps its value in the first int;
	/// GcRootDestruct frees that handle and zeroes the slot.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static gcroot* GcRootConstruct(gcroot* c)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(int*)c = (int)handle.ToPointer();
		return c;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void GcRootDestruct(gcroot* c)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)c);
		gCHandle.Free();
		*(int*)c = 0;
	}

	/// <summary>
	/// Replaces the handle's target while the handle itself stays the same.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static gcroot* GcRootAssign(gcroot* c, string t)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)c);
		gCHandle.Target = t;
		return c;
	}

	[SecuritySafeCritical]
	internal unsafe static string GcRootGet(gcroot* c)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)c);
		return (string)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ValueType GetLockHandle()
	{
		// Returns a boxed GCHandle for the stored lock handle, or null when there is none.
		return (lockHandle != null) ? ((ValueType)GCHandle.FromIntPtr(new IntPtr(lockHandle))) : null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void SetLockObject(object value)
	{
		// The old handle value is cleared before AllocLockHandle stores the new one.
		lockHandle = null;
		AllocLockHandle(value);
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsLockValid()
	{
		return GetLockObject() != null;
	}

	/// <summary>
	/// When no lock object is valid, creates one and restarts the count at 0, then counts this
	/// reference. Example: the first call leaves the count at 1, and a second call at 2.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void AddLockRef()
	{
		if (!IsLockValid())
		{
			SetLockObject(new object());
			lockRefCount = 0;
		}
		lockRefCount++;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void RemoveLockRef()
	{
		lockRefCount--;
		// Dropping the last reference calls FreeLockHandle. EnterLock and ExitLock must be balanced
		// around these calls.
		if (lockRefCount == 0)
		{
			FreeLockHandle();
		}
	}

	/// <summary>
	/// Monitor.Enter on the lock object, which must be paired with ExitLock on the same thread.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterLock()
	{
		Monitor.Enter(GetLockObject());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitLock()
	{
		Monitor.Exit(GetLockObject());
	}

	/// <summary>
	/// Enters only when a lock object exists; the result tells the caller whether ExitLockIfValid
	/// must follow.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EnterLockIfValid()
	{
		bool result = false;
		if (IsLockValid())
		{
			EnterLock();
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	[SecurityCritical]
	internal static bool ExitLockIfValid()
	{
		bool result = false;
		if (IsLockValid())
		{
			ExitLock();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Adds a lock reference and reports whether a lock object now exists.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InitializeLock()
	{
		AddLockRef();
		return IsLockValid();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void TerminateLock()
	{
		RemoveLockRef();
	}

	/// <summary>
	/// Appends func to an exit list while holding the lock: the bounds are decoded, the list is
	/// grown when full, and the bounds are encoded again. Returns 0 on success, and -1 for a null
	/// func, a missing lock or a failed allocation.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, void*** __ponexitend_e, void*** __ponexitbegin_e)
	{
		bool flag = true;
		delegate*<void> registered = null;
		if (func == null)
		{
			return -1;
		}
		if (EnterLockIfValid() == flag)
		{
			try
			{
				void** begin = (void**)DecodePointer(*__ponexitbegin_e);
				void** end = (void**)DecodePointer(*__ponexitend_e);
				// usedBytes divided by 4 is the number of entries, since each entry is a 4-byte
				// pointer.
				int usedBytes = (int)((nint)end - (nint)begin);
				// The list is full when the entry count reaches the capacity. Example: capacity 32
				// and 128 bytes used give 31 < 32, so the list grows.
				if (*__pexit_list_size - 1u < (uint)usedBytes >> 2)
				{
					try
					{
						// Growth doubles the block, adding at most 2048 bytes (512 entries) at a
						// time. Example: 32 entries in 128 bytes grow to 256 bytes and capacity
						// 64; 1024 entries grow by 512 to 1536.
						uint currentBytes = *__pexit_list_size * 4u;
						uint growBytes = 2048u;
						if (currentBytes < 2048)
						{
							growBytes = currentBytes;
						}
						IntPtr newBlock = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(currentBytes + growBytes)));
						end = (void**)((nint)newBlock.ToPointer() + usedBytes);
						begin = (void**)newBlock.ToPointer();
						uint currentSize = *__pexit_list_size;
						uint growSize = 512u;
						if (currentSize < 512)
						{
							growSize = currentSize;
						}
						*__pexit_list_size = currentSize + growSize;
					}
					catch (OutOfMemoryException)
					{
						// If the larger block cannot be had, a second try adds room for only 4
						// entries, and end is moved by the same offset as the block start.
						IntPtr newBlock = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(*__pexit_list_size * 4u + 16u)));
						end = (void**)((nint)newBlock.ToPointer() - (nint)begin + (nint)end);
						begin = (void**)newBlock.ToPointer();
						*__pexit_list_size = *__pexit_list_size + 4u;
					}
				}
				*end = (void*)func;
				end++;
				// registered marks success; it stays null if anything above throws, which makes
				// the result -1.
				registered = func;
				*__ponexitbegin_e = (void**)EncodePointer(begin);
				*__ponexitend_e = (void**)EncodePointer(end);
			}
			catch (OutOfMemoryException)
			{
			}
			finally
			{
				// Releases the lock on every path that entered it.
				ExitLockIfValid();
			}
		}
		return (registered == null) ? -1 : 0;
	}

	/// <summary>
	/// Starts the module exit list with a 128-byte block, which holds 32 entries of 4 bytes, and
	/// begin equal to end. Returns 1 only when a lock object could be set up.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_m()
	{
		bool flag = true;
		int result = 0;
		if (InitializeLock() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_m = (void**)EncodePointer(intPtr.ToPointer());
			__onexitend_m = __onexitbegin_m;
			__exit_list_size = 32u;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same setup for the appdomain list, but it returns 1 even when no lock is valid and the list
	/// stays unallocated.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		if (InitializeLock() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (void**)EncodePointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	/// <summary>
	/// Reads the image headers to choose the C runtime app type: it checks the DOS signature,
	/// follows the offset at 60 to the NT headers, checks their signature and the optional header
	/// magic, then reads the field 68 bytes into the optional header. That field equal to 3 gives
	/// app type 1 and any other value gives 2; if a check fails, no type is set.
	/// </summary>
	internal unsafe static void SetAppType()
	{
		_IMAGE_DOS_HEADER* dosHeader = (_IMAGE_DOS_HEADER*)GetModuleHandleW(null);
		if ((int)(*(ushort*)dosHeader) == 23117)
		{
			_IMAGE_NT_HEADERS* ntHeaders = (_IMAGE_NT_HEADERS*)(*(int*)((nint)dosHeader + 60) + (nint)dosHeader);
			if (*(int*)ntHeaders == 17744 && (int)(*(ushort*)((nint)ntHeaders + 24)) == 267)
			{
				if ((int)(*(ushort*)((nint)ntHeaders + 24 + 68)) != 3)
				{
					__set_app_type(2);
				}
				else
				{
					__set_app_type(1);
				}
			}
		}
	}

	/// <summary>
	/// Copies the module's file mode and commit mode into the runtime, and calls
	/// _configthreadlocale(-1) when __globallocalestatus is -1.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void InitializeCrtSettings()
	{
		SetAppType();
		*(__p__fmode()) = _fmode;
		*(__p__commode()) = _commode;
		if (__globallocalestatus == -1)
		{
			_configthreadlocale(-1);
		}
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the pointer value as a metadata token of this module, resolves it to a method handle
	/// and returns that method's native entry point.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		return (delegate*<void*>)GetThisModuleHandle().ResolveMethodHandle((int)(void*)methodToken).GetFunctionPointer().ToPointer();
	}

	internal static int _wsetargv()
	{
		return 0;
	}
}
