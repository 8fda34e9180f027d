/*
 * Wraps a list of rendered references as a read-only list whose text form is built from each
 * item's own text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Wintellect.PowerCollections;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	[Serializable]
	[ObjectiveCVisible]
	public sealed class RenderedReferenceCollection : ReadOnlyListBase<RenderedReference>
	{
		public RenderedReferenceCollection( IList<RenderedReference> listRenderedReferences )
		{
			// Stores the caller's list as it is, without making a copy.
			m_listRenderedReferences = listRenderedReferences;
		} // RenderedReferenceCollection

		#region From ReadOnlyListBase<RenderedReference>

		public override int Count { get { return m_listRenderedReferences.Count; } }

		public override RenderedReference this[int index]
		{
			get { return m_listRenderedReferences[index]; }
		} // this[index]

		#endregion From ReadOnlyListBase<RenderedReference>

		public override String ToString( )
		{
			// Each item's ToString gives TextBefore, Text and TextAfter in that order; the utility
			// ToStrings and Join extensions combine these strings for the whole collection.
			return m_listRenderedReferences.ToStrings( ).Join( );
		} // ToString()

		readonly IList<RenderedReference> m_listRenderedReferences;

		public static readonly RenderedReferenceCollection Empty =
			new RenderedReferenceCollection( new RenderedReference[0] );
	} // class RenderedReferenceCollection
} // namespace Sytato.DataTypes
