using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Sytato.Utility
{
	/// <summary>
	/// A named event that every process (and every instance in this process) created with the same name sees:
	/// <see cref="RaiseEvent"/> raises <see cref="EventRaised"/> on all of them. The signal is a small file in the
	/// temporary folder whose name is derived from the event name, watched for changes.
	/// </summary>
	public sealed class CrossProcessEvent : IDisposable
	{
		/// <summary>
		/// Creates (or joins) the named event.
		/// </summary>
		public CrossProcessEvent(string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			string folder = Path.Combine(Path.GetTempPath(), "Sytato.CrossProcessEvents");
			Directory.CreateDirectory(folder);
			string fileName = CreateFileName(name);
			m_path = Path.Combine(folder, fileName);
			if (!File.Exists(m_path))
				WriteSignal();

			m_watcher = new FileSystemWatcher(folder, fileName);
			m_watcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.Size;
			m_watcher.Changed += Watcher_Changed;
			m_watcher.EnableRaisingEvents = true;
		}

		/// <summary>
		/// Creates (or joins) the named event; <paramref name="createdNew"/> tells whether no other holder (in any
		/// process) had it open. Each holder is marked by a file beside the signal, removed when it is disposed; the
		/// marks of processes that no longer run are ignored.
		/// </summary>
		public CrossProcessEvent(string name, out bool createdNew)
			: this(name)
		{
			string folder = Path.GetDirectoryName(m_path);
			string prefix = Path.GetFileNameWithoutExtension(m_path) + ".";
			createdNew = true;
			foreach (string holder in Directory.GetFiles(folder, prefix + "*.holder"))
			{
				string[] parts = Path.GetFileName(holder).Split('.');
				int processId;
				if (parts.Length == 4 && int.TryParse(parts[1], out processId) && IsProcessRunning(processId))
				{
					createdNew = false;
					break;
				}
				TryDelete(holder);
			}

			m_holderPath = Path.Combine(folder, prefix + System.Diagnostics.Process.GetCurrentProcess().Id + "." + Guid.NewGuid().ToString("N") + ".holder");
			File.WriteAllBytes(m_holderPath, new byte[0]);
		}

		/// <summary>
		/// Raised (on a thread-pool thread) each time any holder of the event raises it.
		/// </summary>
		public event EventHandler EventRaised;

		/// <summary>
		/// Signals every holder of the event.
		/// </summary>
		public void RaiseEvent()
		{
			if (m_watcher == null)
				throw new ObjectDisposedException(GetType().Name);
			WriteSignal();
		}

		public void Dispose()
		{
			FileSystemWatcher watcher = Interlocked.Exchange(ref m_watcher, null);
			if (watcher != null)
			{
				watcher.EnableRaisingEvents = false;
				watcher.Changed -= Watcher_Changed;
				watcher.Dispose();
			}
			if (m_holderPath != null)
				TryDelete(m_holderPath);
		}

		private void Watcher_Changed(object sender, FileSystemEventArgs e)
		{
			// One write can be reported more than once; a signal read again unchanged is dropped.
			string signal = ReadSignal();
			if (signal == null || Interlocked.Exchange(ref m_lastSignal, signal) == signal)
				return;
			EventHandler handler = EventRaised;
			if (handler != null && m_watcher != null)
				handler(this, EventArgs.Empty);
		}

		private void WriteSignal()
		{
			string signal = Guid.NewGuid().ToString("N");
			for (int attempt = 0; ; attempt++)
			{
				try
				{
					using (FileStream stream = new FileStream(m_path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete))
					{
						byte[] bytes = Encoding.ASCII.GetBytes(signal);
						stream.Write(bytes, 0, bytes.Length);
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

		private string ReadSignal()
		{
			try
			{
				using (FileStream stream = new FileStream(m_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
				using (StreamReader reader = new StreamReader(stream, Encoding.ASCII))
				{
					string signal = reader.ReadToEnd();
					return signal.Length == 0 ? null : signal;
				}
			}
			catch (IOException)
			{
				return null;
			}
		}

		private static bool IsProcessRunning(int processId)
		{
			try
			{
				using (System.Diagnostics.Process process = System.Diagnostics.Process.GetProcessById(processId))
					return !process.HasExited;
			}
			catch (ArgumentException)
			{
				return false;
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}

		private static void TryDelete(string path)
		{
			try
			{
				File.Delete(path);
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
		}

		private static string CreateFileName(string name)
		{
			using (SHA1 sha1 = SHA1.Create())
			{
				StringBuilder sb = new StringBuilder();
				foreach (byte b in sha1.ComputeHash(Encoding.UTF8.GetBytes(name)))
					sb.Append(b.ToString("x2"));
				return sb.Append(".event").ToString();
			}
		}

		readonly string m_path;
		string m_holderPath;
		FileSystemWatcher m_watcher;
		string m_lastSignal;
	}
}
