/*
 * Holds three opt-out flags for rich-text content extraction, each false unless set.
 */
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.RichText
{
	public sealed class RichTextContentExtractorSettings
	{				
		/// <summary>
		/// Shared instance with public setters, so changing a flag on it affects every user of
		/// Default.
		/// </summary>
		public static readonly RichTextContentExtractorSettings Default = new RichTextContentExtractorSettings();

		public RichTextContentExtractorSettings()
		{
		}

		public bool ExcludeAutomaticSenses
		{ 
			get; 
			set; 
		}

		public bool ExcludeReverseInterlinears
		{ 
			get; 
			set; 
		}

		public bool ExcludeAutomaticPeoplePlacesThings
		{ 
			get; 
			set; 
		}
	}
}
