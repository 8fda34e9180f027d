/*
 * Gives each exception message as a fixed English string from a read-only property, so every use
 * returns the same text.
 */
namespace Sytato.Utility
{
	/// <summary>
	/// The messages of the exceptions that Sytato.Utility throws.
	/// </summary>
	internal static class OurMessages
	{
		public static string AsyncWorkException_Message { get { return "An exception occurred while executing asynchronous work."; } }
		public static string Argument_WrongAsyncResult { get { return "The IAsyncResult object was not returned from the corresponding asynchronous method on this class."; } }
		public static string Argument_NoAssemblyManifest { get { return "The assembly has no embedded manifest."; } }
		public static string InvalidCommandText { get { return "The command text must not be null or empty."; } }
		public static string CreateCommandOddParameterCount { get { return "Parameter names and values must come in pairs."; } }
		/// <summary>
		/// The {0} placeholder is meant to be filled with the parameter's index through
		/// string.Format before the message is used.
		/// </summary>
		public static string CreateCommandInvalidParameterName { get { return "The parameter name at index {0} must be a non-empty string."; } }
	}
}
