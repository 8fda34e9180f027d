/*
 * Stores guided-learning plan templates in a local database and moves each template's entries onto
 * the plans that use it. GetMissingTemplateInfos finds live plans whose template row or entry rows
 * are absent, grouped by template token and version. AddTemplateAndMoveEntriesToPlans writes a
 * template, or rewrites the entries of one already stored, and copies those entries to each listed
 * plan inside one transaction. The thumbnail methods list templates that have a remote image URL
 * but no saved location, and then record where an image was stored. The static helpers that run
 * SQL take the caller's connector, so their statements join whatever transaction that caller
 * began.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Torbevex.GuidedLearningApi.v1;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Threading;
using Lorvinix.Sync.V3;

namespace Sytato.DigitalLibrary.GuidedLearning;

public sealed partial class GuidedLearningManager : IGuidedLearningManager, IDisposable
{
	private sealed partial class GuidedLearningDatabase : IDisposable
	{
		/// <summary>
		/// Returns one MissingTemplateInfo per template token and version, holding the external ids
		/// of every plan that needs that template.
		/// </summary>
		public ReadOnlyCollection<MissingTemplateInfo> GetMissingTemplateInfos(IWorkState state)
		{
			using IConnector connector = CreateConnector();
			// The query skips deleted plans and plans in the DownloadError sync state. It keeps a
			// plan when the left join finds no PlanTemplate row with its token and version, or
			// when no Entry row has that plan's Id as its PlanId.
			using var connection = connector.OpenConnection();
			using IDataReader reader = connector.ExecuteReader("\r\n\t\t\t\t\tselect p.ExternalId, p.TemplateToken, p.TemplateVersion\r\n\t\t\t\t\tfrom Plan p\r\n\t\t\t\t\tleft outer join PlanTemplate pt\r\n\t\t\t\t\ton pt.Token = p.TemplateToken and\r\n\t\t\t\t\t\tpt.Version = p.TemplateVersion\r\n\t\t\t\t\twhere\r\n\t\t\t\t\t\tnot p.IsDeleted and\r\n\t\t\t\t\t\tp.SyncState != @DownloadError and\r\n\t\t\t\t\t\t(\r\n\t\t\t\t\t\t\tpt.Id is null or\r\n\t\t\t\t\t\t\tp.Id not in\r\n\t\t\t\t\t\t\t(\r\n\t\t\t\t\t\t\t\tselect distinct e.PlanId\r\n\t\t\t\t\t\t\t\tfrom Entry e\r\n\t\t\t\t\t\t\t\twhere e.PlanId is not null\r\n\t\t\t\t\t\t\t)\r\n\t\t\t\t\t\t);\r\n\t\t\t\t\t", "DownloadError", SyncItemState.DownloadError);
			// Grouping uses the anonymous Token/Version object as the key, and anonymous types
			// compare by value. For example, plans "P1" and "P2" on token "t" and version "2"
			// produce one info with token "t", version "2" and plan ids ["P1", "P2"].
			return EnumerableUtility.ToReadOnlyCollection(from info in reader.ReadToEnd(state, (IDataRecord record) => new
				{
					PlanExternalId = record.GetString(0),
					Template = new
					{
						Token = record.GetString(1),
						Version = record.GetString(2)
					}
				})
				group info by info.Template into templateGroup
				select new MissingTemplateInfo(templateGroup.Key.Token, templateGroup.Key.Version, templateGroup.Select(x => x.PlanExternalId).ToReadOnlyCollection()));
		}

		/// <summary>
		/// Lists templates that have a ThumbnailImageUrl but no ThumbnailImageLocation. These are
		/// the rows that UpdateTemplateThumbnailImage later fills in.
		/// </summary>
		public ReadOnlyCollection<MissingTemplateThumbnailInfo> GetMissingTemplateThumbnailInfos(IWorkState state)
		{
			using IConnector connector = CreateConnector();
			using var connection = connector.OpenConnection();
			using IDataReader reader = connector.ExecuteReader("\r\n\t\t\t\t\tselect Token, Version, ThumbnailImageUrl\r\n\t\t\t\t\tfrom PlanTemplate\r\n\t\t\t\t\twhere\r\n\t\t\t\t\t\tThumbnailImageUrl is not null and\r\n\t\t\t\t\t\tThumbnailImageLocation is null;\r\n\t\t\t\t\t");
			return reader.ReadToEnd(state, delegate(IDataRecord record)
			{
				// The three values come back in the order of the select: token, version, then URL.
				record.GetValues(out string token, out string version, out string thumbnailImageUri);
				// The Uri constructor throws on a string it can't parse as an absolute URI, which
				// ends the whole read.
				return new MissingTemplateThumbnailInfo(token, version, new Uri(thumbnailImageUri));
			});
		}

		/// <summary>
		/// Records the saved image location and banner flag on the template row matching both token
		/// and version. If no row matches, the update changes nothing and still commits.
		/// </summary>
		public void UpdateTemplateThumbnailImage(string token, string version, string location, bool isBanner)
		{
			using IConnector connector = CreateConnector();
			using var connection = connector.OpenConnection();
			using var dataTransaction = connector.BeginTransaction();
			connector.ExecuteNonQuery("\r\n\t\t\t\t\t\tupdate PlanTemplate\r\n\t\t\t\t\t\tset ThumbnailImageLocation = @ThumbnailImageLocation, ThumbnailImageIsBanner = @ThumbnailImageIsBanner\r\n\t\t\t\t\t\twhere\r\n\t\t\t\t\t\t\tToken = @Token and\r\n\t\t\t\t\t\t\tVersion = @Version;\r\n\t\t\t\t\t\t", "ThumbnailImageLocation", location, "ThumbnailImageIsBanner", isBanner, "Token", token, "Version", version);
			connector.CommitTransaction();
		}

		/// <summary>
		/// Ensures the template is stored, then gives each listed plan its own copy of the
		/// template's entries, all in one transaction. Every failure path returns before
		/// CommitTransaction, so nothing from this call is committed.
		/// </summary>
		public void AddTemplateAndMoveEntriesToPlans(GuidedLearningTemplateDto template, ReadOnlyCollection<string> planExternalIds)
		{
			using IConnector connector = CreateConnector();
			using var connection = connector.OpenConnection();
			using var dataTransaction = connector.BeginTransaction();
			long? planTemplateId;
			// A template already stored under this token and version keeps its row; only its
			// entries are replaced by the incoming ones.
			if (GetPlanTemplateId(connector, template.Token, template.Version) is long existingPlanTemplateId)
			{
				DeletePlanTemplateEntries(connector, existingPlanTemplateId);
				// If any entry fails to insert, the method returns before CommitTransaction, so
				// the earlier delete is not committed either.
				if (!TryInsertTemplateEntries(connector, existingPlanTemplateId, template.Entries.ToReadOnlyCollection()))
				{
					return;
				}
				planTemplateId = existingPlanTemplateId;
			}
			else
			{
				// AddTemplate returns null when the template fails validation or an insert step
				// fails. That skips both the copy loop and the commit.
				planTemplateId = AddTemplate(connector, template, DateTimeOffset.Now);
			}
			if (planTemplateId != null)
			{
				foreach (string planExternalId in planExternalIds)
				{
					// An external id with no matching plan Id is skipped, and the other plans are
					// still handled.
					long? planId = GetPlanValue<long?>(connector, planExternalId, "Id");
					if (planId.HasValue)
					{
						CopyTemplateEntriesForPlan(connector, planTemplateId.Value, planId.Value);
					}
				}
				// After the copies are made, the template's own Entry rows are removed, so each
				// entry remains only in the per-plan copies. Every path that reaches the commit
				// ends with this delete.
				DeletePlanTemplateEntries(connector, planTemplateId.Value);
				connector.CommitTransaction();
			}
		}

		/// <summary>
		/// Maps each template token to the set of versions used by plans that are not deleted and
		/// not in the DownloadError state.
		/// </summary>
		private static ReadOnlyDictionary<string, HashSet<string>> GetTemplateVersionsByTokenForStartedPlans(IConnector conn)
		{
			Dictionary<string, HashSet<string>> versionsByToken = new Dictionary<string, HashSet<string>>();
			using IDataReader dataReader = conn.ExecuteReader("\r\n\t\t\t\t\tselect TemplateToken, TemplateVersion\r\n\t\t\t\t\tfrom Plan\r\n\t\t\t\t\twhere not IsDeleted and SyncState != @DownloadError;\r\n\t\t\t\t\t", "DownloadError", SyncItemState.DownloadError);
			while (dataReader.Read())
			{
				dataReader.GetValues(out string token, out string version);
				// The HashSet collapses duplicates, so ten plans on token "t" version "1" give
				// {"t": {"1"}}.
				versionsByToken.GetOrAddValue(token).Add(version);
			}
			return versionsByToken.AsReadOnly();
		}

		/// <summary>
		/// Validates the template, inserts its PlanTemplate row, and then inserts the rows that
		/// hang off it. Returns the new row id, or null after logging the reason. Some steps return
		/// null after rows have already been inserted, and the caller then does not commit.
		/// </summary>
		private static long? AddTemplate(IConnector conn, GuidedLearningTemplateDto template, DateTimeOffset modifiedDate)
		{
			// A language must be present and must parse through LanguageName.TryCreate.
			if (string.IsNullOrEmpty(template.Language) || !LanguageName.TryCreate(template.Language).HasValue)
			{
				LogAddTemplateError(template, "Missing language.");
				return null;
			}
			// The description is stored twice: once as the raw rich text, and once as plain text
			// folded by StringFolder.Index for searching. A description that fails to load as rich
			// text rejects the whole template.
			string foldedDescription = null;
			if (template.Description is string description)
			{
				ReadOnlyCollection<RichTextElement> richText = TryLoadRichText(description);
				if (richText == null)
				{
					LogAddTemplateError(template, "Can't load description rich text: '{0}'", description);
					return null;
				}
				string plainText = RichTextToPlainText.Convert(richText);
				foldedDescription = StringFolder.Index.Fold(plainText);
			}
			// Only the first session division is read here. Its screen-index count becomes the
			// default number of sessions, so 30 screen indexes give DefaultSessionsCount 30. All
			// divisions are still saved as JSON in the insert.
			GuidedLearningTemplateSessionDivisionDto sessionDivision = template.SessionDivisions.FirstOrDefault();
			if (sessionDivision == null)
			{
				LogAddTemplateError(template, "Missing session divisions.");
				return null;
			}
			int defaultSessionsCount = sessionDivision.ScreenIndexes.Count;
			List<DataTypeReference> bibleReferences = new List<DataTypeReference>();
			List<DataTypeReference> stringReferences = new List<DataTypeReference>();
			List<string> extraReferences = new List<string>();
			// Each reference goes to one of three groups: Bible references, string references, or
			// extra references when TryLoadReference gives neither type. Extra references are kept
			// as their raw strings and stored as JSON, or null when there are none.
			foreach (string reference in template.References.EmptyIfNull())
			{
				DataTypeReference loadedReference = DataTypeUtility.TryLoadReference(reference);
				if (loadedReference is BibleReference)
				{
					bibleReferences.Add(loadedReference);
				}
				else if (loadedReference is StringReference)
				{
					stringReferences.Add(loadedReference);
				}
				else
				{
					Log.Info("Couldn't load template reference '{0}'. Saving for later.", reference);
					extraReferences.Add(reference);
				}
			}
			// These three stay null when the template has no session recurrence.
			string recurrenceKind = null;
			int? recurrenceSkip = null;
			string recurrenceDaysJson = null;
			if (template.SessionRecurrence is { } sessionRecurrence)
			{
				recurrenceKind = sessionRecurrence.Kind?.ToString();
				if (recurrenceKind == null)
				{
					LogAddTemplateError(template, "Missing session recurrence kind.");
					return null;
				}
				switch (recurrenceKind)
				{
				// A "daily" recurrence must carry a Daily object, and only its Skip value is
				// stored.
				case "daily":
					if (sessionRecurrence.Daily == null)
					{
						LogAddTemplateError(template, "Missing session recurrence Daily.");
						return null;
					}
					recurrenceSkip = sessionRecurrence.Daily.Skip;
					break;
				// A "weekly" recurrence needs both a Weekly object and a non-empty Days list. The
				// days are stored as JSON next to Skip.
				case "weekly":
					if (sessionRecurrence.Weekly == null)
					{
						LogAddTemplateError(template, "Missing session recurrence Weekly.");
						return null;
					}
					recurrenceSkip = sessionRecurrence.Weekly.Skip;
					if (sessionRecurrence.Weekly.Days.IsNullOrEmpty())
					{
						LogAddTemplateError(template, "Missing session recurrence weekly days.");
						return null;
					}
					recurrenceDaysJson = sessionRecurrence.Weekly.Days.ToJson();
					break;
				// Any other kind string rejects the template.
				default:
					LogAddTemplateError(template, "Unsupported GuidedLearningTemplateSessionRecurrenceKind: '{0}'", recurrenceKind);
					return null;
				}
			}
			// The insert and last_insert_rowid run in one command, so the scalar is the new
			// PlanTemplate Id that the rows inserted below refer to.
			long planTemplateId = conn.ExecuteScalar<long>("\r\n\t\t\t\t\tinsert into PlanTemplate (Token, Version, ModifiedDate, ResourceId, ThumbnailImageUrl, Language, Title, FoldedTitle, DescriptionRichText, FoldedDescription, Kind, Level, DefaultSessionsCount, AverageSessionMinutes, DefaultSessionRecurrenceKind, DefaultSessionRecurrenceSkip, DefaultSessionRecurrenceDaysJson, SessionDivisionsJson, IsRecommended, ExtraReferences)\r\n\t\t\t\t\tvalues (@Token, @Version, @ModifiedDate, @ResourceId, @ThumbnailImageUrl, @Language, @Title, @FoldedTitle, @DescriptionRichText, @FoldedDescription, @Kind, @Level, @DefaultSessionsCount, @AverageSessionMinutes, @DefaultSessionRecurrenceKind, @DefaultSessionRecurrenceSkip, @DefaultSessionRecurrenceDaysJson, @SessionDivisionsJson, @IsRecommended, @ExtraReferences);\r\n\t\t\t\t\tselect last_insert_rowid();\r\n\t\t\t\t\t", "Token", template.Token, "Version", template.Version, "ModifiedDate", modifiedDate.ToIso8601(), "ResourceId", template.ResourceId, "ThumbnailImageUrl", template.ThumbnailImageUrl, "Language", template.Language, "Title", template.Title, "FoldedTitle", StringFolder.Index.Fold(template.Title), "DescriptionRichText", template.Description, "FoldedDescription", foldedDescription, "Kind", template.Kind, "Level", template.Level, "DefaultSessionsCount", defaultSessionsCount, "AverageSessionMinutes", template.AverageSessionMinutes, "DefaultSessionRecurrenceKind", recurrenceKind, "DefaultSessionRecurrenceSkip", recurrenceSkip, "DefaultSessionRecurrenceDaysJson", recurrenceDaysJson, "SessionDivisionsJson", template.SessionDivisions.ToJson(), "IsRecommended", template.IsRecommended, "ExtraReferences", extraReferences.IsNullOrEmpty() ? null : extraReferences.ToJson());
			foreach (string resourceId in template.AssociatedResourceIds.EmptyIfNull())
			{
				InsertAssociatedResourceId(conn, planTemplateId, resourceId);
			}
			foreach (string author in template.Authors.EmptyIfNull())
			{
				// Authors are shared rows found by name. Each listed author gets one
				// PlanTemplateAuthor link row for this template.
				long authorId = GetOrAddAuthorId(conn, author);
				InsertPlanTemplateAuthor(conn, planTemplateId, authorId);
			}
			// The entries are inserted here. The caller then copies them to each plan and deletes
			// these template-level rows.
			if (!TryInsertTemplateEntries(conn, planTemplateId, template.Entries.ToReadOnlyCollection()))
			{
				LogAddTemplateError(template, "Couldn't insert entries.");
				return null;
			}
			foreach (DataTypeReference bibleReference in bibleReferences)
			{
				long bibleReferenceId = GetOrAddBibleReferenceId(conn, bibleReference);
				InsertPlanTemplateBibleReference(conn, planTemplateId, bibleReferenceId);
			}
			foreach (DataTypeReference stringReference in stringReferences)
			{
				long stringReferenceId = GetOrAddStringReferenceId(conn, stringReference);
				InsertPlanTemplateStringReference(conn, planTemplateId, stringReferenceId);
			}
			// The first unsupported requirement makes the method return null. No error is logged
			// here; TryInsertPlanTemplateRequirement does not log either.
			foreach (GuidedLearningTemplateRequirementDto requirement in template.Requirements.EmptyIfNull())
			{
				if (!TryInsertPlanTemplateRequirement(conn, planTemplateId, requirement))
				{
					return null;
				}
			}
			return planTemplateId;
		}

		/// <summary>
		/// Inserts one Requirement row. Returns false, with nothing inserted, when the kind is
		/// missing or not in s_supportedRequirementKinds.
		/// </summary>
		private static bool TryInsertPlanTemplateRequirement(IConnector conn, long planTemplateId, GuidedLearningTemplateRequirementDto requirement)
		{
			if (!requirement.Kind.HasValue || !s_supportedRequirementKinds.Contains(requirement.Kind.Value))
			{
				return false;
			}
			string title = null;
			string commandUrl = null;
			string language = null;
			string referenceSupersetsJson = null;
			string resourceId = null;
			GuidedLearningTemplateRequirementKind? kind = requirement.Kind;
			// Only the columns for the requirement's kind are filled, and the rest stay null.
			// Command fills title and URL, Reference fills title, language and supersets JSON, and
			// Resource fills title and resource id.
			if (kind == GuidedLearningTemplateRequirementKind.Command)
			{
				GuidedLearningTemplateRequirementCommandDto command = requirement.Command;
				title = command.Title;
				commandUrl = command.Value;
			}
			else if (kind == GuidedLearningTemplateRequirementKind.Reference)
			{
				GuidedLearningTemplateRequirementReferenceDto reference = requirement.Reference;
				title = reference.Title;
				language = reference.Language;
				referenceSupersetsJson = reference.ReferenceSupersets?.ToJson();
			}
			else if (kind == GuidedLearningTemplateRequirementKind.Resource)
			{
				GuidedLearningTemplateRequirementResourceDto resource = requirement.Resource;
				title = resource.Title;
				resourceId = resource.ResourceId;
			}
			conn.ExecuteNonQuery("\r\n\t\t\t\t\tinsert into Requirement (PlanTemplateId, Kind, Title, CommandUrl, Language, ReferenceSupersetsJson, ResourceId)\r\n\t\t\t\t\tvalues (@PlanTemplateId, @Kind, @Title, @CommandUrl, @Language, @ReferenceSupersetsJson, @ResourceId);\r\n\t\t\t\t\t", "PlanTemplateId", planTemplateId, "Kind", kind, "Title", title, "CommandUrl", commandUrl, "Language", language, "ReferenceSupersetsJson", referenceSupersetsJson, "ResourceId", resourceId);
			return true;
		}

		/// <summary>
		/// Deletes the template's thumbnail file, if one was recorded, and then every database row
		/// tied to the template.
		/// </summary>
		private static void RemoveTemplate(IConnector conn, long planTemplateId)
		{
			string thumbnailImageLocation = conn.ExecuteScalar<string>("\r\n\t\t\t\t\tselect ThumbnailImageLocation\r\n\t\t\t\t\tfrom PlanTemplate\r\n\t\t\t\t\twhere Id = @PlanTemplateId;\r\n\t\t\t\t\t", "PlanTemplateId", planTemplateId);
			// The location is read before the rows are deleted, because it is only known from the
			// PlanTemplate row.
			if (thumbnailImageLocation != null)
			{
				FileUtility.TryDelete(thumbnailImageLocation);
			}
			// Rows that refer to the template are deleted first, and the PlanTemplate row itself
			// last.
			conn.ExecuteNonQuery("\r\n\t\t\t\t\tdelete from Entry where PlanTemplateId = @PlanTemplateId;\r\n\t\t\t\t\tdelete from PlanTemplateAuthor where PlanTemplateId = @PlanTemplateId;\r\n\t\t\t\t\tdelete from PlanTemplateBibleReference where PlanTemplateId = @PlanTemplateId;\r\n\t\t\t\t\tdelete from PlanTemplateStringReference where PlanTemplateId = @PlanTemplateId;\r\n\t\t\t\t\tdelete from AssociatedResourceId where PlanTemplateId = @PlanTemplateId;\r\n\t\t\t\t\tdelete from Requirement where PlanTemplateId = @PlanTemplateId;\r\n\t\t\t\t\tdelete from PlanTemplate where Id = @PlanTemplateId;\r\n\t\t\t\t\t", "PlanTemplateId", planTemplateId);
		}

		/// <summary>
		/// Removes only the Entry rows tied to the template through PlanTemplateId. Rows selected
		/// through PlanId are not part of this delete.
		/// </summary>
		private static void DeletePlanTemplateEntries(IConnector conn, long planTemplateId)
		{
			conn.ExecuteNonQuery("\r\n\t\t\t\t\tdelete\r\n\t\t\t\t\tfrom Entry\r\n\t\t\t\t\twhere PlanTemplateId = @PlanTemplateId;\r\n\t\t\t\t\t", "PlanTemplateId", planTemplateId);
		}

		/// <summary>
		/// The reason is formatted with the invariant culture and then prefixed with the template's
		/// token and version.
		/// </summary>
		private static void LogAddTemplateError(GuidedLearningTemplateDto template, string reason, params object[] reasonArgs)
		{
			Log.Error("Can't add template '{0}', version '{1}'. {2}", template.Token, template.Version, StringUtility.FormatInvariant(reason, reasonArgs));
		}

		/// <summary>
		/// Inserts the entry tree in pre-order. The index counter runs across the whole tree, and
		/// the depth stack starts at 0 for top-level entries. The method stops at the first
		/// failure, and rows already inserted stay in the caller's transaction.
		/// </summary>
		private static bool TryInsertTemplateEntries(IConnector conn, long planTemplateId, ReadOnlyCollection<GuidedLearningTemplateEntryDto> entries)
		{
			int entryIndex = 0;
			Stack<int> stack = new Stack<int>();
			stack.Push(0);
			foreach (GuidedLearningTemplateEntryDto entry in entries)
			{
				if (!TryInsertTemplateEntry(conn, planTemplateId, entry, ref entryIndex, stack))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Inserts one entry and then its children. For example, heading A with children B and C,
		/// followed by screen D, gets indexes A=0, B=1, C=2 and D=3, with depths 0, 1, 1 and 0.
		/// </summary>
		private static bool TryInsertTemplateEntry(IConnector conn, long planTemplateId, GuidedLearningTemplateEntryDto entry, ref int entryIndex, Stack<int> depth)
		{
			string entryKind = entry.Kind?.ToString();
			if (entryKind != null)
			{
				GuidedLearningTemplateHeadingDto heading = entry.Heading;
				GuidedLearningTemplateScreenDto screen = entry.Screen;
				// A heading's title takes precedence over the screen's title.
				string title = heading?.Title ?? screen.Title;
				// A Reference screen may have no title; every other entry needs one.
				if (title != null || screen.Kind == GuidedLearningTemplateScreenKind.Reference)
				{
					GuidedLearningTemplateScreenTextRangeDto textRange = screen?.TextRange;
					GuidedLearningTemplateScreenReferenceDto reference = screen?.Reference;
					GuidedLearningTemplateScreenVideoDto video = screen?.Video;
					// The resource id comes from the text range, or from the reference when there
					// is no text range.
					conn.ExecuteNonQuery("\r\n\t\t\t\t\tinsert into Entry (PlanTemplateId, EntryKind, EntryIndex, Depth, Title, Category, ScreenKind, ResourceId, SavedTextRange, SavedReference, VideoPageUrl, VideoUrl, CommandUrl, WebUrl)\r\n\t\t\t\t\tvalues (@PlanTemplateId, @EntryKind, @EntryIndex, @Depth, @Title, @Category, @ScreenKind, @ResourceId, @SavedTextRange, @SavedReference, @VideoPageUrl, @VideoUrl, @CommandUrl, @WebUrl);\r\n\t\t\t\t\t", "PlanTemplateId", planTemplateId, "EntryKind", entryKind, "EntryIndex", entryIndex, "Depth", depth.Peek(), "Title", title, "Category", screen?.Category, "ScreenKind", screen?.Kind.ToString(), "ResourceId", textRange?.ResourceId ?? reference?.ResourceId, "SavedTextRange", textRange?.Saved, "SavedReference", reference?.Raw, "VideoPageUrl", video?.PageUrl, "VideoUrl", video?.VideoUrl, "CommandUrl", screen?.Command?.Value, "WebUrl", screen?.Web?.Url);
					// The index is incremented before the children are visited, so a heading's
					// index is always lower than the indexes of its descendants.
					entryIndex++;
					// Children are inserted one level deeper. The level is popped afterwards so
					// that later siblings return to the parent's depth.
					if (heading?.Entries is IReadOnlyList<GuidedLearningTemplateEntryDto> childEntries)
					{
						depth.Push(depth.Peek() + 1);
						foreach (GuidedLearningTemplateEntryDto childEntry in childEntries)
						{
							if (!TryInsertTemplateEntry(conn, planTemplateId, childEntry, ref entryIndex, depth))
							{
								return false;
							}
						}
						// A child failure returns before this pop. The stack is not used again
						// afterwards, because both callers stop at the first false.
						depth.Pop();
					}
					return true;
				}
				Log.Error("Can't insert template entry. Missing title.");
				return false;
			}
			Log.Error("Can't insert template entry. Missing entry kind.");
			return false;
		}

		private static void InsertAssociatedResourceId(IConnector conn, long planTemplateId, string resourceId)
		{
			conn.ExecuteNonQuery("\r\n\t\t\t\t\tinsert into AssociatedResourceId (PlanTemplateId, Value)\r\n\t\t\t\t\tvalues (@PlanTemplateId, @Value);\r\n\t\t\t\t\t", "PlanTemplateId", planTemplateId, "Value", resourceId);
		}

		/// <summary>
		/// Finds an author by exact Name. If there is none, it inserts a row with the name and its
		/// folded form and returns the new row id.
		/// </summary>
		private static long GetOrAddAuthorId(IConnector conn, string name)
		{
			long? authorId = conn.ExecuteScalar<long?>("\r\n\t\t\t\t\tselect Id\r\n\t\t\t\t\tfrom Author\r\n\t\t\t\t\twhere Name = @Name;\r\n\t\t\t\t\t", "Name", name);
			if (!authorId.HasValue)
			{
				string foldedName = StringFolder.Index.Fold(name);
				authorId = conn.ExecuteScalar<long>("\r\n\t\t\t\t\t\tinsert into Author (Name, FoldedName)\r\n\t\t\t\t\t\tvalues (@Name, @FoldedName);\r\n\t\t\t\t\t\tselect last_insert_rowid();\r\n\t\t\t\t\t\t", "Name", name, "FoldedName", foldedName);
			}
			return authorId.Value;
		}

		/// <summary>
		/// Adds one link row between a template and an author. The link carries no other data.
		/// </summary>
		private static void InsertPlanTemplateAuthor(IConnector conn, long planTemplateId, long authorId)
		{
			conn.ExecuteNonQuery("\r\n\t\t\t\t\tinsert into PlanTemplateAuthor (PlanTemplateId, AuthorId)\r\n\t\t\t\t\tvalues (@PlanTemplateId, @AuthorId);\r\n\t\t\t\t\t", "PlanTemplateId", planTemplateId, "AuthorId", authorId);
		}
	}
}
