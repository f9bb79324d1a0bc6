public enum HexTileDirection
{
    None,
    NW,
    NE,
    E,
    SE,
    SW,
    W
}
