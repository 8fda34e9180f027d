using System.Collections.Generic;
using Sytato.Utility;
using Sytato.DataTypes.ProtoBuf;
using System;

namespace Sytato.DataTypes.Morph
{
	/// <summary>
	/// This class implements <see cref="DataType"/> for the Aramaic morphological symbols derived from the Cal
	/// analysis of the Aramaic portions of the Old Testament.
	/// </summary>
	internal sealed class AramaicMorphologyCalDataType : MorphDataType
	{
		/// <summary>
		/// Converts the parsed codes to a normalized output string (and handles any other errors).
		/// </summary>
		/// <param name="strData">The primary data (first code)</param>
		/// <param name="strSecondary">The secondary data (second code)</param>
		/// <param name="strError">The error (if any) during conversion that should be displayed</param>
		protected override void FixCodes(ref string strData, ref string strSecondary, ref string strError)
		{
			// CAL codes carry only a primary code; a secondary code fails the check.
			Verify.IsTrue(string.IsNullOrEmpty(strSecondary));
			// Codes not in the table pass through unchanged; several source codes collapse onto
			// the same code, so this mapping cannot be reversed.
			if (s_dictConversions.ContainsKey(strData))
				strData = s_dictConversions[strData];
		}

		/// <summary>
		/// A mapping of CAL codes to Sytato codes necessary because there were duplicates in the CAL codes.
		/// </summary>
		private static readonly Dictionary<string, string> s_dictConversions = new Dictionary<string, string>() { { "A*", "A" }, { "A", "A" }, { "A01", "Asb" }, { "A02", "Asd" }, { "A03", "Apa" }, { "A04", "Apc" }, { "A05", "Apd" }, { "a*", "a" }, { "a", "a" }, { "a01", "a" }, { "a02", "a" }, { "a03", "a" }, { "a04", "a" }, { "a05", "a" }, { "c*", "c" }, { "c", "c" }, { "c01", "c" }, { "c02", "c" }, { "c03", "c" }, { "c04", "c" }, { "d*", "d" }, { "d", "d" }, { "d01", "d-a" }, { "d02", "d-d" }, { "d05", "dpe" }, { "GN", "g" }, { "I*", "I" }, { "I", "I" }, { "I01", "I" }, { "I02", "I" }, { "I03", "I" }, { "N*", "N" }, { "N", "N" }, { "N01", "Nsb" }, { "N02", "Nsd" }, { "N03", "Npa" }, { "N04", "Npc" }, { "N05", "Npd" }, { "n*", "n" }, { "n", "n" }, { "n01", "n" }, { "n02", "n" }, { "n03", "n" }, { "n04", "n" }, { "n05", "n" }, { "P*", "P" }, { "P", "P" }, { "P01", "Psa" }, { "P02", "Psd" }, { "P03", "Ppa" }, { "P05", "Ppe" }, { "p*", "p" }, { "p", "p" }, { "p01", "pa" }, { "p02", "pb" }, { "p03", "pp" }, { "p04", "pc" }, { "p05", "pd" }, { "PN", "R" }, { "s*", "s" }, { "s", "s" }, { "s01", "s" }, { "V*", "V" }, { "V", "V" }, { "V01", "Va" }, { "V02", "Vb" }, { "V03", "Vc" }, { "V04", "Vd" }, { "V05", "Ve" }, { "V06", "Vf" }, { "V07", "Vg" }, { "V08", "Vh" }, { "V09", "Vi" }, { "V10", "Vj" }, { "V11", "Vk" }, { "V12", "Vl" } };

		/// <summary>
		/// Creates an instance of the <see cref="AramaicMorphologyCalDataType"/>.
		/// </summary>
		/// <param name="dtm">The data type manager this data type will be a part of.</param>
		/// <param name="strName">The data type to create. (must be "cal-morph+x-arc")</param>
		[DataTypeCreate("1b14d7e8-fcb2-42b4-b293-6a5b5763fe86", "cal-morph+x-arc", Messages.DataType_AramaicMorph_CAL, Messages.DataType_AramaicMorph_CAL)]
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Only this exact name is accepted.
			if (strName != "cal-morph+x-arc")
				throw new ArgumentException("strName");
			return new AramaicMorphologyCalDataType();
		}

		/// <summary>
		/// Constructs an instance of the <see cref="AramaicMorphologyCalDataType"/> class.
		/// </summary>
		private AramaicMorphologyCalDataType()
			: base("cal-morph+x-arc", "cal", new LanguageName("arc"))
		{
			// Metadata must be applied before Initialize.
			MorphDataTypeInfo mdti = MorphDataTypeUtility.GetInfo("cal-morph+x-arc");
			SetPartsOfSpeechAndFieldKinds(mdti.PartsOfSpeech, mdti.FieldKinds);
			Initialize();
		}
	}
}
