using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Sytato.Utility
{
	/// <summary>
	/// A named block of memory that every process (and every instance in this process) created with the same name
	/// shares: up to <c>size</c> bytes, read with <see cref="GetBytes"/> and replaced with <see cref="SetBytes"/>.
	/// The block is a small file in the temporary folder whose name is derived from the memory's name (its length,
	/// then its bytes); <see cref="Lock"/> excludes the other holders, in this process and in others.
	/// </summary>
	public sealed class CrossProcessMemory : IDisposable
	{
		/// <summary>
		/// Creates (or joins) the named memory of the given size in bytes.
		/// </summary>
		public CrossProcessMemory(string name, int size)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			if (size < 0)
				throw new ArgumentOutOfRangeException("size");

			string folder = Path.Combine(Path.GetTempPath(), "Sytato.CrossProcessMemory");
			Directory.CreateDirectory(folder);
			string fileName = CreateFileName(name);
			m_path = Path.Combine(folder, fileName + ".mem");
			m_lockPath = Path.Combine(folder, fileName + ".lock");
			m_size = size;
			lock (s_locks)
			{
				if (!s_locks.TryGetValue(fileName, out m_localLock))
					s_locks.Add(fileName, m_localLock = new SemaphoreSlim(1, 1));
			}
		}

		/// <summary>
		/// Takes the memory's lock until the returned object is disposed.
		/// </summary>
		public IDisposable Lock()
		{
			VerifyNotDisposed();
			m_localLock.Wait();
			FileStream stream = null;
			try
			{
				stream = new FileStream(m_lockPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
				while (true)
				{
					try
					{
						stream.Lock(0, 1);
						break;
					}
					catch (IOException)
					{
						Thread.Sleep(5);
					}
				}
			}
			catch
			{
				if (stream != null)
					stream.Dispose();
				m_localLock.Release();
				throw;
			}

			return Scope.Create(() =>
			{
				stream.Unlock(0, 1);
				stream.Dispose();
				m_localLock.Release();
			});
		}

		/// <summary>
		/// The bytes last set by any holder (none before the first <see cref="SetBytes"/>).
		/// </summary>
		public byte[] GetBytes()
		{
			VerifyNotDisposed();
			for (int attempt = 0; ; attempt++)
			{
				try
				{
					using (FileStream stream = new FileStream(m_path, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
					using (BinaryReader reader = new BinaryReader(stream))
					{
						if (stream.Length < 4)
							return new byte[0];
						int length = Math.Min(Math.Min(reader.ReadInt32(), m_size), (int) stream.Length - 4);
						return reader.ReadBytes(Math.Max(length, 0));
					}
				}
				catch (IOException)
				{
					if (attempt == 10)
						throw;
					Thread.Sleep(10);
				}
			}
		}

		/// <summary>
		/// Replaces the memory's contents with the given bytes (at most the memory's size).
		/// </summary>
		public void SetBytes(byte[] bytes)
		{
			if (bytes == null)
				throw new ArgumentNullException("bytes");
			if (bytes.Length > m_size)
				throw new ArgumentException("The bytes do not fit in the memory.", "bytes");
			VerifyNotDisposed();

			byte[] contents = new byte[bytes.Length + 4];
			BitConverter.GetBytes(bytes.Length).CopyTo(contents, 0);
			bytes.CopyTo(contents, 4);
			for (int attempt = 0; ; attempt++)
			{
				try
				{
					using (FileStream stream = new FileStream(m_path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete))
					{
						stream.Write(contents, 0, contents.Length);
						stream.SetLength(contents.Length);
					}
					return;
				}
				catch (IOException)
				{
					if (attempt == 10)
						throw;
					Thread.Sleep(10);
				}
			}
		}

		public void Dispose()
		{
			m_disposed = true;
		}

		private void VerifyNotDisposed()
		{
			if (m_disposed)
				throw new ObjectDisposedException(GetType().Name);
		}

		private static string CreateFileName(string name)
		{
			using (SHA1 sha1 = SHA1.Create())
			{
				StringBuilder sb = new StringBuilder();
				foreach (byte b in sha1.ComputeHash(Encoding.UTF8.GetBytes(name)))
					sb.Append(b.ToString("x2"));
				return sb.ToString();
			}
		}

		static readonly Dictionary<string, SemaphoreSlim> s_locks = new Dictionary<string, SemaphoreSlim>();

		readonly string m_path;
		readonly string m_lockPath;
		readonly int m_size;
		readonly SemaphoreSlim m_localLock;
		bool m_disposed;
	}
}
