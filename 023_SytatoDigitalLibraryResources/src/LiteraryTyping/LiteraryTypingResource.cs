using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.LiteraryTyping
{
	/// <summary>
	/// Represents a <see cref="Resource"/> which provides literary "typing" - identification
	/// of literary genres and their hierarchical structure.
	/// </summary>
	public sealed class LiteraryTypingResource : StandardResource
	{
		/// <summary>
		/// Gets the ordered list of available data type names.
		/// </summary>
		/// <param name="reference"> The reference to find data type names for.</param>
		/// <returns>A list of unique data type names available in the resource.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="reference"/> is <see langword="null"/>.</exception>
		public ReadOnlyCollection<string> GetDataTypeNames(DataTypeReference reference)
		{
			// Checked here before any database work, so a null never reaches the core query.
			if (reference == null)
				throw new ArgumentNullException("reference");

			// The scope keeps the resource alive for the length of the call into the core.
			using (new KeepAliveScope(this))
				return Core.GetDataTypeNames(reference);
		}

		/// <summary>
		/// Gets all <see cref="LiteraryType"/>s that overlap a particular <see cref="DataTypeReference"/>.
		/// </summary>
		/// <param name="reference">The reference which retevant <see cref="LiteraryType"/>s should intersect.</param>
		/// <returns>The <see cref="LiteraryType"/> information for all passages that intersect the <paramref name="reference"/></returns>
		/// <exception cref="ArgumentNullException"><paramref name="reference"/> is <see langword="null"/>.</exception>
		public ReadOnlyCollection<LiteraryType> GetLiteraryTypes(DataTypeReference reference)
		{
			// Checked here because the core reads the reference's data type and sort keys without
			// a null test.
			if (reference == null)
				throw new ArgumentNullException("reference");

			// The returned list is already sorted in hierarchy order by the core.
			using (new KeepAliveScope(this))
				return Core.GetLiteraryTypes(reference);
		}

		/// <summary>
		/// Identifies this resource on a per-language basis.
		/// </summary>
		/// <remarks>
		/// The actual version number may come from an external source, and therefore,
		/// for security reasons, should almost never be localized. The version number 
		/// is used primarily for internal and trace purposes. For example, when reporting 
		/// a bug, the version number of the resource can be reported to help track down 
		/// what piece of data may have been corrupted.
		///
		/// If it is determined that the information encoded in the version number needs 
		/// to be conveyed to the user in a localized fashion, then a localized resource 
		/// version info string should be created apart from this.
		/// </remarks> 
		public override string ResourceId { get { using (new KeepAliveScope(this)) return m_core.ResourceId; } }

		/// <summary>
		/// Identifies the version of the resource.
		/// </summary>
		/// <seealso cref="ResourceId"/>
		public override string Version { get { using (new KeepAliveScope(this)) return m_core.ResourceVersion; } }

		/// <summary>
		/// Opens the stream referred to by the baggage path given.
		/// </summary>
		/// <param name="strPath">The path to the baggage item to open.</param>
		/// <returns>A stream of the baggage item given in <paramref name="strPath"/>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="strPath"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException"><paramref name="strPath"/> is empty.</exception>
		/// <exception cref="FileNotFoundException">The <paramref name="strPath"/> does not exist.</exception>
		/// <exception cref="ObjectDisposedException">The underlying volume was closed externally.</exception>
		protected override Stream OpenBaggageCore(string strPath) { return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this); }

		/// <summary>
		/// Gets the metadata for the resource.
		/// </summary>
		/// <returns>
		/// The <see cref="IResourceMetadata"/> object which holds the metadata for this resource;
		/// or else <see langword="null"/> if the resource has no metadata.
		/// </returns>
		protected override IResourceMetadata GetResourceMetadata() { using (new KeepAliveScope(this)) return Ldls3XmlMetadataResource.GetResourceMetadata(m_core.GetResourceDocumentXml, m_core.ResourceId, MilestoneIndexes); }

		/// <summary>
		/// Gets the cover image for this resource.
		/// </summary>
		/// <returns>The raw (PNG format) cover image data or else <see langword="null"/> for none.</returns>
		protected override byte[] GetCoverImage() { using (new KeepAliveScope(this)) return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream); }

		/// <summary>
		/// Only the core creates this shim, and every member forwards to that one core.
		/// </summary>
		internal LiteraryTypingResource(LiteraryTypingResourceCore core)
		{
			m_core = core;
		}

		/// <summary>
		/// Alias of the stored core, used by the query methods; the overrides use the field
		/// directly.
		/// </summary>
		private LiteraryTypingResourceCore Core { get { return m_core; } }

		private readonly LiteraryTypingResourceCore m_core;
	}
}
