public interface IUIActionScript
{
    bool ButtonState { get; set; }
    BuildType BuildType { get; set; }

    void OnClick();
    void OnMouseOver();
    void OnMouseExit();
    void ResetButton();
}
