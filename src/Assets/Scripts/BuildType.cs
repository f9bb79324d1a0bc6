using System;

[Flags]
public enum BuildType
{
    None = 0,
    City = 1,
    Connection = 2,
    Trade = 4,
    Industry = 8,
    Storage = 16,
    Port = 32,
    Landmark = 64,
    Remove = 128
}
