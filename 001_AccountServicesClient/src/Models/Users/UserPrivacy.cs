/*
 * Four privacy levels; as enum values, Me is 0 and Everyone is 3.
 */
namespace AccountServices.Models.Users
{
    public enum UserPrivacy
    {
        Me,
        GroupClosed,
        GroupAll,
        Everyone,
    }
}
