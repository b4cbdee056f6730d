using System;
using CrtImplementationDetails;
using Xunit;

// The tests share the module's one load, its lock and its exit lists.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static unsafe class Native
{
	/// <summary>The text as the ANSI code page lays it out (Latin-1 for the umlauts), terminated.</summary>
	internal static byte[] Ansi(string text)
	{
		byte[] bytes = new byte[text.Length + 1];
		for (int index = 0; index < text.Length; index++)
		{
			bytes[index] = (byte)text[index];
		}
		return bytes;
	}

	internal static string Text(sbyte* chars)
	{
		return new string(chars);
	}

	/// <summary>Loads the module again after a test unloaded it, as its static constructor does.</summary>
	internal static void Load()
	{
		Module1.ResetUninitialized();
		Module1.ResetInitialized();
		Module1.ResetNativeState();
		Module1.ResetPerProcessState();
		Module1.ResetPerAppDomainState();
		LanguageSupport languageSupport;
		Module1.LanguageSupportConstruct(&languageSupport);
		Module1.LanguageSupportInitialize(&languageSupport);
		Module1.LanguageSupportDestruct(&languageSupport);
	}

	/// <summary>
	/// CString data from the C runtime's heap: manager, length, allocated length, references, then
	/// the characters. Answers the address of the characters, which is what a CString holds.
	/// </summary>
	internal static int CStringData(string text, int allocated, int references)
	{
		byte* data = (byte*)Module1.NativeAllocate((uint)(16 + allocated + 1));
		*(int*)data = 0;
		*(int*)(data + 4) = text.Length;
		*(int*)(data + 8) = allocated;
		*(int*)(data + 12) = references;
		byte[] chars = Ansi(text);
		for (int index = 0; index < chars.Length; index++)
		{
			data[16 + index] = chars[index];
		}
		return (int)(data + 16);
	}
}
