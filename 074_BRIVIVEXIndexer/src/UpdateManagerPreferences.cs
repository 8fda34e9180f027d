using System;
using System.Xml;
using Sytato.DigitalLibrary;
using Sytato.Utility;
using System.Linq.Expressions;

namespace BRIVIVEX.Indexer
{
	/// <summary>
	/// Designated location for storing update manager specific user and machine preferences.
	/// </summary>
	public sealed class UpdateManagerPreferences : PreferencesBase
	{
		const String c_strUpdateChannelPreference = "ApplicationUpdateChannelv2"; // HACK: Append v2 to the name of the preference so it ignores old values in the registry and defaults to Release.
		const String c_strOptInElementName = "OptIn";

		/// <summary>
		/// Property names are taken from lambda expressions, so renaming a property keeps its
		/// change-notification name in step.
		/// </summary>
		static UpdateManagerPreferences()
		{
			ApplicationUpdateChannelProperty = ExpressionUtility.GetPropertyName((UpdateManagerPreferences x) => x.ApplicationUpdateChannel);
			OptInProperty = ExpressionUtility.GetPropertyName((UpdateManagerPreferences x) => x.OptIn);
			StartDownloadHourProperty = ExpressionUtility.GetPropertyName((UpdateManagerPreferences x) => x.StartDownloadHour);
			StopDownloadHourProperty = ExpressionUtility.GetPropertyName((UpdateManagerPreferences x) => x.StopDownloadHour);
		}

		/// <summary>
		/// The field is set directly so that construction raises no change notification. The hours
		/// go through their setters with 0.
		/// </summary>
		public UpdateManagerPreferences()
		{
			m_bOptIn = true;
			StartDownloadHour = 0;
			StopDownloadHour = 0;
		}

		/// <summary>
		/// The property name used for <see cref="ApplicationUpdateChannel"/>.
		/// </summary>
		public static readonly String ApplicationUpdateChannelProperty;

		/// <summary>
		/// The update channel that the current user has chosen to opt into.
		/// </summary>
		public String ApplicationUpdateChannel
		{
			get { return m_strApplicationUpdateChannel; }
			set
			{
				SetPropertyField(ApplicationUpdateChannelProperty, value, ref m_strApplicationUpdateChannel);
			}
		}

		/// <summary>
		/// The property name used for <see cref="OptIn"/>.
		/// </summary>
		public static readonly String OptInProperty;

		/// <summary>
		/// Gets or sets whether or not the user is opted into automatic updates.
		/// </summary>
		public bool OptIn
		{
			get { return m_bOptIn; }
			set
			{
				SetPropertyField(OptInProperty, value, ref m_bOptIn);
			}
		}

		/// <summary>
		/// The property name used for <see cref="StartDownloadHour"/>.
		/// </summary>
		public static readonly String StartDownloadHourProperty;

		public int StartDownloadHour
		{
			get
			{
				return m_startDownloadHour;
			}
			set
			{
				SetPropertyField(StartDownloadHourProperty, value, ref m_startDownloadHour);
			}
		}

		/// <summary>
		/// The property name used for <see cref="StopDownloadHour"/>.
		/// </summary>
		public static readonly String StopDownloadHourProperty;

		public int StopDownloadHour
		{
			get
			{
				return m_stopDownloadHour;
			}
			set
			{
				SetPropertyField(StopDownloadHourProperty, value, ref m_stopDownloadHour);
			}
		}

		/// <summary>
		/// Restores the <see cref="UpdateManagerPreferences"/> from a serialized representation.
		/// </summary>
		/// <param name="reader">The serialized representation to be deserialized.</param>
		protected override void OnLoad( XmlReader reader )
		{
			// get the preferences
			m_strApplicationUpdateChannel = reader.GetAttribute( c_strUpdateChannelPreference );
			String strOptIn = reader.GetAttribute( c_strOptInElementName );
			// A missing attribute means opted in. A value that is present but not a valid XML
			// boolean makes XmlConvert throw instead of falling back.
			m_bOptIn = strOptIn == null || XmlConvert.ToBoolean( strOptIn );

			// When the attribute is missing, the current value is kept, which is 0 from the
			// constructor. A non-numeric value throws. Unlike the channel and opt-in fields above,
			// the hours are set through their setters, so loading can raise change notifications.
			String startDownloadHour = reader.GetAttribute("StartDownloadHour");
			if (startDownloadHour != null)
			{
				StartDownloadHour = XmlConvert.ToInt32(startDownloadHour);
			}

			String stopDownloadHour = reader.GetAttribute("StopDownloadHour");
			if (stopDownloadHour != null)
			{
				StopDownloadHour = XmlConvert.ToInt32(stopDownloadHour);
			}
		}

		/// <summary>
		/// Creates a serialized representation of the <see cref="UpdateManagerPreferences"/>.
		/// </summary>
		/// <param name="writer">Where the serialized representation is written.</param>
		protected override void OnSave( XmlWriter writer )
		{
			// set the preferences
			XmlWriterUtility.WriteAttribute( writer, c_strUpdateChannelPreference, m_strApplicationUpdateChannel );
			// All four attributes are always written, including the hours when they are 0. The
			// hours are written with invariant formatting so that OnLoad can read them back with
			// XmlConvert.ToInt32.
			XmlWriterUtility.WriteAttribute( writer, c_strOptInElementName, XmlConvert.ToString(m_bOptIn) ); // XmlConvert instead of ToString so that "True" becomes "true".
			XmlWriterUtility.WriteAttribute( writer, "StartDownloadHour", XmlConvert.ToString( m_startDownloadHour ) );
			XmlWriterUtility.WriteAttribute( writer, "StopDownloadHour", XmlConvert.ToString( m_stopDownloadHour ) );
		}

		static String ToString( Version version )
		{
			if ( version != null )
				return VersionUtility.ToInvariantString( version );

			return null;
		}

		String m_strApplicationUpdateChannel;
		Boolean m_bOptIn;
		Int32 m_startDownloadHour;
		Int32 m_stopDownloadHour;
	}
}
