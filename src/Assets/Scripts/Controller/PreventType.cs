using System;

[Flags]
public enum PreventType
{
    None = 0,
    Click = 1,
    Hover = 2
}
