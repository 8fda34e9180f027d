/*
 * Builds auto-publish settings for a sermon by layering its existing settings over the user's
 * preferences and then over the user's own id and name. Settings are returned only when these
 * layers supply both an author id and a non-empty author name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvinix.SermonWriterApi.Client.Dtos;
using Lorvinix.SermonWriterApi.Client.Sync.Dtos;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	public static class SermonMetadataUtility
	{
		public static AutoPublishInfoDto GetAutoPublishInfo(SermonInfoDto sermonInfo, Int32? preferenceAuthorId, String preferenceAuthorName, Boolean? preferenceActive, Int32? userId, String userName)
		{
			AutoPublishInfoDto autoPublish = sermonInfo.AutoPublish;
			// Id and name fall back independently. An existing id of 5 with no stored name takes
			// preferenceAuthorName, or userName if that is null. An empty stored name stops the
			// chain and fails the check below.
			Int32? authorId = (autoPublish?.AuthorId) ?? preferenceAuthorId ?? userId;
			String authorName = (autoPublish?.AuthorName) ?? preferenceAuthorName ?? userName;
			if(authorId != null && !String.IsNullOrEmpty(authorName))
			{
				AutoPublishInfoDto autoPublishInfo = new AutoPublishInfoDto();
				// The date falls back to the earliest occasion on or after today, and then to the
				// default date.
				autoPublishInfo.Date = autoPublish?.Date ?? (GetNextOccasionDateTime(sermonInfo.Occasions) ?? SermonDocument.GetDefaultAutoPublishDate());
				autoPublishInfo.Active = autoPublish?.Active ?? preferenceActive ?? true;
				autoPublishInfo.AuthorId = authorId;
				autoPublishInfo.AuthorName = authorName;
				return autoPublishInfo;
			}
			return null;
		}

		private static DateTime? GetNextOccasionDateTime(IReadOnlyCollection<OccasionInfoDto> occasions)
		{
			if(occasions == null || !occasions.Any())
			{
				return null;
			}

			// Today has no time part, so any occasion dated earlier today still qualifies.
			DateTime date = DateTime.Today;
			OccasionInfoDto occasion = occasions
				.Where(x => x.Date >= date)
				.OrderBy(x => x.Date)
				.FirstOrDefault();
			return occasion?.Date;
		}
	}
}
