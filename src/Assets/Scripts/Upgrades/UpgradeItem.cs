/// <summary>
/// Pairs a city map object with an upgrade type.
/// </summary>
public class UpgradeItem
{
    public CityMapObject CityMapObject;
    public UpgradeType UpgradeType;

    public UpgradeItem(CityMapObject cityMapObject, UpgradeType upgradeType)
    {
        CityMapObject = cityMapObject;
        UpgradeType = upgradeType;
    }
}
