/*
 * Wraps a native Emdros database opened from a file with raster and preview settings. A caller
 * runs ExecuteMQL to get a query result handle, then passes that handle back to GetHitCount,
 * GetHitLabels or ConvertResults on the same database. CancelQuery and the IsCanceled callback
 * give ways to stop work early.
 */
using System;

namespace Sytato.DigitalLibrary
{
	internal sealed class SafeEmdrosDatabaseHandle : Sytato.Utility.SafeHandleZeroIsInvalid
	{
		public SafeEmdrosDatabaseHandle() : this(true) {}
		private SafeEmdrosDatabaseHandle(bool bOwnsHandle) : base(bOwnsHandle) { }


		public static SafeEmdrosDatabaseHandle Create(String strFileName, string strRasterUnit, string strRasterForeground, string strPreviewUnit, string strPreviewLangs, string strPreviewForeground)
		{
			return NativeMethods.EmdrosDatabase_New(strFileName, strRasterUnit, strRasterForeground, strPreviewUnit, strPreviewLangs, strPreviewForeground);
		}

		public bool ExecuteMQL(string strQuery, out SafeEmdrosDatabaseQueryResultHandle ppResult)
		{
			return NativeMethods.EmdrosDatabase_ExecuteMQL(this, strQuery, out ppResult);
		}

		/// <summary>
		/// The labels come back as a native count in pnLabels and a raw pointer in vecLabels;
		/// fnIsCanceled and pIsCanceledData are handed to the native side together, so the caller's
		/// callback receives its own data.
		/// </summary>
		public bool GetHitLabels(SafeEmdrosDatabaseQueryResultHandle result, String strOptions, IsCanceled fnIsCanceled, IntPtr pIsCanceledData, out int pnLabels, out IntPtr vecLabels)
		{
			return NativeMethods.EmdrosDatabase_GetHitLabels(this, result, strOptions, fnIsCanceled, pIsCanceledData, out pnLabels, out vecLabels);
		}

		public int GetHitCount(SafeEmdrosDatabaseQueryResultHandle result)
		{
			return NativeMethods.EmdrosDatabase_GetHitCount(this, result);
		}

		public bool ConvertResults(SafeEmdrosDatabaseQueryResultHandle result, string strFormat, out string rstrResult)
		{
			return NativeMethods.EmdrosDatabase_ConvertResults(this, result, strFormat, out rstrResult);
		}

		/// <summary>
		/// nTerms is passed by reference, so the native side can read it and rewrite it, and
		/// vecTerms returns a raw pointer to the terms.
		/// </summary>
		public bool GetTerms(String strFeature, string strTermType, ref int nTerms, out IntPtr vecTerms)
		{
			return NativeMethods.EmdrosDatabase_GetTerms(this, strFeature, strTermType, ref nTerms, out vecTerms);
		}

		public void CancelQuery()
		{
			NativeMethods.EmdrosDatabase_CancelQuery(this);
		}


		protected override bool ReleaseHandle()
		{	
			NativeMethods.EmdrosDatabase_Delete(handle);
            return true;
		}
	}
}
