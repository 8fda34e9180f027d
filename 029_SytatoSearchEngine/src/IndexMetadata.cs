namespace Sytato.SearchEngine
{
	using System;
	using System.IO;
	using Sytato.Utility;

	/// <summary>
	/// The metadata component of an index: a version, the index's id (a new one each time the index
	/// is written) and the file-format version its readers must handle.
	/// </summary>
	internal sealed class IndexMetadata
	{
		public Guid Id
		{
			get { return m_id; }
		}

		public IndexCapabilities Capabilities
		{
			get { return m_capabilities; }
		}

		public static IndexMetadata Read(IndexInfo info)
		{
			try
			{
				using (Stream stream = info.OpenStream(IndexComponent.Metadata, IndexMode.ReadOnly))
				using (BinaryReader reader = new BinaryReader(stream))
				{
					Int32 nVersion = reader.ReadInt32();
					if (nVersion != c_nVersion)
						throw new CorruptIndexException("Unknown index metadata version {0}.".FormatInvariant(nVersion), info.BaseName);
					Guid id = new Guid(reader.ReadBytes(16));
					Int32 nFileFormatVersion = reader.ReadInt32();
					return new IndexMetadata(id, new IndexCapabilities(nFileFormatVersion));
				}
			}
			catch (EndOfStreamException e)
			{
				throw new CorruptIndexException("Index metadata is truncated.", info.BaseName, e);
			}
		}

		public static IndexCapabilities ReadCapabilities(IndexInfo info)
		{
			return Read(info).Capabilities;
		}

		/// <summary>
		/// Writes the metadata of a new index, with a new id.
		/// </summary>
		public static void WriteNew(IndexParameters parameters)
		{
			using (Stream stream = parameters.OpenStream(IndexComponent.Metadata))
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				stream.SetLength(0);
				writer.Write(c_nVersion);
				writer.Write(Guid.NewGuid().ToByteArray());
				writer.Write(parameters.IndexCapabilities.FileFormatVersion);
			}
		}

		IndexMetadata(Guid id, IndexCapabilities capabilities)
		{
			m_id = id;
			m_capabilities = capabilities;
		}

		const Int32 c_nVersion = 1;

		readonly Guid m_id;
		readonly IndexCapabilities m_capabilities;
	}
}
