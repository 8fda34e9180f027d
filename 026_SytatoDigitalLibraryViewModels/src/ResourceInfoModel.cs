using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.ViewModels
{
	/// <summary>
	/// Represents an entry in the Library Catalog.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ResourceInfoModel : DataModel
	{
		/// <summary>
		/// Returns a help string describing the editions defined in <see cref="BookEdition"/>.
		/// </summary>
		public static string EditionHelp
		{
			get { return GetHelpStringForEditions(BookEdition.Library, BookEdition.Missionary, BookEdition.Bible); }
		}

		/// <summary>
		/// Sections are separated by a blank line. The flag starts true so that no separator comes
		/// before the first edition; for example, three editions give text1, two line breaks,
		/// text2, two line breaks, text3.
		/// </summary>
		private static string GetHelpStringForEditions(params BookEdition[] editions)
		{
			var sb = new System.Text.StringBuilder();
			bool bNeedsSeparator = true;
			foreach (BookEdition edition in editions)
			{
				if (!bNeedsSeparator)
				{
					sb.AppendLine();
					sb.AppendLine();
				}
				// The resource key is built from the enum name, so renaming a BookEdition member
				// requires a matching resource string.
				sb.Append(OurResources.ResourceManager.GetString("CatalogInfoViewEditionHelp_" + edition));
				bNeedsSeparator = false;
			}
			return sb.ToString();
		}

		/// <summary>
		/// Defines the <see cref="LastUpdated"/> property.
		/// </summary>
		public static readonly string LastUpdatedProperty =
				ExpressionUtility.GetPropertyName<ResourceInfoModel, DateTimeOffset?>(m => m.LastUpdated);

		/// <summary>
		/// Defines the <see cref="Edition"/> property.
		/// </summary>
		public static readonly string EditionProperty =
				ExpressionUtility.GetPropertyName<ResourceInfoModel, BookEdition>(m => m.Edition);

		/// <summary>
		/// Defines the <see cref="IsCollapsed"/> property.
		/// </summary>
		public static readonly string IsCollapsedProperty =
	   			ExpressionUtility.GetPropertyName<ResourceInfoModel, bool>(m => m.IsCollapsed);

		/// <summary>
		/// Defines the <see cref="IsSendToKindleVisible"/> property.
		/// </summary>
		public static readonly string IsSendToKindleVisibleProperty =
				ExpressionUtility.GetPropertyName<ResourceInfoModel, bool>(x => x.IsSendToKindleVisible);

		/// <summary>
		/// Defines the <see cref="IsSendingResourceToKindle"/> property.
		/// </summary>
		public static readonly string IsSendingResourceToKindleProperty =
				ExpressionUtility.GetPropertyName<ResourceInfoModel, bool>(x => x.IsSendingResourceToKindle);

		/// <summary>
		/// Defines the <see cref="HasSentResourceToKindle"/> property.
		/// </summary>
		public static readonly string HasSentResourceToKindleProperty =
				ExpressionUtility.GetPropertyName<ResourceInfoModel, bool>(x => x.HasSentResourceToKindle);

		/// <summary>
		/// Defines the <see cref="CanSendToKindle"/> property.
		/// </summary>
		public static readonly string CanSendToKindleProperty =
				ExpressionUtility.GetPropertyName<ResourceInfoModel, bool>(x => x.CanSendToKindle);

		/// <summary>
		/// Defines the <see cref="BoundKindleAccount"/> property.
		/// </summary>
		public static readonly string BoundKindleAccountProperty =
				ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(x => x.BoundKindleAccount);

		/// <summary>
		/// Defines the <see cref="SendToKindleErrorMessage"/> property.
		/// </summary>
		public static readonly string SendToKindleErrorMessageProperty =
				ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(x => x.SendToKindleErrorMessage);

		/// <summary>
		/// Defines the <see cref="IsAbleToRetrySendingToKindle"/> property.
		/// </summary>
		public static readonly string IsAbleToRetrySendingToKindleProperty =
				ExpressionUtility.GetPropertyName<ResourceInfoModel, bool>(x => x.IsAbleToRetrySendingToKindle);

		/// <summary>
		/// Defines the <see cref="LastSendToKindleDate"/> property.
		/// </summary>
		public static readonly string LastSendToKindleDateProperty =
				ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(x => x.LastSendToKindleDate);

		/// <summary>
		/// Defines the <see cref="TypeWithLanguage"/> property.
		/// </summary>
		public static readonly string TypeWithLanguageProperty =
				ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(m => m.TypeWithLanguage);

		/// <summary>
		/// Defines the <see cref="ResourceId"/> property.
		/// </summary>
		public static readonly string ResourceIdProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(m => m.ResourceId);

		/// <summary>
		/// Defines the <see cref="Type"/> property.
		/// </summary>
		public static readonly string TypeProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(m => m.Type);

		/// <summary>
		/// Defines the <see cref="Title"/> property.
		/// </summary>
		public static readonly string TitleProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(m => m.Title);

		/// <summary>
		/// Defines the <see cref="AbbreviatedTitle"/> property.
		/// </summary>
		public static readonly string AbbreviatedTitleProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(m => m.AbbreviatedTitle);

		/// <summary>
		/// Defines the <see cref="AlternativeTitle"/> property.
		/// </summary>
		public static readonly string AlternativeTitleProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(m => m.AlternativeTitle);

		/// <summary>
		/// Defines the <see cref="Authors"/> property.
		/// </summary>
		public static readonly string AuthorsProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(m => m.Authors);

		/// <summary>
		/// Defines the <see cref="CommunityRating"/> property.
		/// </summary>
		public static readonly string CommunityRatingProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, double?>(m => m.CommunityRating);

		/// <summary>
		/// Defines the <see cref="UserRating"/> property.
		/// </summary>
		public static readonly string UserRatingProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, double?>(m => m.UserRating);

		/// <summary>
		/// Defines the <see cref="Image"/> property.
		/// </summary>
		public static readonly string ImageProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, BitmapSource>(m => m.Image);

		/// <summary>
		/// Defines the <see cref="SmallImage"/> property.
		/// </summary>
		public static readonly string SmallImageProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, BitmapSource>(m => m.SmallImage);

		/// <summary>
		/// Defines the <see cref="Description"/> property.
		/// </summary>
		public static readonly string DescriptionProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, IEnumerable<RichTextElement>>(m => m.Description);

		/// <summary>
		/// Defines the <see cref="UserTags"/> property.
		/// </summary>
		public static readonly string UserTagsProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, IList<string>>(m => m.UserTags);

		/// <summary>
		/// Defines the <see cref="PublicationDate"/> property.
		/// </summary>
		public static readonly string PublicationDateProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(m => m.PublicationDate);

		/// <summary>
		/// Defines the <see cref="ElectronicPublicationDate"/> property.
		/// </summary>
		public static readonly string ElectronicPublicationDateProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(m => m.ElectronicPublicationDate);

		/// <summary>
		/// Defines the <see cref="Series"/> property.
		/// </summary>
		public static readonly string SeriesProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(m => m.Series);

		/// <summary>
		/// Defines the <see cref="Languages"/> property.
		/// </summary>
		public static readonly string LanguagesProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, IList<LanguageName>>(m => m.Languages);

		/// <summary>
		/// Defines the <see cref="MobileDevices"/> property.
		/// </summary>
		public static readonly string MobileDevicesProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, IList<MobileDeviceViewModel>>(m => m.MobileDevices);

		/// <summary>
		/// Defines the <see cref="MobileDevicesText"/> property.
		/// </summary>
		public static readonly string MobileDevicesTextProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(m => m.MobileDevicesText);

		/// <summary>
		/// Defines the <see cref="Publishers"/> property.
		/// </summary>
		public static readonly string PublishersProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, IList<string>>(m => m.Publishers);

		/// <summary>
		/// Defines the <see cref="Subjects"/> property.
		/// </summary>
		public static readonly string SubjectsProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, IList<string>>(m => m.Subjects);

		/// <summary>
		/// Defines the <see cref="Version"/> property.
		/// </summary>
		public static readonly string VersionProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(m => m.Version);

		/// <summary>
		/// Defines the <see cref="CitationFields"/> property.
		/// </summary>
		public static readonly string CitationFieldsProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, ReadOnlyDictionary<string, string>>(m => m.CitationFields);

		/// <summary>
		/// Defines the <see cref="PurchaseDate"/> property.
		/// </summary>
		public static readonly string PurchaseDateProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, DateTime?>(m => m.PurchaseDate);

		/// <summary>
		/// Defines the <see cref="CommunityRatingCount"/> property.
		/// </summary>
		public static readonly string CommunityRatingCountProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, long?>(m => m.CommunityRatingCount);

		/// <summary>
		/// Defines the <see cref="CommunityTags"/> property.
		/// </summary>
		public static readonly string CommunityTagsProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, IList<CommunityTag>>(m => m.CommunityTags);

		/// <summary>
		/// Defines the <see cref="RatingsDescriptionText"/> property.
		/// </summary>
		public static readonly string RatingsDescriptionTextProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, string>(m => m.RatingsDescriptionText);

		/// <summary>
		/// Defines the <see cref="HasAssociatedAudioResources"/> property.
		/// </summary>
		public static readonly string HasAssociatedAudioResourcesProperty =
			ExpressionUtility.GetPropertyName<ResourceInfoModel, bool>(m => m.HasAssociatedAudioResources);

		/// <summary>
		/// This is the full field set that every detail getter depends on. A new getter that reads
		/// a ResourceInfo field needs that field added here, or it will read a value that was never
		/// loaded.
		/// </summary>
		private static readonly ResourceFieldSet s_setFields = new ResourceFieldSet(
			ResourceField.ResourceId,
			ResourceField.Title,
			ResourceField.AbbreviatedTitle,
			ResourceField.AlternativeTitles,
			ResourceField.Authors,
			ResourceField.Type,
			ResourceField.CommunityRating,
			ResourceField.CommunityRatingCount,
			ResourceField.UserRating,
			ResourceField.Image,
			ResourceField.SourceText,
			ResourceField.UserTags,
			ResourceField.PublicationDate,
			ResourceField.ElectronicPublicationDate,
			ResourceField.Series,
			ResourceField.Languages,
			ResourceField.Publishers,
			ResourceField.PurchaseDate,
			ResourceField.LastUpdated,
			ResourceField.Subjects,
			ResourceField.Version,
			ResourceField.CitationFields,
			ResourceField.DownloadUrl,
			ResourceField.Record_Id,
			ResourceField.Traits,
			ResourceField.CommunityTags);

		/// <summary>
		/// This separator joins multi-valued fields; for example, two authors "A" and "B" are shown
		/// as "A; B".
		/// </summary>
		private const string c_strFieldSeparator = "; ";

		private readonly LibraryCatalog m_catalog;
		private readonly DeviceResourceManager m_deviceResourceManager;
		private readonly SendToKindleManager m_sendToKindleManager;

		private readonly int? m_nRank;
		private ResourceInfo m_info;
		private ReadOnlyCollection<MobileDeviceViewModel> m_devices;
		private string m_lastSendToKindleDate;
		private BitmapSource m_image;
		private BitmapSource m_smallImage;
		private string m_devicesText;
		private string m_boundKindleAccount;
		private string m_sendToKindleErrorMessage;
		private string m_currentTaskId;
		private bool m_bIsCollapsed;
		private bool m_bHasFields;
		private bool m_showCommunityTags;
		private bool m_showCommunityRating;
		private bool m_canSendToKindle;
		private bool m_isSendingResourceToKindle;
		private bool m_isSendToKindleVisible;
		private bool m_hasSentResourceToKindle;
		private bool m_isWorkingOnline;
		private string m_typeWithLanguage;

		/// <summary>
		/// Constructs a <see cref="ResourceInfoModel"/> for a given <see cref="ResourceInfo"/> without a search rank
		/// (as the catalog views do: no send-to-Kindle manager, community tags and ratings shown, working online).
		/// </summary>
		public ResourceInfoModel(LibraryCatalog catalog, DeviceResourceManager deviceResourceManager, ResourceInfo info)
			: this(catalog, deviceResourceManager, info, null)
		{ }

		/// <summary>
		/// Constructs a <see cref="ResourceInfoModel"/> for a given <see cref="ResourceInfo"/> with its search rank
		/// (as the catalog views do: no send-to-Kindle manager, community tags and ratings shown, working online).
		/// </summary>
		public ResourceInfoModel(LibraryCatalog catalog, DeviceResourceManager deviceResourceManager, ResourceInfo info, int? nRank)
			: this(catalog, deviceResourceManager, null, info, nRank, true, true, true)
		{ }

		/// <summary>
		/// Constructs a <see cref="ResourceInfoModel"/> for a given <see cref="ResourceInfo"/>.
		/// </summary>
		/// <param name="catalog">The <see cref="LibraryCatalog"/> that manages the resource.</param>
		/// <param name="deviceResourceManager">The <see cref="DeviceResourceManager"/>, used to determine mobile
		/// device status.</param>
		/// <param name="info">The <see cref="ResourceInfo"/> to wrap.</param>
		/// <param name="isWorking">Whether or not the app is offline or not to control Resource-related web-based operations</param>
		public ResourceInfoModel(LibraryCatalog catalog, DeviceResourceManager deviceResourceManager, SendToKindleManager sendToKindleManager, ResourceInfo info, bool isWorking)
			: this(catalog, deviceResourceManager, sendToKindleManager, info, null, true, true, isWorking)
		{ }

		/// <summary>
		/// Constructs a <see cref="ResourceInfoModel"/> for a given <see cref="ResourceInfo"/>.
		/// </summary>
		/// <param name="catalog">The <see cref="LibraryCatalog"/> that manages the resource.</param>
		/// <param name="deviceResourceManager">The <see cref="DeviceResourceManager"/>, used to determine mobile
		/// device status.</param>
		/// <param name="info">The <see cref="ResourceInfo"/> to wrap.</param>
		/// <param name="nRank">The search index rank of the resource.</param>
		/// <param name="showCommunityTags">Whether or not to show community tags.</param>
		/// <param name="showCommunityRatings">Whether or not to show community ratings.</param>
		/// <param name="isWorkingOnline">Whether or not the app is offline or not to control Resource-related web-based operations</param>
		public ResourceInfoModel(LibraryCatalog catalog, DeviceResourceManager deviceResourceManager, SendToKindleManager sendToKindleManager, ResourceInfo info, int? nRank, bool showCommunityTags, bool showCommunityRatings, bool isWorkingOnline)
		{
			if (catalog == null)
				throw new ArgumentNullException("catalog");
			if (deviceResourceManager == null)
				throw new ArgumentNullException("deviceResourceManager");

			m_catalog = catalog;
			m_deviceResourceManager = deviceResourceManager;
			m_info = info;
			m_nRank = nRank;
			m_devices = null;
			m_showCommunityTags = showCommunityTags;
			m_showCommunityRating = showCommunityRatings;
			m_bHasFields = false;
			m_sendToKindleManager = sendToKindleManager;
			m_isWorkingOnline = isWorkingOnline;
		}

		/// <summary>
		/// Gets the record ID of the resource.
		/// </summary>
		public long RecordId { get { return m_info.RecordId; } }

		/// <summary>
		/// Gets the search rank of the resource, or <see langword="null"/> if none was supplied.
		/// </summary>
		public int? Rank { get { return m_nRank; } }

		#region ResourceInfo

		#region DataModel fields, always valid

		/// <summary>
		/// Gets the resource ID of the resource.
		/// </summary>
		/// <seealso cref="ResourceInfo.ResourceId"/>
		public string ResourceId
		{
			// These getters return null until details are loaded, so bindings show nothing until
			// RefreshRecordDetails or activation has run.
			get { return HasDetails() ? m_info.ResourceId : null; }
		}

		/// <summary>
		/// Gets the document type (e.g. book, audio) of the resource.
		/// </summary>
		/// <seealso cref="ResourceInfo.Type"/>
		public string Type
		{
			get { return HasDetails() ? m_info.Type : null; }
		}

		#endregion

		#region User-editable fields

		/// <summary>
		/// Gets or sets the title of the resource.  Setting this will update both this object and the underlying
		/// <see cref="LibraryCatalog"/>.
		/// </summary>
		/// <seealso cref="ResourceInfo.Title"/>
		public string Title
		{
			get { return HasDetails() ? m_info.Title : null; }
			set
			{
				// The catalog is updated even when details are not loaded. The local refresh
				// happens only when details exist; otherwise the next activation picks up the new
				// value.
				m_catalog.SetResourceUserTitle(m_info, value);
				if (HasDetails())
					RefreshRecordDetails();
			}
		}

		/// <summary>
		/// Gets or sets the abbreviated title of the resource.  Setting this will update both this object and the underlying
		/// <see cref="LibraryCatalog"/>.
		/// </summary>
		/// <seealso cref="ResourceInfo.AbbreviatedTitle"/>
		public string AbbreviatedTitle
		{
			get { return HasDetails() ? m_info.AbbreviatedTitle : null; }
			set
			{
				m_catalog.SetResourceUserAbbreviatedTitle(m_info, value);
				if (HasDetails())
					RefreshRecordDetails();
			}
		}

		/// <summary>
		/// Gets the alternative title of the resource.
		/// </summary>
		/// <seealso cref="ResourceInfo.AlternativeTitles"/>
		public string AlternativeTitle
		{
			get { return HasDetails() ? JoinFields(m_info.AlternativeTitles) : null; }
		}

		/// <summary>
		/// Gets the author field of the resource, joined with a semicolon and space if there are multiple authors.
		/// </summary>
		/// <seealso cref="ResourceInfo.Authors"/>
		public string Authors
		{
			get { return HasDetails() ? JoinFields(m_info.Authors) : null; }
		}

		/// <summary>
		/// Gets the community rating of the resource.
		/// </summary>
		/// <seealso cref="ResourceInfo.CommunityRating"/>
		public double? CommunityRating
		{
			// Hiding community ratings makes both the rating and its count null, whatever the
			// record holds.
			get { return HasDetails() && this.m_showCommunityRating ? m_info.CommunityRating : null; }
		}

		/// <summary>
		/// Gets the community rating count of the resource.
		/// </summary>
		/// <seealso cref="ResourceInfo.CommunityRatingCount"/>
		public long? CommunityRatingCount
		{
			get { return HasDetails() && this.m_showCommunityRating ? m_info.CommunityRatingCount : null; }
		}

		/// <summary>
		/// Gets or sets the user's rating of the resource.
		/// </summary>
		/// <seealso cref="ResourceInfo.UserRating"/>
		public double? UserRating
		{
			get { return HasDetails() ? m_info.UserRating : null; }
			set
			{
				m_catalog.SetUserRating(m_info, value);
				if (HasDetails())
					RefreshRecordDetails();
			}
		}

		/// <summary>
		/// Returns a text string that combines this instance's <see cref="UserRating"/> and <see cref="CommunityRating"/>
		/// into a string suitable for accessibility tools.
		/// </summary>
		/// <remarks>
		/// This string controls the information that the narrator uses. This need not have the same format as is displayed in
		/// the user interface.
		/// </remarks>
		public string RatingsDescriptionText
		{
			get
			{
				if (HasDetails())
				{
					// When there is no user rating and community ratings are hidden, the result is
					// an empty string, not null.
					string resultText = "";
					if (m_info.UserRating.HasValue)
					{
						resultText += Culture.Current.Format(OurResources.MyRatingLabelFormat, m_info.UserRating);
						resultText += "\n";
					}
					if (m_showCommunityRating)
					{
						// The community part is added whenever it is enabled, even if the rating
						// or count is null; formatting of null values is left to Culture.Format.
						resultText += Culture.Current.Format(OurResources.CommunityRatingLabelFormat, m_info.CommunityRating, m_info.CommunityRatingCount);
					}
					return resultText;
				}
				else
					return null;
			}
		}
		/// <summary>
		/// Gets the format bitmap image of the resource.
		/// </summary>
		/// <see cref="ResourceInfo.Image"/>
		public BitmapSource Image
		{
			get
			{
				if (!HasDetails())
					return null;

				// The decoded image is cached until ClearRecordDetails. A record with no image
				// uses the default cover.
				if (m_image == null)
				{
					m_image = BitmapSourceUtility.CreateFromByteArray(m_info.Image ?? DigitalLibraryImages.DefaultCover);
				}
				return m_image;
			}
		}

		/// <summary>
		/// Gets a small version (48x48) of <see cref="Image"/>.
		/// </summary>
		public BitmapSource SmallImage
		{
			get
			{
				if (!HasDetails())
					return null;

				if (m_smallImage == null)
				{
					// The stream is read-only and disposed after decoding. The arguments 0 and 48
					// are passed to CreateFromStream, which gives the 48x48 size the summary
					// describes.
					using (var stream = new System.IO.MemoryStream(m_info.Image ?? DigitalLibraryImages.DefaultCover, false))
						m_smallImage = BitmapSourceUtility.CreateFromStream(stream, 0, 48);
				}
				return m_smallImage;
			}
		}

		/// <summary>
		/// Gets the source text (description) of the resource.
		/// </summary>
		/// <seealso cref="ResourceInfo.Description"/>
		public IEnumerable<RichTextElement> Description
		{
			get { return HasDetails() ? m_info.Description : null; }
		}

		/// <summary>
		/// Gets or sets the user's tags for this resource.  Setting this will update both this object and the underlying
		/// <see cref="LibraryCatalog"/>.
		/// </summary>
		/// <seealso cref="ResourceInfo.UserTags"/>
		public IList<string> UserTags
		{
			get { return HasDetails() ? m_info.UserTags : null; }
			set
			{
				m_catalog.SetUserTags(m_info, value);
				if (HasDetails())
					RefreshRecordDetails();
			}
		}

		/// <summary>
		/// Gets the date the resource was published in print.
		/// </summary>
		/// <seealso cref="ResourceInfo.PublicationDate"/>
		public string PublicationDate
		{
			get { return HasDetails() ? m_info.PublicationDate : null; }
		}

		/// <summary>
		/// Gets the date the resource was published in electronic form.
		/// </summary>
		/// <seealso cref="ResourceInfo.ElectronicPublicationDate"/>
		public string ElectronicPublicationDate
		{
			get { return HasDetails() ? m_info.ElectronicPublicationDate : null; }
		}

		/// <summary>
		/// Gets or sets the series to which the resource belongs.  Setting this will update both this object and the underlying
		/// <see cref="LibraryCatalog"/>.
		/// </summary>
		/// <seealso cref="ResourceInfo.Series"/>
		public string Series
		{
			get
			{
				if (!HasDetails())
					return null;
				// A series set by the user takes precedence; an empty user series falls back to
				// the publisher's series.
				return StringUtility.IsNullOrEmpty(m_info.UserSeries) ? m_info.Series : m_info.UserSeries;
			}
			set
			{
				m_catalog.SetUserSeries(m_info, value);
				if (HasDetails())
					RefreshRecordDetails();
			}
		}

		/// <summary>
		/// Gets the languages of the resource.
		/// </summary>
		/// <seealso cref="ResourceInfo.Languages"/>
		public IList<LanguageName> Languages
		{
			get { return HasDetails() ? m_info.Languages : null; }
		}

		/// <summary>
		/// Gets the mobile device which this resource has downloaded on.
		/// </summary>
		public IList<MobileDeviceViewModel> MobileDevices
		{
			// These fields are null until the first refresh and are cleared again on deactivation.
			// HasDetails does not guard them.
			get { return m_devices; }
		}

		/// <summary>
		/// Gets the text containing device names.
		/// </summary>
		public string MobileDevicesText
		{
			get { return m_devicesText; }
		}

		/// <summary>
		/// Gets the publishers of the resource.
		/// </summary>
		/// <seealso cref="ResourceInfo.Publishers"/>
		public IList<string> Publishers
		{
			get { return HasDetails() ? m_info.Publishers : null; }
		}

		/// <summary>
		/// Gets the subjects of the resource.
		/// </summary>
		/// <seealso cref="ResourceInfo.Subjects"/>
		public IList<string> Subjects
		{
			get { return HasDetails() ? m_info.Subjects : null; }
		}

		/// <summary>
		/// Gets the version of the resource.
		/// </summary>
		/// <seealso cref="ResourceInfo.Version"/>
		public string Version
		{
			get { return HasDetails() ? m_info.Version : null; }
		}

		/// <summary>
		/// Gets a dictionary of well-known citation field values indexed by citation format field name.
		/// </summary>
		/// <seealso cref="ResourceInfo.CitationFields"/>
		public ReadOnlyDictionary<string, string> CitationFields
		{
			get { return HasDetails() ? m_info.CitationFields : null; }
		}

		/// <summary>
		/// Gets the purchase date of the resource.
		/// </summary>
		/// <seealso cref="ResourceInfo.PurchaseDate"/>
		public DateTime? PurchaseDate
		{
			get { return HasDetails() ? m_info.PurchaseDate : null; }
		}

		/// <summary>
		/// Gets the community tags of the resource.
		/// </summary>
		/// <seealso cref="ResourceInfo.CommunityTags"/>
		public IList<CommunityTag> CommunityTags
		{
			get { return HasDetails() && this.m_showCommunityTags ? m_info.CommunityTags : null; }
		}

		/// <summary>
		/// Returns the time at which the resource was last updated by the publisher.
		/// </summary>
		/// <see cref="ResourceInfo.LastUpdated"/>
		public DateTimeOffset? LastUpdated
		{
			get { return HasDetails() ? m_info.LastUpdated : null; }
		}

		#endregion

		/// <summary>
		/// Gets a value indicating the edition of the resource from traits.
		/// </summary>
		public BookEdition Edition
		{
			get
			{
				// When details are missing, the edition is reported as Library, not as unknown.
				return (HasDetails()) ?
					ResourceInfoUtility.GetEditionFromTraits(m_info) : BookEdition.Library;
			}
		}

		#endregion

		/// <summary>
		/// Gets or sets a value indicating whether the entry is collapsed.
		/// </summary>
		public bool IsCollapsed
		{
			get
			{
				// Reading IsCollapsed requires the owning dispatcher thread.
				VerifyAccess();
				return m_bIsCollapsed;
			}
			set { SetPropertyField(IsCollapsedProperty, value, ref m_bIsCollapsed); }
		}

		/// <summary>
		/// Starts sending the resource to the Kindle service.
		/// </summary>
		public void SendResourceToKindle()
		{
			// Without details, ResourceId would not be loaded, so the request is made only when
			// details exist and the app is online.
			if (HasDetails() && m_isWorkingOnline)
				m_sendToKindleManager.CreateTask(m_info.ResourceId, OnSendToKindleTaskCreated, OnSendToKindleFailure);
		}

		/// <summary>
		/// Retrieves the e-mail address of the bound Kindle account.
		/// </summary>
		public void UpdateBoundKindleAccount()
		{
			if (m_sendToKindleManager != null && m_isWorkingOnline)
				m_sendToKindleManager.RetrieveKindleAccountEmail(OnKindleEmailRetreived, OnSendToKindleFailure);
		}

		/// <summary>
		/// Called when the Kindle account e-mail address has been retrieved.
		/// </summary>
		public void OnKindleEmailRetreived(string email)
		{
			if (!StringUtility.IsNullOrEmpty(email))
			{
				BoundKindleAccount = email;

				// A send that started before the account was known is polled once the account
				// arrives, using the task id stored when the task was created or the Sending state
				// was reported.
				if (IsSendingResourceToKindle && m_isWorkingOnline)
					m_sendToKindleManager.PollTask(m_currentTaskId, OnSendToKindleTaskCompleted, OnSendToKindleFailure);
			}
			else
			{
				ResetSendToKindleStatesIfNecessary();
				SendToKindleErrorMessage = OurResources.SendToKindleInvalidEmail;

			}

			// The button becomes visible after any account lookup result, including an invalid
			// one, so the error message can be shown.
			IsSendToKindleVisible = true;

		}

		/// <summary>
		/// Called when a task for sending the resource to Kindle has been created.
		/// </summary>
		public void OnSendToKindleTaskCreated(string taskId)
		{
			// The previous state is cleared first, so a leftover error or "sent" flag does not
			// show together with the new sending state.
			ResetSendToKindleStatesIfNecessary();
			if (taskId != null)
			{
				m_currentTaskId = taskId;
				IsSendingResourceToKindle = true;
				// Without a known account, the account lookup runs first and its callback starts
				// polling. In that case, polling uses m_currentTaskId, which this method sets
				// above.
				if (StringUtility.IsNullOrEmpty(BoundKindleAccount))
					UpdateBoundKindleAccount();
				else if (m_isWorkingOnline)
					m_sendToKindleManager.PollTask(taskId, OnSendToKindleTaskCompleted, OnSendToKindleFailure);
			}
		}

		/// <summary>
		/// Called when the task for sending the resource to Kindle has finished.
		/// </summary>
		public void OnSendToKindleTaskCompleted(bool didCompleteSuccesfully)
		{
			if (didCompleteSuccesfully)
			{
				// The shown date is the local time at which completion was observed.
				LastSendToKindleDate = Culture.Current.Format(OurResources.SendToKindleLastSentLabel, DateTime.Now);
				HasSentResourceToKindle = true;
			}
			else
			{
				SendToKindleErrorMessage = OurResources.SendToKindleSendFailureLabel;
			}

			IsSendingResourceToKindle = false;
		}

		/// <summary>
		/// Called when the most recent Kindle task for the resource has been retrieved.
		/// </summary>
		public void OnSendToKindleResourceInfoRetrieved(SendToKindleState state, DateTime? lastSendDate, string taskId)
		{
			// Resetting first leaves the flag for the reported state as the only one set. An
			// unrecognised state leaves everything cleared.
			ResetSendToKindleStatesIfNecessary();
			switch (state)
			{
				case SendToKindleState.ResponseError:
					SendToKindleErrorMessage = OurResources.SendToKindleResponseError;
					break;

				case SendToKindleState.SendError:
					SendToKindleErrorMessage = OurResources.SendToKindleSendFailureLabel;
					UpdateBoundKindleAccount();
					break;

				case SendToKindleState.Sending:
					m_currentTaskId = taskId;
					IsSendingResourceToKindle = true;
					UpdateBoundKindleAccount();
					break;

				case SendToKindleState.CanSend:
					CanSendToKindle = true;
					UpdateBoundKindleAccount();
					break;

				case SendToKindleState.Sent:
					// A Sent state is assumed to carry a date; a null lastSendDate would throw
					// here.
					LastSendToKindleDate = Culture.Current.Format(OurResources.SendToKindleLastSentLabel, lastSendDate.Value);
					HasSentResourceToKindle = true;
					UpdateBoundKindleAccount();
					break;
			}
		}

		/// <summary>
		/// Called when a request to the Kindle service has failed.
		/// </summary>
		public void OnSendToKindleFailure()
		{
			ResetSendToKindleStatesIfNecessary();
			SendToKindleErrorMessage = OurResources.SendToKindleResponseError;
		}

		/// <summary>
		/// Retrieves the most recent Kindle task for the specified resource.
		/// </summary>
		public void UpdateSendToKindleResourceInfo(string resourceId)
		{
			if (m_sendToKindleManager != null && m_isWorkingOnline)
				m_sendToKindleManager.RetrieveMostRecentTaskForResource(resourceId, OnSendToKindleResourceInfoRetrieved, OnSendToKindleFailure);
		}

		private void ResetSendToKindleStatesIfNecessary()
		{
			// Each property is written only when it would change, so no extra property change
			// notifications are raised.
			if (CanSendToKindle) CanSendToKindle = false;
			if (HasSentResourceToKindle) HasSentResourceToKindle = false;
			if (IsSendingResourceToKindle) IsSendingResourceToKindle = false;
			if (SendToKindleErrorMessage != null) SendToKindleErrorMessage = null;
		}

		/// <summary>
		/// Gets a value indicating whether the "Send to Kindle" button should be visible.
		/// </summary>
		public bool IsSendToKindleVisible
		{
			get { return m_isSendToKindleVisible; }
			set { SetPropertyField(IsSendToKindleVisibleProperty, value, ref m_isSendToKindleVisible); }
		}

		/// <summary>
		/// Gets a value indicating whether the resource is currently being sent to the Kindle service.
		/// </summary>
		public bool IsSendingResourceToKindle
		{
			get { return m_isSendingResourceToKindle; }
			set { SetPropertyField(IsSendingResourceToKindleProperty, value, ref m_isSendingResourceToKindle); }
		}

		/// <summary>
		/// Gets a value indicating whether the resource has ever sent to the Kindle service.
		/// </summary>
		public bool HasSentResourceToKindle
		{
			get { return m_hasSentResourceToKindle; }
			set { SetPropertyField(HasSentResourceToKindleProperty, value, ref m_hasSentResourceToKindle); }
		}

		/// <summary>
		/// Gets a value indicating whether the resource can be sent to the Kindle service.
		/// </summary>
		public bool CanSendToKindle
		{
			get { return m_canSendToKindle; }
			set { SetPropertyField(CanSendToKindleProperty, value, ref m_canSendToKindle); }
		}

		/// <summary>
		/// Gets the bound Kindle account.
		/// </summary>
		public string BoundKindleAccount
		{
			get { return m_boundKindleAccount; }
			set { SetPropertyField(BoundKindleAccountProperty, value, ref m_boundKindleAccount); }
		}

		/// <summary>
		/// Gets SentToKindle server error messages.
		/// </summary>
		public string SendToKindleErrorMessage
		{
			get { return m_sendToKindleErrorMessage; }
			set
			{
				SetPropertyField(SendToKindleErrorMessageProperty, value, ref m_sendToKindleErrorMessage);
				// Retry availability depends on the error message, so it is raised along with it.
				// A change to BoundKindleAccount does not raise it.
				RaisePropertyChanged(IsAbleToRetrySendingToKindleProperty);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the resource can be retried to be sent to the Kindle service.
		/// </summary>
		public bool IsAbleToRetrySendingToKindle
		{
			get
			{
				// Retry is offered only for the send-failure message and only while an account is
				// known; response errors and invalid-email errors do not allow a retry.
				return !StringUtility.IsNullOrEmpty(m_boundKindleAccount) && m_sendToKindleErrorMessage == OurResources.SendToKindleSendFailureLabel;
			}
		}

		/// <summary>
		/// Gets the last date the resource was sent to Kindle.
		/// </summary>
		public string LastSendToKindleDate
		{
			get { return m_lastSendToKindleDate; }
			set { SetPropertyField(LastSendToKindleDateProperty, value, ref m_lastSendToKindleDate); }
		}

		/// <summary>
		/// Gets a value indicating whether the resource has associated audio resource files.
		/// </summary>
		public bool HasAssociatedAudioResources
		{
			// Each read queries the catalog again, and the value is refreshed only when details
			// change.
			get { return HasDetails() && LibraryCatalogUtility.GetAssociatedAudioResources(m_catalog, ResourceId).Count > 0; }
		}

		/// <summary>
		/// Gets the resource type with the language text (unless the language is neutral).
		/// </summary>
		public string TypeWithLanguage
		{
			get { return m_typeWithLanguage; }
			private set { SetPropertyField(TypeWithLanguageProperty, value, ref m_typeWithLanguage); }
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			return Title;
		}

		#region Private helpers and lazy-loading

		/// <summary>
		/// Populates the resource details for this object if they haven't been populated already.
		/// </summary>
		public void RefreshIfNeeded()
		{
			if (!HasDetails())
				RefreshRecordDetails();
		}

		/// <inheritdoc/>
		/// <remarks>If this object does not yet have the resource details, this method retrieves them from the
		/// library catalog and subscribes to events from the library catalog and the device resource manager.</remarks>
		protected override void OnActivated()
		{
			// Details are loaded only on the first activation after creation or deactivation, so
			// events are subscribed once per active period; OnDeactivated unsubscribes under the
			// same HasDetails test, which keeps the handlers balanced as long as details are only
			// cleared there.
			if (!HasDetails())
			{
				RefreshRecordDetails();
				// The send-to-Kindle state is requested only here, so it is fetched again each
				// time the entry becomes active. The request is skipped when the manager is null
				// or the app is offline.
				UpdateSendToKindleResourceInfo(m_info.ResourceId);

				m_catalog.RecordsModified += LibraryCatalog_Modified;
				m_deviceResourceManager.ResourceDownloadStateChanged += ResourceDownloadState_Modified;
			}
		}

		/// <inheritdoc/>
		/// <remarks>If this object has the resource details, this method unsubscribes from events and clears
		/// the retrieved record details.</remarks>
		protected override void OnDeactivated()
		{
			// Unsubscribing only when details are present mirrors the subscription in OnActivated.
			// Details that were loaded through RefreshIfNeeded without activation are also cleared
			// here, even though no handlers were added for them.
			if (HasDetails())
			{
				m_catalog.RecordsModified -= LibraryCatalog_Modified;
				m_deviceResourceManager.ResourceDownloadStateChanged -= ResourceDownloadState_Modified;
				// Clearing drops the cached images and device list, so the next activation
				// rebuilds them from the catalog.
				ClearRecordDetails();
			}
		}

		private void LibraryCatalog_Modified(object sender, LibraryCatalogRecordsModifiedEventArgs e)
		{
			// Catalog events may be raised off the UI thread, so the work is marshalled to the
			// dispatcher before it touches bindable state.
			DispatcherUtility.BeginInvoke(Dispatcher, () =>
			{
				// The entry may have been deactivated between the event and the dispatched
				// callback. The check stops a deactivated entry from reloading its details.
				if (!IsActive)
					return;
				if (e.RecordIds.Contains(m_info.RecordId))
					RefreshRecordDetails();
			});
		}

		private void ResourceDownloadState_Modified(object sender, GenericEventArgs<ReadOnlyCollection<string>> e)
		{
			DispatcherUtility.BeginInvoke(Dispatcher, () =>
			{
				if (!IsActive)
					return;

				// ResourceId is null when details are not loaded. The IsActive check above means
				// details are normally present at this point.
				if (e.Value.Any(str => str == ResourceId))
					RefreshMobileDownloadDetails();
			});
		}

		/// <summary>
		/// Returns whether this object has the values of all the fields which can be set by calls to
		/// <see cref="LibraryCatalog.GetResourceInfo(ResourceInfo,ResourceFieldSet)"/>.
		/// </summary>
		/// <returns>Whether this object has the values of all the fields which can be set by calls to
		/// <see cref="LibraryCatalog.GetResourceInfo(ResourceInfo,ResourceFieldSet)"/>.</returns>
		private bool HasDetails()
		{
			return m_bHasFields;
		}

		/// <summary>
		/// Populates the resource details in this object from the library catalog.
		/// </summary>
		private void RefreshRecordDetails()
		{
			// Asking for s_setFields replaces m_info with a record that has every field the
			// getters read. After this, HasDetails can return true.
			m_info = m_catalog.GetResourceInfo(m_info, s_setFields);
			m_bHasFields = true;
			// TypeWithLanguage is stored rather than computed, so it must be refreshed after
			// m_info changes and before RaiseDetailsChanged reports it.
			RefreshTypeWithLanguage();

			// This call also raises the change notification for all details, so the catalog
			// refresh needs no separate one.
			RefreshMobileDownloadDetails();
		}

		private void RefreshMobileDownloadDetails()
		{
			// This reads ResourceId, which is null until m_bHasFields is set. RefreshRecordDetails
			// therefore sets the flag before calling here.
			m_devices = DeviceResourceManagerUtility.GetDevicesForResource(m_deviceResourceManager, ResourceId);
			m_devicesText = DeviceResourceManagerUtility.CreateDevicesText(m_devices);
			RaiseDetailsChanged();
		}

		private void RefreshTypeWithLanguage()
		{
			TypeWithLanguage = Type != null
					? LibraryCatalog.GetResourceTypeWithLanguageDisplayName(Type,
							!Languages.IsNullOrEmpty() ? Languages[0] : LanguageName.Neutral)
					: null;
		}

		/// <summary>
		/// Clears resource detail entries in this object.
		/// </summary>
		private void ClearRecordDetails()
		{
			// Fetching with ResourceFieldSet.None keeps the record identity, which RecordId and
			// later refreshes rely on, while the detail fields are released.
			m_info = m_catalog.GetResourceInfo(m_info, ResourceFieldSet.None);
			m_bHasFields = false;

			m_devices = null;
			m_devicesText = null;

			m_image = null;
			m_smallImage = null;

			// Bindings re-read every getter, and each now returns null because HasDetails is
			// false.
			RaiseDetailsChanged();
		}

		private void RaiseDetailsChanged()
		{
			// Every detail property is raised together because a refresh can change any of them.
			// IsCollapsed and the send-to-Kindle state properties other than IsSendToKindleVisible
			// are not included, since they have their own setters.
			RaisePropertyChanged(
				ResourceIdProperty,
				TypeProperty,
				TitleProperty,
				AbbreviatedTitleProperty,
				AlternativeTitleProperty,
				AuthorsProperty,
				CommunityRatingProperty,
				UserRatingProperty,
				ImageProperty,
				SmallImageProperty,
				DescriptionProperty,
				UserTagsProperty,
				PublicationDateProperty,
				ElectronicPublicationDateProperty,
				SeriesProperty,
				LanguagesProperty,
				PublishersProperty,
				PurchaseDateProperty,
				LastUpdatedProperty,
				EditionProperty,
				SubjectsProperty,
				VersionProperty,
				CitationFieldsProperty,
				MobileDevicesProperty,
				MobileDevicesTextProperty,
				CommunityRatingCountProperty,
				CommunityTagsProperty,
				RatingsDescriptionTextProperty,
				HasAssociatedAudioResourcesProperty,
				IsSendToKindleVisibleProperty,
				TypeWithLanguageProperty);
		}

		private static string JoinFields(IEnumerable<string> collstrFields)
		{
			return StringUtility.Join(collstrFields, c_strFieldSeparator);
		}

		#endregion
	}
}
