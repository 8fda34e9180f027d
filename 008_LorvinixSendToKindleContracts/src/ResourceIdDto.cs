namespace Lorvinix.SendToKindle.Contracts
{
    /// <summary>
    /// The resource a new job converts (':' written as '$').
    /// </summary>
    public sealed class ResourceIdDto
    {
        public string ResourceId { get; set; }
    }
}
