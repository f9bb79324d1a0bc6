public interface ISelectableGameObject
{
}
