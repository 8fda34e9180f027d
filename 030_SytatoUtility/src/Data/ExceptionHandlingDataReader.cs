/*
 * Wraps an IDataReader so that DbExceptions thrown while reading results are passed to a callback,
 * together with the text of the command that produced the reader, and then rethrown unchanged.
 * Most IDataRecord and IDataReader members run the inner call inside a try whose exception filter
 * invokes the callback and returns false. The typed getters and properties at the end of the class
 * forward directly without a filter, so failures there reach the caller unreported. Instances are
 * created by the command and connector wrappers when they execute a reader.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Sytato.Utility.Data
{
    internal sealed class ExceptionHandlingDataReader : IDataReader
    {
        private readonly IDataReader m_reader;
        /// <summary>
        /// Fixed at construction, so every failure from this reader reports the same text, whatever
        /// later happens to the command.
        /// </summary>
        private readonly string m_commandText;
        /// <summary>
        /// Rejected as null in the constructor, because every filter calls it unconditionally.
        /// </summary>
        private readonly Action<DbException, string> m_onException;

        /// <summary>Creates a new instance of this class.</summary>
        /// <param name="reader">The source data reader.</param>
        public ExceptionHandlingDataReader(IDataReader reader, string commandText, Action<DbException, string> onException)
        {
            this.m_reader = reader;
            this.m_commandText = commandText;
            this.m_onException = onException ?? throw new ArgumentNullException(nameof(onException));
        }

        /// <see cref="IDisposable.Dispose()" />
        public void Dispose()
        {
            // Dispose is not guarded, unlike Close.
            m_reader.Dispose();
        }

        /// <see cref="IDataRecord.GetName(int)" />
        public string GetName(int i)
        {
            try
            {
                return m_reader.GetName(i);
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDataRecord.GetDataTypeName(int)" />
        public string GetDataTypeName(int i)
        {
            try
            {
                return m_reader.GetDataTypeName(i);
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDataRecord.GetFieldType(int)" />
        public Type GetFieldType(int i)
        {
            try
            {
                return m_reader.GetFieldType(i);
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDataRecord.GetValue(int)" />
        public object GetValue(int i)
        {
            try
            {
                // Values pass through exactly as the inner reader returns them, including DBNull.
                return m_reader.GetValue(i);
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDataRecord.GetValues(object[])" />
        public int GetValues(object[] values)
        {
            try
            {
                // The inner reader fills values, and the count it returns is passed back
                // unchanged.
                return m_reader.GetValues(values);
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDataRecord.GetOrdinal(string)" />
        public int GetOrdinal(string name)
        {
            try
            {
                return m_reader.GetOrdinal(name);
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDataRecord.GetBoolean(int)" />
        public bool GetBoolean(int i)
        {
            try
            {
                return m_reader.GetBoolean(i);
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDataRecord.GetBytes(int, long, byte[], int, int)" />
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            try
            {
                // Buffer, offsets and length are forwarded as given, with no checks here.
                return m_reader.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDataRecord.GetInt32(int)" />
        public int GetInt32(int i)
        {
            try
            {
                return m_reader.GetInt32(i);
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDataRecord.GetInt64(int)" />
        public long GetInt64(int i)
        {
            try
            {
                return m_reader.GetInt64(i);
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDataRecord.GetString(int)" />
        public string GetString(int i)
        {
            try
            {
                return m_reader.GetString(i);
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDataRecord.IsDBNull(int)" />
        public bool IsDBNull(int i)
        {
            try
            {
                return m_reader.IsDBNull(i);
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDataRecord.FieldCount" />
        public int FieldCount
        {
            get
            {
                try
                {
                    // Even property reads are guarded here, unlike Depth and RecordsAffected
                    // below.
                    return m_reader.FieldCount;
                }
                catch (DbException ex) when (HandleException(ex)) { throw; }
            }
        }

        /// <summary>
        /// Explicitly implemented, so the int indexer is reachable only through an IDataRecord or
        /// IDataReader reference, while the string indexer below is public.
        /// </summary>
        object System.Data.IDataRecord.this[int i]
        {
            get
            {
                try
                {
                    return ((System.Data.IDataRecord)m_reader)[i];
                }
                catch (DbException ex) when (HandleException(ex)) { throw; }
            }
        }

        /// <see cref="IDataReader.Close()" />
        public void Close()
        {
            try
            {
                // Close is guarded, so failures while closing are reported with the command text.
                m_reader.Close();
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDataReader.GetSchemaTable()" />
        public DataTable GetSchemaTable()
        {
            try
            {
                return m_reader.GetSchemaTable();
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDataReader.NextResult()" />
        public bool NextResult()
        {
            try
            {
                // Read and NextResult are guarded like the getters, so a failure that only appears
                // when advancing to a later row or result set still reaches the callback.
                return m_reader.NextResult();
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="System.Data.IDataReader.Read()" />
        public bool Read()
        {
            try
            {
                return m_reader.Read();
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDataReader.IsClosed" />
        public bool IsClosed
        {
            get
            {
                try
                {
                    return m_reader.IsClosed;
                }
                catch (DbException ex) when (HandleException(ex)) { throw; }
            }
        }

        /// <summary>
        /// From here down, members forward without an exception filter, so a DbException thrown by
        /// any of them is not passed to the callback.
        /// </summary>
        public byte GetByte(int i) => m_reader.GetByte(i);
        public char GetChar(int i) => m_reader.GetChar(i);
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) => m_reader.GetChars(i, fieldoffset, buffer, bufferoffset, length);
        /// <summary>
        /// Returns the inner reader's nested reader unwrapped, so failures while reading it are not
        /// reported.
        /// </summary>
        public IDataReader GetData(int i) => m_reader.GetData(i);
        public DateTime GetDateTime(int i) => m_reader.GetDateTime(i);
        public decimal GetDecimal(int i) => m_reader.GetDecimal(i);
        public double GetDouble(int i) => m_reader.GetDouble(i);
        public float GetFloat(int i) => m_reader.GetFloat(i);
        public Guid GetGuid(int i) => m_reader.GetGuid(i);
        public short GetInt16(int i) => m_reader.GetInt16(i);
        /// <summary>
        /// Public string indexer, also unguarded, in contrast to the explicitly implemented int
        /// indexer above.
        /// </summary>
        public object this[string name] => m_reader[name];
        public int Depth => m_reader.Depth;
        public int RecordsAffected => m_reader.RecordsAffected;

        /// <summary>
        /// Always false: the filter only observes the exception, so no catch body runs and the
        /// stack trace is not reset.
        /// </summary>
        private bool HandleException(DbException exception)
        {
            // This runs before unwinding, while the inner reader's frames are still on the stack.
            m_onException(exception, m_commandText);

            return false;
        }
    }
}
