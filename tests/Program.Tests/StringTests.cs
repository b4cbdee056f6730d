using System.Runtime.InteropServices;
using Xunit;

public unsafe class StringTests
{
	private static int Length(int chars) => *(int*)(chars - 12);

	private static int Allocated(int chars) => *(int*)(chars - 8);

	private static int References(int chars) => *(int*)(chars - 4);

	[Fact]
	public void GetBufferReallocatesAnUnsharedStringByHalfAgainAndKeepsItsText()
	{
		int str = Native.CStringData("abc", 4, 1);
		sbyte* buffer = Module1.GetBuffer((ATL.cv*)&str, 5);
		Assert.Equal(str, (int)buffer);
		Assert.Equal(6, Allocated(str));
		Assert.Equal(3, Length(str));
		Assert.Equal(1, References(str));
		Assert.Equal("abc", Native.Text(buffer));
		Module1.GetBuffer((ATL.cv*)&str, 20);
		Assert.Equal(20, Allocated(str));
		Assert.Equal("abc", Native.Text((sbyte*)str));
	}

	[Fact]
	public void GetBufferForksASharedString()
	{
		int str = Native.CStringData("abc", 10, 2), other = str;
		sbyte* buffer = Module1.GetBuffer((ATL.cv*)&str, 3);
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
		sbyte* buffer = Module1.CStrBufGetBuffer(Module1.CStrBufConstruct((ATL.cw*)helper, (ATL.cv*)&str, 8, 1));
		buffer[0] = (sbyte)'h';
		buffer[1] = (sbyte)'i';
		buffer[2] = 0;
		Module1.CStrBufDestruct((ATL.cw*)helper);
		Assert.Equal(2, Length(str));
		Module1.CStrBufConstruct((ATL.cw*)helper, (ATL.cv*)&str, 5, 2);
		Assert.Equal(5, Length(str));
		Assert.Equal(0, ((sbyte*)str)[5]);
		Module1.CStrBufDestruct((ATL.cw*)helper);
		Assert.Equal(5, Length(str));
		int address = (int)&str;
		Assert.Throws<COMException>(() => Module1.GetBuffer((ATL.cv*)address, -1));
	}

	[Fact]
	public void StdStringKeepsShortTextInlineAndLongTextOnTheHeap()
	{
		byte* c = stackalloc byte[24];
		fixed (byte* shortText = Native.Ansi("hello"), longText = Native.Ansi("abcdefghijklmnopqrst"))
		{
			Module1.StdStringConstruct((std.cy*)c, (sbyte*)shortText);
			Assert.Equal("hello", Native.Text((sbyte*)c));
			Assert.Equal(5u, Module1.Size((std.cy*)c));
			Assert.Equal(15, *(int*)(c + 20));
			Module1.Assign((std.cy*)c, (sbyte*)longText);
			Assert.Equal(31, *(int*)(c + 20));
			Assert.Equal("abcdefghijklmnopqrst", Native.Text((sbyte*)*(int*)c));
			Assert.Equal(20u, Module1.Length((sbyte*)*(int*)c));
		}
		Module1.Tidy((std.cy*)c);
		Assert.Equal(15, *(int*)(c + 20));
		Assert.Equal(0u, Module1.Size((std.cy*)c));
		Assert.Equal(0, *c);
	}

	[Fact]
	public void AssignFromInsideTheStringItself()
	{
		byte* c = stackalloc byte[24];
		fixed (byte* shortText = Native.Ansi("hello world"), longText = Native.Ansi("abcdefghijklmnopqrst"))
		{
			Module1.StdStringConstruct((std.cy*)c, (sbyte*)shortText);
			Module1.Assign((std.cy*)c, (sbyte*)c + 6);
			Assert.Equal("world", Native.Text((sbyte*)c));
			Assert.Equal(5u, Module1.Size((std.cy*)c));
			Module1.Assign((std.cy*)c, (sbyte*)longText);
			sbyte* heap = (sbyte*)*(int*)c;
			Module1.all((std.cy*)c, heap + 10, 100);
			Assert.Equal("klmnopqrst", Native.Text(heap));
			Assert.Equal(10u, Module1.Size((std.cy*)c));
		}
		Module1.Tidy((std.cy*)c);
	}

	[Fact]
	public void InsideAnswersOnlyForTheText()
	{
		byte* c = stackalloc byte[24];
		fixed (byte* text = Native.Ansi("abc"))
		{
			Module1.StdStringConstruct((std.cy*)c, (sbyte*)text);
		}
		Assert.False(Module1.Inside((std.cy*)c, (sbyte*)c - 1));
		Assert.True(Module1.Inside((std.cy*)c, (sbyte*)c));
		Assert.True(Module1.Inside((std.cy*)c, (sbyte*)c + 2));
		Assert.False(Module1.Inside((std.cy*)c, (sbyte*)c + 3));
		Assert.False(Module1.Inside((std.cy*)c, null));
	}
}
