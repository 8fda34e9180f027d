namespace Sytato.DataTypes
{
    using System.Diagnostics.CodeAnalysis;
    using Sytato.DataTypes.Bible;

    /// <summary>
    /// This class is a convenience class containing references to common data types.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    public static class CommonBibleDataTypes
    {
        #region Properties

        /// <summary>
        /// Gets the "bible" data type.
        /// </summary>
        /// <value>The <see cref="BibleDataType"/> instance.</value>
        public static BibleDataType Bible => (BibleDataType)DataTypeManager.Instance.DataTypes["bible"];
        #endregion
    }
}
