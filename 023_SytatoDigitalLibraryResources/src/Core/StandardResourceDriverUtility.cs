/*
 * Identifies which files belong to resources, keeps those results in a SQLite cache, and builds
 * escaped names for milestone index files. IdentifyResourceFiles keeps files whose extension is in
 * the given set and looks each one up by path, UTC write time and size. It calls the identify
 * callback only when the cache gives no usable answer, and it stores every callback result,
 * including a null one. A Licenses row records the license versions from the last uncanceled run
 * and decides which cached rows can be trusted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using System.Collections.ObjectModel;
using System.Data;

namespace Sytato.DigitalLibrary.Resources.Core{public static class StandardResourceDriverUtility{
private static readonly Logger Log=LogManager.GetLogger("StandardResourceDriverUtility");
// Milestone index file names
private static readonly char[  ]s_milestoneIndexExtension={'.','m','s','t','i','d','x'};
/// <summary>
/// The buffer length is exact, because escaping maps each character to one character, plus the '_'
/// separator and the seven-character extension. For example, id "ab.c" and version "1" give
/// "ab_c_1.mstidx".
/// </summary>
public static string CreateMilestoneIndexFileName(string strResourceId,string strResourceVersion){char[  ]achBuf=new char[strResourceId.Length+strResourceVersion.Length+s_milestoneIndexExtension.Length+1];int i=0;CopyEscapedStringToBuffer(strResourceId,achBuf,ref i);achBuf[i++]='_';CopyEscapedStringToBuffer(strResourceVersion,achBuf,ref i);Array.Copy(s_milestoneIndexExtension,0,achBuf,i,s_milestoneIndexExtension.Length);return new string(achBuf);}
/// <summary>
/// Any character other than an ASCII letter or digit becomes '_'. bufferIndex therefore always
/// advances by exactly str.Length.
/// </summary>
private static void CopyEscapedStringToBuffer(string str,char[  ]buffer,ref int bufferIndex){for(int i=0;i<str.Length;i++){char ch=str[i];if((ch>='A'&&ch<='Z')||(ch>='a'&&ch<='z')||(ch>='0'&&ch<='9')){buffer[bufferIndex]=ch;}else {buffer[bufferIndex]='_';}bufferIndex++;}}
/// <summary>
/// Leading '*' is trimmed from each extension and case is ignored, so "*.PDF" matches ".pdf". An
/// empty file sequence returns an empty list without opening the database.
/// </summary>
public static ReadOnlyCollection<ResourceFiles> IdentifyResourceFiles(IEnumerable<ResourceFileInfo> seqFileInfo,IEnumerable<string> seqExtensions,string strCacheFolder,LicenseManager licenseManager,Func<string,ResourceFiles?> fnIdentify,IWorkState state){List<ResourceFiles> list=new List<ResourceFiles>();string version=licenseManager.ServerLicensesVersion+"/"+licenseManager.LocalLicensesVersion;string removedVersion=licenseManager.LicensesLastRemovedDate;HashSet<string> setExtensions=
new HashSet<string>(seqExtensions.Select(x=>x.TrimStart('*')),StringComparer.OrdinalIgnoreCase);using(IEnumerator<ResourceFileInfo> enFileInfo=seqFileInfo.GetEnumerator()){if(enFileInfo.MoveNext()){using(LocalFileDatabase database=OpenIdentifiedDatabase(strCacheFolder)){using(IConnector conn=database.CreateConnector()){using(conn.OpenConnection()){using(conn.BeginTransaction()){// Check the licenses
// A missing Licenses row counts as both changed and removed, so nothing in the cache is reused.
var licenses=conn.ExecuteReader("select Version, RemovedVersion from Licenses limit 1;").DisposeAfter(reader=>reader.ReadToEnd(r=>new{Version=reader.GetValue<string>(0),RemovedVersion=reader.GetValue<string>(1)})).FirstOrDefault();bool bLicenseChanged=licenses==null||licenses.Version!=version;bool bLicenseRemoved=licenses==null||licenses.RemovedVersion!=removedVersion;Log.Info("Identifying resource files (licenses {0}changed, licenses {1}removed)",bLicenseChanged?"":"not ",bLicenseRemoved?"":"not ");// Identify the remaining files
// Cancellation breaks out of the loop, but the transaction is still committed, so rows already
// written are kept. nCount counts only files with a matching extension.
int nCount=0;do{ResourceFileInfo info=enFileInfo.Current;if(setExtensions.Contains(info.Extension)){state.WaitWhilePaused();if(state.Canceled){break;}// See if we've already identified this file
// When licenses were removed the cache lookup is skipped, so every file goes back through the
// callback. A file whose date or size changed misses here as well.
ResourceFiles? file=null;if(!bLicenseRemoved){using(IDataReader reader=conn.ExecuteReader(@"
			select ResourceId, ResourceVersion, ResourceFiles
			from ResourceFiles
			where FilePath = @FilePath and FileDate = @FileDate and FileSize = @FileSize
			limit 1;",
"FilePath",info.FullName,"FileDate",info.LastWriteTimeUtc.ToIso8601(),"FileSize",info.Length)){if(reader.Read()){
// A row with a null ResourceId records a file that was not a resource. After a license change such
// a row is ignored, leaving file null so the callback runs again. Stored file names are split on
// ';'.
reader.GetValues(out string resourceId,out string resourceVersion,out string strFileNames);if(!bLicenseChanged||resourceId!=null){file=new ResourceFiles(resourceId,resourceVersion,strFileNames!=null?strFileNames.Split(';').AsReadOnly():null);}}}}// If our database doesn't know about this, it must be something new.
// A cached negative result is skipped without calling the callback.
if(file.HasValue){ResourceFiles valueOrDefault=file.GetValueOrDefault();if(valueOrDefault.ResourceId!=null){list.Add(file.Value);}}else {// Identify the file
// Deleting by FilePath first replaces any stale row for that path. A null result is stored with
// null resource columns, and file names are joined with ';' to match the split on read.
file=fnIdentify(info.FullName);if(file.HasValue){list.Add(file.Value);}conn.ExecuteNonQuery(@"
			delete from ResourceFiles where FilePath = @FilePath;
			insert into ResourceFiles(FilePath, FileDate, FileSize, ResourceId, ResourceVersion, ResourceFiles)
			values (@FilePath, @FileDate, @FileSize, @ResourceId, @ResourceVersion, @ResourceFiles);",
"FilePath",info.FullName,"FileDate",info.LastWriteTimeUtc.ToIso8601(),"FileSize",info.Length,"ResourceId",file.HasValue?file.Value.ResourceId:(object)null,"ResourceVersion",file.HasValue?file.Value.Version:(object)null,"ResourceFiles",file.HasValue?file.Value.Files.Join(";"):(object)null);}nCount++;}}while(enFileInfo.MoveNext());if(!state.Canceled){// Update the licenses table
// This runs only after an uncanceled pass, so a canceled run leaves the old versions and the next
// run still sees the licenses as changed.
if(bLicenseChanged){conn.ExecuteNonQuery(@"
			delete from Licenses;
			insert into Licenses(Version, RemovedVersion) values(@Version, @RemovedVersion);",
"Version",version,"RemovedVersion",removedVersion);}}conn.CommitTransaction();Log.Info("{0} files identified.",nCount);return list.AsReadOnly();}}}}}}return list.AsReadOnly();}// Upgrade the database to the latest version and return it
/// <summary>
/// Passes an upgrade step that targets version 3, and a creation step that builds the Info,
/// ResourceFiles and Licenses tables and stamps Info with version 3.
/// </summary>
private static LocalFileDatabase OpenIdentifiedDatabase(string strCacheFolder){string strPath=Path.Combine(strCacheFolder,"Identified.db");return SQLiteUtility.CreateLocalFileDatabase(strPath,conn=>conn.UpgradeDatabase(3,"select Version from Info limit 1;",StandardResourceDriverSql.GetUpgradeSql),conn=>{conn.ExecuteNonQuery(@"
			create table Info
			(
				Version int not null
			);

			create table ResourceFiles
			(
				FilePath text primary key not null,
				FileDate text not null,
				FileSize integer not null,
				ResourceId text,
				ResourceVersion text,
				ResourceFiles text
			);

			create index ResourceFilesIndex on ResourceFiles(FilePath, FileDate, FileSize);

			create table Licenses
			(
				Version text,
				RemovedVersion text
			);
			");conn.ExecuteNonQuery("insert into Info(Version) values(@Version);","Version",3);});}}}
