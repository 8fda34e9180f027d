/*
 * Adds database helpers to the partial SermonManager class for the Blocks table.
 * UpdateBlockAndClearLastUploadIdIfModified writes a block's fields only when at least one of them
 * differs. Its return value reports whether a row changed. DeleteBlock removes a row by id.
 * GetValueInClauseAndParameters builds numbered placeholders and a flat name/value array for an
 * SQL IN list. TableNames lists the tables that carry sync columns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Lorvinix.SermonWriterApi;
using Lorvinix.Sync.V3;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
    public sealed partial class SermonManager : DocumentKindManager
    {
        private static partial class DatabaseActions
        {
            /// <summary>
            /// Returns true only when exactly one row is updated. That happens when the Id exists
            /// and some compared column differs from its new value. A row that already matches is
            /// left untouched, including LastUploadId and ModifiedDate, and the method returns
            /// false.
            /// </summary>
            public static Boolean UpdateBlockAndClearLastUploadIdIfModified(
                IConnector conn,
                Int64 blockId,
                Int64? version,
                Int32? epoch,
                SyncItemState syncState,
                String modifiedDate,
                BlockSyncItem syncItem)
            {
                // IS NOT compares null-safely, so a column that is null on both sides counts as
                // unchanged. SyncState and ModifiedDate are assigned but not compared, so a change
                // in only those two leaves the row as it was. Passage, clipping, editable and
                // slide-group values are mapped and serialized to JSON first, so they are compared
                // as text. Setting isDeleted to 0 revives a row that was flagged as deleted.
                return conn.ExecuteNonQuery(@"
					update Blocks
					set LastUploadId = null, Version = @Version, Epoch = @Epoch, SyncState = @SyncState, ModifiedDate = @ModifiedDate,
						Kind = @Kind,
						Question = @Question,
						Handout = @Handout,
						Indent = @Indent,
						Content = @Content,
						PassageJson = @PassageJson,
						ClippingJson = @ClippingJson,
						EditablePassageJson = @EditablePassageJson,
						EditableClippingJson = @EditableClippingJson,
						Style = @Style,
						Rank = @Rank,
						SlideGroupsJson = @SlideGroupsJson,
						NeedsSlides = @NeedsSlides,
						UiVersion = @UiVersion,
						ExtraPropertiesJson = @ExtraPropertiesJson,
						isDeleted = 0
					where Id = @Id
						AND (Version IS NOT @Version OR Epoch IS NOT @Epoch OR
						Kind IS NOT @Kind OR
						Question IS NOT @Question OR
						Handout IS NOT @Handout OR
						Indent IS NOT @Indent OR
						Content IS NOT @Content OR
						PassageJson IS NOT @PassageJson OR
						ClippingJson IS NOT @ClippingJson OR
						EditablePassageJson IS NOT @EditablePassageJson OR
						EditableClippingJson IS NOT @EditableClippingJson OR
						Style IS NOT @Style OR
						Rank IS NOT @Rank OR
						SlideGroupsJson IS NOT @SlideGroupsJson OR
						NeedsSlides IS NOT @NeedsSlides OR
						UiVersion IS NOT @UiVersion OR
						ExtraPropertiesJson IS NOT @ExtraPropertiesJson OR
						isDeleted IS NOT 0);
					",
	                    "Id", blockId,
	                    "Version", version,
	                    "Epoch", epoch,
	                    "SyncState", syncState,
	                    "ModifiedDate", modifiedDate,
	                    "Kind", syncItem.Kind,
	                    "Question", syncItem.Question,
	                    "Handout", syncItem.Handout,
	                    "Indent", syncItem.Indent,
	                    "Content", syncItem.Content,
	                    "PassageJson", ConvertPassageToJson(MapPassage(syncItem.Passage)),
	                    "ClippingJson", ConvertClippingToJson(MapClipping(syncItem.Clipping)),
	                    "EditablePassageJson", ConvertEditablePassageToJson(MapEditablePassage(syncItem.EditablePassage)),
	                    "EditableClippingJson", ConvertEditableClippingToJson(MapEditableClipping(syncItem.EditableClipping)),
						"Style", syncItem.Style,
						"Rank", syncItem.Rank,
						"SlideGroupsJson", ConvertSlideGroupsToJson(MapSlideGroups(syncItem.SlideGroups)),
						"NeedsSlides", syncItem.NeedsSlides,
						"UiVersion", syncItem.UIVersion,
						"ExtraPropertiesJson", syncItem.ExtraPropertiesJson
	                ) == 1;
            }

            /// <summary>
            /// Removes the row outright rather than setting isDeleted.
            /// </summary>
            public static void DeleteBlock(IConnector conn, Int64 blockRowId)
            {
                conn.ExecuteNonQuery(
                    "delete from Blocks where Id = @Id;",
                    "Id", blockRowId
                    );
            }

            public static void GetValueInClauseAndParameters<T1, T2>(
	            IEnumerable<T1> values,
	            String parameterName,
	            Func<T1, T2> fnGetParameterValue,
	            out String valueInClause,
	            out Object[] valueInClauseParameters)
            {
	            // The values are materialized once, so both passes below number the same elements
	            // in the same order.
	            ReadOnlyCollection<T1> rgValue = values.ToReadOnlyCollection();
	            // The doubled braces survive this first format, so Id gives the template @Id{0},
	            // and each index fills that template in later.
	            String parameterNameFormat = @"@{0}{{0}}".FormatInvariant(parameterName);
	            valueInClause = rgValue.Select((value, index) => parameterNameFormat.FormatInvariant(index)).Join(",");
	            valueInClauseParameters = rgValue
		            .SelectMany((value, index) => EnumerableUtility.Enumerate<Object>(parameterNameFormat.FormatInvariant(index), fnGetParameterValue(value)))
		            .ToArray();
            }
            
        }

        private static class TableNames
        {
            /// <summary>
            /// Each read returns a new array, so changing one result does not affect later reads.
            /// </summary>
            public static IEnumerable<String> AllWithSyncColumns
            {
                get { return new[] {"Documents", "Blocks"}; }
            }
        }
    }
}
