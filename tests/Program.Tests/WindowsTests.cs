/*
 * Checks Module1's wrappers for files, INI settings, the clock, C string search, messages, and COM
 * and C++ owner types. Each test works in a fresh folder under the temp path, which Dispose
 * deletes. Paths and texts go in as terminated ANSI bytes. Native structures are stack bytes read
 * at fixed offsets, so the offsets here follow the 32-bit layouts in NativeTypes.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class WindowsTests : IDisposable
{
	/// <summary>
	/// A new GUID for each test instance keeps the folders apart.
	/// </summary>
	private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

	public WindowsTests()
	{
		Directory.CreateDirectory(folder);
	}

	public void Dispose()
	{
		Directory.Delete(folder, true);
	}

	private string Write(string name, string text)
	{
		string path = Path.Combine(folder, name);
		File.WriteAllText(path, text);
		return path;
	}

	[Fact]
	public void FilesExistCopyMoveAndHaveTheirSize()
	{
		string first = Write("first.txt", "0123456789"), second = Write("second.txt", "old");
		string moved = Path.Combine(folder, "moved.txt");
		fixed (byte* a = Native.Ansi(first), b = Native.Ansi(second), c = Native.Ansi(moved), mode = Native.Ansi("rb"))
		{
			Assert.Equal(1, Module1.FileExists((sbyte*)a));
			Assert.Equal(0, Module1.FileExists((sbyte*)c));
			_iobuf* file = Module1.fopen((sbyte*)a, (sbyte*)mode);
			byte* status = stackalloc byte[48];
			Assert.Equal(0, Module1.fstat(Module1.fileno(file), (stat*)status));
			// The file size is the int at offset 20 of the stat buffer, 10 bytes here.
			Assert.Equal(10, *(int*)(status + 20));
			Module1.fclose(file);
			// With 1 as the last argument an existing target is kept and the copy fails with 0.
			// With 0 the target is overwritten.
			Assert.Equal(0, Module1.CopyFile((sbyte*)a, (sbyte*)b, 1));
			Assert.Equal("old", File.ReadAllText(second));
			Assert.Equal(1, Module1.CopyFile((sbyte*)a, (sbyte*)b, 0));
			Assert.Equal("0123456789", File.ReadAllText(second));
			Assert.Equal(1, Module1.MoveFile((sbyte*)b, (sbyte*)c));
			Assert.False(File.Exists(second));
			// Moving onto an existing file fails and leaves the source in place.
			Assert.Equal(0, Module1.MoveFile((sbyte*)a, (sbyte*)c));
			Assert.True(File.Exists(first));
		}
		fixed (byte* directory = Native.Ansi(Path.Combine(folder, "new")))
		{
			Assert.Equal(1, Module1.CreateDirectory((sbyte*)directory, null));
			Assert.True(Directory.Exists(Path.Combine(folder, "new")));
			// A second create of the same folder answers 0.
			Assert.Equal(0, Module1.CreateDirectory((sbyte*)directory, null));
		}
	}

	[Fact]
	public void SettingsAreReadFromAnIniFile()
	{
		string ini = Write("settings.ini", "[Other]\nName=wrong\n[ Main ]\n  Name = Value one  \nCount=42 apples\n");
		sbyte* value = stackalloc sbyte[64];
		fixed (byte* file = Native.Ansi(ini), main = Native.Ansi("main"), name = Native.Ansi("NAME"), count = Native.Ansi("Count"))
		fixed (byte* missing = Native.Ansi("Missing"), fallback = Native.Ansi("none"))
		{
			// Section and key match regardless of case and of blanks inside the brackets. The
			// value loses its outer blanks, and the return is the number of characters copied, 9.
			Assert.Equal(9u, Module1.GetPrivateProfileString((sbyte*)main, (sbyte*)name, (sbyte*)fallback, value, 64, (sbyte*)file));
			Assert.Equal("Value one", Native.Text(value));
			// With room for 4 the value is cut to 3 characters and the terminator.
			Assert.Equal(3u, Module1.GetPrivateProfileString((sbyte*)main, (sbyte*)name, (sbyte*)fallback, value, 4, (sbyte*)file));
			Assert.Equal("Val", Native.Text(value));
			// A missing key gives the default, and the return is the default's length.
			Assert.Equal(4u, Module1.GetPrivateProfileString((sbyte*)main, (sbyte*)missing, (sbyte*)fallback, value, 64, (sbyte*)file));
			Assert.Equal("none", Native.Text(value));
			// GetPrivateProfileInt reads the leading digits, so "42 apples" gives 42. A missing
			// key or file gives the default, 7.
			Assert.Equal(42u, Module1.GetPrivateProfileInt((sbyte*)main, (sbyte*)count, 7, (sbyte*)file));
			Assert.Equal(7u, Module1.GetPrivateProfileInt((sbyte*)main, (sbyte*)missing, 7, (sbyte*)file));
			Assert.Equal(7u, Module1.GetPrivateProfileInt((sbyte*)main, (sbyte*)count, 7, (sbyte*)missing));
		}
	}

	[Fact]
	public void ClockAndCalendar()
	{
		long now;
		// Time answers the seconds since the Unix epoch and stores them through its argument.
		Assert.InRange(Module1.Time(&now) - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -5, 5);
		Assert.Equal(now, Module1.Time64(null), 5.0);
		tm* calendar = Module1.LocalTime(&now);
		// The year is the int at offset 20 of the calendar, counted from 1900.
		Assert.Equal(DateTime.Now.Year, *(int*)((byte*)calendar + 20) + 1900);
		Assert.Equal(DateTime.Now.Year, *(int*)((byte*)Module1.LocalTime64(&now) + 20) + 1900);
	}

	[Fact]
	public void SearchInCStrings()
	{
		fixed (byte* text = Native.Ansi("hello world"), part = Native.Ansi("wor"), none = Native.Ansi("xyz"))
		{
			// strstr and strchr answer a pointer into the text, or null when nothing is found.
			Assert.True(Module1.strstr((sbyte*)text, (sbyte*)part) == (sbyte*)text + 6);
			Assert.True(Module1.strstr((sbyte*)text, (sbyte*)none) == null);
			Assert.True(Module1.strchr((sbyte*)text, (int)'o') == (sbyte*)text + 4);
			Assert.True(Module1.strchr((sbyte*)text, 'z') == null);
		}
	}

	[Fact]
	public void MessagesToTheUser()
	{
		fixed (byte* text = Native.Ansi("text"), caption = Native.Ansi("caption"))
		{
			// MessageBox answers 1 here, and DispatchMessage 0.
			Assert.Equal(1, Module1.MessageBox(null, (sbyte*)text, (sbyte*)caption, 0));
		}
		byte* message = stackalloc byte[28];
		Assert.Equal(0, Module1.DispatchMessage((tagMSG*)message));
	}

	[Fact]
	public void BstrCopiesItsBytesAndNullStaysNull()
	{
		fixed (byte* text = Native.Ansi("abcdef"))
		{
			// SysAllocStringByteLen keeps the 6 bytes as they are, so the copy reads back as ANSI
			// text.
			int source = (int)Module1.SysAllocStringByteLen((sbyte*)text, 6);
			int copy;
			Module1.ComBstrCopyConstruct((ATL.CComBSTR*)&copy, (ATL.CComBSTR*)&source);
			Assert.NotEqual(source, copy);
			Assert.Equal(6u, Module1.SysStringByteLen((char*)copy));
			Assert.Equal("abcdef", Native.Text((sbyte*)copy));
			Assert.True(Module1.ComBstrCopy((ATL.CComBSTR*)&source) != null);
			source = 0;
			// A null source gives a null copy, not an empty string.
			Module1.ComBstrCopyConstruct((ATL.CComBSTR*)&copy, (ATL.CComBSTR*)&source);
			Assert.Equal(0, copy);
			Assert.True(Module1.ComBstrIsNull((ATL.CComBSTR*)&copy));
		}
	}

	[Fact]
	public void VariantCopiesABstrDeeplyAndFailsOnAnUnknownType()
	{
		byte* source = stackalloc byte[16], copy = stackalloc byte[16];
		fixed (byte* text = Native.Ansi("abcd"))
		{
			*(short*)source = 8;
			*(int*)(source + 8) = (int)Module1.SysAllocStringByteLen((sbyte*)text, 4);
		}
		// Type 8, a BSTR at offset 8, is copied deeply into a new allocation.
		Module1.ComVariantCopyConstruct((ATL.CComVariant*)copy, (ATL.CComVariant*)source);
		Assert.Equal(8, *(short*)copy);
		Assert.NotEqual(*(int*)(source + 8), *(int*)(copy + 8));
		Assert.Equal("abcd", Native.Text((sbyte*)*(int*)(copy + 8)));
		*(short*)source = 9;
		// Type 9 makes the copy throw with HRESULT 0x80020008. The copy is left as type 10,
		// carrying that code at offset 8.
		COMException error = Assert.Throws<COMException>(() => Module1.ComVariantCopyConstruct((ATL.CComVariant*)copy, (ATL.CComVariant*)source));
		Assert.Equal(unchecked((int)0x80020008), error.HResult);
		Assert.Equal(10, *(short*)copy);
		Assert.Equal(unchecked((int)0x80020008), *(int*)(copy + 8));
	}

	[Fact]
	public void OwnersHandOnWhatTheyHold()
	{
		int handle = 1234, handleCopy;
		// A handle moves: the copy takes 1234 and the source drops to 0.
		Module1.HandleCopyConstruct((ATL.CHandle*)&handleCopy, (ATL.CHandle*)&handle);
		Assert.Equal(1234, handleCopy);
		Assert.Equal(0, handle);
		int* key = stackalloc int[3] { 0x1234, 5, 6 }, keyCopy = stackalloc int[3] { 7, 7, 7 };
		Module1.RegKeyCopyConstruct((ATL.CRegKey*)keyCopy, (ATL.CRegKey*)key);
		// Only the key handle at 0 moves. The other two ints end at 0 in both objects.
		Assert.Equal(new[] { 0x1234, 0, 0, 0, 0, 0 }, new[] { keyCopy[0], keyCopy[1], keyCopy[2], key[0], key[1], key[2] });
		int* facet = stackalloc int[2] { 0, 1 };
		int locale = (int)facet, localeCopy;
		Module1.LocaleCopyConstruct((std.locale*)&localeCopy, (std.locale*)&locale);
		Assert.Equal(locale, localeCopy);
		// The locale copy shares the facet pointer and raises the count in the facet's second int
		// from 1 to 2.
		Assert.Equal(2, facet[1]);
		int* iterator = stackalloc int[2] { 0x55, 0x66 }, iteratorCopy = stackalloc int[2] { 7, 7 };
		Module1.IteratorBaseCopyConstruct((std._Iterator_base12*)iteratorCopy, (std._Iterator_base12*)iterator);
		// The copy takes the link at 0 and clears its second word.
		Assert.Equal(new[] { 0x55, 0 }, new[] { iteratorCopy[0], iteratorCopy[1] });
		long pointer = 0x1122334455667788, pointerCopy;
		Module1.ExceptionPtrCopyConstruct((std._Exception_ptr*)&pointerCopy, (std._Exception_ptr*)&pointer);
		Assert.Equal(pointer, pointerCopy);
		byte* archive = stackalloc byte[72];
		Module1.ArchiveCopyConstruct((CArchive*)archive, (CArchive*)archive);
		// Copying an archive onto itself leaves an empty CString at offset 20, with length 0.
		Assert.Equal("", Native.Text((sbyte*)*(int*)(archive + 20)));
		Assert.Equal(0, *(int*)(*(int*)(archive + 20) - 12));
		int* error = stackalloc int[3] { 0, (int)Module1.NativeAllocate(8), 1 };
		Module1.RuntimeErrorDestruct((std.runtime_error*)error);
		// Destroying a runtime_error clears words 1 and 2.
		Assert.Equal(new[] { 0, 0 }, new[] { error[1], error[2] });
	}

	[Fact]
	public void HResultsBecomeExceptions()
	{
		// E_OUTOFMEMORY becomes OutOfMemoryException. Other HRESULTs become a COMException that
		// keeps the code.
		Assert.Throws<OutOfMemoryException>(() => Module1.ThrowHResult(unchecked((int)0x8007000E)));
		Assert.Throws<OutOfMemoryException>(() => Module1.ThrowMemoryException());
		COMException error = Assert.Throws<COMException>(() => Module1.ThrowHResult(unchecked((int)0x80004005)));
		Assert.Equal(unchecked((int)0x80004005), error.HResult);
	}
}
