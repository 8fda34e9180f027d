/*
 * Lists pin kind strings. Group is the only kind defined.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Pins
{
    public static class PinKind
    {
        public const string Group = "group";
    }
}
