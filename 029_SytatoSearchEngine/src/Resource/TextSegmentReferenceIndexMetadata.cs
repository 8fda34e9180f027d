/*
 * Immutable pair of an index type name and a table name, from which reference indexes are created.
 */
namespace Sytato.SearchEngine.Resource;

readonly struct TextSegmentReferenceIndexMetadata
{
	public TextSegmentReferenceIndexMetadata(string strIndexType, string strTableName)
	{
		this.IndexType = strIndexType;
		this.TableName = strTableName;
	}

	public string IndexType { get; }

	public string TableName { get; }
}
