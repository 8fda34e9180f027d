namespace Lorvinix.AccountServices.V1.Client.Dtos.Metadata
{
    /// <summary>
    /// A metadata item of the CourseNumber kind.
    /// </summary>
    public sealed class CourseNumberDto
    {
        public string Number { get; set; }
    }
}
