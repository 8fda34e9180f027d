using System;
using System.Data;
using System.Globalization;
using System.Text;

namespace Sytato.Utility.Data
{
    public static class ConnectionUtility
    {
        public static IDbCommand CreateCommand(IDbConnection conn, string strText, params object[] aobjParameterNamesAndValues)
        {
            return CreateCommand(conn, null, strText, aobjParameterNamesAndValues);
        }

        /// <summary>
        /// Creates a command using <see cref="IDbConnection.CreateCommand"/>, sets the <see cref="IDbCommand.CommandText"/>
        /// and <see cref="IDbCommand.Transaction"/> property values, and adds named data parameters to the command based
        /// on the argument list.
        /// </summary>
        public static IDbCommand CreateCommand(IDbConnection conn, IDbTransaction trans, string strText, params object[] aobjParameterNamesAndValues)
        {
            // Arguments are checked here, before a command exists, so a failure leaves nothing to
            // dispose.
            if (conn == null)
                throw new ArgumentNullException(nameof(conn));

            if (strText == null)
                throw new ArgumentNullException(nameof(strText));

            if (aobjParameterNamesAndValues == null)
                throw new ArgumentNullException(nameof(aobjParameterNamesAndValues));

            // Empty command text is rejected; null was rejected above with a different exception
            // type.
            if (strText.Length == 0)
                throw new ArgumentException(OurMessages.InvalidCommandText, nameof(strText));

            // The odd-count check runs inside InitializeCommand before the command is created.
            return InitializeCommand(conn.CreateCommand, trans, strText, aobjParameterNamesAndValues);
        }

        /// <summary>
        /// Builds a connection string from the specified name-value pairs.
        /// </summary>
        public static string CreateConnectionString(params object[] namesAndValues)
        {
            if (namesAndValues == null)
                throw new ArgumentNullException(nameof(namesAndValues));

            const int keyOffset = 0;
            const int valueOffset = 1;

            int length = namesAndValues.Length;
            // Pairs of key and value are required, so an empty list is rejected here while
            // CreateCommand accepts an empty list.
            if (length == 0 || length % 2 != 0)
                throw new ArgumentException(OurMessages.CreateCommandOddParameterCount, nameof(namesAndValues));

            StringBuilder builder = new StringBuilder();
            for (int namesAndValuesIndex = 0; namesAndValuesIndex < length; namesAndValuesIndex += 2)
            {
                // The first value in this doublet can never be null and must be a string,
                // primarily because this a connection key (e.g. Data Source in an Ole Db
                // or Sql Server connection string), and secondarily because we need some way
                // in practice to distinguish data parameters from their type when calling
                // CreateCommand.

                if(!(namesAndValues[namesAndValuesIndex + keyOffset] is string key) || String.IsNullOrEmpty(key))
                    throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, OurMessages.CreateCommandInvalidParameterName, namesAndValuesIndex + keyOffset), nameof(namesAndValues));

                // The value of this doublet must not be null.
                object value = namesAndValues[namesAndValuesIndex + valueOffset];
                // Unlike command parameters, a null value here throws instead of becoming DBNull.
                if (value == null)
                    throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Value at index {0} must be non-null.", namesAndValuesIndex + valueOffset), nameof(namesAndValues));

                // Invariant culture keeps numbers like 1.5 from being written as 1,5 on other
                // locales.
                string valueAsString = Convert.ToString(value, CultureInfo.InvariantCulture);

                if (builder.Length != 0)
                    builder.Append(';');   // separator

                // Pairs are joined as key=value with ';' between them, e.g. "Data Source" and
                // "a;b" give Data Source="a;b".
                builder.Append(EscapeConnectionKey(key));
                builder.Append('=');   // separator
                builder.Append(EscapeConnectionValue(valueAsString)); // escapes the delimiter and quote characters;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Opens the connection unless it is open already; disposing the result closes it again
        /// only if it was opened here.
        /// </summary>
        public static Scope OpenConnection(this IDbConnection conn)
        {
            if (conn == null)
                throw new ArgumentNullException(nameof(conn));
            if (conn.State == ConnectionState.Open)
                return Scope.Empty;
            conn.Open();
            return Scope.Create(conn.Close);
        }

