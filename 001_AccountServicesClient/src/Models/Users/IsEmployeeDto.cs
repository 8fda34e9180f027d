namespace AccountServices.Models.Users
{
    /// <summary>
    /// A Dto containing whether or not a user is an employee.
    /// </summary>
    public sealed class IsEmployeeDto
    {
        /// <summary>
        /// Gets or sets a value indicating whether or not a user is an employee.
        /// </summary>
        public bool IsEmployee { get; set; }
    }
}
