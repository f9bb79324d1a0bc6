using System;

public class CityUpgradeItem
{
    public CityUpgradeLevel UpgradeLevel { get; set; }
    public UpgradeType UpgradeType { get; set; }

    public UpgradeGroup UpgradeGroup
    {
        get
        {
            switch (UpgradeType)
            {
                case UpgradeType.ResourceRequest5:
                case UpgradeType.ResourceRequest10:
                case UpgradeType.ResourceRequest20:
                case UpgradeType.ResourceRequest25:
                    return UpgradeGroup.ResourceRequest;
                case UpgradeType.TradeProductionSpeed10:
                case UpgradeType.TradeProductionSpeed20:
                    return UpgradeGroup.ProductionTrade;
                case UpgradeType.IndustryProductionSpeed15:
                    return UpgradeGroup.ProductionIndustry;
                case UpgradeType.Knowledge10:
                case UpgradeType.Knowledge20:
                case UpgradeType.Knowledge25:
                    return UpgradeGroup.Knowledge;
                case UpgradeType.Growth10:
                case UpgradeType.Growth15:
                case UpgradeType.Growth20:
                    return UpgradeGroup.Growth;
                case UpgradeType.TransportSpeed20:
                case UpgradeType.TransportSpeed25:
                    return UpgradeGroup.Transport;
                default:
                    throw new Exception(string.Format("UpgradeType \"{0}\" has no UpgradeGroup!", UpgradeType));
            }
        }
    }

    public CityUpgradeItem(CityUpgradeLevel upgradeLevel, UpgradeType upgradeType)
    {
        UpgradeLevel = upgradeLevel;
        UpgradeType = upgradeType;
    }
}
