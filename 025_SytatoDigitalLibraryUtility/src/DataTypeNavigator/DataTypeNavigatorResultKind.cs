namespace Sytato.DigitalLibrary.Utility.DataTypeNavigator
{
    /// <summary>
    /// The set of result kinds returned by the reference navigator
    /// </summary>

    public enum DataTypeNavigatorResultKind
    {
        /// <summary>
        /// This kind of result indicates that the text entered appears to be a valid reference 
        /// of the data type supported by the navigator, although it may refer to something that 
        /// cannot be found at the moment; for example, if the reference is actually to a book that 
        /// the user does not own, the navigator will still return this kind of result.
        /// Use the GetReference() method on the result object to get the parsed reference object.
        /// </summary>

        Reference,


        /// <summary>
        /// This kind of result indicates that the text entered appears to be a reference to a pericope 
        /// within a resource (for example, a Bible pericope). The user may have requested that the text 
        /// be parsed as a pericope, or the navigator may have decided that the text was best interpreted 
        /// as a pericope. 
        /// Use the GetPericopeReference() method on the result object to get the parsed reference object.
        /// </summary>

        Pericope,
    }
}
