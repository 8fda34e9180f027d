/*
 * Holds an associated resource id and an analysis string, both settable.
 */
using System;

namespace Sytato.DigitalLibrary.Resources.GrammaticalRelationships
{
	internal sealed class GrammaticalRelationshipsResourceInfo
	{
		public String AssociatedResourceId { get; set; }
		public String Analysis { get; set; }
	}
}
