public interface IUIActionScript
{
    void OnClick();
    void OnMouseOver();
    void OnMouseExit();
}
