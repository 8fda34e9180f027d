/*
 * Label property with no value: it serializes as its name paired with an empty string and renders
 * as the literal text "null".
 */
using System;
using System.Collections.Generic;

using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	public sealed class LabelNullProperty : LabelProperty
	{
		public LabelNullProperty(String name) : base(name)
		{
		}

		public override IEnumerable<KeyValuePair<string, string>> GetDataForSerialization()
		{
			return new[] { new KeyValuePair<string, string>(Name, "") };
		}

		public override String GetRenderedForm(Culture culture)
		{
			return "null";
		}
	}
}
