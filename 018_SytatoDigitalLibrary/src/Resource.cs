using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// An opened resource: its identity and version, its milestone indexes, positions and text ranges,
	/// display articles, display parts and baggage files. Drivers (023, 024) supply the Core members;
	/// the public members check their arguments and hand on to them.
	/// </summary>
	[ObjectiveCVisible]
	public abstract class Resource
	{
		/// <summary>
		/// Protected so only resource implementations can be constructed.
		/// </summary>
		protected Resource()
		{
		}

		/// <summary>
		/// Gets the resource ID, e.g. "LLS:1.0.71".
		/// </summary>
		public abstract string ResourceId { get; }

		/// <summary>
		/// Gets the version of the resource; a changed version invalidates saved positions and indexes.
		/// </summary>
		public abstract string Version { get; }

		/// <summary>
		/// True if the resource can create text ranges (and so positions within its text).
		/// </summary>
		public virtual bool SupportsTextRanges
		{
			get { return false; }
		}

		/// <summary>
		/// True if the resource is made of display articles.
		/// </summary>
		public virtual bool HasDisplayArticles
		{
			get { return false; }
		}

		/// <summary>
		/// True if the resource has a WPF display.
		/// </summary>
		public virtual bool SupportsWpfDisplay
		{
			get { return false; }
		}

		/// <summary>
		/// True if the resource is audio or video (its articles are media, not text).
		/// </summary>
		public virtual bool GetIsMediaResource()
		{
			return false;
		}

		/// <summary>
		/// Gets the milestone indexes of the resource (never null; cached after the first call).
		/// </summary>
		public ReadOnlyCollection<ResourceMilestoneIndex> MilestoneIndexes
		{
			get
			{
				if (m_milestoneIndexes == null)
					m_milestoneIndexes = GetMilestoneIndexesCore() ?? new ReadOnlyCollection<ResourceMilestoneIndex>(new ResourceMilestoneIndex[0]);
				return m_milestoneIndexes;
			}
		}

		/// <summary>
		/// Gets the display parts (optional parts of the text the user can show or hide).
		/// </summary>
		public ReadOnlyCollection<IResourceDisplayPartMetadata> ResourceDisplayParts
		{
			get
			{
				if (m_displayParts == null)
					m_displayParts = GetResourceDisplayPartsCore() ?? new ReadOnlyCollection<IResourceDisplayPartMetadata>(new IResourceDisplayPartMetadata[0]);
				return m_displayParts;
			}
		}

		/// <summary>
		/// Gets the first display article, or null if the resource has none.
		/// </summary>
		public ResourceDisplayArticle FirstDisplayArticle
		{
			get { return HasDisplayArticles ? GetFirstDisplayArticleCore() : null; }
		}

		/// <summary>
		/// Gets the last display article (following NextArticle from the first), or null if the resource has none.
		/// </summary>
		public ResourceDisplayArticle LastDisplayArticle
		{
			get
			{
				ResourceDisplayArticle article = FirstDisplayArticle;
				while (article != null && article.NextArticle != null)
					article = article.NextArticle;
				return article;
			}
		}

		/// <summary>
		/// Gets the display article with the specified name, or null if there is none.
		/// </summary>
		public ResourceDisplayArticle GetDisplayArticle(string strName)
		{
			Verify.IsNotNull(strName, "strName");
			return HasDisplayArticles ? GetDisplayArticleCore(strName) : null;
		}

		/// <summary>
		/// Creates a position from an indexed text offset.
		/// </summary>
		public ResourcePosition CreatePositionFromIndexedOffset(int nOffset)
		{
			VerifySupportsTextRanges();
			Verify.IsTrue(nOffset >= 0, "nOffset");
			return CreatePositionFromIndexedOffsetCore(nOffset);
		}

		/// <summary>
		/// Creates the text range of the element with the tag (a run's Tag in the resource's rich text), or null if
		/// the resource has no such element.
		/// </summary>
		public ResourceTextRange CreateTextRangeFromTag(string strTag)
		{
			VerifySupportsTextRanges();
			Verify.IsNotNull(strTag, "strTag");
			return CreateTextRangeFromTagCore(strTag);
		}

		/// <summary>
		/// Creates a text range from an indexed text offset and length.
		/// </summary>
		public ResourceTextRange CreateTextRangeFromIndexedOffset(int nOffset, int nLength)
		{
			VerifySupportsTextRanges();
			Verify.IsTrue(nOffset >= 0, "nOffset");
			Verify.IsTrue(nLength >= 0, "nLength");
			return CreateTextRangeFromIndexedOffsetCore(nOffset, nLength);
		}

		/// <summary>
		/// Loads a position saved with <see cref="ResourcePosition"/>'s save method.
		/// </summary>
		public ResourcePosition LoadPosition(string strSaved)
		{
			Verify.IsNotNull(strSaved, "strSaved");
			return LoadPositionCore(strSaved);
		}

		/// <summary>
		/// Loads a saved text range.
		/// </summary>
		public ResourceTextRange LoadTextRange(string strSaved)
		{
			Verify.IsNotNull(strSaved, "strSaved");
			return LoadTextRangeCore(strSaved);
		}

		/// <summary>
		/// Gets the root of the resource's table of contents (null if it has none).
		/// </summary>
		public ResourceContentsEntry RootContentsEntry
		{
			get { return GetRootContentsEntryCore(); }
		}

		/// <summary>
		/// True if the resource has a table of contents with at least one entry.
		/// </summary>
		public bool HasContentsEntries
		{
			get
			{
				ResourceContentsEntry root = RootContentsEntry;
				return root != null && root.Children.Count != 0;
			}
		}

		/// <summary>
		/// Gets the resource version a saved text range was saved against (its "Version" parameter), or null.
		/// </summary>
		public string GetResourceVersionFromSavedTextRange(string strSaved)
		{
			Verify.IsNotNull(strSaved, "strSaved");
			string strVersion;
			return new ParametersDictionary(strSaved).TryGetValue("Version", out strVersion) ? strVersion : null;
		}

		/// <summary>
		/// Loads a contents entry saved with <see cref="ResourceContentsEntry.SaveToString"/>.
		/// </summary>
		public ResourceContentsEntry LoadContentsEntry(string strSaved)
		{
			Verify.IsNotNull(strSaved, "strSaved");
			return LoadContentsEntryCore(strSaved);
		}

		/// <summary>
		/// Loads a saved milestone.
		/// </summary>
		public ResourceMilestone LoadMilestone(string strSaved)
		{
			Verify.IsNotNull(strSaved, "strSaved");
			return LoadMilestoneCore(strSaved);
		}

		/// <summary>
		/// Loads a saved milestone, or returns null when the resource cannot load it.
		/// </summary>
		public ResourceMilestone TryLoadMilestone(string strSaved)
		{
			if (strSaved == null)
				return null;

			try
			{
				return LoadMilestoneCore(strSaved);
			}
			catch (FormatException)
			{
				return null;
			}
			catch (NotSupportedException)
			{
				return null;
			}
		}

		/// <summary>
		/// Loads a saved display article.
		/// </summary>
		public ResourceDisplayArticle LoadDisplayArticle(string strSaved)
		{
			Verify.IsNotNull(strSaved, "strSaved");
			return LoadDisplayArticleCore(strSaved);
		}

		/// <summary>
		/// Opens a baggage file (an image, audio or other file stored with the resource), or returns null.
		/// </summary>
		public Stream OpenBaggage(string strPath)
		{
			Verify.IsNotNull(strPath, "strPath");
			return OpenBaggageCore(strPath);
		}

		/// <summary>
		/// Whether the baggage item is on this machine (a resource's own baggage always is).
		/// </summary>
		public bool BaggageItemIsCached(string strPath)
		{
			Verify.IsNotNull(strPath, "strPath");
			return GetBaggageCachedPercentageCore(strPath) >= 100;
		}

		/// <summary>
		/// How much of the baggage item is on this machine, 0 to 100.
		/// </summary>
		public double GetBaggageCachedPercentage(string strPath)
		{
			Verify.IsNotNull(strPath, "strPath");
			return GetBaggageCachedPercentageCore(strPath);
		}

		/// <summary>
		/// Gets the record the library catalog stores for this resource.
		/// </summary>
		public LibraryCatalogSubmitRecordInfo GetLibraryCatalogInfo()
		{
			return GetLibraryCatalogInfoCore();
		}

		/// <summary>
		/// Creates the WPF display of the resource.
		/// </summary>
		public ResourceDisplay CreateWpfDisplay()
		{
			if (!SupportsWpfDisplay)
				throw new NotSupportedException("This resource does not support a WPF display.");
			return CreateWpfDisplayCore();
		}

		/// <summary>
		/// Replaces (or adds) the milestone index with the same index information; used to configure a
		/// resource from information saved with <see cref="ResourceMilestone.SaveToString"/>.
		/// </summary>
		public void SetResourceMilestoneIndex(ResourceMilestoneIndex index)
		{
			Verify.IsNotNull(index, "index");
			m_milestoneIndexes = MilestoneIndexes.Where(x => !(x.Kind == index.Kind && x.Name == index.Name)).Concat(new[] { index }).ToList().AsReadOnly();
		}

		public override string ToString()
		{
			return ResourceId;
		}

		protected virtual ReadOnlyCollection<ResourceMilestoneIndex> GetMilestoneIndexesCore()
		{
			return null;
		}

		protected virtual ReadOnlyCollection<IResourceDisplayPartMetadata> GetResourceDisplayPartsCore()
		{
			return null;
		}

		protected virtual ResourceDisplayArticle GetFirstDisplayArticleCore()
		{
			throw new NotSupportedException();
		}

		protected virtual ResourceDisplayArticle GetDisplayArticleCore(string strName)
		{
			throw new NotSupportedException();
		}

		protected virtual ResourcePosition CreatePositionFromIndexedOffsetCore(int nOffset)
		{
			throw new NotSupportedException();
		}

		protected virtual ResourceTextRange CreateTextRangeFromIndexedOffsetCore(int nOffset, int nLength)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The default: the resource's rich text carries no tags it can find.
		/// </summary>
		protected virtual ResourceTextRange CreateTextRangeFromTagCore(string strTag)
		{
			return null;
		}

		protected virtual ResourcePosition LoadPositionCore(string strSaved)
		{
			throw new NotSupportedException();
		}

		protected virtual ResourceTextRange LoadTextRangeCore(string strSaved)
		{
			throw new NotSupportedException();
		}

		protected virtual ResourceContentsEntry LoadContentsEntryCore(string strSaved)
		{
			throw new NotSupportedException();
		}

		protected virtual ResourceContentsEntry GetRootContentsEntryCore()
		{
			return null;
		}

		protected virtual ResourceMilestone LoadMilestoneCore(string strSaved)
		{
			throw new NotSupportedException();
		}

		protected virtual ResourceDisplayArticle LoadDisplayArticleCore(string strSaved)
		{
			throw new NotSupportedException();
		}

		protected virtual Stream OpenBaggageCore(string strPath)
		{
			return null;
		}

		protected virtual double GetBaggageCachedPercentageCore(string strPath)
		{
			return 100;
		}

		protected abstract LibraryCatalogSubmitRecordInfo GetLibraryCatalogInfoCore();

		protected virtual ResourceDisplay CreateWpfDisplayCore()
		{
			throw new NotSupportedException();
		}

		private void VerifySupportsTextRanges()
		{
			if (!SupportsTextRanges)
				throw new NotSupportedException("This resource does not support text ranges.");
		}

		ReadOnlyCollection<ResourceMilestoneIndex> m_milestoneIndexes;
		ReadOnlyCollection<IResourceDisplayPartMetadata> m_displayParts;
	}
}
