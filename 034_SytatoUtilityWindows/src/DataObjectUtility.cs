using System;
using System.Windows;
using System.Windows.Resources;

namespace Sytato.Utility.Windows
{
/// <summary>
/// The Utility library for IDataObject
/// </summary>
public static class DataObjectUtility
{
    /// <summary>
    /// A data object carrying this format is treated as offering no data at all, whatever other
    /// formats it lists.
    /// </summary>
    private const string SystemFormatWithWhichNotToDealBecauseDataIsUnsupported = "Sytato-UnsupportedFormat";

    /// <summary>
    /// Indicates whether there is data in this IDataObject available in the given format
    /// </summary>
    /// <remarks>
    /// IDataObject provides generic functionality for manipulating objects with various 
    /// clipboard operations (cut, copy, paste) and various drag/drop operations. This interface 
    /// lets clients put data in the data object via various 'push' methods and lets clients
    /// query the data object about what data is available and where.
    ///
    /// Clients that the data must take in preparation for this call:
    /// 1. Create a strongly-typed wrapper class for your type (let's call it wrapperX)
    /// 2. When putting data into the data object, use IDataObject.SetData(wrapperX)
    /// </remarks>
    public static bool IsDataPresent<T>(this IDataObject obj)
    {
        // Looks up data by the type's full name and does not apply the unsupported-format
        // exclusion used by the other overloads.
        return obj.IsDataPresent(typeof(T));
    }

    /// <seealso cref="DataObjectUtility.IsDataPresent{T}(System.Windows.IDataObject)"/>
    public static bool IsDataPresent(this IDataObject obj, string format)
    {
        //exclude IDataObject objects which are explicitly defined as not supporting the requested format
        return obj.GetDataPresent(format) && !obj.GetDataPresent(SystemFormatWithWhichNotToDealBecauseDataIsUnsupported);
    }

    /// <seealso cref="DataObjectUtility.IsDataPresent{T}(System.Windows.IDataObject)"/>
    public static bool IsDataPresent(this IDataObject obj, Type format)
    {
        //exclude IDataObject objects which are explicitly defined as not supporting the requested format
        return obj.GetDataPresent(format) && !obj.GetDataPresent(SystemFormatWithWhichNotToDealBecauseDataIsUnsupported);
    }

    /// <summary>
    /// Retrieves data from the IDataObject
    /// See IsDataPresent for notes on how to put data into and out of the IDataObject. Unless
    /// you're passing around pre-created serialized strings (which seems like a lousy idea), you're
    /// going to want to use the generic version of GetData.
    /// </summary>
    /// <seealso cref="DataObjectUtility.IsDataPresent{T}(System.Windows.IDataObject)"/>
    public static T GetData<T>(this IDataObject obj)
    {
        // Throws InvalidCastException if the stored data is not a T; when T is a value type and no
        // data is present, the null result also throws.
        return (T)obj.GetData(typeof(T));
    }
}
}
