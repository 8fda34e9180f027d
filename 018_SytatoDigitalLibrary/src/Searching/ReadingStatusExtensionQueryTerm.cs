/*
 * Wraps a raw extension query term together with a reading-progress status, so the term's name,
 * data, fields and markup pass unchanged to the base class while the status rides alongside.
 */
using System.Collections.Generic;
using Sytato.SearchEngine;
// ReSharper disable once CheckNamespace

namespace Sytato.DigitalLibrary.Searching
{
	public sealed class ReadingStatusExtensionQueryTerm : ExtensionQueryTerm
	{
		/// <summary>
		/// The private constructor makes this the only way to build one; originalTerm must not be
		/// null, since its members are read directly.
		/// </summary>
		public static ReadingStatusExtensionQueryTerm Create(ReadingProgressStatus status, RawExtensionQueryTerm originalTerm)
		{
			return new ReadingStatusExtensionQueryTerm(status, originalTerm.Name, originalTerm.Data, originalTerm.Fields, originalTerm.Markup);
		}

		private ReadingStatusExtensionQueryTerm(ReadingProgressStatus status, string name, string data, IEnumerable<QueryTermFields> fields, IEnumerable<QueryTermMarkup> markup)
			: base(name, data, fields, markup)
		{
			Status = status;
		}

		public ReadingProgressStatus Status { get; }
	}
}
