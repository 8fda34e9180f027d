/*
 * Implicit values are Open 0, Closed 1, Secret 2, so default(Privacy) is Open.
 */
namespace AccountServices.Models.Groups
{
    public enum Privacy
    {
        Open,
        Closed,
        Secret,
    }
}
