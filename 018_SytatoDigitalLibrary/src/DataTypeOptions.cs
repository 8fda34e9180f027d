/*
 * Decides how a data type is presented: whether it is rendered as a hyperlink, whether it shows a
 * preview on hover, and whether it appears in the status bar. Every check first rejects hidden or
 * generic types. The hyperlink test drops any subtype after '+' before looking the name up, while
 * the preview test compares the full name exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary
{
	public sealed class DataTypeOptions
	{

		/// <summary>
		/// Base names, without any '+' subtype, of data types that are never rendered as
		/// hyperlinks; every name absent from this set is linked.
		/// </summary>
		private static readonly HashSet<string> s_setNotHyperlinkDataTypeNamesWithoutSubtypes = new HashSet<string>() {
			"af-genre", "af-morph", "af-sem", "af-syn", "cal-morph", "country", "currency", "date", "dayofyear", "disgram",
			"duration", "fr-morph", "genre", "hdnt", "hdot", "hextch", "hg", "hgr", "in-morph", "js-morph", "label", "lang",
			"lbs-morph", "ldgnt", "ldhb", "ledant", "lemma", "lls-morph", "lpi-morph", "mr-morph", "otext-clause", "otext-wg", "otext",
			"qlex", "qmorph", "qwn", "root", "s3morph", "sesb-morph", "sgnt-clause", "sgnt-syn", "wivu-morph", "wivu-syn", "wn" }; 

		public bool ShouldRenderAsHyperlink(Sytato.DataTypes.DataType dt)
		{
			if (dt.IsHidden || dt.IsGeneric)
				return false;

			// For example "lemma+xyz" becomes "lemma", which is in the set, so the result is
			// false.
			return !s_setNotHyperlinkDataTypeNamesWithoutSubtypes.Contains(StripSubtype(dt.Name));
		}

		public bool ShouldShowPreviewOnHover(Sytato.DataTypes.DataType dt)
		{
			if (dt.IsHidden || dt.IsGeneric)
				return false;

			// The name is compared exactly, so a name carrying a '+' subtype gets no preview even
			// if its base name is listed.
			return dt.Name == "hdnt" ||
				   dt.Name == "hdot" ||
				   dt.Name == "ldgnt" ||
				   dt.Name == "ldhb" ||
				   dt.Name == "lexsg" ||
				   dt.Name == "af-syn" ||
				   dt.Name == "sgnt-clause" ||
				   dt.Name == "csg" ||
				   dt.Name == "otext";
		}

		public bool ShouldRenderInStatusBar(Sytato.DataTypes.DataType dt)
		{
			if (dt.IsHidden || dt.IsGeneric)
				return false;

			if (dt is RootDataType || dt is BiblioDataType)
				return false;

			return true;
		}

		private static string StripSubtype(string strName)
		{
			int i = strName.IndexOf('+');
			// A missing '+' gives -1 and a leading '+' gives 0, so in both cases the name is
			// returned unchanged.
			if (i > 0)
				strName = strName.Substring(0, i);

			return strName;
		}
	}
}
