/*
 * Wraps a native macro parser behind a handle and lets C# code supply macro bodies. Each macro is
 * registered twice: its delegate goes into a name-keyed dictionary, and its name goes to the
 * native parser. During Parse the native side calls back into ExecuteMacro, which turns the native
 * argument array into strings and runs the matching delegate. Every native call passes through
 * GetDieselParser, so use after disposal surfaces as ObjectDisposedException rather than reaching
 * native code.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	public sealed class DieselParser : IDisposable
	{
		/// <summary>
		/// Stride between entries of the native argument array: 4 bytes in a 32-bit process, 8 in a
		/// 64-bit one.
		/// </summary>
		private static readonly int c_nSizeOfIntPtr = Marshal.SizeOf(typeof(IntPtr));

		private readonly SafeDieselParserHandle m_hDieselParser;
		/// <summary>
		/// Held in a field so the garbage collector cannot reclaim the delegate while the native
		/// parser still holds a pointer to it for callbacks.
		/// </summary>
		private readonly ExecuteDieselMacro m_fnExecuteMacro;
		private readonly Dictionary<string, Func<string[], string>> m_dictMacros;

		public DieselParser()
		{
			// Assigned before DieselParser_New so the delegate handed to native code is the same
			// instance this field keeps alive.
			m_fnExecuteMacro = ExecuteMacro;
			m_hDieselParser = NativeMethods.DieselParser_New(m_fnExecuteMacro);
			m_dictMacros = new Dictionary<string, Func<string[], string>>();
		}

		public void AddMacro(string strName, Func<string[], string> fnExecute)
		{
			// Dictionary.Add throws ArgumentException on a duplicate name, so a rejected name
			// never reaches the native registration on the next line.
			m_dictMacros.Add(strName, fnExecute);
			NativeMethods.DieselParser_AddMacro(GetDieselParser(), strName);
		}

		public bool IsMacroDefined(string strName)
		{
			return NativeMethods.DieselParser_IsMacroDefined(GetDieselParser(), strName);
		}

		public string GetVariable(string strName)
		{
			return NativeMethods.DieselParser_GetVariable(GetDieselParser(), strName);
		}

		public void SetVariable(string strName, string strValue)
		{
			NativeMethods.DieselParser_SetVariable(GetDieselParser(), strName, strValue);
		}

		public bool ExistsVariable(string strName)
		{
			return NativeMethods.DieselParser_ExistsVariable(GetDieselParser(), strName);
		}

		public void DeleteVariable(string strName)
		{
			NativeMethods.DieselParser_DeleteVariable(GetDieselParser(), strName);
		}

		/// <summary>
		/// The four syntax characters below are fixed constants reported to callers; none of them
		/// is passed to the native parser here.
		/// </summary>
		public char MacroStart
		{
			get
			{
				return '$';
			}
		}

		public char MacroOpen
		{
			get
			{
				return '(';
			}
		}

		public char MacroClose
		{
			get
			{
				return ')';
			}
		}

		public char MacroDelimiter
		{
			get
			{
				return ',';
			}
		}

		public string Parse(string str)
		{
			// A null result from the native parser is returned as an empty string.
			return NativeMethods.DieselParser_Parse(GetDieselParser(), str) ?? "";
		}

		public void Dispose()
		{
			m_hDieselParser.Dispose();
		}


		/// <summary>
		/// Guard used before every native call: a handle that reports itself invalid is treated as
		/// disposed.
		/// </summary>
		private SafeDieselParserHandle GetDieselParser()
		{
			if (m_hDieselParser.IsInvalid)
			{
				throw new ObjectDisposedException(GetType().Name);
			}
			return m_hDieselParser;
		}

		/// <summary>
		/// Callback invoked by the native parser. pArguments points to nArguments pointers to
		/// UTF-16 strings. With two arguments in a 64-bit process, the strings are read from
		/// offsets 0 and 8.
		/// </summary>
		private string ExecuteMacro(string strMacroName, int nArguments, IntPtr pArguments)
		{
			string[] rgArguments = new string[nArguments];
			for (int i = 0; i < nArguments; i++)
			{
				IntPtr pCurrent = Marshal.ReadIntPtr(pArguments, i * DieselParser.c_nSizeOfIntPtr);
				rgArguments[i] = Marshal.PtrToStringUni(pCurrent);
			}
			// Throws KeyNotFoundException when the name has no delegate in the dictionary.
			return m_dictMacros[strMacroName](rgArguments);
		}
	}
}
