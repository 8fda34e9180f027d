/*
 * Describes a key-link priority lookup, built either from a non-generic data type or from a
 * headword language, with optional limits on result count, resources and source resource.
 */
using System;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	public sealed class KeyLinkPriorityQuery
	{
		public KeyLinkPriorityQuery(DataType dataType)
		{
			if (dataType == null)
				throw new ArgumentNullException("dataType");
			// Generic data types are rejected here, so the DataType property never holds one.
			Verify.IsFalse(dataType.IsGeneric);

			DataType = dataType;
		}

		/// <summary>
		/// Built this way, DataType stays null.
		/// </summary>
		public KeyLinkPriorityQuery(LanguageName headwordLanguage)
		{
			HeadwordLanguage = headwordLanguage;
		}

		public DataType DataType { get; private set; }
		public LanguageName? HeadwordLanguage { get; private set; }
		public int? ResultLimit { get; set; }
		public ResourceFilter ResourceLimit { get; set; }
		public string SourceResourceId { get; set; }
	}
}
