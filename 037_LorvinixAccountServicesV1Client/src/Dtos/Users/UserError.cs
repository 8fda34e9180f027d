/*
 * Extends ServiceError with one extra UserErrorCode string.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Users
{
    public class UserError : ServiceError
    {
        public string UserErrorCode { get; set; }
    }
}
