using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Receives a log message from the native core (Sytato.DigitalLibrary.Native.dll).
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
	internal delegate void LogMessageCallback(int severity, [MarshalAs(UnmanagedType.LPWStr)] string category, [MarshalAs(UnmanagedType.LPWStr)] string message);

	/// <summary>
	/// Receives the state changes of the native video player.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void VideoPlayerCallback(int state);

	/// <summary>
	/// Polled by a long native query; returning true cancels it.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal delegate bool IsCanceled(IntPtr pData);

	/// <summary>
	/// Moves the managed stream behind a native stream (origin as <see cref="SeekOrigin"/>); returns 0 or an HRESULT.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int ManagedStreamSeek(long nOffset, int nOrigin, out long nNewPosition);

	/// <summary>
	/// Reads up to cb bytes of the managed stream into the native buffer; returns 0 or an HRESULT.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int ManagedStreamRead(IntPtr pBuffer, int cb, out int cbRead);

	/// <summary>
	/// Gets the length of the managed stream; returns 0 or an HRESULT.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int ManagedStreamStatCallback(out long cbSize);

	/// <summary>
	/// Hands a seekable managed stream to the native core as a native stream; the delegates are kept
	/// alive as long as the proxy.
	/// </summary>
	internal sealed class ManagedStreamProxy : IDisposable
	{
		public ManagedStreamProxy(Stream stream)
		{
			m_stream = stream;
			m_fnSeek = Seek;
			m_fnRead = Read;
			m_fnStat = Stat;
			m_handle = SafeManagedStreamHandle.Create(m_fnSeek, m_fnRead, m_fnStat);
		}

		public SafeManagedStreamHandle Handle
		{
			get { return m_handle; }
		}

		public void Dispose()
		{
			if (m_handle != null)
			{
				m_handle.Dispose();
				m_handle = null;
			}
		}

		private int Seek(long nOffset, int nOrigin, out long nNewPosition)
		{
			return Invoke(() => m_stream.Seek(nOffset, (SeekOrigin) nOrigin), out nNewPosition);
		}

		private int Read(IntPtr pBuffer, int cb, out int cbRead)
		{
			if (m_buffer == null || m_buffer.Length < cb)
				m_buffer = new byte[cb];
			long nRead;
			int hr = Invoke(() => m_stream.Read(m_buffer, 0, cb), out nRead);
			cbRead = (int) nRead;
			if (hr == 0)
				Marshal.Copy(m_buffer, 0, pBuffer, cbRead);
			return hr;
		}

		private int Stat(out long cbSize)
		{
			return Invoke(() => m_stream.Length, out cbSize);
		}

		private static int Invoke(Func<long> func, out long nResult)
		{
			try
			{
				nResult = func();
				return 0;
			}
			catch (Exception ex)
			{
				nResult = 0;
				return Marshal.GetHRForException(ex);
			}
		}

		readonly Stream m_stream;
		readonly ManagedStreamSeek m_fnSeek;
		readonly ManagedStreamRead m_fnRead;
		readonly ManagedStreamStatCallback m_fnStat;
		SafeManagedStreamHandle m_handle;
		byte[] m_buffer;
	}
}
