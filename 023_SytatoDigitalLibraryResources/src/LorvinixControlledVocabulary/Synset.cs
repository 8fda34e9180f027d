/*
 * Immutable pair of a synset number and its WordNet gloss.
 */
using System;

using Sytato.Utility;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary
{
	public sealed class Synset
	{
		private readonly string						m_strNumber;
		private readonly string						m_strWordNetGloss;

		/// <summary>
		/// Both values are required; a null for either throws ArgumentNullException before anything
		/// is stored.
		/// </summary>
		internal Synset( string strNumber, string strWordNetGloss )
		{
			if( strNumber == null )
				throw new ArgumentNullException( "strNumber" );

			if( strWordNetGloss == null )
				throw new ArgumentNullException( "strWordNetGloss" );

			m_strNumber		= strNumber;
			m_strWordNetGloss	= strWordNetGloss;
		}

		public string					Number			{ get { return m_strNumber; } }
		public string					WordNetGloss	{ get { return m_strWordNetGloss; } }
	}
}
