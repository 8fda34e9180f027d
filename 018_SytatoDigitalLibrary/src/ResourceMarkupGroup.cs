/*
 * Groups several markups into one, saving them as child elements of a ResourceMarkupGroup element
 * and rebuilding, cloning or replacing them as a whole list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Markups applied together: <c>&lt;ResourceMarkupGroup&gt;</c> holding each item's element.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ResourceMarkupGroup : ResourceMarkup
	{
		public ResourceMarkupGroup()
		{
			m_items = ListUtility.CreateReadOnlyCollection<ResourceMarkup>();
		}

		public ReadOnlyCollection<ResourceMarkup> Items
		{
			get { return m_items; }
			set
			{
				// Setting Items fails once the markup is read-only; null becomes an empty list.
				VerifyNotReadOnly();
				m_items = value ?? ListUtility.CreateReadOnlyCollection<ResourceMarkup>();
			}
		}

		protected internal override XElement SaveCore()
		{
			return new XElement("ResourceMarkupGroup", m_items.Select(x => x.SaveCore()));
		}

		protected override void Load(XElement xElement)
		{
			// Each child element becomes a markup through ResourceMarkup.Create, and the result
			// replaces the whole list.
			m_items = xElement.Elements().Select(ResourceMarkup.Create).ToList().AsReadOnly();
		}

		protected override ResourceMarkup CloneCore()
		{
			// Each item is copied through its own Clone, so the copy gets a new list.
			return new ResourceMarkupGroup { m_items = m_items.Select(x => x.Clone()).ToList().AsReadOnly() };
		}

		ReadOnlyCollection<ResourceMarkup> m_items;
	}
}
