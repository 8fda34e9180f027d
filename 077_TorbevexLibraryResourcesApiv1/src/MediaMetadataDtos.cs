using System.CodeDom.Compiler;
using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Media metadata Dto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class MediaMetadataDto
		: ServiceDto<MediaMetadataDto>
	{
		/// <summary>
		/// Media id.
		/// </summary>
		/// <remarks>Equals the indexed baggage path.</remarks>
		public string MediaId { get; set; }

		/// <summary>
		/// Width.
		/// </summary>
		/// <remarks>Returned if SizeFields = true.</remarks>
		public int? Width { get; set; }

		/// <summary>
		/// Height.
		/// </summary>
		/// <remarks>Returned if SizeFields = true.</remarks>
		public int? Height { get; set; }

		/// <summary>
		/// Duration.
		/// </summary>
		/// <remarks>Returned if DurationField = true.</remarks>
		public double? Duration { get; set; }

		/// <summary>
		/// Thumbnail.
		/// </summary>
		public BaggageDto Thumbnail { get; set; }

		/// <summary>
		/// Alternate formats.
		/// </summary>
		public IReadOnlyList<BaggageDto> AlternateFormats { get; set; }

		/// <summary>
		/// Title (if RichXmlFields = false).
		/// </summary>
		/// <remarks>Returned if TitleField = true.</remarks>
		public string Title { get; set; }

		/// <summary>
		/// Rich title XML (if RichXmlFields = true).
		/// </summary>
		/// <remarks>Returned if TitleField = true.</remarks>
		public string RichTitleXml { get; set; }

		/// <summary>
		/// Description (if RichXmlFields = false).
		/// </summary>
		/// <remarks>Returned if DescriptionField = true.</remarks>
		public string Description { get; set; }

		/// <summary>
		/// Rich description XML (if RichXmlFields = true).
		/// </summary>
		/// <remarks>Returned if DescriptionField = true.</remarks>
		public string RichDescriptionXml { get; set; }

		/// <summary>
		/// Copyright (if RichXmlFields = false).
		/// </summary>
		/// <remarks>Returned if CopyrightField = true.</remarks>
		public string Copyright { get; set; }

		/// <summary>
		/// Rich copyright XML (if RichXmlFields = true).
		/// </summary>
		/// <remarks>Returned if CopyrightField = true.</remarks>
		public string RichCopyrightXml { get; set; }

		/// <summary>
		/// Credits (if RichXmlFields = false).
		/// </summary>
		/// <remarks>Returned if CreditsField = true.</remarks>
		public string Credits { get; set; }

		/// <summary>
		/// Rich creditsXML (if RichXmlFields = true).
		/// </summary>
		/// <remarks>Returned if CreditsField = true.</remarks>
		public string RichCreditsXml { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(MediaMetadataDto other)
		{
			return other != null &&
				MediaId == other.MediaId &&
				Width == other.Width &&
				Height == other.Height &&
				Duration == other.Duration &&
				ServiceDataUtility.AreEquivalentDtos(Thumbnail, other.Thumbnail) &&
				ServiceDataUtility.AreEquivalentFieldValues(AlternateFormats, other.AlternateFormats) &&
				Title == other.Title &&
				RichTitleXml == other.RichTitleXml &&
				Description == other.Description &&
				RichDescriptionXml == other.RichDescriptionXml &&
				Copyright == other.Copyright &&
				RichCopyrightXml == other.RichCopyrightXml &&
				Credits == other.Credits &&
				RichCreditsXml == other.RichCreditsXml;
		}
	}

	/// <summary>
	/// Media metadata settings Dto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class MediaMetadataSettingsDto
		: ServiceDto<MediaMetadataSettingsDto>
	{
		/// <summary>
		/// Whether to return width and height.
		/// </summary>
		public bool? SizeFields { get; set; }

		/// <summary>
		/// Whether to return duration.
		/// </summary>
		public bool? DurationField { get; set; }

		/// <summary>
		/// Settings for the thumbnail.
		/// </summary>
		/// <remarks>Ignored if ThumbnailField is false.</remarks>
		public BaggageSettingsDto ThumbnailSettings { get; set; }

		/// <summary>
		/// Whether to return the thumbnail.
		/// </summary>
		public bool? ThumbnailField { get; set; }

		/// <summary>
		/// Settings for the alternate formats.
		/// </summary>
		/// <remarks>Ignored if AlternateFormatsField is false.</remarks>
		public BaggageSettingsDto AlternateFormatsSettings { get; set; }

		/// <summary>
		/// Whether to return alternate formats.
		/// </summary>
		public bool? AlternateFormatsField { get; set; }

		/// <summary>
		/// Language for the metadata text.
		/// </summary>
		public string Language { get; set; }

		/// <summary>
		/// Whether to return rich XML fields (title, description, copyright, credits).
		/// </summary>
		/// <remarks>The default is to return basic text.</remarks>
		public bool? RichXmlFields { get; set; }

		/// <summary>
		/// Whether to return the title.
		/// </summary>
		public bool? TitleField { get; set; }

		/// <summary>
		/// Whether to return the description.
		/// </summary>
		public bool? DescriptionField { get; set; }

		/// <summary>
		/// Whether to return the copyright.
		/// </summary>
		public bool? CopyrightField { get; set; }

		/// <summary>
		/// Whether to return the credits.
		/// </summary>
		public bool? CreditsField { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(MediaMetadataSettingsDto other)
		{
			return other != null &&
				SizeFields == other.SizeFields &&
				DurationField == other.DurationField &&
				ServiceDataUtility.AreEquivalentDtos(ThumbnailSettings, other.ThumbnailSettings) &&
				ThumbnailField == other.ThumbnailField &&
				ServiceDataUtility.AreEquivalentDtos(AlternateFormatsSettings, other.AlternateFormatsSettings) &&
				AlternateFormatsField == other.AlternateFormatsField &&
				Language == other.Language &&
				RichXmlFields == other.RichXmlFields &&
				TitleField == other.TitleField &&
				DescriptionField == other.DescriptionField &&
				CopyrightField == other.CopyrightField &&
				CreditsField == other.CreditsField;
		}
	}
}
