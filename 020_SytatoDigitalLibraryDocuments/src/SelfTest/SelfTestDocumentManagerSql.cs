/*
 * SQL text for a local database that stores self-test documents and the answers given to their
 * questions. Callers bind the @ parameters. A document row is keyed by the pair ResourceId and
 * BaggagePath. Some statements use that pair directly. Others first fetch the row's integer Id and
 * pass it to the Answer statements as @SelfTestDocumentInfoId. The caller must run CreateTables
 * with @SchemaVersion bound before any other statement can find its tables.
 */
namespace Sytato.DigitalLibrary.Documents.SelfTest
{
    static class SelfTestDocumentManagerSql
    {
        public static string GetUpgradeSql(int nCurrentVersion)
        {
            return null;
        }

        public static readonly int CurrentSchemaVersion = 2;

        /// <summary>
        /// Runs as one batch that builds all three tables and then seeds DatabaseInfo with one
        /// version row. The unique constraint makes a second insert of the same ResourceId and
        /// BaggagePath pair fail. Answer has no such constraint, so nothing in the schema stops two
        /// rows for the same document and question number.
        /// </summary>
        public static readonly string CreateTables = @"
create table DatabaseInfo
(
	SchemaVersion int not null
);

create table SelfTestDocumentInfo
(
	Id integer not null primary key,
	ResourceId text not null,
	BaggagePath text not null,
	Title text not null,
	SortTitle text,
	LastAccessed text not null,
	IsDeleted bool not null,
	SyncState int not null,
	SyncDate text,
	SyncRevision integer,
	SyncId text,
	PercentCompleted int,
	PercentCorrect int,
	unique (ResourceId, BaggagePath)
);

create table Answer
(
	Id integer not null primary key,
	AnswersId integer not null, -- This is now the SelfTestDocumentInfo row id
	QuestionNumber int not null,
	BooleanAnswer bool,
	SelectedChoice int,
	StringAnswer text
);

insert into DatabaseInfo (SchemaVersion) values (@SchemaVersion);
";

        public static readonly string GetDocumentInfo = @"
select Title, SortTitle, LastAccessed, IsDeleted
from SelfTestDocumentInfo
where ResourceId = @ResourceId and BaggagePath = @BaggagePath;
";

        /// <summary>
        /// Omits SyncRevision, PercentCompleted and PercentCorrect, so a new row has null in each.
        /// Id is filled in by the integer primary key.
        /// </summary>
        public static readonly string InsertDocumentInfo = @"
insert into SelfTestDocumentInfo (ResourceId, BaggagePath, Title, SortTitle, LastAccessed, IsDeleted, SyncState, SyncDate, SyncId)
values (@ResourceId, @BaggagePath, @Title, @SortTitle, @LastAccessed, @IsDeleted, @SyncState, @SyncDate, @SyncId);
";

        public static readonly string UpdateDocumentInfoDateLastAccessed = @"
update SelfTestDocumentInfo
set LastAccessed = @LastAccessed, SyncState = @SyncState, SyncDate = @SyncDate
where ResourceId = @ResourceId and BaggagePath = @BaggagePath;
";

        public static readonly string UpdateDocumentInfoIsDeleted = @"
update SelfTestDocumentInfo
set IsDeleted = @IsDeleted, SyncState = @SyncState, SyncDate = @SyncDate
where ResourceId = @ResourceId and BaggagePath = @BaggagePath;
";

        public static readonly string GetDocumentInfoIsDeleted = @"
select IsDeleted
from SelfTestDocumentInfo
where ResourceId = @ResourceId and BaggagePath = @BaggagePath;
";

        /// <summary>
        /// Matches on the row Id rather than on the ResourceId and BaggagePath pair that the other
        /// updates use.
        /// </summary>
        public static readonly string UpdateDocumentInfoSyncState = @"
update SelfTestDocumentInfo
set SyncState = @SyncState, SyncDate = @SyncDate
where Id = @Id;
";

        public static readonly string GetSelfTestDocumentInfoIdFromResourceIdAndBaggagePath = @"
select Id from SelfTestDocumentInfo
where ResourceId = @ResourceId and BaggagePath = @BaggagePath;
";

        /// <summary>
        /// The parameter is the document row Id from the previous query, matched against the
        /// AnswersId column. Returns no row when that question has no stored answer yet.
        /// </summary>
        public static readonly string GetAnswerIdForAnswersIdAndQuestionNumber = @"
select Id from Answer
where AnswersId = @SelfTestDocumentInfoId and QuestionNumber = @QuestionNumber;
";

        public static readonly string InsertAnswer = @"
insert into Answer (AnswersId, QuestionNumber, BooleanAnswer, SelectedChoice, StringAnswer)
values (@SelfTestDocumentInfoId, @QuestionNumber, @BooleanAnswer, @SelectedChoice, @StringAnswer);
";

        /// <summary>
        /// The caller passes all three answer columns each time, so any column bound to null is
        /// cleared.
        /// </summary>
        public static readonly string UpdateAnswer = @"
update Answer
set BooleanAnswer = @BooleanAnswer , SelectedChoice = @SelectedChoice, StringAnswer = @StringAnswer
where Id = @Id;
";

        public static readonly string GetAnswerValuesForAnswersIdAndQuestionNumber = @"
select BooleanAnswer, SelectedChoice, StringAnswer
from Answer
where AnswersId = @SelfTestDocumentInfoId and QuestionNumber = @QuestionNumber;
";

        /// <summary>
        /// Returns one row per ResourceId with the largest LastAccessed among its documents. That
        /// column is text, so max compares strings and follows time order only if the stored format
        /// sorts that way.
        /// </summary>
        public static readonly string GetCourseInfos = @"
select ResourceId, max(LastAccessed)
from SelfTestDocumentInfo
group by ResourceId;
";

        /// <summary>
        /// There is no IsDeleted filter here, so rows marked deleted are returned too.
        /// </summary>
        public static readonly string GetLinkInfosForResourceId = @"
select BaggagePath, Title, SortTitle, PercentCompleted, PercentCorrect
from SelfTestDocumentInfo
where ResourceId = @ResourceId;
";

        public static readonly string GetLinkInfo = @"
select Title, SortTitle, PercentCompleted, PercentCorrect
from SelfTestDocumentInfo
where ResourceId = @ResourceId and BaggagePath = @BaggagePath;
";
    }
}
