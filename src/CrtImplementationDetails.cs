// The load support of the C++/CLI runtime, in the namespace it has there, <CrtImplementationDetails>.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CrtImplementationDetails
{
	/// <summary>
	/// RunLoadSteps sets a step's state to Started before its work and to Completed after it, so a
	/// step that throws is left at Started.
	/// </summary>
	internal class Progress
	{
		internal enum State
		{
			Uninitialized,
			Started,
			Completed
		}
	}

	/// <summary>
	/// RunLoadSteps casts a pointer to it to gcroot* to store the failure message of the running
	/// step, so the root sits at its start.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct LanguageSupport
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct gcroot
	{
	}

	[Serializable]
	internal class ModuleLoadException : Exception
	{
		public ModuleLoadException(string message)
			: base(message)
		{
		}

		public ModuleLoadException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}

	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		public Exception NestedException { get; set; }

		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
			: base(message, innerException)
		{
			NestedException = nestedException;
		}
	}

	internal class ModuleUninitializer
	{
		/// <summary>
		/// Made when the class is first used. The constructor hooks both DomainUnload and
		/// ProcessExit, and the first of them to fire empties the stack, so the second runs
		/// nothing.
		/// </summary>
		internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

		private readonly Stack<EventHandler> handlers = new Stack<EventHandler>();

		private ModuleUninitializer()
		{
			AppDomain.CurrentDomain.DomainUnload += SingletonDomainUnload;
			AppDomain.CurrentDomain.ProcessExit += SingletonDomainUnload;
		}

		internal void AddHandler(EventHandler handler)
		{
			// Adding and running take the same lock, so a handler added from another thread during
			// a run waits until the run ends.
			lock (handlers)
			{
				handlers.Push(handler);
			}
		}

		// The handlers run once each, the last added first.
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			lock (handlers)
			{
				while (handlers.Count > 0)
				{
					// The handler is popped before the call, so it is off the stack even if it
					// throws.
					handlers.Pop()(source, arguments);
				}
			}
		}
	}

	internal class ThisModule
	{
	}
}
