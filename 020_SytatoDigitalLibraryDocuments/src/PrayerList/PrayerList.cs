/*
 * Holds the prayers as a read-only collection that Add and Remove replace whole, so every change
 * goes through the Prayers setter. The setter unhooks the old prayers, stores the new list, then
 * hooks each new prayer, and any prayer property change is re-raised as PrayersChild.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.PrayerList
{
	public class PrayerList : NotifyPropertyChangedBase
	{
		public static readonly string PrayersProperty = "Prayers";

		public static readonly string PrayersChildProperty = "PrayersChild";

		/// <summary>
		/// Never null after construction, because the setter rejects null.
		/// </summary>
		private ReadOnlyCollection<Prayer> m_listPrayers;

		public PrayerList()
		{
			// Initialize to an empty list so we don't have to deal with null checks later on.
			m_listPrayers = ListUtility.CreateReadOnlyCollection<Prayer>();
		}

		public ReadOnlyCollection<Prayer> Prayers
		{
			get 
			{ 
				Verify.IsNotNull(m_listPrayers);
				return m_listPrayers; 
			}

			set 
			{ 
				if (value == null)
					throw new ArgumentNullException("value");

				// Remove the old ones
				if (m_listPrayers != null)
				{
					// Prayers kept in both lists are unhooked here and hooked again below, so each
					// one has a single handler.
					m_listPrayers.ForEach(p => p.PropertyChanged -= Prayer_PropertyChanged);
				}

				SetPropertyField(PrayersProperty, value, ref m_listPrayers);

				// Update to the new ones
				value.ForEach(p => p.PropertyChanged += Prayer_PropertyChanged);
			}
		}

		/// <summary>
		/// Always false; it only supplies the name raised for child changes.
		/// </summary>
		public bool PrayersChild
		{
			get
			{
				return false;
			}
		}

		public void Add(Prayer prayer)
		{
			if (prayer == null)
				throw new ArgumentNullException("prayer");

			// Duplicates are allowed, because the prayer is appended without any check.
			Prayers = ListUtility.EmptyIfNull<Prayer>(m_listPrayers).Append(prayer).ToList().AsReadOnly();
		}

		public void Remove(Prayer prayer)
		{
			if (prayer == null)
				throw new ArgumentNullException("prayer");

			// Every entry that is != to the argument stays. A prayer that is absent still causes a
			// reassignment.
			Prayers = ListUtility.EmptyIfNull<Prayer>(m_listPrayers).Where(p => p != prayer).ToList().AsReadOnly();
		}

		private void Prayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			RaisePropertyChanged(PrayersChildProperty);
		}
	}
}
