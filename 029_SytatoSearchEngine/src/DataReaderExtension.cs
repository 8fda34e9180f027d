/*
 * Reads a whole binary column from a data reader into a new byte array, sized by a first call that
 * only asks for the length.
 */
using System.Data;
using System.Text;
using Sytato.Globalization;
using Sytato.SearchEngine;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    static class DataReaderExtension
    {
        public static byte[] GetBlob(this IDataReader reader, int nColumn)
        {
            // A null buffer makes GetBytes return the field's total byte length, so the second
            // call can fill an array of exactly that size.
            long nSize = reader.GetBytes(nColumn, 0, null, 0, 0);
            byte[] rgb = new byte[nSize];
            Verify.IsTrue(reader.GetBytes(nColumn, 0, rgb, 0, rgb.Length) == nSize);
            return rgb;
        }
    }
}
