/*
 * JSON body naming the user that the admin client restricts or unrestricts.
 */
namespace Lorvinix.UserTaggingServices.Client.Dtos
{
    public sealed class UserIdDto
    {
        public int UserId { get; set; }
    }
}
