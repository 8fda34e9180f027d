using System.Data;

namespace Sytato.Utility.Data
{
    public static class CommandUtility
    {
        /// <summary>
        /// Adds a parameter named as given, with no value set, and returns it so the caller can set
        /// the value or type.
        /// </summary>
        public static IDbDataParameter AddNamedParameter(this IDbCommand command, string parameterName)
        {
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = parameterName;
            command.Parameters.Add(parameter);
            return parameter;
        }

        /// <summary>
        /// Adds a parameter named as given, of the given type, with no value set.
        /// </summary>
        public static IDbDataParameter AddNamedParameter(this IDbCommand command, string parameterName, DbType dbType)
        {
            IDbDataParameter parameter = command.AddNamedParameter(parameterName);
            parameter.DbType = dbType;
            return parameter;
        }
    }
}
