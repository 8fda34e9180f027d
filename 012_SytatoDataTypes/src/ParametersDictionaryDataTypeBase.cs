using System;
using System.Collections.Generic;

using Sytato.Globalization;
using Sytato.Utility;
namespace Sytato.DataTypes
{
	/// <summary>
	/// Serves as the size/etc info/helper class for the ParametersDictionaryDataType.
	/// </summary>
	public abstract class ParametersDictionaryDataTypeBase : StandardDataType<ParametersDictionaryReference>
	{
		#region construction
		/// <summary>
		/// Initializes the instance.
		/// </summary>
		/// <param name="strName">the name of the data type to initialize.</param>
		protected ParametersDictionaryDataTypeBase(string strName) : base(strName)
		{
		}
		#endregion

		#region methods

		#region inherited
		#region methods
		/// <summary>
		/// Creates a reference of this data type for the specified parameters dictionary.
		/// </summary>
		/// <param name="paramDict">the parameters dictionary instance.</param>
		/// <exception cref="FormatException">If paramDict is not valid.</exception>
		/// <returns>The newly created reference.</returns>
		public ParametersDictionaryReference CreateReference(ParametersDictionary paramDict)
		{
			return DoCreateReference(ThrowOnError.Throw, paramDict);
		}
		/// <summary>
		/// Creates a reference of this data type for the specified parameters dictionary, returning null if paramDict is blank.
		/// </summary>
		/// <param name="paramDict">the parameters dictionary instance.</param>
		/// <param name="reference">the reference, or null.</param>
		/// <returns>true if paramDict is not blank, false otherwise.</returns>
		public bool TryCreateReference(ParametersDictionary paramDict, out ParametersDictionaryReference reference)
		{
			return (reference = DoCreateReference(ThrowOnError.Return, paramDict)) != null;
		}
		#endregion
		#region properties
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override int? MaxSortKeyLength
		{
			get { return null; }
		}
		#endregion
		#endregion

		#region internal
		internal string SaveReferenceToString(ParametersDictionaryReference reference)
		{
			// The type name and a dot come before the parameter text. Overriding
			// SaveReferenceToStringData changes only the part after the dot.
			return Name + "." + SaveReferenceToStringData(reference);
		}
		#endregion

		#region helper
		ParametersDictionaryReference DoCreateReference(ThrowOnError throws, ParametersDictionary paramDict)
		{
			// Validity is left to IsParameterSetValid, so a derived type can change which sets are
			// accepted.
			if (!IsParameterSetValid(paramDict))
			{
				if (throws == ThrowOnError.Throw)
				{
					throw new FormatException(Messages.InvalidLoadReferenceFormat);
				}
				return null;
			}
			return new ParametersDictionaryReference(this, paramDict);
		}
		#endregion

		#region virtual
		/// <summary>
		/// Helper for blank dictionary checks.
		/// </summary>
		protected virtual bool IsParameterSetValid(ParametersDictionary paramDict)
		{
			// The default accepts any non-empty dictionary. An empty one throws FormatException or
			// yields null, depending on throws.
			return paramDict.Count > 0;
		}
		#endregion
		#endregion

		#region overridden
        /// <summary>
        /// Overridden - See base class for details.
        /// </summary>
        protected override ParametersDictionaryReference LoadReferenceFromBytes(Byte[] aby, int nOffset, out int nBytesRead)
        {
            // nBytesRead is set by the length-prefixed read before validation, and an empty
            // parameter set still throws FormatException.
            String scriptnameparams = aby.GetStringFromLengthPrefixedBytes(nOffset, out nBytesRead);
            ParametersDictionary parameters = new ParametersDictionary(scriptnameparams);
            return DoCreateReference(ThrowOnError.Throw, parameters);
        }
        /// <summary>
        /// Overridden - See base class for details.
        /// </summary>
        protected override System.IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
        {
            IFormatProvider result = infoCulture.Culture.FormatCultureInfo;
            result = GetTitleTableFormatProvider(style, infoCulture, result);
            return result;
        }

        #region ToString and FromString support
		/// <summary>
		/// Returns the string data for the reference's parameters.
		/// </summary>
		protected virtual string SaveReferenceToStringData(ParametersDictionaryReference reference)
		{
			// This text is what LoadReferenceFromStringData passes to the ParametersDictionary
			// constructor, so the two must round-trip.
			return reference.Parameters.ToString();
		}
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected override ParametersDictionaryReference LoadReferenceFromStringData(StringSegment segData)
		{
			ParametersDictionary parameters = new ParametersDictionary(segData.ToString());
			return DoCreateReference(ThrowOnError.Throw, parameters);
		}
		#endregion
			#region Parse support
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected override ParametersDictionaryReference BuildParsedReferenceCore(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
		{
			// Free-text parsing yields no reference at this level.
			return null;
		}
		#endregion

		#endregion
	}
}
