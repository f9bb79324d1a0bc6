public enum NotificationType
{
    None,
    NewCity,
    NewResource,
    ResourceExhausted,
    ResourceRecovered,
    CityRequestedResourcesLimitReached,
    PortShipArrived,
    SeasonEvent,
    NoFutureMonthlySummary,
    ConnectionModeReminder,
    TransportHelpReminder
}
