using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;
using StandardResource = Sytato.DigitalLibrary.Resources.Core.StandardResource;

namespace Sytato.DigitalLibrary.Resources.Pronunciations
{
	/// <summary>
	/// Represents a pronunciations resource, where a single Unicode lemma is associated with 0 or more
	/// sound files.
	/// </summary>
	public sealed class PronunciationsResource : StandardResource
	{
		private static readonly Logger Log = LogManager.GetLogger("PronunciationsResource");

		/// <summary>
		/// Every public member works through this core. Each read is wrapped in a KeepAliveScope so
		/// the resource stays alive while the core is used.
		/// </summary>
		private readonly PronunciationsResourceCore m_core;

		/// <summary>
		/// Gets the resource ID of the resource.
		/// </summary>
		public override string ResourceId
		{
			get
			{
				// The scope is held only while the ID is read; the string returned does not need
				// the resource to stay alive.
				using (new KeepAliveScope(this))
				{
					return m_core.ResourceId;
				}
			}
		}

		/// <summary>
		/// Gets the version of the resource.
		/// </summary>
		/// <value>The version of the resource.</value>
		public override string Version
		{
			get
			{
				using (new KeepAliveScope(this))
				{
					return m_core.ResourceVersion;
				}
			}
		}

		/// <summary>
		/// Opens a baggage item from this resource.
		/// </summary>
		/// <param name="strPath">The internal path of the baggage item to open.</param>
		/// <returns>
		/// A <see cref="T:System.IO.Stream"/> containing the contents of the baggage item.
		/// </returns>
		protected override Stream OpenBaggageCore(string strPath)
		{
			// The returned stream can outlive this call, so it is wrapped to keep the resource
			// alive until the caller disposes the stream.
			return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
		}

		/// <summary>
		/// Gets the resource metadata.
		/// </summary>
		/// <returns>
		/// The <see cref="IResourceMetadata"/>.
		/// </returns>
		protected override IResourceMetadata GetResourceMetadata()
		{
			using (new KeepAliveScope(this))
			{
				return m_core.GetResourceMetadata();
			}
		}

		/// <summary>
		/// Gets the core of the cover image or <see langword="null"/> if there isn't one.
		/// </summary>
		/// <returns>The core of the cover image or <see langword="null"/> if there isn't one.</returns>
		protected override byte[] GetCoverImage()
		{
			using (new KeepAliveScope(this))
			{
				// The core's methods are passed as delegates, and the scope stays open while the
				// cover image is read through them.
				return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
			}
		}

		internal PronunciationsResource(PronunciationsResourceCore core)
		{
			m_core = core;
		}

		/// <summary>
		/// Gets the core resource driver.
		/// </summary>
		/// <value>An <see cref="PronunciationsResourceCore"/> object.</value>
		private PronunciationsResourceCore Core
		{
			get { return m_core; }
		}

		/// <summary>
		/// Gets the pronunciations in this <see cref="PronunciationsResource"/>.
		/// </summary>
		/// <returns>The <see cref="Pronunciation"/> objects contained within this resource.</returns>
		public ReadOnlyCollection<Pronunciation> GetPronunciations()
		{
			using (new KeepAliveScope(this))
			{
				// The resource ID is passed down so each Pronunciation records which resource it
				// came from.
				return Core.GetPronunciations(ResourceId);
			}
		}

		/// <summary>
		/// Gets the pronunciations in this <see cref="PronunciationsResource"/> that match a given lemma.
		/// </summary>
		/// <param name="dtrLemma">The lemma.</param>
		/// <returns>The <see cref="Pronunciation"/> objects contained within this resource that match <paramref name="dtrLemma"/>.</returns>
		public ReadOnlyCollection<Pronunciation> GetPronunciations(LemmaReference dtrLemma)
		{
			// Checked before any work is done, because the core reads the lemma text directly and
			// does not check for null.
			if (dtrLemma == null)
			{
				throw new ArgumentNullException("dtrLemma");
			}

			using (new KeepAliveScope(this))
			{
				return Core.GetPronunciations(dtrLemma, ResourceId);
			}
		}

		/// <summary>
		/// Opens a <see cref="Stream"/> reader of a pronunciation's audio.
		/// </summary>
		/// <param name="pronunciation">The pronunciation of the audio to play.</param>
		/// <returns>A <see cref="Stream"/> for reading from the sound file.</returns>
		public Stream GetPronunciationStream(Pronunciation pronunciation)
		{
			if (pronunciation == null)
			{
				throw new ArgumentNullException("pronunciation");
			}

			// As with baggage, the audio stream is wrapped so the resource cannot be released
			// while the caller is still reading it.
			return KeepAliveStream.Wrap(Core.GetPronunciationStream(pronunciation), this);
		}

		/// <summary>
		/// Gets the rich text for the "about this resource" tag.
		/// </summary>
		/// <returns>The rich text for the "About this resource" tag.</returns>
		public IEnumerable<RichTextElement> GetAboutRichText()
		{
			using (new KeepAliveScope(this))
			using (var sAbout = Core.GetAboutStream())
			{
				// A missing about.xml is logged and gives an empty result rather than an
				// exception. The core returns null in this case instead of throwing.
				if (sAbout == null)
				{
					Log.Error("Pronunciations resource '{0}' doesn't have an 'About' stream.", ResourceId);
					return Enumerable.Empty<RichTextElement>();
				}

				using (var readerAbout = new StreamReader(sAbout))
				{
					// The whole stream is read into a string before parsing, so the result no
					// longer depends on the stream, which is disposed when this method returns.
					return DigitalLibraryRichText.Serializer.ReadRichTextFromXml(readerAbout.ReadToEnd());
				}
			}
		}
	}
}
