/*
 * Holds login settings (username, password and server) and saves them as a small XML file. The
 * password passes through ProtectedDataUtility before writing and after reading. Instances are
 * immutable: each Set method returns a new copy with one value replaced. Save and Load read and
 * write the same element names.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Sytato.Utility;

namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzSessionSettings
	{
		private readonly string m_username;
		private readonly string m_password;
		private readonly string m_server;

		public FogbugzSessionSettings(string username, string password, string server)
		{
			m_username = username;
			m_password = password;
			m_server = server;
		}

		public void Save(string settingsPath)
		{
			if(settingsPath == null)
				throw new ArgumentNullException("settingsPath");

			// The settingsPath must include a directory part. For a bare file name
			// GetDirectoryName returns an empty string, which CreateDirectory rejects.
			Directory.CreateDirectory(Path.GetDirectoryName(settingsPath));

			var doc = new XDocument();
			var settings = new XElement("settings");
			doc.Add(settings);
			settings.Add(new XElement("username", m_username));
			// The password element is written only when a password is set. Load reads a missing
			// element back as null, so a null password survives the round trip.
			if(m_password != null)
				settings.Add(new XElement("password", ProtectedDataUtility.Protect(m_password)));
			settings.Add(new XElement("server", m_server));

			doc.Save(settingsPath);
		}

		public string Server
		{
			get { return m_server; }
		}

	    public string Password
	    {
	        get { return m_password; }
	    }

	    public string Username
	    {
	        get { return m_username; }
	    }

	    public static FogbugzSessionSettings Load(string settingsPath)
		{
			if(File.Exists(settingsPath))
			{
				var doc = XDocument.Load(settingsPath);
				if(doc.Root != null)
				{
					// Casting a missing XElement to string yields null, so absent username or
					// server elements load as null instead of failing.
					var username = (string)doc.Root.Element("username");
					var protectedPassword = (string)doc.Root.Element("password");
					var password = protectedPassword == null ? null : ProtectedDataUtility.Unprotect(protectedPassword);
					var server = (string)doc.Root.Element("server");
					return new FogbugzSessionSettings(username, password, server);
				}
			}
			// Returns null when no file exists at settingsPath, including when settingsPath is
			// null.
			return null;
		}

	    public FogbugzSessionSettings SetServer(string server)
	    {
	        return new FogbugzSessionSettings(m_username, m_password, server);
	    }

	    public FogbugzSessionSettings SetPassword(string password)
	    {
	        return new FogbugzSessionSettings(m_username, password, m_server);
	    }

	    public FogbugzSessionSettings SetUsername(string username)
	    {
	        return new FogbugzSessionSettings(username, m_password, m_server);
	    }
	}
}
