/*
 * Log severities ordered from Debug to Fatal, with values rising from 0 to 4.
 */
namespace Sytato.Utility.Logging
{
    public  enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
