using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The metadata a resource carries about itself (023's resources read it from their files); the
	/// library catalog record is made from it by <see cref="ResourceMetadataUtility.ToLibraryCatalogSubmitRecordInfo"/>.
	/// </summary>
	public interface IResourceMetadata
	{
		string ResourceId { get; }
		ReadOnlyCollection<string> AlternateResourceIds { get; }
		string Version { get; }
		LanguageName MetadataLanguage { get; }
		ReadOnlyCollection<string> Titles { get; }
		ReadOnlyCollection<string> AbbreviatedTitles { get; }
		ReadOnlyCollection<string> Authors { get; }
		string ResourceType { get; }
		string Category { get; }
		string PublicationDate { get; }
		string ElectronicPublicationDate { get; }
		string SeriesTitle { get; }
		ReadOnlyCollection<string> Subjects { get; }
		ReadOnlyCollection<LanguageName> Languages { get; }
		ReadOnlyCollection<string> Publishers { get; }
		ReadOnlyCollection<string> Traits { get; }
		ReadOnlyCollection<RichTextElement> Description { get; }
		string Copyright { get; }
		ReadOnlyCollection<RichTextElement> ExtendedCopyright { get; }
		Uri CoverImageUri { get; }
		KeyValuePair<string, string> PrimaryIsbnWithTypePair { get; }
		IDictionary<string, string> CitationFields { get; }
		ReadOnlyCollection<IResourceMilestoneIndexMetadata> MilestoneIndexes { get; }
		ReadOnlyCollection<KeyValuePair<string, string>> AlternateIsbnWithTypePairs { get; }
		IEnumerable<IResourceDisplayPartMetadata> ResourceDisplayParts { get; }
	}

	/// <summary>
	/// Metadata of one milestone index of a resource.
	/// </summary>
	public interface IResourceMilestoneIndexMetadata
	{
		ResourceMilestoneKind Kind { get; }
		string DataTypeName { get; }
		LanguageName HeadwordLanguage { get; }
		int Priority { get; }
		ReadOnlyCollection<string> Supersets { get; }
	}

	/// <summary>
	/// Metadata of an optional part of a resource's text that the user can show or hide.
	/// </summary>
	public interface IResourceDisplayPartMetadata
	{
		string Name { get; }
		string Title { get; }
		bool IsEnabledDefault { get; }
		int IndexDefault { get; }
	}
}
