using System;

using System.Runtime.InteropServices;

using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	internal struct BitsFileInfo
	{
		/// <summary>
		/// Both names are marshalled as wide-character string pointers for the native transfer
		/// structure.
		/// </summary>
		[MarshalAs(UnmanagedType.LPWStr)] public string RemoteName;
		[MarshalAs(UnmanagedType.LPWStr)] public string LocalName;
		public BitsFileInfo(string remoteName, string localName)
		{
			RemoteName = remoteName;
			LocalName = localName;
		}
	}

	/// <summary>
	/// The PendingProduct class represents a product associated with a pending license.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class PendingProduct
	{
		private readonly LicenseManager m_licenseManager;
		private string m_strId;
		private string m_strName;
		private string m_strSerialNumber;

		public string Id { get { return m_strId; } }
		public string Name { get { return m_strName; } }
		public string SerialNumber { get { return m_strSerialNumber; } }
		public TimeSpan? RemainingTime { get; private set; }

		public bool SetSerialNumber(string strSerialNumber)
		{
			string strId, strName, strNewSerialNumber;
			int seconds = 0;
			// Any native failure returns false before a field is touched, so the product keeps its
			// earlier Id, Name, serial number and remaining time.
			if (!NativeMethods.LicenseManagerCore_SetSerialNumberCore(m_licenseManager.GetCore(),
				Id, strSerialNumber, out strId, out strName, out strNewSerialNumber, ref seconds))
				return false;

			// The native call can return a different Id, Name and normalized serial number, so all
			// three are replaced rather than keeping the values passed in.
			m_strId = strId;
			m_strName = strName;
			m_strSerialNumber = strNewSerialNumber;
			// The remaining time is given in whole seconds, so 3600 becomes one hour. After a
			// successful call it is never null, even if it was null before.
			this.RemainingTime = TimeSpan.FromSeconds(seconds);

			return true;
		}

		/// <summary>
		/// Delete a pending product.
		/// </summary>
		public bool Delete()
		{
			// Only the local Id is sent; this object is not changed, so its properties still hold
			// the deleted product's values.
			return NativeMethods.LicenseManagerCore_DeletePendingProductCore(m_licenseManager.GetCore(), Id);
		}

		internal PendingProduct(LicenseManager licenseManager,
			string strId, string strName, string strSerialNumber, TimeSpan? tsRemaining)
		{
			m_licenseManager = licenseManager;
			this.m_strId = strId;
			this.m_strName = strName;
			this.m_strSerialNumber = strSerialNumber;
			this.RemainingTime = tsRemaining;
		}
	} // End Class Pending Product

	/// <summary>
	/// The PericopeQuery class defines the search parameters for a Pericope query.
	/// </summary>
	public sealed class PericopeQuery
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public PericopeQuery()
		{
		}

		/// <summary>
		/// Get/set the title to query for.
		///
		/// This can be a null string if the reference is provided.
		///
		/// Exactly one of Title and Reference must be set to valid values.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Get/set the Reference for the Pericope query.
		///
		/// Exactly one of Title and Reference must be set to valid values.
		/// </summary>
		public DataTypeReference Reference { get; set; }

		/// <summary>
		/// Get/set the Language to narrow search by title for.
		/// </summary>
		public LanguageName Language { get; set; }

		/// <summary>
		/// Get/set the maximum number of results to retrieve.
		///
		/// Default value is null.
		/// </summary>
		public int? MaxResults { get; set; }

		/// <summary>
		/// Validate the query parameters.
		/// </summary>
		/// <param name="strMessage">Upon return will be set to a non-null string value if the query could not be validated with a string detailing the error, otherwise null.</param>
		/// <returns>True if the parameters can be validated and a query initiated, otherwise false.</returns>
		public bool ValidateQuery(out string strMessage)
		{
			// Rejects both "neither given" and "both given": valid only when exactly one of a
			// non-empty Title or a non-null Reference is set. An empty Title counts as absent.
			if ((StringUtility.IsNullOrEmpty(this.Title) && this.Reference == null) || (!StringUtility.IsNullOrEmpty(this.Title) && this.Reference != null))
			{
				strMessage = "Either the Title to find or the Reference to find must be specified.";
				return false;
			}

			strMessage = null;
			return true;
		}

		/// <summary>
		/// Creates a copy of this query.
		/// </summary>
		public PericopeQuery Clone()
		{
			return new PericopeQuery(this);
		}

		/// <summary>
		/// for internal Clone call
		/// </summary>
		private PericopeQuery(PericopeQuery query)
		{
			// A shallow copy: Reference and Language are copied as references, not duplicated.
			this.Title = query.Title;
			this.Reference = query.Reference;
			this.Language = query.Language;
			this.MaxResults = query.MaxResults;
		}
	} // End Class Pericope Query
}
