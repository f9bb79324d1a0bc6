public enum ControlMode
{
    Mouse,
    Keyboard,
    PC,
    Mobile,
    Switch
}
