/*
 * Holds one immutable snapshot of a handout's fields, items, print settings and references. Every
 * mutator returns a new instance built through the constructor and leaves the original untouched.
 * HandoutDocument keeps the current snapshot in a field and replaces it on each edit. It also
 * hands the snapshot out through GetData, so the snapshot can later be restored with SetData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Handout
{
	public sealed class HandoutData
	{
		#region Construction

		/// <summary>
		/// Both sequences are copied into new read-only lists, so later changes to a caller's list
		/// don't reach this instance. A null sequence makes ToList throw ArgumentNullException.
		/// </summary>
		public HandoutData(string strDocumentId, string strTitle, string strAuthor, string strOrganization, DateTime date, IEnumerable<HandoutItem> seqHandoutItems, HandoutPrintSettings printSettings, IEnumerable<DataTypeReference> seqReferences)
		{
			m_strDocumentId = strDocumentId;
			m_strTitle = strTitle;
			m_strAuthor = strAuthor;
			m_date = date;
			m_strOrganization = strOrganization;
			m_printSettings = printSettings;
			m_collReferences = seqReferences.ToList().AsReadOnly();
			m_collHandoutItems = seqHandoutItems.ToList().AsReadOnly();
		}

		#endregion

		#region Public Properties

		public string DocumentId => m_strDocumentId;

		public string Title => m_strTitle;

		public string Author => m_strAuthor;

		public bool HasAuthor => !StringUtility.IsNullOrEmpty(m_strAuthor);

		public string Organization => m_strOrganization;

		public bool HasOrganization => !StringUtility.IsNullOrEmpty(m_strOrganization);

		public DateTime Date => m_date;

		public ReadOnlyCollection<HandoutItem> HandoutItems => m_collHandoutItems;

		public HandoutPrintSettings PrintSettings => m_printSettings;

		public ReadOnlyCollection<DataTypeReference> References => m_collReferences;

		#endregion

		#region Public Methods

		public HandoutData SetDocumentId(string strDocumentId) => new HandoutData(strDocumentId, m_strTitle, m_strAuthor, m_strOrganization, m_date, m_collHandoutItems, m_printSettings, m_collReferences);

		public HandoutData SetTitle(string strTitle) => new HandoutData(m_strDocumentId, strTitle, m_strAuthor, m_strOrganization, m_date, m_collHandoutItems, m_printSettings, m_collReferences);

		public HandoutData SetAuthor(string strAuthor) => new HandoutData(m_strDocumentId, m_strTitle, strAuthor, m_strOrganization, m_date, m_collHandoutItems, m_printSettings, m_collReferences);

		public HandoutData SetOrganization(string strOrganization) => new HandoutData(m_strDocumentId, m_strTitle, m_strAuthor, strOrganization, m_date, m_collHandoutItems, m_printSettings, m_collReferences);

		public HandoutData SetDate(DateTime date) => new HandoutData(m_strDocumentId, m_strTitle, m_strAuthor, m_strOrganization, date, m_collHandoutItems, m_printSettings, m_collReferences);

		public HandoutData AddItem(HandoutItem item)
		{
			var listNew = m_collHandoutItems.ToList();
			listNew.Add(item);
			return new HandoutData(m_strDocumentId, m_strTitle, m_strAuthor, m_strOrganization, m_date, listNew, m_printSettings, m_collReferences);
		}

		/// <summary>
		/// Returns this same instance when the item is absent, which lets
		/// HandoutDocument.RemoveItem detect the no-op by reference comparison and skip change
		/// notification and SetModified.
		/// </summary>
		public HandoutData RemoveItem(HandoutItem item)
		{
			var listHandoutItems = m_collHandoutItems.ToList();
			if (!listHandoutItems.Remove(item))
				return this;
			return new HandoutData(m_strDocumentId, m_strTitle, m_strAuthor, m_strOrganization, m_date, listHandoutItems, m_printSettings, m_collReferences);
		}

		/// <summary>
		/// nIndex must be from 0 to the item count inclusive; otherwise List.Insert throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public HandoutData InsertItem(int nIndex, HandoutItem item)
		{
			var listNew = m_collHandoutItems.ToList();
			listNew.Insert(nIndex, item);
			return new HandoutData(m_strDocumentId, m_strTitle, m_strAuthor, m_strOrganization, m_date, listNew, m_printSettings, m_collReferences);
		}

		/// <summary>
		/// The target index applies to the list after removal. For example, with items A, B, C,
		/// MoveItem(0, 2) removes A to give B, C and then inserts at index 2, giving B, C, A.
		/// </summary>
		public HandoutData MoveItem(int nOriginalIndex, int nTargetIndex)
		{
			var listNew = m_collHandoutItems.ToList();
			var itemMoving = listNew[nOriginalIndex];
			listNew.Remove(itemMoving);
			listNew.Insert(nTargetIndex, itemMoving);
			return new HandoutData(m_strDocumentId, m_strTitle, m_strAuthor, m_strOrganization, m_date, listNew, m_printSettings, m_collReferences);
		}

		/// <summary>
		/// Keeps the old item's position. For example, with A, B, C, replacing B by D finds index
		/// 1, removes B and inserts D at 1, giving A, D, C. If itemOld is absent, IndexOf gives -1
		/// and Insert throws ArgumentOutOfRangeException.
		/// </summary>
		public HandoutData ReplaceItem(HandoutItem itemOld, HandoutItem itemNew)
		{
			var listNew = m_collHandoutItems.ToList();
			var nTargetIndex = listNew.IndexOf(itemOld);
			listNew.Remove(itemOld);
			listNew.Insert(nTargetIndex, itemNew);
			return new HandoutData(m_strDocumentId, m_strTitle, m_strAuthor, m_strOrganization, m_date, listNew, m_printSettings, m_collReferences);
		}

		public HandoutData SetPrintSettings(HandoutPrintSettings settings) => new HandoutData(m_strDocumentId, m_strTitle, m_strAuthor, m_strOrganization, m_date, m_collHandoutItems, settings, m_collReferences);

		/// <summary>
		/// The constructor copies the sequence, so the caller may keep changing its own collection
		/// afterwards.
		/// </summary>
		public HandoutData SetReferences(IEnumerable<DataTypeReference> seqReferences) => new HandoutData(m_strDocumentId, m_strTitle, m_strAuthor, m_strOrganization, m_date, m_collHandoutItems, m_printSettings, seqReferences);

		#endregion

		#region Data

		/// <summary>
		/// HandoutDocument's SaveCore writes the items, and its IndexCore indexes them, in this
		/// list's order.
		/// </summary>
		readonly ReadOnlyCollection<HandoutItem> m_collHandoutItems;

		readonly string m_strAuthor;

		readonly HandoutPrintSettings m_printSettings;

		readonly ReadOnlyCollection<DataTypeReference> m_collReferences;

		readonly string m_strOrganization;

		readonly DateTime m_date;

		readonly string m_strTitle;

		readonly string m_strDocumentId;

		#endregion
	}
}
