/*
 * Outcomes of an authentication attempt: success or two failure kinds.
 */
namespace Lorvinix.Mobile.Accounts
{
    public enum AuthenticateResult
    {
        Success,
        FailureCannotChangeUsers,
        FailureOther,
    }
}
