public enum TransportState
{
    // a new transport, not yet preparing: ResourceModelScript lets only one transport per origin prepare at a time
    None,
    InPreperation,
    Active
}