        /// <summary>
        /// Creates a command; executes it; disposes it; returns the execution value as an <see cref="Int32"/>.
        /// </summary>
        public static int ExecuteNonQuery(IDbConnection conn, string strText, params object[] aobjParameterNamesAndValues)
        {
            // The command is disposed once the count of affected rows is returned.
            using (IDbCommand cmd = CreateCommand(conn, strText, aobjParameterNamesAndValues))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// As the overload without a transaction, with the command enlisted in the transaction.
        /// </summary>
        public static int ExecuteNonQuery(IDbConnection conn, IDbTransaction trans, string strText, params object[] aobjParameterNamesAndValues)
        {
            using (IDbCommand cmd = CreateCommand(conn, trans, strText, aobjParameterNamesAndValues))
                return cmd.ExecuteNonQuery();
        }

        public static IDataReader ExecuteReader(IDbConnection conn, IDbTransaction trans, string strText, params object[] aobjParameterNamesAndValues)
        {
            // The caller owns the reader and must dispose it.
            using (IDbCommand cmd = CreateCommand(conn, trans, strText, aobjParameterNamesAndValues))
                return cmd.ExecuteReader();
        }

        public static T ExecuteScalar<T>(IDbConnection conn, IDbTransaction trans, string strText, params object[] aobjParameterNamesAndValues)
        {
            using (IDbCommand cmd = CreateCommand(conn, trans, strText, aobjParameterNamesAndValues))
                return DataReaderUtility.CastValue<T>(cmd.ExecuteScalar());
        }

        public static IDataReader ExecuteReader(IDbConnection conn, string strText, params object[] aobjParameterNamesAndValues)
        {
            // The command is disposed before the reader is returned; the caller owns the reader
            // and must dispose it.
            using (IDbCommand cmd = CreateCommand(conn, strText, aobjParameterNamesAndValues))
            {
                return cmd.ExecuteReader();
            }
        }

        public static T ExecuteScalar<T>(IDbConnection conn, string strText, params object[] aobjParameterNamesAndValues)
        {

            using (IDbCommand cmd = CreateCommand(conn, strText, aobjParameterNamesAndValues))
            {
                object value = cmd.ExecuteScalar();
                // The raw scalar, which may be null or DBNull, is converted by
                // DataReaderUtility.CastValue.
                return DataReaderUtility.CastValue<T>(value);
            }
        }

        /// <summary>
        /// Initializes the command; adds named data parameters to the command based
        /// on the argument list.
        /// </summary>
        /// <remarks>
        /// To replace the parameter that is automatically named using this overload, use 
        /// <see cref="IDbCommand.CreateParameter"/>, set some properties on the returned parameter object, and
        /// then pass it as the value of a name-value pair in the named data parameters parameter list.
        /// The type of all values in the parameter list is <see cref="Object"/>.
        /// </remarks>
        /// <example>
        /// <code>
        /// InitializeCommand(command, "command text", "@param1", "value 1)"); // Automatically creates a command parameter set to the corresponding value
        ///
        /// IDbDataParameter param = command.CreateParameter();
        /// param.Size = 15;
        /// param.Property = Value;
        /// // set more of the parameter's properties
        /// InitializeCommand(command, "command text", "@param1", param); // use a command parameter you created, with the name and values you specified
        /// </code>
        /// </example>
        private static IDbCommand InitializeCommand(Func<IDbCommand> fnCreateCommand, IDbTransaction trans, string strText, object[] aobjParameterNamesAndValues)
        {
            // Checked before creating the command so an odd count never leaves a half-built
            // command behind.
            if (aobjParameterNamesAndValues.Length % 2 != 0)
                throw new ArgumentException(OurMessages.CreateCommandOddParameterCount, nameof(aobjParameterNamesAndValues));

            IDbCommand result = fnCreateCommand();
            result.CommandText = strText;
            // A null transaction leaves the command's own Transaction value untouched.
            if (trans != null)
                result.Transaction = trans;

            const int namesOffset = 0;
            const int valuesOffset = 1;

            for (int index = 0; index < aobjParameterNamesAndValues.Length; index += 2)
            {
                // We allow null values for param names, in case they are unknown at the time the command is inited.
                // ADO.NET is written such that the char '@' is not part of the command name.  That is: it is assumed
                // to be a prefix.  We can therefore not throw if this name is invalid.

                string name = aobjParameterNamesAndValues[index + namesOffset] as string;
                // Null or non-string names pass through as a null name, but an empty string is
                // rejected with the index of the name.
                if (name != null && name.Length == 0)
                    throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, OurMessages.CreateCommandInvalidParameterName, (index + namesOffset)), nameof(aobjParameterNamesAndValues));

                // By defintion of the API, our parameter values may not be null.  Replace them with DbNull.
                object value = aobjParameterNamesAndValues[index + valuesOffset] ?? DBNull.Value;

                // A ready-made parameter keeps its own settings, but its name is overwritten with
                // the name from the list, even a null one.
                if (value is IDbDataParameter param)
                {
                    // This is an IDbDataParameter, not just a value.  From the parameter we'll get the type and set
                    // its name to the incoming name value.
                    param.ParameterName = name;
                    result.Parameters.Add(param);
                }
                else
                    result.AddNamedParameter(name).Value = value;
            }

            return result;
        }

        private static string EscapeConnectionKey(string key)
        {
            // Doubling '=' keeps a key such as "a=b" from ending at its first '=': it is written
            // as "a==b".
            return key.Replace("=", "==");
        }

        private static string EscapeConnectionValue(string value)
        {
            const string ValidEscapeChars = ";'\"" + " =";   // " " = empty space
            char[] validEscapeChars = ValidEscapeChars.ToCharArray();

            // Only values holding ';', a quote, a space or '=' are quoted; others are written as
            // they are.
            if (value.IndexOfAny(validEscapeChars) != -1)
            {
                bool containsSingleQuote = value.IndexOf('\'') != -1;
                bool containsDoubleQuote = value.IndexOf('\"') != -1;

                // A value with double quotes but no single quote is wrapped in single quotes,
                // unchanged; otherwise it is wrapped in double quotes with each inner double quote
                // doubled, e.g. it's "x" becomes "it's ""x""".
                if (containsDoubleQuote && !containsSingleQuote)
                    value = '\'' + value + '\'';
                else
                    value = '\"' + value.Replace("\"", "\"\"") + '\"';
            }

            return value;
        }
    }
}
