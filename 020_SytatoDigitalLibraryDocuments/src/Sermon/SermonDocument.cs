using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using JetBrains.Annotations;
using Lorvinix.SermonWriterApi.Client.Dtos;
using System;
using System.Diagnostics.Contracts;
using System.Threading;
using System.Threading.Tasks;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	/// <summary>
	/// Sermon Document class
	/// </summary>
	[ObjectiveCVisible]
	public sealed class SermonDocument : Document
	{
		/// <summary>
		/// Document Kind description and <see cref="DocumentKind"/> object.
		/// </summary>
		public static readonly DocumentKind DocumentKind = new StandardDocumentKind(
			"Sermon",
			dm => new SermonManager(dm),
			new DocumentKindFeatureAvailabilitySettings("FEATURE:SERMON-DOCUMENT", true, true),
			supportsPublication: false,
			supportsCollaboration: true)
		{
			SupportsSearchResultPreviews = true,
		};

		/// <summary> Returns the next Sunday -- the default value of Preach By day </summary>
		public static DateTime GetDefaultAutoPublishDate()
		{
			// Today is the local date relabeled as UTC, not converted.
			DateTime today = DateTimeUtility.SpecifyUtc(DateTime.Today);
			// DayOfWeek is 0 for Sunday, so a Sunday yields the following Sunday, seven days
			// later, never today; a Wednesday (3) adds 4 days.
			return today.AddDays(7 - (int)today.DayOfWeek);
		}

		/// <summary>
		/// Sermon document constructor
		/// </summary>
		/// <param name="info"><see cref="DocumentInfo"/> details of the document.</param>
		public SermonDocument(DocumentInfo info)
			: base(info)
		{
			Manager = (SermonManager) info.DocumentManager.GetDocumentKindManager(DocumentKind);
			// Content starts as null until it is loaded or set.
			m_lazySermonContent = new NonLazySermonContent(null);
		}

		/// <summary> The manager for accessing this document's Document Kind manager.</summary>
		public SermonManager Manager { get; }

		/// <summary>
		/// Get the Document content.
		/// </summary>
		[NotNull]
		public SermonContentDto GetContent()
		{
			VerifyNotDisposed();
			// The content holder's result may be null, despite the NotNull annotation on this
			// method.
			return m_lazySermonContent.GetContent(CancellationToken.None);
		}

		/// <summary>
		/// Sets the <see cref="DocumentInfo.Title"/> and content of the document.
		/// </summary>
		/// <param name="content">The content of the document.</param>
		/// <param name="suppressSetModified">Whether or not to call SetModified() on the document.</param>
		public void SetContent([CanBeNull] SermonContentDto content, bool suppressSetModified = false)
		{
			VerifyNotDisposed();
			// Content is replaced wholesale; the given object is held as is, not copied.
			m_lazySermonContent = new NonLazySermonContent(content);
			if (!suppressSetModified)
				SetModified();
		}

		/// <summary> Creates a <see cref="SermonDocumentDto"/> object from this document.</summary>
		/// <param name="services"> Services to populate generated fields. If null, generated fields are left empty.</param>
		public SermonDocumentDto ToDto(SermonDocumentFieldServices services)
		{
			var sermonDocumentDto = new SermonDocumentDto
			{
				Title = Title,
				Content = GetContent(),
			};
			// Without services the generated fields are left as the content holds them.
			if (services != null)
				SermonDtoUtility.UpdateGeneratedFields(sermonDocumentDto, services);
			return sermonDocumentDto;
		}

		/// <summary> Gets the localized string for the specified audience. </summary>
		/// <param name="audience">Target audience ID.</param>
		/// <returns> Localized string. If not found, returns the ID passed in. </returns>
		[NotNull]
		public static string GetAudienceText([CanBeNull] string audience)
		{
			// Missing keys fall back to the raw id; a null audience looks up "SermonAudience_" and
			// then returns null.
			return OurResources.ResourceManager.GetString("SermonAudience_" + audience) ?? audience; // usage of string literal is ok
		}

		/// <inheritdoc/>
		protected override void LoadCore(IWorkState state)
		{
			var dto = Manager.LoadDocumentDto(Info.DocumentId, Title);
			// The cleared copy is the baseline passed to the save call, so it must be taken before
			// the user edits the document.
			m_initiallyLoadedContent = SermonDtoUtility.CloneAndClearGeneratedFields(dto); // Keep an internal copy as the live document will be edited by the user
			Title = dto.Title;
			// Loading passes true for suppressSetModified, so the document is not marked modified
			// right after load.
			SetContent(dto.Content, suppressSetModified: true);
		}

		/// <inheritdoc/>
		protected override void SaveCore()
		{
			// Null services keep the generated fields out of the saved copy.
			var livingCopyOfDto = ToDto(null);
			Manager.SaveDocumentDto(Info.DocumentId, livingCopyOfDto, m_initiallyLoadedContent);
			// The baseline is refreshed only after the save call returns, so a throwing save keeps
			// the old baseline.
			m_initiallyLoadedContent = SermonDtoUtility.CloneAndClearGeneratedFields(livingCopyOfDto); // Copy is changed because the server applies defaults and generates things
		}

		private ILazySermonContent m_lazySermonContent;
		private SermonDocumentDto m_initiallyLoadedContent;

		private sealed class NonLazySermonContent : ILazySermonContent
		{
			[CanBeNull]
			public SermonContentDto GetContent(CancellationToken cancellationToken)
			{
				// The task is always already completed, so this never blocks, and the token is
				// ignored.
				return m_task.GetAwaiter().GetResult();
			}

			public NonLazySermonContent(SermonContentDto content)
			{
				m_task = Task.FromResult(content);
			}

			private readonly Task<SermonContentDto> m_task;
		}
	}
}
