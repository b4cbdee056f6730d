/*
 * Checks Module1's ATL CString buffer routines and std::string routines on memory laid out by
 * hand. A CString here is an int holding the address of its characters, made by
 * Native.CStringData, and the helpers read the header ints just before those characters. A
 * std::string is 24 stack bytes.
 */
using System.Runtime.InteropServices;
using Xunit;

public unsafe class StringTests
{
	/// <summary>
	/// Length, allocated length and references sit 12, 8 and 4 bytes before the characters.
	/// </summary>
	private static int Length(int chars) => *(int*)(chars - 12);

	private static int Allocated(int chars) => *(int*)(chars - 8);

	private static int References(int chars) => *(int*)(chars - 4);

	[Fact]
	public void GetBufferReallocatesAnUnsharedStringByHalfAgainAndKeepsItsText()
	{
		int str = Native.CStringData("abc", 4, 1);
		// Asking 5 of an unshared string with room for 4 grows it by half again, to 6. str now
		// holds the new buffer's address, and the text is kept.
		sbyte* buffer = Module1.GetBuffer((ATL.CSimpleStringT*)&str, 5);
		Assert.Equal(str, (int)buffer);
		Assert.Equal(6, Allocated(str));
		Assert.Equal(3, Length(str));
		Assert.Equal(1, References(str));
		Assert.Equal("abc", Native.Text(buffer));
		// When half again, 9, is less than the 20 asked for, the 20 is taken.
		Module1.GetBuffer((ATL.CSimpleStringT*)&str, 20);
		Assert.Equal(20, Allocated(str));
		Assert.Equal("abc", Native.Text((sbyte*)str));
	}

	[Fact]
	public void GetBufferForksASharedString()
	{
		int str = Native.CStringData("abc", 10, 2), other = str;
		// With two references the string forks even though its room suffices. The new data has one
		// reference, and the old data keeps one for other.
		sbyte* buffer = Module1.GetBuffer((ATL.CSimpleStringT*)&str, 3);
		Assert.NotEqual(other, str);
		Assert.Equal(1, References(other));
		Assert.Equal(1, References(str));
		Assert.Equal(3, Length(str));
		Assert.Equal("abc", Native.Text(buffer));
		Assert.Equal("abc", Native.Text((sbyte*)other));
	}

	[Fact]
	public void StringBufferReleasesTheLengthItWasAskedFor()
	{
		int str = Native.CStringData("abc", 10, 1);
		byte* helper = stackalloc byte[16];
		sbyte* buffer = Module1.CStrBufGetBuffer(Module1.CStrBufConstruct((ATL.CStrBufT*)helper, (ATL.CSimpleStringT*)&str, 8, 1));
		buffer[0] = (sbyte)'h';
		buffer[1] = (sbyte)'i';
		buffer[2] = 0;
		// With 1 as the last argument the destructor sets the length up to the terminator: 2 for
		// "hi".
		Module1.CStrBufDestruct((ATL.CStrBufT*)helper);
		Assert.Equal(2, Length(str));
		// With 2 the length 5 is set and terminated at once, and the destructor leaves it.
		Module1.CStrBufConstruct((ATL.CStrBufT*)helper, (ATL.CSimpleStringT*)&str, 5, 2);
		Assert.Equal(5, Length(str));
		Assert.Equal(0, ((sbyte*)str)[5]);
		Module1.CStrBufDestruct((ATL.CStrBufT*)helper);
		Assert.Equal(5, Length(str));
		int address = (int)&str;
		// A negative length throws COMException.
		Assert.Throws<COMException>(() => Module1.GetBuffer((ATL.CSimpleStringT*)address, -1));
	}

	[Fact]
	public void StdStringKeepsShortTextInlineAndLongTextOnTheHeap()
	{
		byte* c = stackalloc byte[24];
		fixed (byte* shortText = Native.Ansi("hello"), longText = Native.Ansi("abcdefghijklmnopqrst"))
		{
			Module1.StdStringConstruct((std.basic_string*)c, (sbyte*)shortText);
			Assert.Equal("hello", Native.Text((sbyte*)c));
			Assert.Equal(5u, Module1.Size((std.basic_string*)c));
			Assert.Equal(15, *(int*)(c + 20));
			Module1.Assign((std.basic_string*)c, (sbyte*)longText);
			// 20 characters do not fit 15, so the capacity becomes 20 | 15 = 31, on the heap.
			Assert.Equal(31, *(int*)(c + 20));
			Assert.Equal("abcdefghijklmnopqrst", Native.Text((sbyte*)*(int*)c));
			Assert.Equal(20u, Module1.Length((sbyte*)*(int*)c));
		}
		// Tidy returns the string to the empty inline state with capacity 15.
		Module1.Tidy((std.basic_string*)c);
		Assert.Equal(15, *(int*)(c + 20));
		Assert.Equal(0u, Module1.Size((std.basic_string*)c));
		Assert.Equal(0, *c);
	}

	[Fact]
	public void AssignFromInsideTheStringItself()
	{
		byte* c = stackalloc byte[24];
		fixed (byte* shortText = Native.Ansi("hello world"), longText = Native.Ansi("abcdefghijklmnopqrst"))
		{
			Module1.StdStringConstruct((std.basic_string*)c, (sbyte*)shortText);
			Module1.Assign((std.basic_string*)c, (sbyte*)c + 6);
			Assert.Equal("world", Native.Text((sbyte*)c));
			Assert.Equal(5u, Module1.Size((std.basic_string*)c));
			Module1.Assign((std.basic_string*)c, (sbyte*)longText);
			sbyte* heap = (sbyte*)*(int*)c;
			// A count past the text is cut to the 10 characters left from the pointer.
			Module1.Assign((std.basic_string*)c, heap + 10, 100);
			Assert.Equal("klmnopqrst", Native.Text(heap));
			Assert.Equal(10u, Module1.Size((std.basic_string*)c));
		}
		Module1.Tidy((std.basic_string*)c);
	}

	[Fact]
	public void InsideAnswersOnlyForTheText()
	{
		byte* c = stackalloc byte[24];
		fixed (byte* text = Native.Ansi("abc"))
		{
			Module1.StdStringConstruct((std.basic_string*)c, (sbyte*)text);
		}
		// Only addresses within the 3 characters count as inside.
		Assert.False(Module1.Inside((std.basic_string*)c, (sbyte*)c - 1));
		Assert.True(Module1.Inside((std.basic_string*)c, (sbyte*)c));
		Assert.True(Module1.Inside((std.basic_string*)c, (sbyte*)c + 2));
		Assert.False(Module1.Inside((std.basic_string*)c, (sbyte*)c + 3));
		Assert.False(Module1.Inside((std.basic_string*)c, null));
	}
}
