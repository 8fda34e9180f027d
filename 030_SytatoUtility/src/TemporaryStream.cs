using System;
using System.IO;

namespace Sytato.Utility
{
	/// <summary>
	/// A scratch stream that is written and then read back, over and over: <see cref="ChangeMode"/> to
	/// <see cref="Mode.Read"/> rewinds to the start of what was written, and back to <see cref="Mode.Write"/> empties it.
	/// </summary>
	public sealed class TemporaryStream : WrappingStream
	{
		/// <summary>
		/// Whether the stream is being written or read.
		/// </summary>
		public enum Mode
		{
			Write,
			Read,
		}

		/// <summary>
		/// Creates an empty stream in <see cref="Mode.Write"/>.
		/// </summary>
		public TemporaryStream()
			: base(new MemoryStream(), Ownership.Owns)
		{
			m_mode = Mode.Write;
		}

		/// <summary>
		/// Gets the current mode.
		/// </summary>
		public Mode CurrentMode
		{
			get { return m_mode; }
		}

		/// <summary>
		/// Switches mode: reading starts at the beginning of the data; writing starts over with no data.
		/// </summary>
		public void ChangeMode(Mode mode)
		{
			if (mode == Mode.Read)
			{
				WrappedStream.Position = 0;
			}
			else
			{
				WrappedStream.SetLength(0);
			}
			m_mode = mode;
		}

		public override bool CanRead { get { return m_mode == Mode.Read && base.CanRead; } }
		public override bool CanWrite { get { return m_mode == Mode.Write && base.CanWrite; } }

		public override int Read(byte[] buffer, int offset, int count)
		{
			CheckMode(Mode.Read);
			return base.Read(buffer, offset, count);
		}

		public override int ReadByte()
		{
			CheckMode(Mode.Read);
			return base.ReadByte();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			CheckMode(Mode.Write);
			base.Write(buffer, offset, count);
		}

		public override void WriteByte(byte value)
		{
			CheckMode(Mode.Write);
			base.WriteByte(value);
		}

		private void CheckMode(Mode mode)
		{
			if (m_mode != mode)
				throw new InvalidOperationException("The stream is in " + m_mode + " mode.");
		}

		Mode m_mode;
	}
}
