/*
 * Keeps the visitor and session values for Google Analytics statistics and moves them to and from
 * the attributes of an XML element. Each value sits in a private field that is written through
 * SetPropertyField with its name constant. The same constant is the XML attribute name, so loading
 * and saving stay matched. OnLoad parses each attribute and assigns it through the public
 * property, so the setter checks also apply to loaded data. OnSave writes only the fields that
 * differ from their default.
 */
#region Using Directives
 
using System;
using Sytato.Utility;
using System.Xml;
using System.Globalization;
using System.Linq.Expressions;

#endregion

namespace Sytato.DigitalLibrary.Statistics
{
	/// <summary>
	/// Maintains the Google Analytics preferences.
	/// </summary>
	/// <since>5</since>
	internal sealed class GoogleAnalyticsPreferences : PreferencesBase
	{
		/// <summary>
		/// These names are the keys passed to SetPropertyField and also the attribute names read in
		/// OnLoad and written in OnSave.
		/// </summary>
		public static readonly string VisitorIdProperty = ExpressionUtility.GetPropertyName((GoogleAnalyticsPreferences x) => x.VisitorId);
		public static readonly string VisitorGuidProperty = ExpressionUtility.GetPropertyName((GoogleAnalyticsPreferences x) => x.VisitorGuid);
		public static readonly string VisitorStartTimeProperty = ExpressionUtility.GetPropertyName((GoogleAnalyticsPreferences x) => x.VisitorStartTime);
		public static readonly string PreviousSessionStartTimeProperty = ExpressionUtility.GetPropertyName((GoogleAnalyticsPreferences x) => x.PreviousSessionStartTime);
		public static readonly string SessionCountProperty = ExpressionUtility.GetPropertyName((GoogleAnalyticsPreferences x) => x.SessionCount);
		
		private Int32 m_visitorId;
		private Guid m_visitorGuid;
		private DateTimeOffset m_visitorStartTime;
		private DateTimeOffset m_previousSessionStartTime;
		private Int32 m_sessionCount;

		/// <summary>
		/// Gets or sets a number corresponding to the visitor ID.
		/// </summary>
		/// <since>6.2</since>
		public Int32 VisitorId
		{
			get
			{
				return m_visitorId;
			}
			set
			{
				// Negative IDs are rejected. Zero is allowed but acts as unset, because OnSave
				// writes no attribute for it.
				if(value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				SetPropertyField(VisitorIdProperty, value, ref m_visitorId);
			}
		}

		/// <summary>
		/// Gets or sets a GUID corresponding to the visitor ID.
		/// </summary>
		/// <since>6.2</since>
		public Guid VisitorGuid
		{
			get
			{
				return m_visitorGuid;
			}
			set
			{
				// The empty GUID is refused because OnSave treats it as the unset marker and omits
				// the attribute.
				if(value == Guid.Empty)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				SetPropertyField(VisitorGuidProperty, value, ref m_visitorGuid);
			}
		}

		/// <summary>
		/// Gets or sets the first visit time.
		/// </summary>
		/// <since>6.2</since>
		public DateTimeOffset VisitorStartTime
		{
			get
			{
				return m_visitorStartTime;
			}
			set
			{
				SetPropertyField(VisitorStartTimeProperty, value, ref m_visitorStartTime);
			}
		}

		/// <summary>
		/// Gets or sets the last session start time.
		/// </summary>
		/// <since>6.2</since>
		public DateTimeOffset PreviousSessionStartTime
		{
			get
			{
				return m_previousSessionStartTime;
			}
			set
			{
				SetPropertyField(PreviousSessionStartTimeProperty, value, ref m_previousSessionStartTime);
			}
		}

		/// <summary>
		/// Gets or sets the session count.
		/// </summary>
		/// <since>6.2</since>
		public Int32 SessionCount
		{
			get
			{
				return m_sessionCount;
			}
			set
			{
				SetPropertyField(SessionCountProperty, value, ref m_sessionCount);
			}
		}

		/// <summary>
		/// &lt;inherited/&gt;
		/// </summary>
		protected override void OnLoad(XmlReader reader)
		{
			Int32 nValue;

			// NumberStyles.None accepts digits only, so "42" sets VisitorId to 42. "-1", " 42" or
			// a missing attribute fail to parse and leave the current value unchanged.
			if(Int32.TryParse(reader.GetAttribute(VisitorIdProperty), NumberStyles.None, CultureInfo.InvariantCulture, out nValue))
			{
				VisitorId = nValue;
			}

			Guid guidValue;

			// Assigning through the property rather than the field keeps the empty-GUID check in
			// force for loaded values.
			if(Guid.TryParse(reader.GetAttribute(VisitorGuidProperty), out guidValue))
			{
				VisitorGuid = guidValue;
			}

			DateTimeOffset dtoValue;

			// An unparsable or absent time leaves the field as it was, which is
			// default(DateTimeOffset) on a fresh instance.
			if(DateTimeOffsetUtility.TryParseIso8601(reader.GetAttribute(VisitorStartTimeProperty), out dtoValue))
			{
				VisitorStartTime = dtoValue;
			}

			if(DateTimeOffsetUtility.TryParseIso8601(reader.GetAttribute(PreviousSessionStartTimeProperty), out dtoValue))
			{
				PreviousSessionStartTime = dtoValue;
			}

			if(Int32.TryParse(reader.GetAttribute(SessionCountProperty), NumberStyles.None, CultureInfo.InvariantCulture, out nValue))
			{
				SessionCount = nValue;
			}
		}

		/// <summary>
		/// &lt;inherited/&gt;
		/// </summary>
		protected override void OnSave(XmlWriter writer)
		{
			// An unset field produces no attribute, and a later OnLoad then skips it. XmlConvert
			// writes culture-invariant digits that match the invariant parse in OnLoad.
			if (m_visitorId != 0)
				XmlWriterUtility.WriteAttribute(writer, VisitorIdProperty, XmlConvert.ToString(m_visitorId));
			if (m_visitorGuid != Guid.Empty)
				XmlWriterUtility.WriteAttribute(writer, VisitorGuidProperty, m_visitorGuid.ToLowerNoDashString());
			if (m_visitorStartTime != default(DateTimeOffset))
				XmlWriterUtility.WriteAttribute(writer, VisitorStartTimeProperty, m_visitorStartTime.ToIso8601());
			if (m_previousSessionStartTime != default(DateTimeOffset))
				XmlWriterUtility.WriteAttribute(writer, PreviousSessionStartTimeProperty, m_previousSessionStartTime.ToIso8601());
			if (m_sessionCount != 0)
				XmlWriterUtility.WriteAttribute(writer, SessionCountProperty, XmlConvert.ToString(m_sessionCount));
		}
	}
}
