/*
 * Attribute for properties describing a CSV column's name, index, optionality, default value and
 * help text; Index starts at -1.
 */
using System;

namespace Sytato.Utility.CsvParsing
{
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class CsvColumnAttribute : Attribute
	{
		public CsvColumnAttribute()
		{
			Index = -1;
		}

		public string Name { get; set; }
		public int Index { get; set; }
		public bool IsOptional { get; set; }
		public string DefaultValue { get; set; }
		public string HelpText { get; set; }
	}
}
