namespace AccountServices.Models
{
    /// <summary>
    /// The error body the service sends with a failure status.
    /// </summary>
    public class ServiceError
    {
        public string Message { get; set; }
        public string ExceptionType { get; set; }
    }
}
