/*
 * Reads query results from a sequence of prepared SQLite statements through IDataReader. The
 * constructor moves to the first statement. Read steps the current statement one row at a time,
 * and NextResult disposes it and moves to the next. Every column getter reads the current
 * statement's current row. Close disposes the current statement and drops the connection, so
 * IsClosed becomes true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SQLitePCL;

namespace Lorvinix.Mobile.SQLite
{
    public sealed partial class SQLiteDataReader : IDataReader
    {
        internal SQLiteDataReader(sqlite3 db, IEnumerable<sqlite3_stmt> stmts, object[] parameterNamesAndValues)
        {
            m_db = db;
            m_statements = stmts.GetEnumerator();
            m_parameterNamesAndValues = parameterNamesAndValues;
            // Makes Current the first statement, so Read and the column getters work without
            // calling NextResult first.
            m_statements.MoveNext();
        }

        #region IDataReader

        public void Close()
        {
            m_db = null;
            // After a first Close, m_statements is null, so a second Close skips the dispose.
            m_statements?.Current.Dispose();
            m_statements = null;
            m_parameterNamesAndValues = null;
        }

        public bool NextResult()
        {
            // Disposes the finished statement before advancing, and returns false once no
            // statements remain.
            m_statements.Current.Dispose();
            return m_statements.MoveNext();
        }

        public bool Read()
        {
            // Each call steps once: SQLITE_ROW means a row is ready and SQLITE_DONE means the
            // statement is exhausted. Any other code throws with the connection's error message
            // and the code.
            var rc = raw.sqlite3_step(m_statements.Current);
            if (rc == raw.SQLITE_ROW)
                return true;
            else if (rc == raw.SQLITE_DONE)
                return false;
            else
                throw new SQLiteConnectorException(raw.sqlite3_errmsg(m_db), rc);
        }

        public bool IsClosed => m_db == null;

        #endregion

        #region IDataRecord

        /// <summary>
        /// Zero becomes false and any other integer becomes true.
        /// </summary>
        public bool GetBoolean(int i) => Convert.ToBoolean(raw.sqlite3_column_int(m_statements.Current, i));

        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            var blob = raw.sqlite3_column_blob(m_statements.Current, i);
            // Copies exactly length bytes starting at fieldOffset. For a 10-byte blob and length
            // 4, it copies 4 bytes and returns 4.
            Array.Copy(blob, (int) fieldOffset, buffer, bufferoffset, length);
            return Math.Min(length, blob.Length);
        }

        public int GetInt32(int i) => raw.sqlite3_column_int(m_statements.Current, i);

        public long GetInt64(int i) => raw.sqlite3_column_int64(m_statements.Current, i);

        public string GetName(int i) => raw.sqlite3_column_name(m_statements.Current, i);

        public int GetOrdinal(string name)
        {
            int columns = raw.sqlite3_column_count(m_statements.Current);
            // Case-sensitive linear scan in which the first matching column wins. When no column
            // matches, it throws IndexOutOfRangeException.
            for (int i = 0; i < columns; i++)
            {
                if (GetName(i) == name)
                    return i;
            }
            throw new IndexOutOfRangeException();
        }

        public string GetString(int i) => raw.sqlite3_column_text(m_statements.Current, i);

        public object GetValue(int i)
        {
            int type = raw.sqlite3_column_type(m_statements.Current, i);
            if (type == raw.SQLITE_NULL)
                return null;

            // Maps the SQLite storage class to a CLR type: integer to long, float to double, text
            // to string and blob to byte[]. Any other class passes null to GetColumn.
            var resultType = type == raw.SQLITE_INTEGER ? typeof(long) :
                    type == raw.SQLITE_FLOAT ? typeof(double) :
                    type == raw.SQLITE_TEXT ? typeof(string) :
                    type == raw.SQLITE_BLOB ? typeof(byte[]) :
                    null;

            return SQLiteConnectorUtility.GetColumn(m_statements.Current, i, resultType);
        }

        public bool IsDBNull(int i) => raw.sqlite3_column_type(m_statements.Current, i) == raw.SQLITE_NULL;

        public int FieldCount => raw.sqlite3_column_count(m_statements.Current);

        /// <summary>
        /// Goes through GetValue, so an SQL NULL comes back as null rather than DBNull.Value.
        /// </summary>
        public object this[int index] => GetValue(index);

        #endregion

        public void Dispose() => Close();
    }
}
