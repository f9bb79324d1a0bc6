using System;

[Flags]
public enum RoadType
{
    None = 0,
    // Aliases (GrassHexTile) declared first so that ToString() gives the short names ("Coast." + roadType in HexTile).
    TowardsNorthWest = NW,
    TowardsNorthEast = NE,
    TowardsEast = E,
    TowardsSouthEast = SE,
    TowardsSouthWest = SW,
    TowardsWest = W,
    NW = 1,
    NE = 2,
    E = 4,
    SE = 8,
    SW = 16,
    W = 32
}
