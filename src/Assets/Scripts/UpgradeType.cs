public enum UpgradeType
{
    ResourceRequest5,
    ResourceRequest10,
    ResourceRequest20,
    ResourceRequest25,
    TradeProductionSpeed10,
    TradeProductionSpeed20,
    IndustryProductionSpeed15,
    Knowledge10,
    Knowledge20,
    Knowledge25,
    Growth10,
    Growth15,
    Growth20,
    TransportSpeed20,
    TransportSpeed25
}
