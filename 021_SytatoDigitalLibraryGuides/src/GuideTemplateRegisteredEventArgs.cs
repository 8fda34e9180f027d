/*
 * Carries the GuideTemplate that was registered as event data for handlers. The constructor
 * rejects null, so Template is never null for any handler.
 */
using System;


namespace Sytato.DigitalLibrary.Guides
{
	//---------------------------------------------------------------------------
	public class GuideTemplateRegisteredEventArgs : EventArgs
	{
		//_______________________________________________________________________
		internal GuideTemplateRegisteredEventArgs(GuideTemplate template)
		{
			if (template is null)
				throw new ArgumentNullException(nameof(template));
			// The field is readonly, so Template returns this same instance for the life of the
			// arguments object.
			m_template = template;
		}

		//_______________________________________________________________________
		public GuideTemplate Template
		{
			get
			{
				return m_template;
			}
		}

		//_______________________________________________________________________
		private readonly GuideTemplate m_template;
	}
}
