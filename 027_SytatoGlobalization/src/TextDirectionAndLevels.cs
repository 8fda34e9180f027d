/*
 * Pairs a text direction with a byte array of levels. A null array is rejected, and the array is
 * returned without copying, so edits to it show through.
 */
using System;

namespace Sytato.Globalization
{
	public sealed class TextDirectionAndLevels
	{
		internal TextDirectionAndLevels(TextDirection direction, byte[] levels)
		{
			if (levels == null)
				throw new ArgumentNullException("levels");
			m_direction = direction;
			m_levels = levels;
		}

		public TextDirection Direction { get { return m_direction; } }
		public byte[] Levels { get { return m_levels; } }

		private readonly TextDirection m_direction;
		private readonly byte[] m_levels;
	}
}
