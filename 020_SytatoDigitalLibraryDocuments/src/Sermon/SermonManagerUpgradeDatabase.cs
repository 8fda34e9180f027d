/*
 * Upgrades the sermon document store's SQL schema and stored data one version at a time, with the
 * current version kept in the DatabaseInfo table. UpgradeDatabase compares the passed
 * schemaVersion against each known version from 1 to 23. The parameter is never reassigned, so at
 * most one step runs per call: it moves the database to the next version and returns true, while
 * any other value returns false and changes nothing. Most steps run in one transaction and write
 * the new version number before committing, so schema, data and recorded version commit together.
 * Many later steps move values out of the ExtraPropertiesJson blob into their own columns, reading
 * and rewriting each row with the class's JSON conversion helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Lorvinix.Documents.Contracts;
using Lorvinix.SermonWriterApi.Client;
using Lorvinix.SermonWriterApi.Client.Dtos;
using Lorvinix.SermonWriterApi.Client.Sync.Dtos;
using Lorvinix.Sync.V3;
using Newtonsoft.Json.Linq;
using Wintellect.PowerCollections;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	public sealed partial class SermonManager
	{
		/// <summary>
		/// Applies the single upgrade step for schemaVersion and returns whether one ran. Going
		/// from version 1 to the newest schema takes 23 calls, each passing the version the
		/// previous call wrote. Example: given 5, only the unique-index step runs, DatabaseInfo
		/// then holds 6, and the result is true.
		/// </summary>
		private bool UpgradeDatabase(IConnector conn, int schemaVersion)
		{
			// Stays false when schemaVersion matches no step, for example 0 or 24 and above.
			bool ret = false;
			
			// Version 1 to 2: adds the author columns, and existing rows get null in both.
			if (schemaVersion == 1)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						alter table Documents add column AuthorName text;
						alter table Documents add column AuthorUserId int;
						update DatabaseInfo set Version = 2;
						");
					conn.CommitTransaction();
				}
				
				ret = true;
			}
			
			// Version 2 to 3: Import is not null with default 0, so existing documents read as not
			// imported.
			if (schemaVersion == 2)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						alter table Documents add column Import bool not null default 0;
						update DatabaseInfo set Version = 3;
						");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 3 to 4: adds a per-block Style column and drops the Preferences table along
			// with its rows.
			if (schemaVersion == 3)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						alter table Blocks add column Style text;
						drop table Preferences;
						update DatabaseInfo set Version = 4;
						");
					conn.CommitTransaction();
				}

				ret = true;
			}

			if (schemaVersion == 4)
			{
				using (conn.BeginTransaction())
				{
					// All ExternalId values are read into memory and the reader is disposed before
					// any update runs, so no row is changed under an open reader.
					var externalIds = conn.ExecuteReader("select ExternalId from Documents;").DisposeAfter((reader) =>
						reader.ReadToEnd((r) => r.GetString(0)));
					foreach (var externalId in externalIds)
					{
						// Each id is normalised to lower-case GUID text without dashes. The update
						// matches on the old value, so every row sharing one old ExternalId is
						// rewritten together.
						string documentId = externalId.ConvertDocumentIdToGuid().ToLowerNoDashString();
						conn.ExecuteNonQuery("update Documents set ExternalId = @NewExternalId where ExternalId = @OldExternalId", "OldExternalId", externalId, "NewExternalId", documentId);
					}

					// The version bump follows the last rewrite inside the same transaction, so a
					// partly converted table is never recorded as version 5.
					conn.ExecuteNonQuery("update DatabaseInfo set Version = 5;");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 5 to 6: replaces the ExternalId index with a unique one. Creating it fails
			// if any two documents share an ExternalId, for example two old ids that normalised to
			// the same GUID in step 4.
			if (schemaVersion == 5)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"drop index Documents_ExternalId;");
					conn.ExecuteNonQuery(@"create unique index Documents_ExternalId on Documents(ExternalId);");
					conn.ExecuteNonQuery("update DatabaseInfo set Version = 6;");
					conn.CommitTransaction();
				}

				ret = true;
			}

			if (schemaVersion == 6)
			{
				// SQLite ignores a foreign_keys change made inside a transaction, so enforcement
				// is switched off before the transaction starts and back on after it ends. This
				// lets Documents be renamed, dropped and rebuilt while Blocks references
				// Documents(Id).
				conn.ExecuteNonQuery("pragma foreign_keys = 0;");
				using (conn.BeginTransaction())
				{
					// Rebuilds Documents by rename, create, copy and drop. Ids are copied
					// explicitly so Blocks.DocumentId values still point at the same documents.
					// TagsJson, AudienceJson and Description are new here and start null for every
					// row. Blocks is then renamed and recreated without the Reference and
					// ResourceId columns, and the unique (DocumentId, BlockId) pair allows each
					// block id only once per document.
					conn.ExecuteNonQuery(@"
						alter table Documents rename to Documents_Old;
						create table Documents (
							Id integer primary key autoincrement,
							ExternalId text not null,
							SyncId text,
							LastUploadId text,
							IsDeleted bool not null default 0,
							Version integer,
							Epoch int,
							SyncState int not null,
							ModifiedDate text not null,
							Title text,
							GroupId int,
							AuthorName text,
							AuthorUserId int,
							ChurchTitle text,
							ChurchGroupId int,
							Series text,
							Date text,
							TagsJson text,
							AudienceJson text,
							Notes text,
							Description text,
							SlideGroupJson text,
							Import bool not null default 0,
							ExtraPropertiesJson text
						);
						insert into Documents (
							Id,
							ExternalId,
							SyncId,
							LastUploadId,
							IsDeleted,
							Version,
							Epoch,
							SyncState,
							ModifiedDate,
							Title,
							GroupId,
							AuthorName,
							AuthorUserId,
							ChurchTitle,
							ChurchGroupId,
							Series,
							Date,
							Notes,
							SlideGroupJson,
							Import,
							ExtraPropertiesJson
							) select
								Id,
								ExternalId,
								SyncId,
								LastUploadId,
								IsDeleted,
								Version,
								Epoch,
								SyncState,
								ModifiedDate,
								Title,
								GroupId,
								AuthorName,
								AuthorUserId,
								ChurchTitle,
								ChurchGroupId,
								Series,
								Date,
								Notes,
								SlideGroupJson,
								Import,
								ExtraPropertiesJson
							from Documents_Old;
						drop table Documents_Old;
						create unique index Documents_ExternalId on Documents(ExternalId);

						alter table Blocks rename to Blocks_Old;
						create table Blocks (
							Id integer primary key autoincrement,
							DocumentId integer not null references Documents(Id),
							BlockId text not null,
							LastUploadId text,
							IsDeleted bool not null default 0,
							Version integer,
							Epoch int,
							SyncState int not null,
							ModifiedDate text not null,
							Kind text not null,
							Question bool not null default 0,
							Handout bool not null default 0,
							Indent int not null default 0,
							Content text,
							PassageJson text,
							ClippingJson text,
							Style text,
							Rank integer not null,
							SlideGroupsJson text,
							ExtraPropertiesJson text,
							unique (DocumentId, BlockId)
						);");
					// Old blocks are copied row by row instead of with insert-select because the
					// passage has to be built in code. Columns 17 and 18, Reference and
					// ResourceId, go through CreateSermonPassage and are stored as PassageJson.
					using (var reader = conn.ExecuteReader(@"select DocumentId, BlockId, LastUploadId, IsDeleted, Version, Epoch, SyncState,
						ModifiedDate, Kind, Question, Handout, Indent, Content, Style, Rank, SlideGroupsJson, ExtraPropertiesJson,
						Reference, ResourceId from Blocks_Old"))
					{
						while (reader.Read())
						{
							var passage = CreateSermonPassage(reader.GetValue<string>(17), reader.GetValue<string>(18));
							// Block Id is not part of the insert, so copied blocks receive fresh
							// autoincrement ids in read order. Rows are linked through DocumentId
							// and BlockId, which are copied unchanged.
							conn.ExecuteNonQuery(@"insert into Blocks (DocumentId, BlockId, LastUploadId, IsDeleted, Version, Epoch, SyncState,
								ModifiedDate, Kind, Question, Handout, Indent, Content, Style, Rank, SlideGroupsJson, ExtraPropertiesJson,
								PassageJson) values (@DocumentId, @BlockId, @LastUploadId, @IsDeleted, @Version, @Epoch, @SyncState,
								@ModifiedDate, @Kind, @Question, @Handout, @Indent, @Content, @Style, @Rank, @SlideGroupsJson, @ExtraPropertiesJson,
								@PassageJson)",
							"DocumentId", reader.GetValue(0),
							"BlockId", reader.GetValue(1),
							"LastUploadId", reader.GetValue(2),
							"IsDeleted", reader.GetValue(3),
							"Version", reader.GetValue(4),
							"Epoch", reader.GetValue(5),
							"SyncState", reader.GetValue(6),
							"ModifiedDate", reader.GetValue(7),
							"Kind", reader.GetValue(8),
							"Question", reader.GetValue(9),
							"Handout", reader.GetValue(10),
							"Indent", reader.GetValue(11),
							"Content", reader.GetValue(12),
							"Style", reader.GetValue(13),
							"Rank", reader.GetValue(14),
							"SlideGroupsJson", reader.GetValue(15),
							"ExtraPropertiesJson", reader.GetValue(16),
							"PassageJson", ConvertPassageToJson(passage));
						}
					}

					// Blocks_Old is dropped only after the reader over it has been disposed.
					conn.ExecuteNonQuery(@"
						drop table Blocks_Old;
						update DatabaseInfo set Version = 7;
					");
					conn.CommitTransaction();
				}
				// vacuum cannot run inside a transaction, so it follows the commit. It rebuilds
				// the file and reclaims the space left by the two dropped tables.
				conn.ExecuteNonQuery("pragma foreign_keys = 1;");
				conn.ExecuteNonQuery("vacuum;");

				ret = true;
			}

			// Version 7 to 8: adds ExportsJson, which is null for existing documents until steps
			// 17 and 18 fill it from extra properties.
			if (schemaVersion == 7)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						alter table Documents add column ExportsJson text;
						update DatabaseInfo set Version = 8;
						");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 8 to 9: NeedsSlides defaults to 0 for existing blocks.
			if (schemaVersion == 8)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						alter table Blocks add column NeedsSlides bool not null default 0;
						update DatabaseInfo set Version = 9;
						");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 9 to 10: adds OccasionsJson and the two UiVersion columns, then moves two
			// keys out of the extra-properties JSON.
			if (schemaVersion == 9)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						alter table Documents add column OccasionsJson text;
						alter table Documents add column UiVersion int not null default 0;
						alter table Blocks add column UiVersion int not null default 0;");

					// Rows are loaded into a dictionary keyed by Id before any update, so the
					// reader is closed while rows are written. Only documents whose JSON has an
					// occasions key are touched, and all other documents keep their JSON as it
					// was.
					foreach (var kvp in conn.ExecuteReader("select Id, ExtraPropertiesJson from Documents where ExtraPropertiesJson is not null;").DisposeAfter(reader =>
						reader.ReadToEnd(r => new KeyValuePair<long, JObject>(reader.GetValue<long>(0), JsonUtility.FromJson<JObject>(reader.GetValue<string>(1), s_jsonInputSettings))).ToDictionary()))
					{
						var occasions = kvp.Value["occasions"];

						if (occasions != null)
						{
							kvp.Value.Remove("occasions");

							// The removed occasions token becomes the new column value and the
							// trimmed object is serialised back, so the value ends up in one place
							// only.
							conn.ExecuteNonQuery("update Documents set OccasionsJson = @occasionsJson, ExtraPropertiesJson = @extraPropertiesJson where Id = @id",
								"occasionsJson", occasions,
								"extraPropertiesJson", kvp.Value.ToJson(),
								"id", kvp.Key);
						}
					}

					foreach (var kvp in conn.ExecuteReader("select Id, ExtraPropertiesJson from Blocks where ExtraPropertiesJson is not null;").DisposeAfter(reader =>
						reader.ReadToEnd(r => new KeyValuePair<long, JObject>(reader.GetValue<long>(0), JsonUtility.FromJson<JObject>(reader.GetValue<string>(1), s_jsonInputSettings))).ToDictionary()))
					{
						// For blocks, the presence of an illustration key is enough to set Kind to
						// illustration. The key's value is never read, only removed, so even a
						// false value changes the kind.
						var illustration = kvp.Value["illustration"];

						if (illustration != null)
						{
							kvp.Value.Remove("illustration");

							conn.ExecuteNonQuery("update Blocks set Kind = @kind, ExtraPropertiesJson = @extraPropertiesJson where Id = @id",
								"kind", "illustration",
								"extraPropertiesJson", kvp.Value.ToJson(),
								"id", kvp.Key);
						}
					}

					conn.ExecuteNonQuery(@"
						update DatabaseInfo set Version = 10;");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 10 to 11: moves media data kept in extra properties into the slide group's
			// media Data, converting its fields to rich text. Rows lacking either JSON value are
			// skipped.
			if (schemaVersion == 10)
			{
				using (conn.BeginTransaction())
				{
					foreach (var x in conn.ExecuteReader("select Id, SlideGroupJson, ExtraPropertiesJson from Documents;").DisposeAfter(reader =>
						reader.ReadToEnd(r => new { Id = r.GetValue<long>(0), SlideGroupJson = r.GetValue<string>(1), ExtraPropertiesJson = r.GetValue<string>(2) })))
					{
						if (x.SlideGroupJson != null && x.ExtraPropertiesJson != null)
						{
							var slideGroup = ConvertJsonToSlideGroup(x.SlideGroupJson);
							// A document carries a single slide group, so all of its MediaData
							// goes into that group's media.
							var extra = ConvertExtraJsonToDto<DocumentHeadingExtraDto>(x.ExtraPropertiesJson);
							// A row is rewritten only when MediaData exists. MediaData is cleared
							// from extra even when Media.Data is not a JObject, and in that case
							// no other field receives it.
							if (extra.MediaData != null)
							{
								if (slideGroup.Media.Data is JObject jobj)
								{
									jobj.ConvertMediaDataFieldsToRichText(extra.MediaData);
								}

								extra.MediaData = null;

								conn.ExecuteNonQuery("update Documents set SlideGroupJson = @slideGroupJson, ExtraPropertiesJson = @extraPropertiesJson where Id = @id",
									"slideGroupJson", ConvertSlideGroupToJson(slideGroup),
									"extraPropertiesJson", ConvertExtraDtoToJson(extra),
									"id", x.Id);
							}
						}
					}

					foreach (var x in conn.ExecuteReader("select Id, SlideGroupsJson, ExtraPropertiesJson from Blocks;").DisposeAfter(reader =>
						reader.ReadToEnd(r => new { Id = r.GetValue<long>(0), SlideGroupsJson = r.GetValue<string>(1), ExtraPropertiesJson = r.GetValue<string>(2) })))
					{
						if (x.SlideGroupsJson != null && x.ExtraPropertiesJson != null)
						{
							var slideGroups = ConvertJsonToSlideGroups(x.SlideGroupsJson);
							var extra = ConvertExtraJsonToDto<BlockExtraDto>(x.ExtraPropertiesJson);
							if (extra.MediaData != null)
							{
								// A block holds several slide groups, so each group's media is
								// paired in order with the MediaData entry at the same position.
								// Example: the second slide group's media takes the second entry.
								foreach (var x2 in slideGroups.Select(x3 => x3.Media).ZipTruncate(extra.MediaData))
								{
									if (x2.First.Data is JObject jobj)
									{
										jobj.ConvertMediaDataFieldsToRichText(x2.Second);
									}
								}

								extra.MediaData = null;

								conn.ExecuteNonQuery("update Blocks set SlideGroupsJson = @slideGroupsJson, ExtraPropertiesJson = @extraPropertiesJson where Id = @id",
									"slideGroupsJson", ConvertSlideGroupsToJson(slideGroups),
									"extraPropertiesJson", ConvertExtraDtoToJson(extra),
									"id", x.Id);
							}
						}
					}

					conn.ExecuteNonQuery(@"
						update DatabaseInfo set Version = 11;");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 11 to 12: copies the AutoPublish date and author id, plus Language, into new
			// columns. AutoPublish is left in extra here, because step 13 reads its AuthorName and
			// Active fields and only then clears it.
			if (schemaVersion == 11)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						alter table Documents add column AutoPublishDate text;
						alter table Documents add column AutoPublishAuthorId int;
						alter table Documents add column Language text;
						");

					foreach (var x in conn.ExecuteReader("select Id, ExtraPropertiesJson from Documents;").DisposeAfter(reader =>
						reader.ReadToEnd(r => new { Id = r.GetValue<long>(0), ExtraPropertiesJson = r.GetValue<string>(1) })))
					{
						if (x.ExtraPropertiesJson != null)
						{
							var extra = ConvertExtraJsonToDto<DocumentHeadingExtraDto>(x.ExtraPropertiesJson);

							// Language is copied only for documents that also have AutoPublish.
							// Otherwise the Language column stays null even when extra holds a
							// language, and extra.Language is never cleared.
							if (extra.AutoPublish != null)
							{
								var autoPublishDate = extra.AutoPublish.Date;
								var autoPublishAuthorId = extra.AutoPublish.AuthorId;
								var language = extra.Language;

								conn.ExecuteNonQuery(@"
									update Documents set AutoPublishDate = @autoPublishDate, AutoPublishAuthorId = @autoPublishAuthorId, Language = @language, ExtraPropertiesJson = @extraPropertiesJson where Id = @id",
									"autoPublishDate", ConvertAutoPublishDateToString(autoPublishDate),
									"autoPublishAuthorId", autoPublishAuthorId,
									"language", language,
									"extraPropertiesJson", ConvertExtraDtoToJson(extra),
									"id", x.Id);
							}
						}
					}

					conn.ExecuteNonQuery(@"
						update DatabaseInfo set Version = 12;
						");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 12 to 13: moves passage options from block extra properties onto the
			// PassageJson DTO, then clears them from extra.
			if (schemaVersion == 12)
			{
				using (conn.BeginTransaction())
				{
					foreach (var x in conn.ExecuteReader("select Id, PassageJson, ExtraPropertiesJson from Blocks;").DisposeAfter(reader =>
						reader.ReadToEnd(r => new { Id = r.GetValue<long>(0), PassageJson = r.GetValue<string>(1), ExtraPropertiesJson = r.GetValue<string>(2) })))
					{
						if (x.PassageJson != null && x.ExtraPropertiesJson != null)
						{
							var passageDto = ConvertJsonToPassage(x.PassageJson);
							var extra = ConvertExtraJsonToDto<BlockExtraDto>(x.ExtraPropertiesJson);

							if (extra.PassageOptions != null)
							{
								// Two different MapPassageOptions calls are chained. The extension
								// on the extra DTO's options runs first, then the class method
								// produces the value that passageDto.Options holds.
								var passageOptions = extra.PassageOptions.MapPassageOptions();
								passageDto.Options = MapPassageOptions(passageOptions);
								extra.PassageOptions = null;

								conn.ExecuteNonQuery(@"
									update Blocks set PassageJson = @passageJson, ExtraPropertiesJson = @extraPropertiesJson where Id = @id",
									"passageJson", ConvertPassageToJson(passageDto),
									"extraPropertiesJson", ConvertExtraDtoToJson(extra),
									"id", x.Id);
							}
						}
					}

					conn.ExecuteNonQuery(@"
						update DatabaseInfo set Version = 13;
						");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 13 to 14: finishes moving AutoPublish into columns. The whole AutoPublish
			// entry is cleared from extra once AuthorName and Active have been copied.
			if (schemaVersion == 13)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						alter table Documents add column AutoPublishAuthorName text;
						alter table Documents add column AutoPublishActive bool not null default 0;
						");

					foreach (var x in conn.ExecuteReader("select Id, ExtraPropertiesJson from Documents;").DisposeAfter(reader =>
						reader.ReadToEnd(r => new { Id = r.GetValue<long>(0), ExtraPropertiesJson = r.GetValue<string>(1) })))
					{
						if (x.ExtraPropertiesJson != null)
						{
							var extra = ConvertExtraJsonToDto<DocumentHeadingExtraDto>(x.ExtraPropertiesJson);

							if (extra.AutoPublish != null)
							{
								var autoPublishAuthorName = extra.AutoPublish.AuthorName;
								var autoPublishActive = extra.AutoPublish.Active;
								extra.AutoPublish = null;

								conn.ExecuteNonQuery(@"
									update Documents set AutoPublishAuthorName = @autoPublishAuthorName, AutoPublishActive = @autoPublishActive, ExtraPropertiesJson = @extraPropertiesJson where Id = @id",
									"autoPublishAuthorName", autoPublishAuthorName,
									"autoPublishActive", autoPublishActive,
									"extraPropertiesJson", ConvertExtraDtoToJson(extra),
									"id", x.Id);
							}
						}
					}

					conn.ExecuteNonQuery(@"
						update DatabaseInfo set Version = 14;
						");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 14 to 15: moves NotebookId out of extra into its own column.
			if (schemaVersion == 14)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						alter table Documents add column NotebookId text;
						");

					foreach (var x in conn.ExecuteReader("select Id, ExtraPropertiesJson from Documents;").DisposeAfter(reader =>
						reader.ReadToEnd(r => new { Id = r.GetValue<long>(0), ExtraPropertiesJson = r.GetValue<string>(1) })))
					{
						if (x.ExtraPropertiesJson != null)
						{
							var extra = ConvertExtraJsonToDto<DocumentHeadingExtraDto>(x.ExtraPropertiesJson);

							if (extra.NotebookId != null)
							{
								var notebookId = extra.NotebookId;
								extra.NotebookId = null;

								conn.ExecuteNonQuery(@"
									update Documents set NotebookId = @notebookId, ExtraPropertiesJson = @extraPropertiesJson where Id = @id",
									"notebookId", notebookId,
									"extraPropertiesJson", ConvertExtraDtoToJson(extra),
									"id", x.Id);
							}
						}
					}

					conn.ExecuteNonQuery(@"
						update DatabaseInfo set Version = 15;
						");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 15 to 16: adds IsTemplate, then merges Service values from occasions kept in
			// extra properties into the OccasionsJson column.
			if (schemaVersion == 15)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						alter table Documents add column IsTemplate bool not null default 0;
						");

					foreach (var x in conn.ExecuteReader("select Id, OccasionsJson, ExtraPropertiesJson from Documents;").DisposeAfter(reader =>
						reader.ReadToEnd(r => new { Id = r.GetValue<long>(0), OccasionsJson = r.GetValue<string>(1), ExtraPropertiesJson = r.GetValue<string>(2) })))
					{
						if (x.ExtraPropertiesJson != null)
						{
							var extra = ConvertExtraJsonToDto<DocumentHeadingExtraDto>(x.ExtraPropertiesJson);

							var isTemplate = extra.IsTemplate;
							// A null IsTemplate leaves the column at its default 0 and the extra
							// JSON untouched. A value that is present, including false, is written
							// to the column and removed from extra.
							if (isTemplate != null)
							{
								var templateBool = extra.IsTemplate.GetValueOrDefault();
								extra.IsTemplate = null;

								conn.ExecuteNonQuery(@"
									update Documents set IsTemplate = @isTemplate, ExtraPropertiesJson = @extraPropertiesJson where Id = @id",
									"isTemplate", templateBool,
									"extraPropertiesJson", ConvertExtraDtoToJson(extra),
									"id", x.Id);
							}

							// Occasions in the column are matched to extra occasions by equal Date
							// and Venue, and each match is removed from the working list so
							// duplicates pair one to one. Example: two column occasions with the
							// same Date and Venue and one such extra occasion with Service S give
							// S only to the first. This update writes OccasionsJson only and
							// leaves Occasions in ExtraPropertiesJson.
							if (extra.Occasions != null && x.OccasionsJson != null)
							{
								var inputOccasions = extra.Occasions.ToList();

								var occasionsFromOccasionsJson = ConvertJsonToOccasions(x.OccasionsJson);

								foreach (var occasion in occasionsFromOccasionsJson)
								{
									var matchingInput = inputOccasions.FirstOrDefault(o => o.Date == occasion.Date && o.Venue == occasion.Venue);
									if (matchingInput != null)
									{
										occasion.Service = matchingInput.Service;
										inputOccasions.Remove(matchingInput);
									}
								}

								string updatedOccasionsJson = ConvertOccasionsToJson(occasionsFromOccasionsJson);

								conn.ExecuteNonQuery(@"
									update Documents set OccasionsJson = @occasionsJson where Id = @id",
									"occasionsJson", updatedOccasionsJson,
									"id", x.Id);
							}
						}
					}

					conn.ExecuteNonQuery(@"
						update DatabaseInfo set Version = 16;
						");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 16 to 17: moves the lectionary fields from extra properties into five new
			// text columns and clears LectionaryInfo from extra.
			if (schemaVersion == 16)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						alter table Documents add column LectionaryResourceId text;
						alter table Documents add column LectionaryReference text;
						alter table Documents add column LectionaryDay text;
						alter table Documents add column LectionarySeason text;
						alter table Documents add column LectionaryYear text;
						");

					foreach (var x in conn.ExecuteReader("select Id, ExtraPropertiesJson from Documents;").DisposeAfter(reader =>
						reader.ReadToEnd(r => new { Id = r.GetValue<long>(0), ExtraPropertiesJson = r.GetValue<string>(1) })))
					{
						if (x.ExtraPropertiesJson != null)
						{
							var extra = ConvertExtraJsonToDto<DocumentHeadingExtraDto>(x.ExtraPropertiesJson);

							if (extra.LectionaryInfo != null)
							{
								var lectionaryInfo = extra.LectionaryInfo;
								extra.LectionaryInfo = null;

								conn.ExecuteNonQuery(@"
									update Documents set
										LectionaryResourceId = @LectionaryResourceId,
										LectionaryReference = @LectionaryReference,
										LectionaryDay = @LectionaryDay,
										LectionarySeason = @LectionarySeason,
										LectionaryYear = @LectionaryYear,
										ExtraPropertiesJson = @extraPropertiesJson
									where Id = @id",
									"LectionaryResourceId", lectionaryInfo.ResourceId,
									"LectionaryReference", lectionaryInfo.Reference,
									"LectionaryDay", lectionaryInfo.LectionaryDay,
									"LectionarySeason", lectionaryInfo.LectionarySeason,
									"LectionaryYear", lectionaryInfo.LectionaryYear,
									"extraPropertiesJson", ConvertExtraDtoToJson(extra),
									"id", x.Id);
							}
						}
					}

					conn.ExecuteNonQuery(@"
						update DatabaseInfo set Version = 17;
						");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 17 to 18: converts sync-format exports kept in extra and appends them after
			// any exports already in ExportsJson.
			if (schemaVersion == 17)
			{
				using (conn.BeginTransaction())
				{
					foreach (var x in conn.ExecuteReader("select Id, ExportsJson, ExtraPropertiesJson from Documents;").DisposeAfter(reader =>
						reader.ReadToEnd(r => new { Id = r.GetValue<long>(0), ExportsJson = r.GetValue<string>(1), ExtraPropertiesJson = r.GetValue<string>(2) })))
					{
						if (x.ExtraPropertiesJson != null)
						{
							var extra = ConvertExtraJsonToDto<DocumentHeadingExtraDto>(x.ExtraPropertiesJson);

							if (extra.Exports != null)
							{
								var syncExports = ConvertSyncExportsToExports(extra.Exports);
								extra.Exports = null;

								// EmptyIfNull treats a null conversion result as an empty list.
								// With two stored exports and one in extra, the result holds
								// three, with the stored ones first.
								var combined = ConvertJsonToExports(x.ExportsJson).EmptyIfNull().Concat(syncExports);

								conn.ExecuteNonQuery(@"
									update Documents set
										ExportsJson = @ExportsJson,
										ExtraPropertiesJson = @extraPropertiesJson
									where Id = @id",
									"ExportsJson", ConvertExportsToJson(combined),
									"extraPropertiesJson", ConvertExtraDtoToJson(extra),
									"id", x.Id);
							}
						}
					}

					conn.ExecuteNonQuery(@"
						update DatabaseInfo set Version = 18;
						");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 18 to 19: attaches the ProclaimServiceItemMappings from extra to exports in
			// ExportsJson that have the same Id.
			if (schemaVersion == 18)
			{
				using (conn.BeginTransaction())
				{
					foreach (var x in conn.ExecuteReader("select Id, ExportsJson, ExtraPropertiesJson from Documents;").DisposeAfter(reader =>
						reader.ReadToEnd(r => new { Id = r.GetValue<long>(0), ExportsJson = r.GetValue<string>(1), ExtraPropertiesJson = r.GetValue<string>(2) })))
					{
						if (x.ExtraPropertiesJson != null)
						{
							var extra = ConvertExtraJsonToDto<DocumentHeadingExtraDto>(x.ExtraPropertiesJson);

							if (extra.ProclaimServiceItemMappings != null)
							{
								// Mappings go through the same sync-export conversion as step 17,
								// which yields objects whose Id and ProclaimServiceItemMapping are
								// used below.
								var proclaimExports = ConvertSyncExportsToExports(extra.ProclaimServiceItemMappings);
								extra.ProclaimServiceItemMappings = null;

								// ToList gives a list whose items are updated in place, and that
								// same list is written back as ExportsJson.
								var exports = ConvertJsonToExports(x.ExportsJson).EmptyIfNull().ToList();

								foreach (var export in proclaimExports)
								{
									// Only existing exports receive a mapping, and when two
									// exports share an Id only the first gets it. A mapping whose
									// Id matches no export is logged, and because the whole list
									// is cleared from extra it is kept nowhere.
									var matchingExport = exports.FirstOrDefault(e => e.Id == export.Id);
									if (matchingExport != null)
									{
										matchingExport.ProclaimServiceItemMapping = export.ProclaimServiceItemMapping;
									}
									else
									{
										Log.Error("ProclaimServiceItemMapping " + export.Id + " did not have a matching export");
									}
								}

								conn.ExecuteNonQuery(@"
									update Documents set
										ExportsJson = @ExportsJson,
										ExtraPropertiesJson = @extraPropertiesJson
									where Id = @id",
									"ExportsJson", ConvertExportsToJson(exports),
									"extraPropertiesJson", ConvertExtraDtoToJson(extra),
									"id", x.Id);
							}
						}
					}

					conn.ExecuteNonQuery(@"
						update DatabaseInfo set Version = 19;
						");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 19 to 20: repeats the step-16 lectionary move only when Documents lacks
			// LectionaryResourceId. table_info returns one row per column with the column name at
			// index 1, and all names are read before any alter runs.
			if (schemaVersion == 19)
			{
				using (conn.BeginTransaction())
				{
					using (var tableInfoReader = conn.ExecuteReader("PRAGMA table_info(Documents);"))
					{
						if (!tableInfoReader.ReadToEnd(record => record.GetString(1)).Contains("LectionaryResourceId"))
						{
							conn.ExecuteNonQuery(@"
						alter table Documents add column LectionaryResourceId text;
						alter table Documents add column LectionaryReference text;
						alter table Documents add column LectionaryDay text;
						alter table Documents add column LectionarySeason text;
						alter table Documents add column LectionaryYear text;
						");

							foreach (var x in conn.ExecuteReader("select Id, ExtraPropertiesJson from Documents;").DisposeAfter(reader =>
								reader.ReadToEnd(r => new { Id = r.GetValue<long>(0), ExtraPropertiesJson = r.GetValue<string>(1) })))
							{
								if (x.ExtraPropertiesJson != null)
								{
									var extra = ConvertExtraJsonToDto<DocumentHeadingExtraDto>(x.ExtraPropertiesJson);

									if (extra.LectionaryInfo != null)
									{
										var lectionaryInfo = extra.LectionaryInfo;
										extra.LectionaryInfo = null;

										conn.ExecuteNonQuery(@"
										update Documents set
											LectionaryResourceId = @LectionaryResourceId,
											LectionaryReference = @LectionaryReference,
											LectionaryDay = @LectionaryDay,
											LectionarySeason = @LectionarySeason,
											LectionaryYear = @LectionaryYear,
											ExtraPropertiesJson = @extraPropertiesJson
										where Id = @id",
											"LectionaryResourceId", lectionaryInfo.ResourceId,
											"LectionaryReference", lectionaryInfo.Reference,
											"LectionaryDay", lectionaryInfo.LectionaryDay,
											"LectionarySeason", lectionaryInfo.LectionarySeason,
											"LectionaryYear", lectionaryInfo.LectionaryYear,
											"extraPropertiesJson", ConvertExtraDtoToJson(extra),
											"id", x.Id);
									}
								}
							}
						}

						// The version bump and commit run whether or not the columns were added,
						// so a database that already had them simply moves to 20.
						conn.ExecuteNonQuery(@"
						update DatabaseInfo set Version = 20;
						");
						conn.CommitTransaction();
					}
				}

				ret = true;

			}

			// Version 20 to 21: fills in a missing clipping resource version. The query skips
			// blocks in the Local sync state and blocks without a clipping.
			if (schemaVersion == 20)
			{
				using (conn.BeginTransaction())
				{
					foreach (var x in conn.ExecuteReader("select Id, ClippingJson from Blocks where ClippingJson is not null and SyncState != @SyncState;", "SyncState", SyncItemState.Local)
						.DisposeAfter(reader => reader.ReadToEnd(r => new { Id = r.GetValue<long>(0), ClippingJson = r.GetValue<string>(1) })))
					{
						var clipping = ConvertJsonToClipping(x.ClippingJson);
						if (clipping.Resource.Version == null)
						{
							// The Version value is taken from the saved text-range parameters. The
							// clipping is written back only for rows whose resource version was
							// null.
							var otherProps = new ParametersDictionary(clipping.TextRange.Saved);
							clipping.Resource.Version = otherProps["Version"];
							string clippingJson = ConvertClippingToJson(clipping);

							conn.ExecuteNonQuery(@"update Blocks set ClippingJson = @ClippingJson where Id = @Id", "Id", x.Id, "ClippingJson", clippingJson);
						}
					}

					conn.ExecuteNonQuery(@"
						update DatabaseInfo set Version = 21;
						");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 21 to 22: moves editable passage or editable clipping data from block extra
			// properties into two new columns.
			if (schemaVersion == 21)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						alter table Blocks add column EditablePassageJson text;
						alter table Blocks add column EditableClippingJson text;
						");

					foreach (var x in conn.ExecuteReader("select Id, ExtraPropertiesJson from Blocks where ExtraPropertiesJson is not null;").DisposeAfter(reader =>
						reader.ReadToEnd(r => new { Id = r.GetValue<long>(0), ExtraPropertiesJson = r.GetValue<string>(1) })))
					{
						if (x.ExtraPropertiesJson != null)
						{
							var extra = ConvertExtraJsonToDto<BlockExtraDto>(x.ExtraPropertiesJson);

							string editablePassageJson = null;
							string editableClippingJson = null;

							// The branches exclude each other: when extra holds both, only the
							// passage is moved and EditableClipping stays in extra. The update
							// writes both columns and leaves the unused one null. It is skipped
							// when neither value was present.
							if (extra.EditablePassage != null)
							{
								var editablePassage = extra.EditablePassage.MapEditablePassage();
								editablePassageJson = ConvertEditablePassageToJson(MapEditablePassage(editablePassage));

								extra.EditablePassage = null;
							}
							else if (extra.EditableClipping != null)
							{
								var editableClipping = extra.EditableClipping.MapEditableClipping();
								editableClippingJson = ConvertEditableClippingToJson(MapEditableClipping(editableClipping));

								extra.EditableClipping = null;
							}

							if (editablePassageJson != null || editableClippingJson != null)
							{
								conn.ExecuteNonQuery(@"
									update Blocks set
										EditablePassageJson = @EditablePassageJson,
										EditableClippingJson = @EditableClippingJson,
										ExtraPropertiesJson = @extraPropertiesJson
									where Id = @id",
									"EditablePassageJson", editablePassageJson,
									"EditableClippingJson", editableClippingJson,
									"extraPropertiesJson", ConvertExtraDtoToJson(extra),
									"id", x.Id);
							}
						}
					}

					conn.ExecuteNonQuery(@"
						update DatabaseInfo set Version = 22;
						");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// Version 22 to 23: rebuilds Documents with the same columns but makes ExternalId
			// nullable, which SQLite's alter table cannot change. Foreign keys are switched off
			// for the same reason as in step 6, and Ids are copied so Blocks rows stay linked. The
			// unique ExternalId index is recreated, and a SQLite unique index allows several null
			// values.
			if (schemaVersion == 22)
			{
				conn.ExecuteNonQuery("pragma foreign_keys = 0;");
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						alter table Documents rename to Documents_Old;
						create table Documents (
							Id integer primary key autoincrement,
							ExternalId text,
							SyncId text,
							LastUploadId text,
							IsDeleted bool not null default 0,
							Version integer,
							Epoch int,
							SyncState int not null,
							ModifiedDate text not null,
							Title text,
							GroupId int,
							AuthorName text,
							AuthorUserId int,
							ChurchTitle text,
							ChurchGroupId int,
							Series text,
							Date text,
							TagsJson text,
							AudienceJson text,
							Notes text,
							Description text,
							SlideGroupJson text,
							NotebookId text,
							IsTemplate bool not null default 0,
							LectionaryResourceId text,
							LectionaryReference text,
							LectionaryDay text,
							LectionarySeason text,
							LectionaryYear text,
							ExportsJson text,
							OccasionsJson text,
							UiVersion int not null default 0,
							Import bool not null default 0,
							ExtraPropertiesJson text,
							AutoPublishDate text,
							AutoPublishAuthorId int,
							AutoPublishAuthorName text,
							AutoPublishActive bool not null default 0,
							Language text
						);
						insert into Documents (
							Id,
							ExternalId,
							SyncId,
							LastUploadId,
							IsDeleted,
							Version,
							Epoch,
							SyncState,
							ModifiedDate,
							Title,
							GroupId,
							AuthorName,
							AuthorUserId,
							ChurchTitle,
							ChurchGroupId,
							Series,
							Date,
							TagsJson,
							AudienceJson,
							Notes,
							Description,
							SlideGroupJson,
							NotebookId,
							IsTemplate,
							LectionaryResourceId,
							LectionaryReference,
							LectionaryDay,
							LectionarySeason,
							LectionaryYear,
							ExportsJson,
							OccasionsJson,
							UiVersion,
							Import,
							ExtraPropertiesJson,
							AutoPublishDate,
							AutoPublishAuthorId,
							AutoPublishAuthorName,
							AutoPublishActive,
							Language
							) select
								Id,
								ExternalId,
								SyncId,
								LastUploadId,
								IsDeleted,
								Version,
								Epoch,
								SyncState,
								ModifiedDate,
								Title,
								GroupId,
								AuthorName,
								AuthorUserId,
								ChurchTitle,
								ChurchGroupId,
								Series,
								Date,
								TagsJson,
								AudienceJson,
								Notes,
								Description,
								SlideGroupJson,
								NotebookId,
								IsTemplate,
								LectionaryResourceId,
								LectionaryReference,
								LectionaryDay,
								LectionarySeason,
								LectionaryYear,
								ExportsJson,
								OccasionsJson,
								UiVersion,
								Import,
								ExtraPropertiesJson,
								AutoPublishDate,
								AutoPublishAuthorId,
								AutoPublishAuthorName,
								AutoPublishActive,
								Language
							from Documents_Old;
						drop table Documents_Old;
						create unique index Documents_ExternalId on Documents(ExternalId);
					");

					conn.ExecuteNonQuery(@"
						update DatabaseInfo set Version = 23;
					");
					conn.CommitTransaction();
				}
				// Enforcement is restored after the commit, and vacuum then reclaims the space of
				// the dropped Documents_Old, as in step 6.
				conn.ExecuteNonQuery("pragma foreign_keys = 1;");
				conn.ExecuteNonQuery("vacuum;");

				ret = true;
			}

			// Version 23 to 24: adds ExportsJsonPossiblyMissing, set true only for synced,
			// non-deleted documents without ExportsJson. All other rows get null because the
			// column has no default.
			if (schemaVersion == 23)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						alter table Documents add column ExportsJsonPossiblyMissing bool;
						update Documents set ExportsJsonPossiblyMissing = true where ExportsJson is null and SyncId is not null and not IsDeleted;
						update DatabaseInfo set Version = 24;");
					conn.CommitTransaction();
				}

				ret = true;
			}

			// True when one step ran; false when schemaVersion matched none.
			return ret;
		}
	}
}
