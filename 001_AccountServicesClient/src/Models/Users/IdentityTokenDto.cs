namespace AccountServices.Models.Users
{
    /// <summary>
    /// A container for a lorvinix identity token and permission kind.
    /// </summary>
    public sealed class IdentityTokenDto
    {
        /// <summary>
        /// Gets or sets the identity token.
        /// </summary>
        public string IdentityToken { get; set; }

        /// <summary>
        /// Gets or sets the permission kind.
        /// </summary>
        public string PermissionKind { get; set; }
    }
}
