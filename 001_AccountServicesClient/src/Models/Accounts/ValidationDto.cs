/*
 * Base for the validation results here; IsValid is a plain bool, so it reads false when never set.
 */
namespace AccountServices.Models.Accounts
{
    public class ValidationDto
    {
        public bool IsValid { get; set; }
    }
}
