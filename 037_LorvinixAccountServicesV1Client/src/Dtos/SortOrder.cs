/*
 * Lists the sort direction strings ascending and descending.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos
{
    public static class SortOrder
    {
        public const string Ascending = "ascending";
        public const string Descending = "descending";
    }
}
