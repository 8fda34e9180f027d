using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// One piece of media a section shows: its reference and rank are known when the section finds it, the
	/// media itself (<see cref="Item"/>) arrives when it is loaded.
	/// </summary>
	[ObjectiveCVisible]
	public class MediaItemModel : NotifyPropertyChangedDispatcherBase
	{
		public static readonly string ItemProperty = ExpressionUtility.GetPropertyName((MediaItemModel x) => x.Item);
		public static readonly string IsLoadedProperty = ExpressionUtility.GetPropertyName((MediaItemModel x) => x.IsLoaded);

		public MediaItemModel(MediaReference reference, double fRank, params MediaItemType[] types)
		{
			m_reference = reference;
			m_fRank = fRank;
			m_types = ListUtility.AsReadOnly(types ?? new MediaItemType[0]);
		}

		/// <summary>Gets the reference of the media.</summary>
		public MediaReference Reference
		{
			get { return m_reference; }
		}

		/// <summary>Gets the loaded media, or null until it is loaded.</summary>
		public MediaItem Item
		{
			get
			{
				VerifyAccess();
				return m_item;
			}
		}

		/// <summary>Gets whether the media has been loaded.</summary>
		public bool IsLoaded
		{
			get
			{
				VerifyAccess();
				return m_bIsLoaded;
			}
		}

		/// <summary>Sets the loaded media.</summary>
		public void SetMediaItem(MediaItem item)
		{
			VerifyAccess();
			SetPropertyField(ItemProperty, item, ref m_item);
		}

		/// <summary>Marks the media as loaded.</summary>
		public void SetLoaded()
		{
			VerifyAccess();
			SetPropertyField(IsLoadedProperty, true, ref m_bIsLoaded);
		}

		readonly MediaReference m_reference;
		readonly double m_fRank;
		readonly ReadOnlyCollection<MediaItemType> m_types;
		MediaItem m_item;
		bool m_bIsLoaded;
	}
}
