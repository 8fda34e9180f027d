/*
 * Wraps an IDbCommand so that any DbException raised while executing it is passed to a callback,
 * along with the command text at that moment, and then rethrown unchanged. Each execution method
 * guards its call with an exception filter. Readers it returns are wrapped as well, so failures
 * while reading are reported the same way. Properties, Prepare, Cancel, CreateParameter and
 * Dispose forward to the inner command without any reporting.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Sytato.Utility.Data
{
    internal sealed class ExceptionHandlingCommand : IDbCommand
    {
        private readonly IDbCommand m_command;
        /// <summary>
        /// Receives the exception and the SQL text. It is invoked from inside an exception filter,
        /// before the finally blocks of inner frames have run.
        /// </summary>
        private readonly Action<DbException, string> m_onException;

        /// <summary>Creates a new instance of this class.</summary>
        /// <param name="command">The source command.</param>
        public ExceptionHandlingCommand(IDbCommand command, Action<DbException, string> onException)
        {
            m_command = command;
            m_onException = onException;
        }

        /// <see cref="IDbCommand.Prepare()"/>
        public void Prepare()
        {
            // Prepare and Cancel are not guarded, so a DbException from either one bypasses the
            // callback.
            m_command.Prepare();
        }

        /// <see cref="IDbCommand.Cancel()"/>
        public void Cancel()
        {
            m_command.Cancel();
        }

        /// <see cref="IDbCommand.CreateParameter()"/>
        public IDbDataParameter CreateParameter()
        {
            return m_command.CreateParameter();
        }

        /// <see cref="IDbCommand.ExecuteNonQuery()"/>
        public int ExecuteNonQuery()
        {
            try
            {
                return m_command.ExecuteNonQuery();
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDbCommand.ExecuteReader()"/>
        public IDataReader ExecuteReader()
        {
            try
            {
                // CommandText is read once here and stored in the reader. Reader failures
                // therefore report the text as it was at execution, even if the command text is
                // changed afterwards.
                return new ExceptionHandlingDataReader(m_command.ExecuteReader(), this.CommandText, m_onException);
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDbCommand.ExecuteReader(CommandBehavior)"/>
        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            try
            {
                return new ExceptionHandlingDataReader(m_command.ExecuteReader(behavior), this.CommandText, m_onException);
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDbCommand.ExecuteScalar()"/>
        public object ExecuteScalar()
        {
            try
            {
                return m_command.ExecuteScalar();
            }
            catch (DbException ex) when (HandleException(ex)) { throw; }
        }

        /// <see cref="IDbCommand.Connection" />
        public IDbConnection Connection
        {
            get
            {
                return m_command.Connection;
            }
            set
            {
                m_command.Connection = value;
            }
        }

        /// <see cref="IDbCommand.Transaction" />
        public IDbTransaction Transaction
        {
            get
            {
                return m_command.Transaction;
            }
            set
            {
                m_command.Transaction = value;
            }
        }

        /// <see cref="IDbCommand.CommandText" />
        public string CommandText
        {
            get
            {
                return m_command.CommandText;
            }
            set
            {
                m_command.CommandText = value;
            }
        }

        /// <see cref="IDbCommand.CommandTimeout" />
        public int CommandTimeout
        {
            get
            {
                return m_command.CommandTimeout;
            }
            set
            {
                m_command.CommandTimeout = value;
            }
        }

        /// <see cref="IDbCommand.CommandType" />
        public CommandType CommandType
        {
            get
            {
                return m_command.CommandType;
            }
            set
            {
                m_command.CommandType = value;
            }
        }

        /// <see cref="IDbCommand.Parameters" />
        public IDataParameterCollection Parameters
        {
            get
            {
                return m_command.Parameters;
            }
        }

        /// <see cref="IDbCommand.UpdatedRowSource" />
        public UpdateRowSource UpdatedRowSource
        {
            get
            {
                return m_command.UpdatedRowSource;
            }
            set
            {
                m_command.UpdatedRowSource = value;
            }
        }

        /// <see cref="IDisposable.Dispose()" />
        public void Dispose()
        {
            m_command.Dispose();
        }

        /// <summary>
        /// Returning false is what makes the filter decline the exception. If the callback itself
        /// throws, the runtime discards that exception and treats the filter as false, so the
        /// original DbException still propagates.
        /// </summary>
        private bool HandleException(DbException exception)
        {
            m_onException(exception, this.CommandText);

            return false;
        }
    }
}
