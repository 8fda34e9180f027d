using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;

namespace Sytato.DigitalLibrary.Wikipedia
{
	/// <summary>
	/// A Cache for storing images downloaded from Wikipedia
	/// </summary>
	public sealed class WikipediaImageCache
	{
		/// <summary>
		/// Creates a new WikipediaImageCache
		/// </summary>
		/// <param name="path">The path for the cache.</param>
		/// <param name="webRequestFactory">IHttpWebRequestFactory to use to get images from the web</param>
		internal WikipediaImageCache(string path, IHttpWebRequestFactory webRequestFactory)
		{
			if (path == null)
				throw new System.ArgumentNullException("path");

			if (webRequestFactory == null)
				throw new System.ArgumentNullException("webRequestFactory");
			
			m_path = path;
			m_webRequestFactory = webRequestFactory;

			VerifyPath(path);
		}

		/// <summary>
		/// Gets the path where the containing images are stored.
		/// </summary>
		internal string CachePath
		{
			get { return m_path; }
		}

		/// <summary>
		/// Returns cached information about where an Wikimedia image is located
		/// </summary>
		/// <param name="uri">Location of cached image in web</param>
		/// <returns>A Cached information object that contains location of cached local image</returns>
		public WikipediaCachedImageInformation CachedInformationForUri(System.Uri uri)
		{
			// The name is the SHA-1 of the absolute URI, so the same URI always maps to the same
			// file, and distinct URIs that share a final file name do not collide.
			string fileName = null;

			// creates a unique filename based on the URI since Wikimedia does not
			// guarantee that filenames are unique
			using (SHA1Managed provider = new SHA1Managed())
			{
				byte[] bytes = provider.ComputeHash(Encoding.UTF8.GetBytes(uri.AbsoluteUri));
				StringBuilder builder = new StringBuilder();
				foreach (byte b in bytes)
				{
					// "{0:x}" does not pad, so a byte below 0x10 gives a single digit; names are
					// therefore 20 to 40 characters long, and a different format would leave
					// existing cached files behind.
					builder.AppendFormat("{0:x}", b);
				}
				fileName = builder.ToString();
			}

			string cachedFileName = Path.Combine(m_path, fileName);

			return new WikipediaCachedImageInformation(uri.AbsoluteUri, cachedFileName);
		}

		/// <summary>
		/// Returns false instead of throwing on any failure, and only logs the message.
		/// </summary>
		internal bool DownloadImage(WikipediaCachedImageInformation imageInformation)
		{
			bool successfullyDownloaded = false;
			
			try
			{
				// Create the web request
				HttpWebRequest request = m_webRequestFactory.CreateHttpWebRequest(new System.Uri(imageInformation.Url));

				// The file is created before the response is requested, so a failed request or a
				// broken copy leaves an empty or truncated file at the cache path.
				using (FileStream fileStream = File.Create(imageInformation.Path))
				using (WebResponse response = request.GetResponse())
				{
					response.GetResponseStream().CopyTo(fileStream);
				}

				successfullyDownloaded = true;
			}
			catch (System.Exception ex)
			{
				s_Log.Error(ex.Message);
			}

			return successfullyDownloaded;
		}

		/// <summary>
		/// Creates the cache directory when it is missing and asserts that it exists afterwards.
		/// </summary>
		private void VerifyPath(string path)
		{
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);

			Verify.IsTrue(Directory.Exists(path));
		}
		
		private readonly string m_path;
		private readonly IHttpWebRequestFactory m_webRequestFactory;
		static readonly Logger s_Log = LogManager.GetLogger("WikipediaImageCache");
	}
}
