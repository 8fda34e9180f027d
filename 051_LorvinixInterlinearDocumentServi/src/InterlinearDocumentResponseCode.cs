namespace Lorvinix.InterlinearDocumentServices.Client
{
    /// <summary>
    /// The response code returned by the upstream server.
    /// </summary>
    internal enum InterlinearDocumentResponseCode
    {
        Unknown = 0,

        Maintenance = 1,

        Busy = 2,

        WrongServer = 3,

        InvalidLineKind = 4,

        /// <summary>
        /// Takes the value 5, one past InvalidLineKind; inserting members above shifts it.
        /// </summary>
        Other,
    }
}
