public interface ILevelRequestedResource
{
    ResourceType ResourceType { get; set; }
}
