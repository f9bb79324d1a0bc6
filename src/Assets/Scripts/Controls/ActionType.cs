public enum ActionType
{
    Button,
    SwitchButton,
    Toggle
}
