public interface IUpgradeableMapObject
{
}
