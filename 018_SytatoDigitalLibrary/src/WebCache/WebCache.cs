/*
 * Holds download data: event arguments reporting a download's address, status and length, and a
 * settable pair linking a web address to a local path.
 */
using System;

namespace Sytato.DigitalLibrary.WebCache
{
	internal class WebDownloadResults : EventArgs
	{
		public readonly Uri Uri;
		public readonly WebCacheStatus Status;
		public readonly long Length;
		
		public WebDownloadResults(Uri uri, WebCacheStatus status, long length)
		{
			this.Uri = uri;
			this.Status = status;
			this.Length = length;
		}
	}

	internal class WebCacheDownloadInfo
	{
		public Uri Uri { get; set; }
		public string LocalPath { get; set; }
	}
}
