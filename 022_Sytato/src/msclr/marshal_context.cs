using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
	/// <summary>
	/// msclr's marshal_context: strings marshalled through it stay valid until the context is disposed.
	/// </summary>
	sealed unsafe class marshal_context : IDisposable
	{
		public char* marshal_as(string str)
		{
			IntPtr p = Marshal.StringToHGlobalUni(str);
			m_listAllocated.Add(p);
			return (char*) p;
		}

		public void Dispose()
		{
			foreach (IntPtr p in m_listAllocated)
				Marshal.FreeHGlobal(p);
			m_listAllocated.Clear();
		}

		readonly List<IntPtr> m_listAllocated = new List<IntPtr>();
	}
}
