public interface IUpgradeableMapObject
{
    bool Upgradeable { get; set; }

    void UpdateUpgradeable();
    void UpdateUpgradeValues();
}
