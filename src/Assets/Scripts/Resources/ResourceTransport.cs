/// <summary>
/// Pairs a resource type with a flag telling whether its transport is switched on.
/// </summary>
public class ResourceTransport
{
    public ResourceType ResourceType { get; set; }
    public bool IsActivated { get; set; }

    public ResourceTransport(ResourceType resourceType, bool isActivated)
    {
        ResourceType = resourceType;
        IsActivated = isActivated;
    }
}
