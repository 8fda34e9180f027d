/*
 * Holds two avatar image URLs for an account, as plain strings.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
    public class AccountAvatarsDto
    {
        public string AvatarUrl { get; set; }

        public string AvatarUrlLarge { get; set; }
    }
}
