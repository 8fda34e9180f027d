/*
 * Lists user error code strings under comment headings for password, email, user, reset token,
 * sign-up and update-service errors. The headings only group the constants: every code is an
 * independent string constant, and the class defines no numbers, ordering or severity. The codes
 * are sent as strings, not enum values.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Users
{
    public static class UserErrorCode
    {
        // Password Errors
        public const string InvalidPasswordLength = "invalidPasswordLength";
        public const string DuplicateEmail = "duplicateEmail";

        // Email Errors
        public const string InvalidEmail = "invalidEmail";
        public const string InvalidEmailLength = "invalidEmailLength";

        // User Errors
        public const string InvalidUserId = "invalidUserId";
        /// <summary>
        /// Codes are matched as text, so the casing and spelling must match the service's value
        /// exactly. A code that does not match any constant here will not be recognized.
        /// </summary>
        public const string InvalidUserName = "invalidUserName";
        public const string InvalidSolicitationStatus = "invalidSolicitationStatus";
        public const string InvalidLogin = "invalidLogin";

        // Reset Token Errors
        public const string InvalidResetToken = "invalidResetToken";
        public const string InvalidPasswordChange = nameof(InvalidPasswordChange);
        public const string PasswordEqualsEmail = "passwordEqualsEmail";

        // Sign Up, Update Service Errors
        public const string MissingData = "missingData";

        // Update Service Errors
        public const string InvalidBirthDate = "invalidBirthDate";
        /// <summary>
        /// InvalidProfileToken, InvalidEmailChange, InvalidPassword and InvalidPrivacyChange,
        /// together with InvalidBirthDate above, make up the update-service group.
        /// </summary>
        public const string InvalidProfileToken = "invalidProfileToken";
        public const string InvalidEmailChange = "invalidEmailChange";
        public const string InvalidPassword = "invalidPassword";
        public const string InvalidPrivacyChange = "invalidPrivacyChange";


    }
}
