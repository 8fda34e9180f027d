/*
 * Keeps one named verse map whose book data arrives as raw bytes. The bytes are parsed into a
 * BibleBookCollection only when Books is first read, under a lock re-checked inside so concurrent
 * callers parse once. The bytes are then released.
 */
using System;
using System.IO;
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
	public class BibleVerseMap
	{
		public String Name
		{
			get { return m_strName; }
		}

		public BibleBookCollection Books
		{
			get
			{
				if (m_books == null)
				{
					lock (m_lock)
					{
						if (m_books == null)
						{
							using (Stream memory = new MemoryStream(m_abyBookData, false))
							using (BinaryReader reader = new BinaryReader(memory))
							{
								m_books = BibleBookCollection.Read(reader, this);
								// The bytes are dropped after parsing, so they cannot be read
								// again; Books depends on m_books staying set from here on.
								m_abyBookData = null;
							}
						}
					}
				}

				return m_books;
			}
		}

		internal BibleReferencePointDataConverter Converter
		{
			get { return m_converter; }
		}

		internal BibleVerseMap(String strName, Byte[] abyBookData)
		{
			m_lock = new Object();
			m_strName = strName;
			m_abyBookData = abyBookData;
			m_converter = new BibleReferencePointDataConverter(this);
		}

		private readonly Object m_lock;
		private readonly String m_strName;
		private readonly BibleReferencePointDataConverter m_converter;
		private Byte[] m_abyBookData;
		private BibleBookCollection m_books;
	}
}
