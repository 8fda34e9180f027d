/*
 * Stores whether deuterocanonical books are included, in a "DigitalLibrary" preference section.
 * When the user has never set the value, the answer falls back to whether any listed resource can
 * be opened.
 */
using Sytato.Utility.Preferences;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.DigitalLibrary
{
	public sealed class DigitalLibraryPreferences
	{
		public DigitalLibraryPreferences( PreferencesSource userPreferences )
		{
			if( userPreferences == null ) throw new ArgumentNullException( "userPreferences" );

			m_preferencesSource = userPreferences.SelectPreferences( "DigitalLibrary" );
		}

		public bool GetIncludeDeuterocanonicalBooks( ResourceManager resourceManager )
		{
			bool? value = IncludeDeuterocanonicalBooks;
			// A null preference means unset; the fallback is true as soon as OpenResource returns
			// non-null for one listed identifier.
			if( value == null ) return s_catholicResources.Any( r => resourceManager.OpenResource( r ) != null );

			return value.GetValueOrDefault();
		}

		public void SetIncludeDeuterocanonicalBooks( bool value )
		{
			IncludeDeuterocanonicalBooks = value;
		}


		private static readonly string[] s_catholicResources = new string[] { "LLS:1.0.41" };


		private bool? IncludeDeuterocanonicalBooks
		{
			get { return m_preferencesSource.OpenPreference<bool?>( "IncludeDeuterocanonicalBooks" ).GetValue(); }
			set { m_preferencesSource.OpenPreference<bool?>( "IncludeDeuterocanonicalBooks" ).SetValue( value ); }
		}

		private readonly PreferencesSource m_preferencesSource;
	}
}
