/*
 * Imported notes document with an id, a title and a note list that starts empty but can be
 * replaced.
 */
using System;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	public class Ldls3NotesDocument
	{
		public Ldls3NotesDocument()
		{
			Notes = new List<Ldls3Note>();
		}

		public Guid Id
		{
			get;
			set;
		}

		public string Title
		{
			get;
			set;
		}

		public IList<Ldls3Note> Notes
		{
			get;
			set;
		}
	}
}
