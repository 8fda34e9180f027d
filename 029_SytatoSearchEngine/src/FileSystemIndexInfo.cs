using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using Sytato.Utility;
using Sytato.Utility.SQLite;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// An index stored as files in a folder: one file per component, named by the base name and the
	/// component's extension (e.g. "idx.dcm"); the lexicon component is a SQLite database.
	/// </summary>
	public sealed class FileSystemIndexInfo : IndexInfo
	{
		public FileSystemIndexInfo(string strFolder, string strBaseName)
		{
			if (strFolder == null)
				throw new ArgumentNullException("strFolder");
			if (strBaseName == null)
				throw new ArgumentNullException("strBaseName");

			m_strFolder = strFolder;
			m_strBaseName = strBaseName;
		}

		public string Folder
		{
			get { return m_strFolder; }
		}

		public override string BaseName
		{
			get { return m_strBaseName; }
		}

		/// <summary>
		/// True when every required component's file is there.
		/// </summary>
		public override bool Exists
		{
			get
			{
				foreach (IndexComponent component in IndexComponent.AllComponents)
				{
					if (!component.IsOptional && !File.Exists(GetFilePath(component)))
						return false;
				}
				return true;
			}
		}

		public string GetFilePath(IndexComponent component)
		{
			return Path.Combine(m_strFolder, m_strBaseName + "." + component.Extension);
		}

		/// <summary>
		/// The path of a component's file; in read-only mode the file must exist.
		/// </summary>
		internal string VerifyFilePath(IndexComponent component, IndexMode mode)
		{
			string strPath = GetFilePath(component);
			if (mode == IndexMode.ReadOnly && !File.Exists(strPath))
				throw new CorruptIndexException("Index file is missing: " + strPath, m_strBaseName);
			return strPath;
		}

		public override SafeBuffer GetMemoryMappedFileView(IndexComponent component, IndexMode mode)
		{
			if (mode != IndexMode.ReadOnly)
				return null;

			string strPath = VerifyFilePath(component, mode);
			if (new FileInfo(strPath).Length == 0)
				return null;

			lock (m_mappings)
			{
				CachedFileMapping mapping;
				if (!m_mappings.TryGetValue(strPath, out mapping))
				{
					mapping = new MemoryMappedFileCachedFileMapping(strPath);
					m_mappings.Add(strPath, mapping);
				}
				return mapping.Buffer;
			}
		}

		protected override IndexInfo CloneCore()
		{
			return new FileSystemIndexInfo(m_strFolder, m_strBaseName);
		}

		protected override Scope TryLockReadCore(out bool bLocked)
		{
			return TryLock(out bLocked, false);
		}

		protected override Scope TryLockWriteCore(out bool bLocked, bool bForceCreate)
		{
			if (bForceCreate)
				Directory.CreateDirectory(m_strFolder);
			return TryLock(out bLocked, true);
		}

		protected override Stream OpenStreamCore(IndexComponent component, IndexMode mode)
		{
			string strPath = VerifyFilePath(component, mode);
			switch (mode)
			{
			case IndexMode.ReadOnly:
				return new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.Read);
			case IndexMode.Create:
				Directory.CreateDirectory(m_strFolder);
				return new FileStream(strPath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
			default:
				return new FileStream(strPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
			}
		}

		protected override IDbConnection OpenConnectionCore(IndexComponent component, IndexMode mode)
		{
			string strPath = VerifyFilePath(component, mode);
			if (mode == IndexMode.Create)
			{
				Directory.CreateDirectory(m_strFolder);
				if (File.Exists(strPath))
					File.Delete(strPath);
			}

			IDbConnection connection = mode == IndexMode.ReadOnly ?
				SQLiteUtility.CreateDefaultReadOnlyConnection(strPath) :
				SQLiteUtility.CreateDefaultConnection(strPath);
			connection.Open();
			return connection;
		}

		protected override bool UnsafeDeleteCore()
		{
			bool bDeleted = true;
			foreach (IndexComponent component in IndexComponent.AllComponents)
			{
				string strPath = GetFilePath(component);
				try
				{
					if (File.Exists(strPath))
						File.Delete(strPath);
				}
				catch (IOException)
				{
					bDeleted = false;
				}
				catch (UnauthorizedAccessException)
				{
					bDeleted = false;
				}
			}
			return bDeleted;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				lock (m_mappings)
				{
					foreach (CachedFileMapping mapping in m_mappings.Values)
						mapping.Dispose();
					m_mappings.Clear();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Readers share an index and a writer holds it alone, across every FileSystemIndexInfo of
		/// this process that names the same files (whichever thread asks); the lock is released
		/// when the scope is disposed.
		/// </summary>
		Scope TryLock(out bool bLocked, bool bWrite)
		{
			string strKey = Path.GetFullPath(Path.Combine(m_strFolder, m_strBaseName));
			lock (s_lockCounts)
			{
				int nCount;
				s_lockCounts.TryGetValue(strKey, out nCount);
				// A count of -1 is a writer; a positive count is that many readers.
				bLocked = bWrite ? nCount == 0 : nCount >= 0;
				if (!bLocked)
					return Scope.Empty;
				s_lockCounts[strKey] = bWrite ? -1 : nCount + 1;
			}

			return Scope.Create(() =>
			{
				lock (s_lockCounts)
				{
					int nCount = s_lockCounts[strKey];
					if (nCount == -1 || nCount == 1)
						s_lockCounts.Remove(strKey);
					else
						s_lockCounts[strKey] = nCount - 1;
				}
			});
		}

		static readonly Dictionary<string, int> s_lockCounts = new Dictionary<string, int>(StringComparer.Ordinal);

		readonly string m_strFolder;
		readonly string m_strBaseName;
		readonly Dictionary<string, CachedFileMapping> m_mappings = new Dictionary<string, CachedFileMapping>();
	}
}
