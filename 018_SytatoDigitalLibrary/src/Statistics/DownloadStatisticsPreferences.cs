/*
 * Keeps seven non-negative download and patch counters as preferences and stores them as XML
 * attributes. A counter changes in one of two ways: through its property setter, or through
 * ReadInt while loading. Both end in SetPropertyField from PreferencesBase. OnLoad and OnSave
 * handle the counters in the same order under the same attribute names, and a counter of zero is
 * left out of the saved XML. GoogleAnalyticsClient.DoSubmit reads these counters by reflection,
 * reports the non-zero ones, resets them to zero and commits.
 */
using System;
using System.Linq.Expressions;
using System.Xml;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Statistics
{
	sealed public class DownloadStatisticsPreferences : PreferencesBase
	{
		/// <summary>
		/// Each string is both the XML attribute name in OnLoad and OnSave and the name passed to
		/// SetPropertyField. Whatever GetPropertyName yields for a property therefore decides where
		/// its count is stored. Changing that result would stop previously saved counts from
		/// loading.
		/// </summary>
		public static readonly string DownloadFailureCountProperty = ExpressionUtility.GetPropertyName((DownloadStatisticsPreferences x) => x.DownloadFailureCount);
		public static readonly string ExistingResourceDownloadSuccessCountProperty = ExpressionUtility.GetPropertyName((DownloadStatisticsPreferences x) => x.ExistingResourceDownloadSuccessCount);
		public static readonly string ExistingResourcePatchSuccessCountProperty = ExpressionUtility.GetPropertyName((DownloadStatisticsPreferences x) => x.ExistingResourcePatchSuccessCount);
		public static readonly string ExistingResourcePatchFailureCountProperty = ExpressionUtility.GetPropertyName((DownloadStatisticsPreferences x) => x.ExistingResourcePatchFailureCount);
		public static readonly string NewResourceDownloadSuccessCountProperty = ExpressionUtility.GetPropertyName((DownloadStatisticsPreferences x) => x.NewResourceDownloadSuccessCount);
		public static readonly string NewResourcePatchSuccessCountProperty = ExpressionUtility.GetPropertyName((DownloadStatisticsPreferences x) => x.NewResourcePatchSuccessCount);
		public static readonly string NewResourcePatchFailureCountProperty = ExpressionUtility.GetPropertyName((DownloadStatisticsPreferences x) => x.NewResourcePatchFailureCount);

		/// <summary>
		/// Every counter setter rejects a negative value with ArgumentOutOfRangeException before
		/// anything is stored, so a failed assignment keeps the old count. The six properties below
		/// follow the same pattern.
		/// </summary>
		public int DownloadFailureCount
		{
			get { return m_downloadFailureCount; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				SetPropertyField(DownloadFailureCountProperty, value, ref m_downloadFailureCount);
			}
		}

		public int ExistingResourceDownloadSuccessCount
		{
			get { return m_existingResourceDownloadSuccessCount; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				SetPropertyField(ExistingResourceDownloadSuccessCountProperty, value, ref m_existingResourceDownloadSuccessCount);
			}
		}

		public int ExistingResourcePatchSuccessCount
		{
			get { return m_existingResourcePatchSuccessCount; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				SetPropertyField(ExistingResourcePatchSuccessCountProperty, value, ref m_existingResourcePatchSuccessCount);
			}
		}

		public int ExistingResourcePatchFailureCount
		{
			get { return m_existingResourcePatchFailureCount; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				SetPropertyField(ExistingResourcePatchFailureCountProperty, value, ref m_existingResourcePatchFailureCount);
			}
		}

		public int NewResourceDownloadSuccessCount
		{
			get { return m_newResourceDownloadSuccessCount; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				SetPropertyField(NewResourceDownloadSuccessCountProperty, value, ref m_newResourceDownloadSuccessCount);
			}
		}

		public int NewResourcePatchSuccessCount
		{
			get { return m_newResourcePatchSuccessCount; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				SetPropertyField(NewResourcePatchSuccessCountProperty, value, ref m_newResourcePatchSuccessCount);
			}
		}

		public int NewResourcePatchFailureCount
		{
			get { return m_newResourcePatchFailureCount; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				SetPropertyField(NewResourcePatchFailureCountProperty, value, ref m_newResourcePatchFailureCount);
			}
		}

		/// <summary>
		/// A counter is updated only if its attribute parses. A missing or malformed attribute
		/// keeps the field's current value, so loading into a new instance leaves such a counter at
		/// its default of 0.
		/// </summary>
		protected override void OnLoad(XmlReader reader)
		{
			ReadInt(reader, DownloadFailureCountProperty, ref m_downloadFailureCount);
			ReadInt(reader, ExistingResourceDownloadSuccessCountProperty, ref m_existingResourceDownloadSuccessCount);
			ReadInt(reader, ExistingResourcePatchSuccessCountProperty, ref m_existingResourcePatchSuccessCount);
			ReadInt(reader, ExistingResourcePatchFailureCountProperty, ref m_existingResourcePatchFailureCount);
			ReadInt(reader, NewResourceDownloadSuccessCountProperty, ref m_newResourceDownloadSuccessCount);
			ReadInt(reader, NewResourcePatchSuccessCountProperty, ref m_newResourcePatchSuccessCount);
			ReadInt(reader, NewResourcePatchFailureCountProperty, ref m_newResourcePatchFailureCount);
		}

		protected override void OnSave(XmlWriter writer)
		{
			WriteInt(writer, m_downloadFailureCount, DownloadFailureCountProperty);
			WriteInt(writer, m_existingResourceDownloadSuccessCount, ExistingResourceDownloadSuccessCountProperty);
			WriteInt(writer, m_existingResourcePatchSuccessCount, ExistingResourcePatchSuccessCountProperty);
			WriteInt(writer, m_existingResourcePatchFailureCount, ExistingResourcePatchFailureCountProperty);
			WriteInt(writer, m_newResourceDownloadSuccessCount, NewResourceDownloadSuccessCountProperty);
			WriteInt(writer, m_newResourcePatchSuccessCount, NewResourcePatchSuccessCountProperty);
			WriteInt(writer, m_newResourcePatchFailureCount, NewResourcePatchFailureCountProperty);
		}

		/// <summary>
		/// Writes straight to the backing field through SetPropertyField and skips the property
		/// setter. The parse below can never yield a negative number, so the setter's range check
		/// is not needed here.
		/// </summary>
		private void ReadInt(XmlReader reader, string name, ref int field)
		{
			int value;
			// NumberStyles.None accepts only plain digits, with no sign and no whitespace. For
			// example, "12" loads as 12, while "-3", " 5" and a value above int.MaxValue all fail
			// and are ignored. GetAttribute returns null for an absent attribute, and TryParse
			// then returns false.
			if (int.TryParse(reader.GetAttribute(name), global::System.Globalization.NumberStyles.None, global::System.Globalization.CultureInfo.InvariantCulture, out value))
				SetPropertyField(name, value, ref field);
		}

		/// <summary>
		/// Omitting zeros keeps the XML small. Reading still works because an absent attribute
		/// leaves a new instance's field at 0. XmlConvert formats the number independently of
		/// culture, which matches the invariant parse in ReadInt.
		/// </summary>
		private static void WriteInt(XmlWriter writer, int value, string name)
		{
			if (value != 0)
				XmlWriterUtility.WriteAttribute(writer, name, XmlConvert.ToString(value));
		}

		/// <summary>
		/// Backing fields start at 0 and are changed only through SetPropertyField, either by a
		/// setter or by ReadInt.
		/// </summary>
		int m_downloadFailureCount;
		int m_existingResourceDownloadSuccessCount;
		int m_existingResourcePatchSuccessCount;
		int m_existingResourcePatchFailureCount;
		int m_newResourceDownloadSuccessCount;
		int m_newResourcePatchSuccessCount;
		int m_newResourcePatchFailureCount;
	}
}
