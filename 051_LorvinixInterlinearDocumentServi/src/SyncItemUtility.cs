/*
 * Converts sync items between the in-memory SyncItem model and the SyncItemDto wire shape, in both
 * directions, and checks DTOs against the sync rules. Each public entry point picks upload (sync
 * up) or download (sync down) mode and passes it on as the isUpload flag. That flag decides
 * whether Epoch, the heading's group, resource, references and external id, and the line type Kind
 * are left out or written when a DTO is built, and whether they are forbidden or required when one
 * is validated. Turning a DTO into a model object first runs the full validation and throws if any
 * message comes back, so the model builders can rely on the checked rules. Validation is a tree of
 * lazy iterator overloads, one per DTO type, each prefixing nested messages so a deep problem
 * reads like "Line: Type: Text: Language must be set.".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Json;
using Lorvinix.InterlinearDocumentServices.Client.Dtos;
using Lorvinix.InterlinearDocumentServices.ResourceLists;
using Newtonsoft.Json.Linq;

namespace Lorvinix.InterlinearDocumentServices.Client {
    /// <summary>
    /// Every member is static and nothing is kept between calls; results depend on the arguments,
    /// the constants below and the read-only kind table.
    /// </summary>
    public static class SyncItemUtility {
        /// <summary>
        /// Limit on the length of the JSON text produced from one LineInfoDto's Values list,
        /// applied in the LineInfoDto validation; the whole serialized text is counted, not only
        /// the characters of the values.
        /// </summary>
        public static readonly int MaxValuesJsonLength = 4096;
        /// <summary>
        /// Wire spellings of the line type Kind. Download mapping writes one of these into
        /// LineDefinitionTypeDto.Kind, download validation accepts only these four, and the table
        /// below maps them to LineDefinitionTypeKind; all comparisons are exact, so "Text" with a
        /// capital letter is not accepted.
        /// </summary>
        const string c_textLineKind = "text";
        const string c_numberLineKind = "number";
        const string c_listLineKind = "list";
        const string c_dataTypeLineKind = "dataType";

        /// <summary>
        /// The values are declared nullable so that a key missing from the table can come back as
        /// null from GetValueOrDefault in TryParseLineKind.
        /// </summary>
        static readonly Dictionary<string, LineDefinitionTypeKind?> s_lineKinds = new Dictionary<string, LineDefinitionTypeKind?> {
            { c_textLineKind, LineDefinitionTypeKind.Text },
            { c_numberLineKind, LineDefinitionTypeKind.Number },
            { c_listLineKind, LineDefinitionTypeKind.List },
            { c_dataTypeLineKind, LineDefinitionTypeKind.DataType },
        };

        /// <summary>
        /// Upload rules: exactly one content object, no Epoch, and no heading group, resource,
        /// references, external id or line Kind. The result is lazy, so nothing runs, not even the
        /// null check, until the caller enumerates it.
        /// </summary>
        public static IEnumerable<string> GetValidationErrorsForUpload(SyncItemDto syncItem) {
            return GetValidationErrors(syncItem, isUpload: true);
        }

        /// <summary>
        /// Download rules: at most one content object, so a bare tombstone is allowed, and the
        /// heading's resource, references and external id and the line Kind must be present and
        /// valid. Lazy like the upload variant.
        /// </summary>
        public static IEnumerable<string> GetValidationErrorsForDownload(SyncItemDto syncItem) {
            return GetValidationErrors(syncItem, isUpload: false);
        }

        /// <summary>
        /// Exact, case-sensitive membership test against the four wire kinds. A null kind makes
        /// Dictionary.ContainsKey throw ArgumentNullException instead of returning false.
        /// </summary>
        public static bool IsValidLineKind(string kind) {
            return s_lineKinds.ContainsKey(kind);
        }

        /// <summary>
        /// Returns the enum member for a known wire kind such as "list", and null for any other
        /// string, so the caller gets the parse and the validity answer from one lookup.
        /// </summary>
        public static LineDefinitionTypeKind? TryParseLineKind(string kind) {
            return s_lineKinds.GetValueOrDefault(kind);
        }

        /// <summary>
        /// Builds the wire form of a model item for sending up; Epoch, the heading's group,
        /// resource, references and external id, and the line type Kind are left null, matching
        /// what upload validation demands. No validation runs in this direction.
        /// </summary>
        public static SyncItemDto MapForUpload(SyncItem syncItem) {
            return Map(syncItem, isUpload: true);
        }

        /// <summary>
        /// Builds the wire form with every field filled in, including Epoch and the line type Kind
        /// string, as download validation expects.
        /// </summary>
        public static SyncItemDto MapForDownload(SyncItem syncItem) {
            return Map(syncItem, isUpload: false);
        }

        /// <summary>
        /// Validates the DTO under upload rules and converts it, throwing ArgumentException that
        /// lists every message when it fails; a null DTO gives null without validation.
        /// </summary>
        public static SyncItem MapForUpload(SyncItemDto syncItem) {
            return Map(syncItem, isUpload: true);
        }

        /// <summary>
        /// Same conversion under download rules, where a valid DTO with no content becomes a
        /// TombstoneSyncItem.
        /// </summary>
        public static SyncItem MapForDownload(SyncItemDto syncItem) {
            return Map(syncItem, isUpload: false);
        }

        /// <summary>
        /// Checks the envelope fields first and then hands each content object to its own overload.
        /// Because it is an iterator, messages are produced on demand and a caller that reads them
        /// all sees every problem at once rather than only the first.
        /// </summary>
        static IEnumerable<string> GetValidationErrors(SyncItemDto syncItem, bool isUpload) {
            // This throws on the first MoveNext, not at call time, because the method is an
            // iterator.
            if (syncItem == null) {
                throw new ArgumentNullException("syncItem");
            }
            // TryParse gives null for a malformed id; the content checks need the parsed kind, so
            // in that case they are skipped and only the format message is reported.
            var parsedSyncId = SyncId.TryParse(syncItem.Id);
            // Deleted items may carry no content, so the id-kind against content check applies
            // only to live items. Each branch tests a different id kind, so at most one message
            // comes out here; kinds not listed get none.
            if (parsedSyncId != null && !syncItem.IsDeleted) {
                if (parsedSyncId.Kind == SyncItemKind.Heading && syncItem.Heading == null) {
                    yield return "Sync item content must not be empty for a non-deleted heading.";
                }
                else if (parsedSyncId.Kind == SyncItemKind.Line && syncItem.Line == null) {
                    yield return "Sync item content must not be empty for a non-deleted line.";
                }
                else if (parsedSyncId.Kind == SyncItemKind.Fragment && syncItem.Fragment == null) {
                    yield return "Sync item content must not be empty for a non-deleted fragment.";
                }
                else if (parsedSyncId.Kind == SyncItemKind.Word && syncItem.Word == null) {
                    yield return "Sync item content must not be empty for a non-deleted word.";
                }
            }
            if (parsedSyncId == null) {
                yield return "Sync ID must be in a valid format.";
            }
            // Headings and lines must carry a Version; fragments, words and preferences may leave
            // it null.
            if (syncItem.Heading != null || syncItem.Line != null) {
                if (syncItem.Version == null) {
                    yield return "Version must not be null for headings and lines.";
                }
            }
            // Version is nullable, and the lifted comparison is false for null, so a missing
            // Version never raises this message; only a present value below zero does.
            if (syncItem.Version < 0) {
                yield return "Version must not be negative.";
            }
            // Collects the five mutually exclusive content slots so the upload and download rules
            // below can count how many are non-null.
            var setItems = new object[] { syncItem.Heading, syncItem.Line, syncItem.Fragment, syncItem.Word, syncItem.Preferences };
            if (isUpload) {
                // A sync up must carry exactly one content object; an upload with none fails here
                // even when IsDeleted is true, so an uploaded deletion still carries its content.
                if (setItems.WhereNotNull().Count() != 1) {
                    yield return "Only one of heading, line, fragment, word, and preferences must be set on a sync up.";
                }
                // Upload mapping always writes null here, and a DTO carrying a value is rejected.
                if (syncItem.Epoch != null) {
                    yield return "Epoch must not be set on a sync up.";
                }
            }
            else {
                // On a sync down zero content objects are allowed, which is how a tombstone
                // arrives; two or more are rejected. Example: Heading and Word both set give a
                // count of 2 and this message.
                if (setItems.WhereNotNull().Count() > 1) {
                    yield return "At most one of heading, line, fragment, word, and preferences must be set on a sync down.";
                }
                // Same lifted comparison as for Version: a null Epoch passes, only a negative one
                // fails.
                if (syncItem.Epoch < 0) {
                    yield return "Epoch must not be negative.";
                }
            }
            // An item with no content is read as a tombstone, and a tombstone must say it is
            // deleted. On upload this message comes in addition to the count message above.
            if (!setItems.WhereNotNull().Any() && !syncItem.IsDeleted) {
                yield return "isDeleted must be true on a tombstone.";
            }
            // Each nested overload yields nothing for a null argument, so only the content that is
            // set adds messages, each tagged with its slot name. Heading and line rules differ
            // between sync up and sync down; fragment and word rules do not, so they get no flag.
            // Preferences get no check beyond the counting above.
            foreach (var error in GetValidationErrors(syncItem.Heading, isUpload).Select(x => StringUtility.FormatInvariant("Heading: {0}", x))
                    .Concat(GetValidationErrors(syncItem.Line, isUpload).Select(x => StringUtility.FormatInvariant("Line: {0}", x)))
                    .Concat(GetValidationErrors(syncItem.Fragment).Select(x => StringUtility.FormatInvariant("Fragment: {0}", x)))
                    .Concat(GetValidationErrors(syncItem.Word).Select(x => StringUtility.FormatInvariant("Word: {0}", x)))) {
                yield return error;
            }
        }

        /// <summary>
        /// Chooses the DTO shape by testing the item's runtime type in turn. Each branch copies the
        /// shared envelope (rendered id, deletion flag, version, modification date, and Epoch only
        /// on download) plus the type's own content, and every branch except the tombstone parses
        /// the stored Extra JSON string back into a JObject. A subtype matching none of the tests
        /// raises InvalidOperationException.
        /// </summary>
        static SyncItemDto Map(SyncItem syncItem, bool isUpload) {
            if (syncItem == null) {
                return null;
            }
            var heading = syncItem as DocumentHeadingSyncItem;
            // The title always goes out; group, resource, references and external id are left null
            // on upload, where heading validation forbids them. The external id is written through
            // GuidUtility.ToLowerNoDashString, the form that the reverse mapping and download
            // validation read.
            if (heading != null) {
                return new SyncItemDto {
                    Id = heading.SyncId.Render(),
                    IsDeleted = heading.IsDeleted,
                    Version = heading.Version,
                    Epoch = isUpload ? (int?)null : heading.Epoch,
                    ModifiedDate = heading.ModifiedDate,
                    Heading = new DocumentHeadingDto {
                        Title = heading.Title,
                        GroupId = isUpload ? null : heading.GroupId,
                        ResourceId = isUpload ? null : heading.ResourceId,
                        References = isUpload ? null : heading.References,
                        ExternalId = isUpload
                            ? null
                            : (heading.ExternalId == null ? null : GuidUtility.ToLowerNoDashString(heading.ExternalId.Value))
                    },
                    Extra = syncItem.ExtraPropertiesJson == null ? null : JsonUtility.FromJson<JObject>(syncItem.ExtraPropertiesJson)
                };
            }
            var line = syncItem as LineDefinitionSyncItem;
            if (line != null) {
                LineDefinitionCompleteDto completeDto;
                // A missing completion rule stays null. Otherwise the first present rule wins:
                // occurrence, then match, then the AllWords flag, which is copied even when false.
                // The reverse mapping tests in the same order.
                if (line.Complete == null) {
                    completeDto = null;
                }
                else {
                    if (line.Complete.Occurrence != null) {
                        completeDto = new LineDefinitionCompleteDto {
                            Occurrence = new OccurrenceDto {
                                Count = line.Complete.Occurrence.Count,
                                Kind = OccurrenceKindMapper.Map(line.Complete.Occurrence.Kind),
                                Source = CreateDocumentOrResourceLine(line.Complete.Occurrence.Source)
                            }
                        };
                    }
                    else if (line.Complete.Match != null) {
                        completeDto = new LineDefinitionCompleteDto {
                            Match = new MatchDto {
                                Query = line.Complete.Match.Query,
                                Source = CreateDocumentOrResourceLine(line.Complete.Match.Source)
                            }
                        };
                    }
                    else {
                        // Reached when neither occurrence nor match is present, so the AllWords
                        // value alone describes the rule.
                        completeDto = new LineDefinitionCompleteDto { AllWords = line.Complete.AllWords };
                    }
                }

                LineDefinitionTypeDto typeDto;
                // The type is chosen by which payload is set, tested as list, then data type, then
                // text; a type with none of them is written as a number line. The Kind string is
                // filled only on download, since upload validation rejects any Kind.
                if (line.Type.List != null) {
                    typeDto = new LineDefinitionTypeDto { Kind = isUpload ? null : c_listLineKind, List = line.Type.List };
                }
                else if (line.Type.DataType != null) {
                    typeDto = new LineDefinitionTypeDto { Kind = isUpload ? null : c_dataTypeLineKind, DataType = line.Type.DataType };
                }
                else if (line.Type.Text != null) {
                    // Text lines also carry their language, pattern and gloss source; the gloss
                    // source is converted by MapResourceList, which follows composite lists
                    // recursively.
                    typeDto = new LineDefinitionTypeDto {
                        Kind = isUpload ? null : c_textLineKind,
                        Text = new LineDefinitionTextTypeDto {
                            Language = line.Type.Text.Language,
                            GlossSource = MapResourceList(line.Type.Text.GlossSource),
                            Regex = line.Type.Text.Regex
                        },
                    };
                }
                else {
                    // A number line has no payload, so on upload the type DTO is empty apart from
                    // a null Kind.
                    typeDto = new LineDefinitionTypeDto { Kind = isUpload ? null : c_numberLineKind };
                }

                LineDefinitionSuggestDto suggestDto;
                // A suggestion points at either a document line or a resource line; a non-null
                // document line takes precedence, and the foldings are copied in both cases.
                if (line.Suggest == null) {
                    suggestDto = null;
                }
                else if (line.Suggest.DocumentLine != null) {
                    suggestDto = new LineDefinitionSuggestDto { DocumentLine = line.Suggest.DocumentLine, Foldings = line.Suggest.Foldings };
                }
                else {
                    suggestDto = new LineDefinitionSuggestDto { ResourceLine = line.Suggest.ResourceLine, Foldings = line.Suggest.Foldings };
                }

                return new SyncItemDto {
                    Id = line.SyncId.Render(),
                    IsDeleted = line.IsDeleted,
                    Version = line.Version,
                    Epoch = isUpload ? (int?)null : line.Epoch,
                    ModifiedDate = line.ModifiedDate,
                    Line = new LineDefinitionDto {
                        Title = line.Title,
                        Type = typeDto,
                        Suggest = suggestDto,
                        Complete = completeDto
                    },
                    Extra = syncItem.ExtraPropertiesJson == null ? null : JsonUtility.FromJson<JObject>(syncItem.ExtraPropertiesJson)
                };
            }
            var fragment = syncItem as FragmentSyncItem;
            // Fragment status goes through FragmentStatusMapper to its wire form; the translation
            // text is copied as it is.
            if (fragment != null) {
                return new SyncItemDto {
                    Id = fragment.SyncId.Render(),
                    IsDeleted = fragment.IsDeleted,
                    Version = fragment.Version,
                    Epoch = isUpload ? (int?)null : fragment.Epoch,
                    ModifiedDate = fragment.ModifiedDate,
                    Fragment = new FragmentDto { Status = FragmentStatusMapper.Map(fragment.Status), Translation = fragment.Translation },
                    Extra = syncItem.ExtraPropertiesJson == null ? null : JsonUtility.FromJson<JObject>(syncItem.ExtraPropertiesJson)
                };
            }
            var word = syncItem as WordSyncItem;
            if (word != null) {
                // The model keys each line entry by a line id object; the DTO keeps only its
                // LineId part, and the reverse mapping rebuilds the key from the item's own
                // document id. Two keys sharing a LineId would make ToDictionary throw
                // ArgumentException. The finished dictionary is wrapped read-only.
                return new SyncItemDto {
                    Id = word.SyncId.Render(),
                    IsDeleted = word.IsDeleted,
                    Version = word.Version,
                    Epoch = isUpload ? (int?)null : word.Epoch,
                    ModifiedDate = word.ModifiedDate,
                    Word = new WordDto {
                        Lines = word.Lines.ToDictionary(x => x.Key.LineId, x => new LineInfoDto {
                            Values = x.Value.Values,
                            Merge = x.Value.Merge,
                            Note = x.Value.Note
                        }).AsReadOnly()
                    },
                    Extra = syncItem.ExtraPropertiesJson == null ? null : JsonUtility.FromJson<JObject>(syncItem.ExtraPropertiesJson)
                };
            }
            var preferencesSyncItem = syncItem as PreferencesSyncItem;
            // Preference values are held as a JSON string and parsed with JObject.Parse, so the
            // stored text has to be a JSON object; any other text makes the parse throw.
            if (preferencesSyncItem != null) {
                return new SyncItemDto {
                    Id = preferencesSyncItem.SyncId.Render(),
                    IsDeleted = preferencesSyncItem.IsDeleted,
                    Version = preferencesSyncItem.Version,
                    Epoch = isUpload ? (int?)null : preferencesSyncItem.Epoch,
                    ModifiedDate = preferencesSyncItem.ModifiedDate,
                    Preferences = JObject.Parse(preferencesSyncItem.Values),
                    Extra = syncItem.ExtraPropertiesJson == null ? null : JsonUtility.FromJson<JObject>(syncItem.ExtraPropertiesJson)
                };
            }
            var tombstone = syncItem as TombstoneSyncItem;
            // A tombstone carries only the envelope: no content slot and no Extra.
            if (tombstone != null) {
                return new SyncItemDto {
                    Id = tombstone.SyncId.Render(),
                    IsDeleted = tombstone.IsDeleted,
                    Version = tombstone.Version,
                    Epoch = isUpload ? (int?)null : tombstone.Epoch,
                    ModifiedDate = tombstone.ModifiedDate,
                };
            }
            // Reached only for an item whose runtime type matched none of the tests above.
            throw new InvalidOperationException("syncItem must be a valid type of SyncItem.");
        }

        /// <summary>
        /// Validation runs to completion before anything is built, so the branches below may assume
        /// the checked rules. Example: a download DTO marked deleted, with no content, Version -1
        /// and an id that fails to parse gives "syncItem must be a valid sync item. Sync ID must be
        /// in a valid format. Version must not be negative.".
        /// </summary>
        static SyncItem Map(SyncItemDto syncItem, bool isUpload) {
            if (syncItem == null) {
                return null;
            }
            // ToReadOnlyCollection drives the lazy iterator to the end, so every message is
            // gathered before the count is read.
            var validationErrors = GetValidationErrors(syncItem, isUpload).ToReadOnlyCollection();
            if (validationErrors.Count != 0) {
                throw new ArgumentException(StringUtility.FormatInvariant("syncItem must be a valid sync item. {0}", StringUtility.Join(validationErrors, " ")), "syncItem");
            }
            // Parse is used only now, after validation has confirmed that TryParse accepts the id.
            var parsedSyncId = SyncId.Parse(syncItem.Id);
            // Content slots are tested in the same order as in the validation's slot array;
            // validation has already limited them to at most one, so the first non-null slot
            // decides the model type.
            if (syncItem.Heading != null) {
                // Group, resource and references are passed as received; on upload validation has
                // forced them to null. The external id string is turned back into a Guid, and
                // Extra is re-serialized without indentation into the string form the model holds.
                return new DocumentHeadingSyncItem(
                    parsedSyncId,
                    syncItem.IsDeleted,
                    syncItem.Version,
                    syncItem.Epoch,
                    syncItem.ModifiedDate,
                    syncItem.Heading.Title,
                    syncItem.Heading.GroupId,
                    syncItem.Heading.ResourceId,
                    syncItem.Heading.References,
                    syncItem.Heading.ExternalId == null
                        ? (Guid?)null
                        : GuidUtility.FromLowerNoDashString(syncItem.Heading.ExternalId),
                    syncItem.Extra == null ? null : syncItem.Extra.ToString(Newtonsoft.Json.Formatting.None));
            }
            if (syncItem.Line != null) {
                LineDefinitionComplete completeDto;
                if (syncItem.Line.Complete == null) {
                    completeDto = null;
                }
                else {
                    // Same precedence as in the model-to-DTO direction. Validation has ensured
                    // exactly one of occurrence, match and AllWords is chosen, and that a match or
                    // occurrence has a non-null source before CreateDocumentOrResourceLine reads
                    // it.
                    if (syncItem.Line.Complete.Occurrence != null) {
                        completeDto = new LineDefinitionComplete(new Occurrence(
                            CreateDocumentOrResourceLine(syncItem.Line.Complete.Occurrence.Source),
                            syncItem.Line.Complete.Occurrence.Count,
                            OccurrenceKindMapper.Map(syncItem.Line.Complete.Occurrence.Kind)));
                    }
                    else if (syncItem.Line.Complete.Match != null) {
                        completeDto = new LineDefinitionComplete(new Match(
                            CreateDocumentOrResourceLine(syncItem.Line.Complete.Match.Source),
                            syncItem.Line.Complete.Match.Query));
                    }
                    else {
                        completeDto = new LineDefinitionComplete(syncItem.Line.Complete.AllWords);
                    }
                }

                LineDefinitionType lineTypeDto;
                // The payload alone decides the line type, in the same list, data type, text
                // order; the DTO's Kind string is not consulted. Type itself is non-null here
                // because a missing Type is a validation error, and no payload means a number
                // line.
                if (syncItem.Line.Type.List != null) {
                    lineTypeDto = LineDefinitionType.CreateListLine(syncItem.Line.Type.List);
                }
                else if (syncItem.Line.Type.DataType != null) {
                    lineTypeDto = LineDefinitionType.CreateDataTypeLine(syncItem.Line.Type.DataType);
                }
                else if (syncItem.Line.Type.Text != null) {
                    lineTypeDto = LineDefinitionType.CreateTextLine(new LineDefinitionTextType(
                        syncItem.Line.Type.Text.Language,
                        MapResourceList(syncItem.Line.Type.Text.GlossSource),
                        syncItem.Line.Type.Text.Regex));
                }
                else {
                    lineTypeDto = LineDefinitionType.CreateNumberLine();
                }

                LineDefinitionSuggest suggestDto;
                // Only DocumentLine is tested for null; validation has required exactly one of the
                // two references to be non-empty.
                if (syncItem.Line.Suggest == null) {
                    suggestDto = null;
                }
                else if (syncItem.Line.Suggest.DocumentLine != null) {
                    suggestDto = LineDefinitionSuggest.CreateWithDocumentLine(syncItem.Line.Suggest.DocumentLine, syncItem.Line.Suggest.Foldings);
                }
                else {
                    suggestDto = LineDefinitionSuggest.CreateWithResourceLine(syncItem.Line.Suggest.ResourceLine, syncItem.Line.Suggest.Foldings);
                }
                // The title, type, suggestion and completion built above are joined with the
                // envelope fields into the model line definition.
                return new LineDefinitionSyncItem(
                    parsedSyncId,
                    syncItem.IsDeleted,
                    syncItem.Version,
                    syncItem.Epoch,
                    syncItem.ModifiedDate,
                    syncItem.Line.Title,
                    lineTypeDto,
                    suggestDto,
                    completeDto,
                    syncItem.Extra == null ? null : syncItem.Extra.ToString(Newtonsoft.Json.Formatting.None));
            }
            if (syncItem.Fragment != null) {
                // FragmentStatusMapper turns the wire status back into the model value; validation
                // has already confirmed the status is one it accepts.
                return new FragmentSyncItem(
                    parsedSyncId,
                    syncItem.IsDeleted,
                    syncItem.Version,
                    syncItem.Epoch,
                    syncItem.ModifiedDate,
                    FragmentStatusMapper.Map(syncItem.Fragment.Status),
                    syncItem.Fragment.Translation,
                    syncItem.Extra == null ? null : syncItem.Extra.ToString(Newtonsoft.Json.Formatting.None));
            }
            if (syncItem.Word != null) {
                // Each word line key is rebuilt as a full line id from the item's document id and
                // the DTO key. Values win over Merge, and a line with neither keeps only its note;
                // validation forbids setting both Values and Merge.
                return new WordSyncItem(
                    parsedSyncId,
                    syncItem.IsDeleted,
                    syncItem.Version,
                    syncItem.Epoch,
                    syncItem.ModifiedDate,
                    syncItem.Word.Lines.ToDictionary(x => SyncId.CreateLineId(parsedSyncId.DocId, x.Key), x =>
                        x.Value.Values != null
                            ? new LineInfo(x.Value.Values, x.Value.Note)
                            : x.Value.Merge != null
                                ? new LineInfo(x.Value.Merge, x.Value.Note)
                                : new LineInfo(x.Value.Note)).AsReadOnly(),
                    syncItem.Extra == null ? null : syncItem.Extra.ToString(Newtonsoft.Json.Formatting.None));
            }
            if (syncItem.Preferences != null) {
                // The preferences JObject is serialized back to a string through
                // JsonUtility.ToJson, the form the model stores and the reverse mapping parses.
                return new PreferencesSyncItem(
                    parsedSyncId,
                    syncItem.IsDeleted,
                    syncItem.Version,
                    syncItem.Epoch,
                    syncItem.ModifiedDate,
                    JsonUtility.ToJson(syncItem.Preferences),
                    syncItem.Extra == null ? null : syncItem.Extra.ToString(Newtonsoft.Json.Formatting.None));
            }
            // With no content set: on upload validation demands exactly one slot, so this is
            // reached only on download, where the tombstone rule has made IsDeleted true. Neither
            // IsDeleted nor Extra is passed on.
            return new TombstoneSyncItem(
                parsedSyncId,
                syncItem.Version,
                syncItem.Epoch,
                syncItem.ModifiedDate);
        }

        /// <summary>
        /// Switches on the list's Kind, casts to the matching concrete class and copies only the
        /// fields that kind uses, leaving the rest null as the DTO validation demands.
        /// ResourceListKindMapper turns the enum into its wire string, and a null list gives null.
        /// </summary>
        static ResourceListDto MapResourceList(ResourceList resourceList) {
            if (resourceList == null) {
                return null;
            }
            switch (resourceList.Kind) {
                case ResourceListKind.All: {
                        var all = (AllResourceList)resourceList;
                        return new ResourceListDto {
                            Kind = ResourceListKindMapper.Map(all.Kind),
                            Title = all.Title,
                            ResourceType = all.ResourceType
                        };
                    }
                case ResourceListKind.ByDataType: {
                        var byDataType = (ByDataTypeResourceList)resourceList;
                        return new ResourceListDto {
                            Kind = ResourceListKindMapper.Map(byDataType.Kind),
                            Title = byDataType.Title,
                            DataType = byDataType.DataType
                        };
                    }
                case ResourceListKind.Collection: {
                        var collection = (CollectionResourceList)resourceList;
                        return new ResourceListDto {
                            Kind = ResourceListKindMapper.Map(collection.Kind),
                            CollectionName = collection.CollectionName,
                            ResourceType = collection.ResourceType
                        };
                    }
                case ResourceListKind.Composite: {
                        var composite = (CompositeResourceList)resourceList;
                        // Each provider is mapped by this same method, so composites nested inside
                        // composites are followed to any depth.
                        return new ResourceListDto {
                            Kind = ResourceListKindMapper.Map(composite.Kind),
                            Providers = composite.Providers.Select(MapResourceList).ToReadOnlyCollection()
                        };
                    }
                case ResourceListKind.GroupedText: {
                        var groupedText = (GroupedTextResourceList)resourceList;
                        return new ResourceListDto {
                            Kind = ResourceListKindMapper.Map(groupedText.Kind),
                            Title = groupedText.Title,
                            ResourceIds = groupedText.ResourceIds
                        };
                    }
                case ResourceListKind.Multiple: {
                        var multiple = (MultipleResourceList)resourceList;
                        return new ResourceListDto {
                            Kind = ResourceListKindMapper.Map(multiple.Kind),
                            ResourceIds = multiple.ResourceIds
                        };
                    }
                case ResourceListKind.MyContent: {
                        var myContent = (MyContentResourceList)resourceList;
                        return new ResourceListDto {
                            Kind = ResourceListKindMapper.Map(myContent.Kind),
                            Title = myContent.Title,
                        };
                    }
                case ResourceListKind.Open: {
                        var open = (OpenResourceList)resourceList;
                        return new ResourceListDto {
                            Kind = ResourceListKindMapper.Map(open.Kind),
                            Title = open.Title,
                            ResourceType = open.ResourceType
                        };
                    }
                case ResourceListKind.Single: {
                        // A single list holds one id, but the DTO has only a collection field, so
                        // the id is wrapped in a one-element read-only collection.
                        var single = (SingleResourceList)resourceList;
                        return new ResourceListDto {
                            Kind = ResourceListKindMapper.Map(single.Kind),
                            ResourceIds = new[] { single.ResourceId }.ToReadOnlyCollection(),
                        };
                    }
                case ResourceListKind.Top: {
                        var top = (TopResourceList)resourceList;
                        return new ResourceListDto {
                            Kind = ResourceListKindMapper.Map(top.Kind),
                            Title = top.Title,
                            DataType = top.DataType,
                            ResourceType = top.ResourceType,
                            ResultLimit = top.ResultLimit
                        };
                    }
                // Any Kind value not listed above raises InvalidOperationException.
                default:
                    throw new InvalidOperationException("The resource list kind was unknown.");
            }
        }

        /// <summary>
        /// Maps the wire Kind string to the enum first and builds the matching list from its
        /// fields. It is called only while converting a sync item DTO, after validation has checked
        /// the required fields for each kind.
        /// </summary>
        static ResourceList MapResourceList(ResourceListDto resourceList) {
            if (resourceList == null) {
                return null;
            }
            var kind = ResourceListKindMapper.Map(resourceList.Kind);
            switch (kind) {
                case ResourceListKind.All:
                    return new AllResourceList(resourceList.Title, resourceList.ResourceType);
                case ResourceListKind.ByDataType:
                    return new ByDataTypeResourceList(resourceList.Title, resourceList.DataType);
                case ResourceListKind.Collection:
                    return new CollectionResourceList(resourceList.CollectionName, resourceList.ResourceType);
                case ResourceListKind.Composite:
                    // Providers are converted by this same method, mirroring the recursion in the
                    // other direction.
                    return new CompositeResourceList(resourceList.Providers.Select(MapResourceList).ToReadOnlyCollection());
                case ResourceListKind.GroupedText:
                    return new GroupedTextResourceList(resourceList.Title, resourceList.ResourceIds);
                case ResourceListKind.Multiple:
                    return new MultipleResourceList(resourceList.ResourceIds);
                case ResourceListKind.MyContent:
                    return new MyContentResourceList(resourceList.Title);
                case ResourceListKind.Open:
                    return new OpenResourceList(resourceList.Title, resourceList.ResourceType);
                case ResourceListKind.Single:
                    // SingleOrDefault unwraps the one-element collection written by the reverse
                    // mapping; a collection with more than one id makes it throw
                    // InvalidOperationException.
                    return new SingleResourceList(resourceList.ResourceIds.SingleOrDefault());
                case ResourceListKind.Top:
                    // ResultLimit.Value relies on the Top validation rule that ResultLimit is set.
                    return new TopResourceList(
                        resourceList.Title,
                        resourceList.DataType,
                        resourceList.ResourceType,
                        resourceList.ResultLimit.Value);
                default:
                    throw new InvalidOperationException(StringUtility.FormatInvariant("The resource list kind was unknown. {0}", kind));
            }
        }

        /// <summary>
        /// A null DocumentLine selects the resource line; otherwise the document line is used
        /// whatever ResourceLine holds. The argument itself is dereferenced at once, and callers
        /// pass match and occurrence sources that validation has required to be present.
        /// </summary>
        static DocumentOrResourceLine CreateDocumentOrResourceLine(DocumentOrResourceLineDto documentOrResourceLineDto) {
            if (documentOrResourceLineDto.DocumentLine == null) {
                return DocumentOrResourceLine.CreateResourceLine(documentOrResourceLineDto.ResourceLine);
            }
            return DocumentOrResourceLine.CreateDocumentLine(documentOrResourceLineDto.DocumentLine);
        }

        /// <summary>
        /// Mirror of the conversion above: only the side in use is written, and the other stays
        /// null.
        /// </summary>
        static DocumentOrResourceLineDto CreateDocumentOrResourceLine(DocumentOrResourceLine documentOrResourceLine) {
            if (documentOrResourceLine.DocumentLine == null) {
                return new DocumentOrResourceLineDto { ResourceLine = documentOrResourceLine.ResourceLine };
            }
            return new DocumentOrResourceLineDto { DocumentLine = documentOrResourceLine.DocumentLine };
        }

        /// <summary>
        /// Title is required, non-blank and no longer than DocumentHeadingSyncItem.MaxTitleLength;
        /// the length check is skipped once the blank-title message is given. On upload the group,
        /// resource, references and external id must be absent; on download they are required or
        /// range-checked.
        /// </summary>
        static IEnumerable<string> GetValidationErrors(DocumentHeadingDto heading, bool isUpload) {
            if (heading != null) {
                if (heading.Title.IsNullOrWhiteSpace()) {
                    yield return "Title must be set.";
                }
                else if (heading.Title.Length > DocumentHeadingSyncItem.MaxTitleLength) {
                    yield return StringUtility.FormatInvariant("Title must not be longer than {0} characters.", DocumentHeadingSyncItem.MaxTitleLength);
                }
                if (isUpload) {
                    if (heading.GroupId != null) {
                        yield return "GroupId must not be set during a sync up.";
                    }
                    if (heading.ResourceId != null) {
                        yield return "ResourceId must not be set during a sync up.";
                    }
                    if (heading.References != null) {
                        yield return "References must not be set during a sync up.";
                    }
                    if (heading.ExternalId != null) {
                        yield return "ExternalId must not be set during a sync up.";
                    }
                }
                else {
                    // A null GroupId passes through the lifted comparison; only a negative id is
                    // reported.
                    if (heading.GroupId < 0) {
                        yield return "GroupId must not be non-negative.";
                    }
                    // A null or empty ResourceId is reported once, and the length limit applies
                    // only to a non-empty value.
                    if (heading.ResourceId.IsNullOrEmpty()) {
                        yield return "ResourceId must be set during a sync down.";
                    }
                    else if (heading.ResourceId != null && heading.ResourceId.Length > DocumentHeadingSyncItem.MaxResourceIdLength) {
                        yield return StringUtility.FormatInvariant("ResourceId must not be longer than {0} characters.", DocumentHeadingSyncItem.MaxResourceIdLength);
                    }
                    if (heading.References == null) {
                        yield return "References must be set during a sync down.";
                    }
                    // Download requires the ExternalId string to be accepted by
                    // GuidUtility.TryFromLowerNoDashString; a result with no value raises the
                    // message.
                    if (!GuidUtility.TryFromLowerNoDashString(heading.ExternalId).HasValue) {
                        yield return "ExternalId must be a valid lower, no-dash GUID.";
                    }
                }
            }
        }

        /// <summary>
        /// Title and type are required, then the type, suggestion and completion are validated by
        /// their own overloads under "Type: ", "Suggest: " and "Complete: " prefixes. A missing
        /// Type is reported once here, since the type overload yields nothing for null.
        /// </summary>
        static IEnumerable<string> GetValidationErrors(LineDefinitionDto line, bool isUpload) {
            if (line != null) {
                if (line.Title.IsNullOrWhiteSpace()) {
                    yield return "Title must be set.";
                }
                if (line.Type == null) {
                    yield return "Type must be set.";
                }
                foreach (var error in GetValidationErrors(line.Type, isUpload).Select(x => StringUtility.FormatInvariant("Type: {0}", x))
                        .Concat(GetValidationErrors(line.Suggest).Select(x => StringUtility.FormatInvariant("Suggest: {0}", x)))
                        .Concat(GetValidationErrors(line.Complete).Select(x => StringUtility.FormatInvariant("Complete: {0}", x)))) {
                    yield return error;
                }
            }
        }

        /// <summary>
        /// At most one payload may be set; the branch for the first present payload, in list, data
        /// type, text order, then checks on download that Kind agrees and repeats the exclusivity
        /// checks in kind-specific wording, so one mistake can yield two messages. Example: List
        /// and Text both set gives "At most one of List, DataType, and Text may be set." and "Text
        /// must not be set for a list line.".
        /// </summary>
        static IEnumerable<string> GetValidationErrors(LineDefinitionTypeDto type, bool isUpload) {
            if (type != null) {
                if (EnumerableUtility.WhereNotNull(new object[] { type.List, type.DataType, type.Text }).Count() > 1) {
                    yield return "At most one of List, DataType, and Text may be set.";
                }
                if (isUpload) {
                    if (type.Kind != null) {
                        yield return "Kind must not be set on a sync up.";
                    }
                }
                else if (!new[] { c_dataTypeLineKind, c_listLineKind, c_numberLineKind, c_textLineKind }.Contains(type.Kind ?? "")) {
                    yield return StringUtility.FormatInvariant("Line kind must be a valid kind. {0}", type.Kind);
                }
                if (type.List != null) {
                    // On download a list payload needs Kind exactly "list"; on upload Kind is
                    // already required to be null, so the agreement check is skipped.
                    if (!isUpload && type.Kind != c_listLineKind) {
                        yield return "Kind must be list if List is set.";
                    }
                    // A list payload that is present but empty is still rejected.
                    if (type.List.IsNullOrEmpty()) {
                        yield return "List must not be null or empty for a list line.";
                    }
                    if (type.DataType != null) {
                        yield return "Datatype must not be set for a list line.";
                    }
                    if (type.Text != null) {
                        yield return "Text must not be set for a list line.";
                    }
                }
                else if (type.DataType != null) {
                    // A data type payload needs Kind "dataType" on download and a non-blank value.
                    if (!isUpload && type.Kind != c_dataTypeLineKind) {
                        yield return "Kind must be dataType if DataType is set.";
                    }
                    if (type.List != null) {
                        yield return "List must not be set for a datatype line.";
                    }
                    if (type.DataType.IsNullOrWhiteSpace()) {
                        yield return "Datatype must not be null for a datatype line.";
                    }
                    if (type.Text != null) {
                        yield return "Text must not be set for a datatype line.";
                    }
                }
                else if (type.Text != null) {
                    // A text payload needs Kind "text" on download.
                    if (!isUpload && type.Kind != c_textLineKind) {
                        yield return "Kind must be text if Text is set.";
                    }
                    if (type.List != null) {
                        yield return "List must not be set for a text line.";
                    }
                    if (type.DataType != null) {
                        yield return "Datatype must not be set for a text line.";
                    }
                    if (type.Text == null) {
                        yield return "Text must be set for a text line.";
                    }
                    // The text payload's language and gloss source are checked by the text
                    // overload, and its messages get a "Text: " prefix.
                    foreach (var error in GetValidationErrors(type.Text).Select(x => StringUtility.FormatInvariant("Text: {0}", x))) {
                        yield return error;
                    }
                }
                else {
                    if (type.List != null) {
                        yield return "List must not be set for a number line.";
                    }
                    if (type.DataType != null) {
                        yield return "Datatype must not be set for a number line.";
                    }
                    if (type.Text != null) {
                        yield return "Text must not be set for a number line.";
                    }
                }
            }
        }

        /// <summary>
        /// Exactly one of the two references must be null or empty, which means the other is
        /// filled. Example: both set gives a count of 0 and both empty gives 2; either way the
        /// message appears.
        /// </summary>
        static IEnumerable<string> GetValidationErrors(LineDefinitionSuggestDto suggest) {
            if (suggest != null) {
                if (new[] { suggest.DocumentLine, suggest.ResourceLine }.Count(x => x.IsNullOrEmpty()) != 1) {
                    yield return "DocumentLine or ResourceLine must be set.";
                }
            }
        }

        /// <summary>
        /// Language is required; Regex is not checked here, and the gloss source is checked by the
        /// resource list overload under a "GlossSource: " prefix.
        /// </summary>
        static IEnumerable<string> GetValidationErrors(LineDefinitionTextTypeDto text) {
            if (text != null) {
                if (text.Language.IsNullOrWhiteSpace()) {
                    yield return "Language must be set.";
                }
                foreach (var error in GetValidationErrors(text.GlossSource).Select(x => StringUtility.FormatInvariant("GlossSource: {0}", x))) {
                    yield return error;
                }
            }
        }

        /// <summary>
        /// Keyed on the wire Kind string with an exact, case-sensitive match. Each case requires
        /// the fields its kind uses and rejects the others, the same shapes MapResourceList
        /// produces and consumes. A null list yields nothing.
        /// </summary>
        static IEnumerable<string> GetValidationErrors(ResourceListDto resourceList) {
            if (resourceList != null) {
                switch (resourceList.Kind) {
                    // All and Open share one shape: a required title, with ResourceType left
                    // unchecked.
                    case "All":
                    case "Open":
                        if (resourceList.Title.IsNullOrWhiteSpace()) {
                            yield return StringUtility.FormatInvariant("Title must be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.DataType != null) {
                            yield return StringUtility.FormatInvariant("DataType must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.CollectionName != null) {
                            yield return StringUtility.FormatInvariant("CollectionName must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.Providers != null) {
                            yield return StringUtility.FormatInvariant("Providers must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResourceIds != null) {
                            yield return StringUtility.FormatInvariant("ResourceIds must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResultLimit != null) {
                            yield return StringUtility.FormatInvariant("ResultLimit must not be set for {0} resource list.", resourceList.Kind);
                        }
                        break;
                    // ByDataType needs a title and a data type and allows nothing else.
                    case "ByDataType":
                        if (resourceList.Title.IsNullOrWhiteSpace()) {
                            yield return StringUtility.FormatInvariant("Title must be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.DataType.IsNullOrWhiteSpace()) {
                            yield return StringUtility.FormatInvariant("DataType must be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResourceType != null) {
                            yield return StringUtility.FormatInvariant("ResourceType must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.CollectionName != null) {
                            yield return StringUtility.FormatInvariant("CollectionName must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.Providers != null) {
                            yield return StringUtility.FormatInvariant("Providers must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResourceIds != null) {
                            yield return StringUtility.FormatInvariant("ResourceIds must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResultLimit != null) {
                            yield return StringUtility.FormatInvariant("ResultLimit must not be set for {0} resource list.", resourceList.Kind);
                        }
                        break;
                    // Collection needs a collection name; ResourceType is allowed and left
                    // unchecked.
                    case "Collection":
                        if (resourceList.CollectionName.IsNullOrWhiteSpace()) {
                            yield return StringUtility.FormatInvariant("CollectionName must be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.Title != null) {
                            yield return StringUtility.FormatInvariant("Title must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.DataType != null) {
                            yield return StringUtility.FormatInvariant("DataType must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.Providers != null) {
                            yield return StringUtility.FormatInvariant("Providers must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResourceIds != null) {
                            yield return StringUtility.FormatInvariant("ResourceIds must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResultLimit != null) {
                            yield return StringUtility.FormatInvariant("ResultLimit must not be set for {0} resource list.", resourceList.Kind);
                        }
                        break;
                    // Composite needs a non-empty provider list and has no fields of its own; a
                    // null list and an empty list give different messages.
                    case "Composite":
                        if (resourceList.Providers == null) {
                            yield return StringUtility.FormatInvariant("Providers must be set for {0} resource list.", resourceList.Kind);
                        }
                        else if (resourceList.Providers.Count == 0) {
                            yield return StringUtility.FormatInvariant("Providers must not be an empty collection for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.Title != null) {
                            yield return StringUtility.FormatInvariant("Title must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResourceType != null) {
                            yield return StringUtility.FormatInvariant("ResourceType must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.DataType != null) {
                            yield return StringUtility.FormatInvariant("DataType must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.CollectionName != null) {
                            yield return StringUtility.FormatInvariant("CollectionName must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResourceIds != null) {
                            yield return StringUtility.FormatInvariant("ResourceIds must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResultLimit != null) {
                            yield return StringUtility.FormatInvariant("ResultLimit must not be set for {0} resource list.", resourceList.Kind);
                        }
                        // Each provider is validated by this same method, so nested lists are
                        // checked to any depth with one "Providers: " prefix per level;
                        // EmptyIfNull keeps a missing list from throwing after its message was
                        // given. Example: a Top provider missing ResultLimit gives "Providers:
                        // ResultLimit must be set for Top resource list.".
                        foreach (var error in ListUtility.EmptyIfNull(resourceList.Providers).Select(GetValidationErrors).SelectMany(x => x).Select(x => StringUtility.FormatInvariant("Providers: {0}", x))) {
                            yield return error;
                        }
                        break;
                    // GroupedText needs a title and at least one resource id.
                    case "GroupedText":
                        if (resourceList.Title.IsNullOrWhiteSpace()) {
                            yield return StringUtility.FormatInvariant("Title must be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResourceIds.IsNullOrEmpty()) {
                            yield return StringUtility.FormatInvariant("ResourceIds must be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.DataType != null) {
                            yield return StringUtility.FormatInvariant("DataType must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.CollectionName != null) {
                            yield return StringUtility.FormatInvariant("CollectionName must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.Providers != null) {
                            yield return StringUtility.FormatInvariant("Providers must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResourceType != null) {
                            yield return StringUtility.FormatInvariant("ResourceType must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResultLimit != null) {
                            yield return StringUtility.FormatInvariant("ResultLimit must not be set for {0} resource list.", resourceList.Kind);
                        }
                        break;
                    // Multiple and Single share one rule: a non-empty ResourceIds list and nothing
                    // else.
                    case "Multiple":
                    case "Single":
                        if (resourceList.Title != null) {
                            yield return StringUtility.FormatInvariant("Title must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResourceIds.IsNullOrEmpty()) {
                            yield return StringUtility.FormatInvariant("ResourceIds must be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.DataType != null) {
                            yield return StringUtility.FormatInvariant("DataType must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.CollectionName != null) {
                            yield return StringUtility.FormatInvariant("CollectionName must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.Providers != null) {
                            yield return StringUtility.FormatInvariant("Providers must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResourceType != null) {
                            yield return StringUtility.FormatInvariant("ResourceType must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResultLimit != null) {
                            yield return StringUtility.FormatInvariant("ResultLimit must not be set for {0} resource list.", resourceList.Kind);
                        }
                        break;
                    // MyContent needs a title and allows nothing else.
                    case "MyContent":
                        if (resourceList.Title.IsNullOrWhiteSpace()) {
                            yield return StringUtility.FormatInvariant("Title must be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.CollectionName != null) {
                            yield return StringUtility.FormatInvariant("CollectionName must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.DataType != null) {
                            yield return StringUtility.FormatInvariant("DataType must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.Providers != null) {
                            yield return StringUtility.FormatInvariant("Providers must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResourceIds != null) {
                            yield return StringUtility.FormatInvariant("ResourceIds must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResourceType != null) {
                            yield return StringUtility.FormatInvariant("ResourceType must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResultLimit != null) {
                            yield return StringUtility.FormatInvariant("ResultLimit must not be set for {0} resource list.", resourceList.Kind);
                        }
                        break;
                    // Top needs a title, a data type and a result limit; ResourceType is allowed
                    // and left unchecked. The limit is later read through ResultLimit.Value.
                    case "Top":
                        if (resourceList.Title.IsNullOrWhiteSpace()) {
                            yield return StringUtility.FormatInvariant("Title must be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.DataType.IsNullOrWhiteSpace()) {
                            yield return StringUtility.FormatInvariant("DataType must be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.CollectionName != null) {
                            yield return StringUtility.FormatInvariant("CollectionName must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.Providers != null) {
                            yield return StringUtility.FormatInvariant("Providers must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResourceIds != null) {
                            yield return StringUtility.FormatInvariant("ResourceIds must not be set for {0} resource list.", resourceList.Kind);
                        }
                        if (resourceList.ResultLimit == null) {
                            yield return StringUtility.FormatInvariant("ResultLimit must be set for {0} resource list.", resourceList.Kind);
                        }
                        break;
                    // Any other Kind, including null, yields a single message.
                    default:
                        yield return StringUtility.FormatInvariant("ResourceList must be a valid kind. {0}", resourceList.Kind);
                        break;
                }
            }
        }

        /// <summary>
        /// Exactly one of the two references must be non-empty; string.IsNullOrEmpty counts an
        /// empty string as absent.
        /// </summary>
        static IEnumerable<string> GetValidationErrors(DocumentOrResourceLineDto line) {
            if (line != null) {
                if (new[] { line.DocumentLine, line.ResourceLine }.Count(string.IsNullOrEmpty) != 1) {
                    yield return "Only one of DocumentLine or ResourceLine must be set.";
                }
            }
        }

        /// <summary>
        /// Exactly one completion rule must be chosen, and AllWords counts only when true. Example:
        /// AllWords false with Match and Occurrence both null gives 0 and the message; Match plus
        /// Occurrence gives 2.
        /// </summary>
        static IEnumerable<string> GetValidationErrors(LineDefinitionCompleteDto complete) {
            if (complete != null) {
                if (new[] { complete.AllWords, complete.Match != null, complete.Occurrence != null }.Count(x => x) != 1) {
                    yield return "Only one of AllWords, Match, or Occurrence must be set.";
                }
                foreach (var error in GetValidationErrors(complete.Match).Select(x => StringUtility.FormatInvariant("Match: {0}", x))
                        .Concat(GetValidationErrors(complete.Occurrence).Select(x => StringUtility.FormatInvariant("Occurrence: {0}", x)))) {
                    yield return error;
                }
            }
        }

        /// <summary>
        /// A null source yields only the "Source must be set" message, since the nested source
        /// overload yields nothing for null; a present source gets its own one-of check under a
        /// "Source: " prefix.
        /// </summary>
        static IEnumerable<string> GetValidationErrors(MatchDto match) {
            if (match != null) {
                if (match.Source == null) {
                    yield return "Source must be set on Match.";
                }
                if (match.Query.IsNullOrWhiteSpace()) {
                    yield return "Query must be set on Match.";
                }
                foreach (var error in GetValidationErrors(match.Source).Select(x => StringUtility.FormatInvariant("Source: {0}", x))) {
                    yield return error;
                }
            }
        }

        /// <summary>
        /// Count must be above zero and Kind must be exactly "less" or "more", lower case; the
        /// source is checked as for a match.
        /// </summary>
        static IEnumerable<string> GetValidationErrors(OccurrenceDto occurrence) {
            if (occurrence != null) {
                if (occurrence.Source == null) {
                    yield return "Source must be set on Occurrence.";
                }
                if (occurrence.Count <= 0) {
                    yield return "Count must be a positive integer.";
                }
                if (occurrence.Kind != "less" && occurrence.Kind != "more") {
                    yield return "Kind must be set to less or more.";
                }
                foreach (var error in GetValidationErrors(occurrence.Source).Select(x => StringUtility.FormatInvariant("Source: {0}", x))) {
                    yield return error;
                }
            }
        }

        /// <summary>
        /// A null Translation is allowed; a present one is limited to
        /// FragmentSyncItem.MaxTranslationLength, and the status must be accepted by
        /// FragmentStatusMapper.
        /// </summary>
        static IEnumerable<string> GetValidationErrors(FragmentDto fragment) {
            if (fragment != null) {
                if (fragment.Translation != null && fragment.Translation.Length > FragmentSyncItem.MaxTranslationLength) {
                    yield return StringUtility.FormatInvariant("Translation length must not exceed {0} characters.", FragmentSyncItem.MaxTranslationLength);
                }
                if (!FragmentStatusMapper.IsValidFragmentStatus(fragment.Status)) {
                    yield return StringUtility.FormatInvariant("Status must be a valid status. {0}", fragment.Status);
                }
            }
        }

        /// <summary>
        /// A null word or null Lines yields no messages. Keys must be non-blank, and each entry's
        /// value is checked under a "Lines: " prefix that does not name the key.
        /// </summary>
        static IEnumerable<string> GetValidationErrors(WordDto word) {
            if (word != null && word.Lines != null) {
                if (word.Lines.Keys.Any(string.IsNullOrWhiteSpace)) {
                    yield return "Word line keys must not be null or whitespace.";
                }
                foreach (var error in word.Lines.Values.Select(GetValidationErrors).SelectMany(x => x).Select(x => StringUtility.FormatInvariant("Lines: {0}", x))) {
                    yield return error;
                }
            }
        }

        /// <summary>
        /// Merge and Values are alternatives, and each is size-limited; a null entry yields
        /// nothing.
        /// </summary>
        static IEnumerable<string> GetValidationErrors(LineInfoDto lineInfo) {
            if (lineInfo != null) {
                if (lineInfo.Merge != null && lineInfo.Values != null) {
                    yield return "Merge and Values must not both be set";
                }
                // A present but empty Merge string is an error; an absent one is fine.
                if (lineInfo.Merge != null && lineInfo.Merge.Length == 0) {
                    yield return "Merge must not be empty.";
                }
                if (lineInfo.Merge != null && lineInfo.Merge.Length > LineInfo.MaxMergeLength) {
                    yield return StringUtility.FormatInvariant("Merge length must not exceed {0} characters", LineInfo.MaxMergeLength);
                }
                // The values are measured after serialization, so the quotes, commas and brackets
                // of the JSON array count toward MaxValuesJsonLength along with the text of the
                // values.
                if (lineInfo.Values != null && JsonUtility.ToJson(lineInfo.Values).Length > MaxValuesJsonLength) {
                    yield return StringUtility.FormatInvariant("Combined values in JSON format must not exceed {0} characters", MaxValuesJsonLength);
                }
                // EmptyIfNull lets a null Values list pass, while each present entry must be
                // non-blank.
                if (ListUtility.EmptyIfNull(lineInfo.Values).Any(string.IsNullOrWhiteSpace)) {
                    yield return "Values must not contain any null or whitespace entries.";
                }
                // A null Note is allowed; a present one is limited to LineInfo.MaxNoteLength.
                if (lineInfo.Note != null && lineInfo.Note.Length > LineInfo.MaxNoteLength) {
                    yield return StringUtility.FormatInvariant("Note length must not exceed {0} characters", LineInfo.MaxNoteLength);
                }
            }
        }
    }
}
